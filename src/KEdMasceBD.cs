/*
 * Exposes a COM-callable object that forwards each call to a session-based WCF service channel,
 * turning COM variants such as DBNull or scalars into the object[] shapes the contract expects and
 * rethrowing failures as COMException. Set_Appserver must run first to build the channel, and
 * ProgramLogin records its input so that InicializaServer can rebuild the channel and log in
 * again. On a CommunicationException, the AS_* data methods other than AS_Execute, and
 * EjecutarSQL, reconnect and send the call once more. AS_GetRecords and EjecutarSQL do the same on
 * a TimeoutException, and the other methods only report the error. Dispose releases the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KEdMasceBD.ServiceReference;
using KactusDiscovery;

namespace KEdMasceBD
{
	/// <summary>
	/// The Guid and the member order make up the binary COM contract. Changing either breaks
	/// clients compiled against this interface.
	/// </summary>
	[Guid("6D69798E-2F84-4CDC-BD97-489DAB1EC3E7")]
	[ComVisible(true)]
	public interface IKEdMasce
	{
		void Set_Appserver(string pStHost, string pStPort);
		/// <summary>
		/// Returns the server's result. A lost connection or a timeout yields 0, with the data set
		/// to a boxed 0 and the exception text as the error.
		/// </summary>
		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
		int Generic(object pDataIN, out object pDataOUT);
		DateTime BuscarFechaServidor();
		void ActualizarSalidas(string pStCodProg);
		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
		int GenerarRMT(object pDataIN);
		void AsignaEmpresa(object pDataIN);
		int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
	}

	/// <summary>
	/// The ProgId lets late-bound clients create the object by name. AutoDual also exposes the
	/// class's own public members, including the IAppServer methods and Dispose.
	/// </summary>
	[ProgId("KEdMasceBD.KEdMasce")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("6A560133-2C53-44AE-A371-1E7FF47F65A4")]
	[ComVisible(true)]
	public class KEdMasce : IKEdMasce, IAppServer, IDisposable 
	{
		/// <summary>
		/// Null until Set_Appserver runs. Calls made before then fail on the null reference, and
		/// most methods report that as a COMException naming NullReferenceException.
		/// </summary>
		private IKEdMasceWCF com;
		/// <summary>
		/// Appended to an exception type name, with no separator in the AS_* methods and Generic
		/// and with two spaces elsewhere, e.g. "System.ServiceModel.CommunicationException  El
		/// tiempo…".
		/// </summary>
		const String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// Overwritten by every ProgramLogin, including the replay inside InicializaServer, which
		/// passes the same value back in.
		/// </summary>
		private object g_data_in;
		/// <summary>
		/// Receives the replayed login's output; a boxed 0 here signals that the connection was
		/// lost during the replay.
		/// </summary>
		private object g_data_out;
		private string g_Txterror;
		private string g_host;
		private string g_port;

		/// <summary>
		/// COM activation needs this public parameterless constructor; no channel exists until
		/// Set_Appserver.
		/// </summary>
		public KEdMasce()
		{
			
		}
	    
		/// <summary>
		/// Rebuilds the channel from the stored endpoint values and replays the last login input.
		/// Set_Appserver and ProgramLogin must both have run before this is reached. A login result
		/// of 1, or a connection lost during the replay, is treated as failure, and its error text
		/// becomes the COM error.
		/// </summary>
		void InicializaServer()
		{
			// Because the contract requires a session, the new channel starts a new session, so
			// the login must be sent again before the failed call can be retried.
			Set_Appserver(g_host, g_port);
			// A connection lost during the replay comes back from ProgramLogin as result 0 and data 0.
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1 || Equals(g_data_out, 0))
			{
				throw new System.Runtime.InteropServices.COMException(g_Txterror);
			}
		}
		
		/// <summary>
		/// Each call builds a new channel, releases the one before, and later calls go through the
		/// new one. The values are kept so that InicializaServer can reconnect to the same endpoint.
		/// </summary>
		public void Set_Appserver(string pStHost, string pStPort) 
		{
			// The endpoint is stored before the channel is built, so a later InicializaServer
			// targets these values even if building the channel throws.
			g_host = pStHost;
			g_port = pStPort;
			// The previous channel is aborted, not closed: after a dropped connection Close can wait
			// until its timeout.
			if (null != com)
			{
				((IClientChannel)com).Abort();
			}
			// Abort and Dispose cast this value to IClientChannel, so it must be a channel proxy.
			com = new ServiceWrapper<IKEdMasceWCF>(pStHost, pStPort).Channel; 
		}

		void OnChannelFaulted(object sender, EventArgs e)
		{
			
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object lDatos;

			try  
			{
				lDatos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null result becomes DBNull.Value, so the COM caller receives a null variant
				// rather than an empty reference.
				return (lDatos == null) ? DBNull.Value : lDatos;
			}
			catch (FaultException ex)
			{
				// This clause must stay ahead of CommunicationException because FaultException
				// derives from it. Otherwise server faults would trigger a reconnect.
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// The resend runs outside the try, so if it fails, the channel's exception reaches
				// the caller without being turned into a COMException.
				InicializaServer();
				lDatos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return (lDatos == null) ? DBNull.Value : lDatos;
			}
			catch (TimeoutException ex1)
			{
				// The server may have applied the delta before the timeout, so it is not sent again.
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params,
			ref object OwnerData)
		{
			object[] lParam;
			object gdata_msgin;

			if (CommandText == null)
			{
				// The contract takes a non-null command text, so a missing value is sent as an
				// empty string.
				CommandText = "";
			};
			if (Params is System.DBNull)
			{
				// DBNull is replaced by "" so that the next test wraps it, e.g. DBNull → { "" }.
				Params = "";
			};
			if (Params is object[] && !(Params is System.DBNull))
			{
				lParam = (object[])Params;
			}
			else
			{
				// A scalar is wrapped as a single element, e.g. Params = 5 → { 5 }.
				lParam = new object[] {Params};
			};

			try
			{
				gdata_msgin = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParam, ref OwnerData);
				// The caller's Params is set to "" after a successful call, so values the server
				// returns in lParam do not reach the caller.
				Params = "";
				return gdata_msgin;
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				gdata_msgin = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParam, ref OwnerData);
				Params = "";
				return gdata_msgin;
			}
			catch (TimeoutException)
			{
				// Unlike AS_ApplyUpdates, a timeout here also leads to a reconnect and a second
				// send.
				InicializaServer();
				gdata_msgin = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParam, ref OwnerData);
				Params = "";
				return gdata_msgin;
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] lParam = null;
			try
			{
				if (!(Data is System.DBNull))
				{
					// Any other non-array value, such as a string, throws InvalidCastException
					// here, and the general catch reports it.
					lParam = (object[]) Data;
				}
				else
				{
					// DBNull becomes a one-element array holding "", the same shape AS_GetRecords
					// sends for DBNull.
					lParam = new object[]
					{
						""
					};
				}
				return com.AS_DataRequest(ProviderName, lParam);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// lParam is already filled, because the cast runs before the first call.
				InicializaServer();
				return com.AS_DataRequest(ProviderName, lParam);
			}
			catch (TimeoutException ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public object AS_GetProviderNames()
		{
			try
			{
				return com.AS_GetProviderNames();
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (TimeoutException ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (TimeoutException ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (TimeoutException ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}
	 
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				// A lost connection is not retried here, and the caller receives only the
				// exception message.
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (TimeoutException ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
			}
			catch (Exception ex1)
			{
				throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + ex1.Message);
			}
		}

		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try
			{
				// The raw input is stored before the cast, so even input that fails to cast
				// replaces the value InicializaServer replays.
				g_data_in = p_data_in;
				object[] gdata_in = (object[]) p_data_in;
				object[] gdata_out;
				// InicializaServer treats a result of 1 from the server as a failed login.
				int resultado = com.ProgramLogin(gdata_in, out gdata_out, out p_txtError);
				p_data_out = gdata_out;
				return resultado;
			}
			catch (FaultException ex)
			{
	            throw new System.Runtime.InteropServices.COMException(ex.Message);
		    }
			catch (CommunicationException ex)
			{
				// Returning instead of throwing lets the caller read p_txtError. Note that
				// p_data_out is a boxed int, not an array.
				p_data_out = 0;
				p_txtError = ex.Message;
				return 0;
			}
			catch (TimeoutException ex)
			{
				p_data_out = 0;
				p_txtError = ex.Message;
				return 0;
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
		}

		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] arrdata_in;
			if (pDataIN is System.DBNull)
			{
				// DBNull is sent as { "" }. This cast runs outside the try, so input that is not
				// an array raises InvalidCastException without a COMException wrapper.
				arrdata_in = new object[] {""};
			}
			else
			{
				arrdata_in = (object[])pDataIN;
			}
			
			try
			{
				object[] gdata_out;
				int resultado = com.Generic(arrdata_in, out gdata_out);
				pDataOUT = gdata_out;
				return resultado;
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				// No reconnect is tried, and the caller gets the fixed inactivity message after
				// the exception type.
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
			}
		}

		public DateTime BuscarFechaServidor()
		{
			try
			{
				// The date comes from the server, not the local clock, and failures are only
				// reported, never retried.
				return com.BuscarFechaServidor();
			}
			catch (FaultException fex)
			{
				throw new System.Runtime.InteropServices.COMException(fex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message );
			}
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			try
			{
				com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
				// The cast is inside the try, so input that is not an array surfaces as a
				// COMException naming InvalidCastException.
				object[] larrPrograma = (object[]) pArrPrograma;
				object[] gdata_out;
				com.BuscarPathProgramaArreglo(larrPrograma, pStParams, pStTipUsua, pStCodUsua, out gdata_out);
				pDataOUT = gdata_out;
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public int GenerarRMT(object pDataIN)
		{
			try
			{
				// Input that is not an array fails here and is reported by the general catch, with
				// no retry on connection loss.
				object[] arrdata_in = (object[])pDataIN;
				return com.GenerarRMT(arrdata_in);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
				// Same shape as GenerarRMT: the input is cast, the result is discarded, and errors
				// are reported without reconnecting.
				object[] arrdata_in = (object[])pDataIN;
				com.AsignaEmpresa(arrdata_in);
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)  
		{
			try
			{
				object[] arr_datain = (object[])pDataIN;
				object[] arr_dataout;
				int li_result = com.EjecutarSQL(arr_datain, out arr_dataout, out pStError);
				pDataOUT = arr_dataout;
				return li_result;
			}
			catch (FaultException ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// After reconnecting, the input is cast again and the statement is sent a second
				// time. Any failure of that send escapes without a COMException wrapper.
				InicializaServer();
				object[] arr_datain2 = (object[])pDataIN;
				object[] arr_dataout2;
				int li_result2 = com.EjecutarSQL(arr_datain2, out arr_dataout2, out pStError);
				pDataOUT = arr_dataout2;
				return li_result2;
			}
			catch (TimeoutException)
			{
				// A timeout takes the same reconnect-and-resend path as a lost connection.
				InicializaServer();
				object[] arr_datain2 = (object[])pDataIN;
				object[] arr_dataout2;
				int li_result2 = com.EjecutarSQL(arr_datain2, out arr_dataout2, out pStError);
				pDataOUT = arr_dataout2;
				return li_result2;
			}
			catch (Exception ex)
			{
				throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public void Dispose()
		{
			if (null != com)
			{
				IClientChannel channel = (IClientChannel)com;
				// A faulted channel is aborted because Close on a faulted channel throws. A
				// channel in any other state is closed normally.
				if (channel.State == CommunicationState.Faulted)
				{
					channel.Abort();
				}
				else
				{
					channel.Close();
				}
			}
		}
	}
}
