// Stands in for SHDocVw.OLECMDID of the type library of shdocvw.dll (Interop.SHDocVw).
namespace SHDocVw
{
	/// <summary>
	/// Commands of AxWebBrowser.ExecWB.
	/// </summary>
	public enum OLECMDID
	{
		OLECMDID_PRINT = 6
	}
}
