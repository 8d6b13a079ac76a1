/*
 * Tests a dropped session by closing and reopening the StandIn host between the login and the
 * call, so that the new server instance holds no login. The tests expect KEdMasce to rebuild its
 * channel and replay its login, or to report the replay's error. Each test opens its own host on
 * port 18413, and Dispose closes it.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using Xunit;

namespace KEdMasceBD.Tests
{
	/// <summary>
	/// A dropped session: the stand-in is closed and opened again before the call under test.
	/// </summary>
	public class ReconnectTests : IDisposable
	{
		const int Port = 18413;
		private ServiceHost host = StandIn.Open(Port);

		public void Dispose()
		{
			host.Close();
		}

		/// <summary>
		/// Reopening on the same port keeps the client's address valid.
		/// </summary>
		private void Restart()
		{
			host.Close();
			host = StandIn.Open(Port);
		}

		[Fact]
		public void EjecutarSQL_and_AS_GetRecords_rebuild_the_channel_and_replay_the_login()
		{
			KEdMasce server = Session.Connect(Port, "ana");
			object data;
			string error;
			Restart();
			Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out data, out error));
			// "ana" in the answer shows that the login was replayed on the new session.
			Assert.Equal(new object[] { "ana", "", "SELECT 1" }, data);
			int records;
			object param = "v";
			object owner = null;
			Restart();
			Assert.Equal("ana||P|C|v", server.AS_GetRecords("P", -1, out records, 0, "C", ref param, ref owner));
		}

		[Fact]
		public void A_refused_replay_gives_its_error_text()
		{
			KEdMasce server = Session.Connect(Port, "");
			object data;
			string error;
			Restart();
			// The login was made with an empty user, so the replay is refused and its text becomes
			// the exception message.
			Assert.Equal("Empty user", Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "SELECT 1" }, out data, out error)).Message);
		}

		[Fact]
		public void ProgramLogin_on_a_dropped_session_returns_0_and_the_error_text()
		{
			KEdMasce server = Session.Connect(Port, "ana");
			object data;
			string error;
			Restart();
			Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "clave" }, out data, out error));
			// On a dropped session ProgramLogin returns 0 with data 0 and a non-empty error text.
			Assert.Equal(0, data);
			Assert.NotEmpty(error);
		}
	}
}
