using System;
using System.ServiceModel;
using AppServer;

namespace KEdMasceBD.Tests
{
	/// <summary>
	/// The stand-in open on a port of the test class's own, and a KEdMasce logged in to it as a
	/// COM client holds it.
	/// </summary>
	public abstract class Session : IDisposable
	{
		protected readonly ServiceHost host;
		protected readonly KEdMasce server;
		protected object owner = "o";

		protected Session(int port)
		{
			host = StandIn.Open(port);
			server = Connect(port, "ana");
		}

		/// <summary>
		/// A KEdMasce pointed at the stand-in on port and logged in as user.
		/// </summary>
		public static KEdMasce Connect(int port, string user)
		{
			KEdMasce server = new KEdMasce();
			server.Set_Appserver("localhost", port.ToString());
			object data;
			string error;
			server.ProgramLogin(new object[] { user, "clave" }, out data, out error);
			return server;
		}

		public void Dispose()
		{
			server.Dispose();
			host.Close();
		}
	}
}
