// Stands in for the DocumentComplete event arguments and handler of AxSHDocVw (see AxWebBrowser.cs).
namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	/// <summary>
	/// Arguments of AxWebBrowser.DocumentComplete; its handlers read none.
	/// </summary>
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
	}
}
