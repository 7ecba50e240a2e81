// Stands in for the MSHTML document that AxWebBrowser.Document gives (see AxWebBrowser.cs).
using System.Text.RegularExpressions;
using System.Web;

namespace AxSHDocVw
{
	/// <summary>
	/// Document of the browser stand-in, used through late binding: setting body.innerHTML shows
	/// that HTML as text, title names the document when printed. The document is its own body.
	/// </summary>
	public class WebBrowserDocument
	{
		private AxWebBrowser m_clBrowser;
		private string m_strTitle;

		internal WebBrowserDocument(AxWebBrowser clBrowser)
		{
			m_clBrowser = clBrowser;
		}

		public object body
		{
			get { return this; }
		}

		/// <summary>
		/// Shows the HTML without its tags: whitespace runs become one space, the ends of lines,
		/// paragraphs, headings, rows and list items become line breaks, table cells are parted
		/// by tabs.
		/// </summary>
		public string innerHTML
		{
			set
			{
				string strText = Regex.Replace(value, @"\s+", " ");
				strText = Regex.Replace(strText, @"\s*<(br|/p|/div|/h\d|/tr|/li|/table)\b[^>]*>\s*", "\r\n", RegexOptions.IgnoreCase);
				strText = Regex.Replace(strText, @"</t[dh]>", "\t", RegexOptions.IgnoreCase);
				m_clBrowser.Text = HttpUtility.HtmlDecode(Regex.Replace(strText, "<[^>]*>", ""));
			}
		}

		public string title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}
	}
}
