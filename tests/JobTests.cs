/*
 * Runs one KEdMasce call per test against a StandIn host that Session opens on port 18411, with
 * the client logged in as "ana". Answers are built from the session's user and company followed by
 * the call's input, so expected arrays begin with "ana" and an empty company. The AS_ answers come
 * back as those fields joined with "|". xUnit builds a new class instance for each test, so each
 * test starts from a fresh login with no company set.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KEdMasceBD.Tests
{
	/// <summary>
	/// One test a job: a logged-in KEdMasce, as a COM client holds it, against the stand-in.
	/// </summary>
	public class JobTests : Session
	{
		/// <summary>
		/// The other test classes use ports 18412 and 18413, so their hosts do not collide when
		/// xUnit runs classes in parallel.
		/// </summary>
		public JobTests() : base(18411)
		{
		}

		[Fact]
		public void ProgramLogin()
		{
			object data;
			string error;
			Assert.Equal(0, server.ProgramLogin(new object[] { "luis", "clave" }, out data, out error));
			Assert.Equal(new object[] { "luis" }, data);
			// An empty user gives 1 and "Empty user", where a good login gives 0 and the user back
			// in data.
			Assert.Equal(1, server.ProgramLogin(new object[] { "", "clave" }, out data, out error));
			Assert.Equal("Empty user", error);
		}

		[Fact]
		public void Generic()
		{
			object data;
			Assert.Equal(2, server.Generic(new object[] { "a", 1 }, out data));
			// The answer is user "ana", empty company, then the two items; the return value is the
			// item count, 2.
			Assert.Equal(new object[] { "ana", "", "a", 1 }, data);
		}

		[Fact]
		public void BuscarFechaServidor()
		{
			Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void ActualizarSalidas()
		{
			server.ActualizarSalidas("NM0001");
		}

		[Fact]
		public void BuscarPathProgramaArreglo()
		{
			object data;
			server.BuscarPathProgramaArreglo(new object[] { "NM0001" }, "p", "A", "ana", out data);
			Assert.Equal(new object[] { "ana", "", "NM0001", "p", "A", "ana" }, data);
		}

		[Fact]
		public void GenerarRMT()
		{
			Assert.Equal(3, server.GenerarRMT(new object[] { "a", "b", "c" }));
		}

		[Fact]
		public void AsignaEmpresa()
		{
			object data;
			server.AsignaEmpresa(new object[] { "01" });
			// An empty input makes Generic answer with only the user and the company, which shows
			// the company that AsignaEmpresa stored in the session.
			server.Generic(new object[0], out data);
			Assert.Equal(new object[] { "ana", "01" }, data);
		}

		[Fact]
		public void EjecutarSQL()
		{
			object data;
			string error;
			// Two items minus the SQL text leaves one parameter value, so 1 is returned.
			Assert.Equal(1, server.EjecutarSQL(new object[] { "SELECT * FROM T WHERE ID = ?", 7 }, out data, out error));
			Assert.Equal(new object[] { "ana", "", "SELECT * FROM T WHERE ID = ?", 7 }, data);
			Assert.Equal("", error);
		}

		[Fact]
		public void AS_ApplyUpdates()
		{
			int errors;
			// The server answers null, and the test expects it back as DBNull.Value.
			Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("P", new byte[] { 1 }, 0, out errors, ref owner));
			Assert.Equal(0, errors);
		}

		[Fact]
		public void AS_GetRecords()
		{
			int records;
			object param = new object[] { "x", "y" };
			// Joined fields are user, empty company, provider, command text, then each parameter;
			// the record count is the parameter count, 2.
			Assert.Equal("ana||P|SELECT|x|y", server.AS_GetRecords("P", -1, out records, 0, "SELECT", ref param, ref owner));
			Assert.Equal(2, records);
			Assert.Equal("", param);
		}

		[Fact]
		public void AS_DataRequest()
		{
			Assert.Equal("ana||P|x", server.AS_DataRequest("P", new object[] { "x" }));
		}

		[Fact]
		public void AS_GetProviderNames()
		{
			server.AS_GetParams("A", ref owner);
			server.AS_DataRequest("B", new object[0]);
			// Providers are recorded once each, in order of first use, and listed joined with ",".
			Assert.Equal("A,B", server.AS_GetProviderNames());
		}

		[Fact]
		public void AS_GetParams()
		{
			Assert.Equal("ana||P|o", server.AS_GetParams("P", ref owner));
		}

		[Fact]
		public void AS_RowRequest()
		{
			Assert.Equal("ana||P|row|3", server.AS_RowRequest("P", "row", 3, ref owner));
		}

		[Fact]
		public void AS_Execute()
		{
			object param = "v";
			server.AS_Execute("P", "UPDATE", ref param, ref owner);
			Assert.Equal("ana||P|UPDATE|v", param);
		}

		[Fact]
		public void Dispose_closes_the_channel()
		{
			server.Dispose();
			// After Dispose, any further call is expected to fail with a COMException.
			Assert.Throws<COMException>(() => server.BuscarFechaServidor());
		}
	}
}
