/*
 * Wraps the ActiveX web browser with helpers to open a URL, show a blank page and set the OLE
 * client site of the underlying object.
 */
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for WebBrowserControl.
	/// </summary>
	public class WebBrowserControl : AxSHDocVw.AxWebBrowser
	{
		public WebBrowserControl() : base()
		{
		}

		public void ShowURL(string strURL)
		{
			// Skipped in design mode; Navigate2 takes its arguments by ref as objects, with null
			// for the optional ones.
			if (!DesignMode) {
				object clURL = strURL;
				object clNull = null;

				Navigate2(ref clURL, ref clNull, ref clNull, ref clNull, ref clNull);
			}
		}

		public void ShowEmpty()
		{
			ShowURL("about:blank");
		}

		internal void SetSite(WebBrowserSite clSite)
		{
			ComInterfaces.IOleObject clOleObject = GetOcx() as ComInterfaces.IOleObject;
			if (clOleObject != null)
				clOleObject.SetClientSite(clSite);
		}
	}
}
