// Stands in for AxSHDocVw.AxWebBrowser, the ActiveX wrapper (made by aximp from shdocvw.dll) of
// Internet Explorer's WebBrowser control, which Mono cannot host. This is a plain read-only text
// box: HTML put into its Document shows as text without tags; a URL it navigates to cannot be
// loaded here, so it shows the document's name (for a topic of a compiled help file
// "ms-its:<file>::<topic>", the topic). It prints the text it shows.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace AxSHDocVw
{
	/// <summary>
	/// Browser control. Navigation completes after the calling message has been handled, as in
	/// the browser; no navigation fails, so NavigateError is never raised.
	/// </summary>
	public class AxWebBrowser : TextBox, ISupportInitialize
	{
		private WebBrowserDocument m_clDocument;
		private AxHost.State m_clOcxState;
		private string m_strPrintRest;

		public AxWebBrowser()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Vertical;
			m_clDocument = new WebBrowserDocument(this);
		}

		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
		public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		/// <summary>
		/// The document shown (a WebBrowserDocument); it is reached through late binding.
		/// </summary>
		public object Document
		{
			get { return m_clDocument; }
		}

		/// <summary>
		/// The designer's saved state of the ActiveX control; it is kept and not used.
		/// </summary>
		public AxHost.State OcxState
		{
			get { return m_clOcxState; }
			set { m_clOcxState = value; }
		}

		/// <summary>
		/// Right-to-left reading as a flag, as AxHost has it.
		/// </summary>
		public new bool RightToLeft
		{
			get { return base.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
			set { base.RightToLeft = value ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// There is no ActiveX object behind the stand-in.
		/// </summary>
		public object GetOcx()
		{
			return null;
		}

		/// <summary>
		/// Shows the document at URL (about:blank shows nothing); the other arguments are not used.
		/// </summary>
		public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			string strURL = (string)URL;
			int nTopic = strURL.LastIndexOf("::");
			Text = strURL == "about:blank" ? "" : Uri.UnescapeDataString(nTopic < 0 ? strURL : strURL.Substring(nTopic + 2));
			BeginInvoke(new MethodInvoker(delegate { OnNavigated(strURL); }));
		}

		/// <summary>
		/// Runs the print command, the only one sent: asks for the printer and prints the text
		/// shown, under the document's title.
		/// </summary>
		public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			using (PrintDocument clPrintDocument = new PrintDocument())
			using (PrintDialog clPrintDialog = new PrintDialog())
			{
				clPrintDocument.DocumentName = m_clDocument.title;
				clPrintDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
				clPrintDialog.Document = clPrintDocument;
				if (clPrintDialog.ShowDialog(this) == DialogResult.OK)
				{
					m_strPrintRest = Text;
					clPrintDocument.Print();
				}
			}
		}

		private void OnNavigated(string strURL)
		{
			if (NavigateComplete2 != null)
			{
				NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(strURL));
			}
			if (DocumentComplete != null)
			{
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent());
			}
		}

		/// <summary>
		/// Prints as much of the remaining text as fits on the page.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			int sdwChars, sdwLines;
			e.Graphics.MeasureString(m_strPrintRest, Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out sdwChars, out sdwLines);
			e.Graphics.DrawString(m_strPrintRest, Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
			m_strPrintRest = m_strPrintRest.Substring(sdwChars);
			e.HasMorePages = m_strPrintRest.Length > 0;
		}
	}
}
