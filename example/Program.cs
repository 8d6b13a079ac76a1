using System;
using KEdMasceBD;

namespace Example
{
	/// <summary>
	/// Does a COM client's part: creates KEdMasce, points it at the application server, logs in
	/// and prints the answers of a few calls. Arguments: host port user password.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			KEdMasce server = new KEdMasce();
			server.Set_Appserver(args[0], args[1]);
			object data;
			string error;
			int result = server.ProgramLogin(new object[] { args[2], args[3] }, out data, out error);
			Console.WriteLine("ProgramLogin: " + result + " " + Show(data) + " " + error);
			server.AsignaEmpresa(new object[] { "01" });
			result = server.EjecutarSQL(new object[] { "SELECT * FROM EMPLEADOS WHERE COD_EMPL = ?", 42 }, out data, out error);
			Console.WriteLine("EjecutarSQL: " + result + " " + Show(data));
			Console.WriteLine("AS_DataRequest: " + server.AS_DataRequest("EMPLEADOS", new object[] { "42" }));
			Console.WriteLine("AS_GetProviderNames: " + server.AS_GetProviderNames());
			Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
			server.Dispose();
		}

		static string Show(object data)
		{
			return data is object[] ? "{ " + string.Join(", ", (object[])data) + " }" : Convert.ToString(data);
		}
	}
}
