// Stands in for the NavigateComplete2 event arguments and handler of AxSHDocVw (see AxWebBrowser.cs).
namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

	/// <summary>
	/// Arguments of AxWebBrowser.NavigateComplete2: the URL navigated to.
	/// </summary>
	public class DWebBrowserEvents2_NavigateComplete2Event
	{
		public object uRL;

		public DWebBrowserEvents2_NavigateComplete2Event(object uRL)
		{
			this.uRL = uRL;
		}
	}
}
