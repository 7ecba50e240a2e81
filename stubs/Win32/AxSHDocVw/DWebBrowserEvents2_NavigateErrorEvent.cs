// Stands in for the NavigateError event arguments and handler of AxSHDocVw (see AxWebBrowser.cs).
namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);

	/// <summary>
	/// Arguments of AxWebBrowser.NavigateError: the URL, the status code, and cancel, which a
	/// handler sets to keep the browser from showing its error page.
	/// </summary>
	public class DWebBrowserEvents2_NavigateErrorEvent
	{
		public object uRL;
		public object statusCode;
		public bool cancel;
	}
}
