/*
 * Checks the conversions and error reports that every call shares, against a StandIn host on port
 * 18412. A FaultException thrown by the server reaches the caller as a COMException carrying the
 * fault's text. DBNull and single values are sent as one-item arrays. A non-array value passed to
 * AS_DataRequest is reported through the cast error's name.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KEdMasceBD.Tests
{
	/// <summary>
	/// The conversions and error reports that the jobs rest on.
	/// </summary>
	public class RuleTests : Session
	{
		public RuleTests() : base(18412)
		{
		}

		[Fact]
		public void A_fault_reaches_the_caller_as_a_COMException_with_its_text()
		{
			object data;
			string error;
			int records;
			object param = "";
			Assert.Equal("Empty program code", Assert.Throws<COMException>(() => server.ActualizarSalidas("")).Message);
			Assert.Equal("Empty SQL text", Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "" }, out data, out error)).Message);
			Assert.Equal("Empty provider name", Assert.Throws<COMException>(() => server.AS_GetRecords("", 0, out records, 0, "", ref param, ref owner)).Message);
		}

		[Fact]
		public void DBNull_and_single_inputs_are_sent_as_arrays()
		{
			object data;
			int records;
			// DBNull is sent as a one-item array, so the count is 1 and its item echoes as an
			// empty string.
			Assert.Equal(1, server.Generic(DBNull.Value, out data));
			Assert.Equal(new object[] { "ana", "", "" }, data);
			Assert.Equal("ana||P|", server.AS_DataRequest("P", DBNull.Value));
			object param = DBNull.Value;
			// Five fields: the null command text and the single DBNull parameter both join as
			// empty strings.
			Assert.Equal("ana||P||", server.AS_GetRecords("P", -1, out records, 0, null, ref param, ref owner));
			Assert.Equal("", param);
			param = "v";
			Assert.Equal("ana||P|C|v", server.AS_GetRecords("P", -1, out records, 0, "C", ref param, ref owner));
			// The single value "v" counts as one parameter.
			Assert.Equal(1, records);
			Assert.Equal("", param);
		}

		[Fact]
		public void A_non_array_AS_DataRequest_Data_names_the_cast_error()
		{
			Assert.StartsWith("System.InvalidCastException", Assert.Throws<COMException>(() => server.AS_DataRequest("P", "x")).Message);
		}
	}
}
