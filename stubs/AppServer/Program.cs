// Stand-in for the application server, a host that these machines lack. It serves the project's
// own contract IKEdMasceWCF over net.tcp at the address that ServiceWrapper builds, and does no
// database work. Every answer is made of the call's input and the session: the login keeps the
// user, AsignaEmpresa the company, and the other calls answer with the session's user and company
// followed by what they were given, or the number of items they were given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using KEdMasceBD.ServiceReference;

namespace AppServer
{
	/// <summary>
	/// One instance per client session, so that the session's login, company and providers are
	/// kept in fields.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class StandIn : IKEdMasceWCF
	{
		private string user = "";
		private string company = "";
		private readonly List<string> providers = new List<string>();

		/// <summary>
		/// Opens the stand-in on the given port of this machine and returns the open host.
		/// </summary>
		public static ServiceHost Open(int port)
		{
			ServiceHost host = new ServiceHost(typeof(StandIn));
			host.AddServiceEndpoint(typeof(IKEdMasceWCF), new NetTcpBinding(SecurityMode.None),
				"net.tcp://localhost:" + port + "/" + typeof(IKEdMasceWCF).Name);
			// Without it Mono hides each fault's text behind a generic message.
			host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			Open(int.Parse(args[0]));
			Console.WriteLine("Application server stand-in listening on port " + args[0]);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}

		/// <summary>
		/// The session's user and company, followed by the given items.
		/// </summary>
		private object[] Echo(params object[] items)
		{
			return new object[] { user, company }.Concat(items).ToArray();
		}

		/// <summary>
		/// Checks and records the provider of an AS_ call, and answers Echo joined into one text,
		/// since a slot typed object does not carry an array.
		/// </summary>
		private string Provider(string providerName, params object[] items)
		{
			if (string.IsNullOrEmpty(providerName))
			{
				throw new FaultException("Empty provider name");
			}
			if (!providers.Contains(providerName))
			{
				providers.Add(providerName);
			}
			return string.Join("|", Echo(new object[] { providerName }.Concat(items).ToArray()));
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Provider(ProviderName);
			// Every update applied, as a MIDAS server reports it.
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			RecsOut = Params.Length;
			return Provider(ProviderName, new object[] { CommandText }.Concat(Params).ToArray());
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			return Provider(ProviderName, Data);
		}

		public object AS_GetProviderNames()
		{
			return string.Join(",", providers);
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			return Provider(ProviderName, OwnerData);
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			return Provider(ProviderName, Row, RequestType);
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Params = Provider(ProviderName, CommandText, Params);
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string login = Convert.ToString(pDataIN[0]);
			if (login == "" || Convert.ToString(pDataIN[1]) == "")
			{
				pDataOUT = new object[0];
				pStError = login == "" ? "Empty user" : "Empty password";
				return 1;
			}
			user = login;
			pDataOUT = new object[] { user };
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			pDataOUT = Echo(pDataIN);
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			if (string.IsNullOrEmpty(pStCodProg))
			{
				throw new FaultException("Empty program code");
			}
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			pDataOUT = Echo(pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray());
		}

		public int GenerarRMT(object[] pDataIN)
		{
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			company = Convert.ToString(pDataIN[0]);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			if (Convert.ToString(pDataIN[0]) == "")
			{
				throw new FaultException("Empty SQL text");
			}
			// The SQL text and then its parameter values; the count is the number of values.
			pDataOUT = Echo(pDataIN);
			pStError = "";
			return pDataIN.Length - 1;
		}
	}
}
