// Stands in for SHDocVw.OLECMDEXECOPT of the type library of shdocvw.dll (Interop.SHDocVw).
namespace SHDocVw
{
	/// <summary>
	/// How AxWebBrowser.ExecWB runs its command.
	/// </summary>
	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_PROMPTUSER = 1
	}
}
