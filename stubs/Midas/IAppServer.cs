// Stand-in for the interop assembly of Delphi's MIDAS type library, which declares the IAppServer
// interface that Delphi clients call. No registry serves that assembly, so this holds only the
// members that KEdMasce implements, in the signatures that KEdMasce's public methods have.
namespace Midas
{
	/// <summary>
	/// The MIDAS application server interface that a Delphi client calls through COM.
	/// </summary>
	public interface IAppServer
	{
		object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
		object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData);
		object AS_DataRequest(string ProviderName, object Data);
		object AS_GetProviderNames();
		object AS_GetParams(string ProviderName, ref object OwnerData);
		object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
		void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
	}
}
