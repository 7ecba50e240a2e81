/*
 * Shows an XML document as HTML in an embedded browser control and sends it to the printer. On
 * load the form navigates the browser to about:blank. When that page completes, LoadDocument
 * transforms the XML with an embedded PrintData.xsl and rewrites image and url( references to a
 * temp folder that it fills with PNG files. It then pushes the body, title and styles into the
 * live page through late-bound calls. Setting Document while the form is visible reloads at once.
 * With PrintAndExitImmediately the window starts minimized, prints when the page completes and
 * then closes itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for PrintPreviewDialog.
	/// </summary>
	public class PrintPreviewDialog : System.Windows.Forms.Form
	{
		private WebBrowserControl m_clWebBrowser;
		private WebBrowserSite m_clWebBrowserSite;
		private System.Windows.Forms.Button m_clPrint;
		private System.Windows.Forms.Button m_clClose;
		/// <summary>
		/// Shared by all instances: the first transform loaded in the process rewrites every
		/// E{n}.png, and later loads only write files that are missing.
		/// </summary>
		private static bool c_boReCreateCachedImageFiles = true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private	System.ComponentModel.Container components;
		private	XmlDocument	m_clXmlDocument;			// the xml document to print
		private string m_strPrintTitle;					// the window title for printing purposes
		private	XslTransform	m_clTransform;			// the transform to be used for printing
		private PersistAppearance	m_clPersistAppearance = new PersistAppearance("PrintPreview");
		private	bool	m_boPrintAndExitImmediately;		// if this is true, will print on document load and then close the dialog window

		public PrintPreviewDialog()
		{
			InitializeComponent();
			// LoadDocument depends on the page these events report; it cannot fill the body before
			// the browser has a document.
			m_clWebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.OnDocumentComplete);
			m_clWebBrowser.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateError);
			m_clPersistAppearance.InitPosition(this);
		}
		
		public bool PrintAndExitImmediately
		{
			get
			{
				return m_boPrintAndExitImmediately;
			}
			set
			{
				m_boPrintAndExitImmediately = value;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		public XmlDocument Document
		{
			get
			{
				return m_clXmlDocument;
			}
			set
			{
				// While the form is hidden the document is only stored; OnDocumentComplete picks
				// it up after the blank page loads.
				m_clXmlDocument = value;
				if (Visible)
				{
					LoadDocument();
				}
			}
		}
		
		public string PrintTitle
		{
			get
			{
				return m_strPrintTitle;
			}
			set
			{
				m_strPrintTitle = value;
			}
		}
		
#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(PrintPreviewDialog));
			this.m_clWebBrowser = new WebBrowserControl();
			this.m_clPrint = new System.Windows.Forms.Button();
			this.m_clClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_clWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// m_clWebBrowser
			// 
			((System.Windows.Forms.Control)this.m_clWebBrowser).AccessibleDescription = resources.GetString("m_clWebBrowser.AccessibleDescription");
			((System.Windows.Forms.Control)this.m_clWebBrowser).AccessibleName = resources.GetString("m_clWebBrowser.AccessibleName");
			((System.Windows.Forms.Control)this.m_clWebBrowser).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWebBrowser.Anchor")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clWebBrowser.BackgroundImage")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWebBrowser.Dock")));
			this.m_clWebBrowser.Enabled = ((bool)(resources.GetObject("m_clWebBrowser.Enabled")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).Font = ((System.Drawing.Font)(resources.GetObject("m_clWebBrowser.Font")));
			this.m_clWebBrowser.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWebBrowser.ImeMode")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).Location = ((System.Drawing.Point)(resources.GetObject("m_clWebBrowser.Location")));
			this.m_clWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_clWebBrowser.OcxState")));
			this.m_clWebBrowser.RightToLeft = ((bool)(resources.GetObject("m_clWebBrowser.RightToLeft")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).Size = ((System.Drawing.Size)(resources.GetObject("m_clWebBrowser.Size")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).TabIndex = ((int)(resources.GetObject("m_clWebBrowser.TabIndex")));
			((System.Windows.Forms.Control)this.m_clWebBrowser).Text = resources.GetString("m_clWebBrowser.Text");
			((System.Windows.Forms.Control)this.m_clWebBrowser).Visible = ((bool)(resources.GetObject("m_clWebBrowser.Visible")));
			// 
			// m_clPrint
			// 
			this.m_clPrint.AccessibleDescription = resources.GetString("m_clPrint.AccessibleDescription");
			this.m_clPrint.AccessibleName = resources.GetString("m_clPrint.AccessibleName");
			this.m_clPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clPrint.Anchor")));
			this.m_clPrint.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clPrint.BackgroundImage")));
			this.m_clPrint.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clPrint.Dock")));
			this.m_clPrint.Enabled = ((bool)(resources.GetObject("m_clPrint.Enabled")));
			this.m_clPrint.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clPrint.FlatStyle")));
			this.m_clPrint.Font = ((System.Drawing.Font)(resources.GetObject("m_clPrint.Font")));
			this.m_clPrint.Image = ((System.Drawing.Image)(resources.GetObject("m_clPrint.Image")));
			this.m_clPrint.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clPrint.ImageAlign")));
			this.m_clPrint.ImageIndex = ((int)(resources.GetObject("m_clPrint.ImageIndex")));
			this.m_clPrint.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clPrint.ImeMode")));
			this.m_clPrint.Location = ((System.Drawing.Point)(resources.GetObject("m_clPrint.Location")));
			this.m_clPrint.Name = "m_clPrint";
			this.m_clPrint.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clPrint.RightToLeft")));
			this.m_clPrint.Size = ((System.Drawing.Size)(resources.GetObject("m_clPrint.Size")));
			this.m_clPrint.TabIndex = ((int)(resources.GetObject("m_clPrint.TabIndex")));
			this.m_clPrint.Text = resources.GetString("m_clPrint.Text");
			this.m_clPrint.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clPrint.TextAlign")));
			this.m_clPrint.Visible = ((bool)(resources.GetObject("m_clPrint.Visible")));
			this.m_clPrint.Click += new System.EventHandler(this.OnPrint);
			// 
			// m_clClose
			// 
			this.m_clClose.AccessibleDescription = resources.GetString("m_clClose.AccessibleDescription");
			this.m_clClose.AccessibleName = resources.GetString("m_clClose.AccessibleName");
			this.m_clClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clClose.Anchor")));
			this.m_clClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clClose.BackgroundImage")));
			this.m_clClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_clClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clClose.Dock")));
			this.m_clClose.Enabled = ((bool)(resources.GetObject("m_clClose.Enabled")));
			this.m_clClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clClose.FlatStyle")));
			this.m_clClose.Font = ((System.Drawing.Font)(resources.GetObject("m_clClose.Font")));
			this.m_clClose.Image = ((System.Drawing.Image)(resources.GetObject("m_clClose.Image")));
			this.m_clClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clClose.ImageAlign")));
			this.m_clClose.ImageIndex = ((int)(resources.GetObject("m_clClose.ImageIndex")));
			this.m_clClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clClose.ImeMode")));
			this.m_clClose.Location = ((System.Drawing.Point)(resources.GetObject("m_clClose.Location")));
			this.m_clClose.Name = "m_clClose";
			this.m_clClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clClose.RightToLeft")));
			this.m_clClose.Size = ((System.Drawing.Size)(resources.GetObject("m_clClose.Size")));
			this.m_clClose.TabIndex = ((int)(resources.GetObject("m_clClose.TabIndex")));
			this.m_clClose.Text = resources.GetString("m_clClose.Text");
			this.m_clClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clClose.TextAlign")));
			this.m_clClose.Visible = ((bool)(resources.GetObject("m_clClose.Visible")));
			// 
			// PrintPreviewDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_clClose;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.m_clClose);
			this.Controls.Add(this.m_clPrint);
			this.Controls.Add(this.m_clWebBrowser);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PrintPreviewDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.m_clWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
#endregion
		
		/// <summary>
		/// Runs after the about:blank navigation started in OnLoad finishes, which is the point at
		/// which the page body can be replaced.
		/// </summary>
		private void OnDocumentComplete(Object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			if (!DesignMode)
			{
				if (m_clXmlDocument != null)
				{
					LoadDocument();
				}
				if (m_boPrintAndExitImmediately)
				{
					Print();
					// The Close button carries DialogResult.Cancel, so clicking it ends the dialog
					// as if the user had closed it.
					m_clClose.PerformClick();
				}
			}
		}
			
		private void OnNavigateError(Object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
		{
			System.Diagnostics.Trace.WriteLine(String.Format("E#Could not navigate to {0}: ${1:X8}", e.uRL, e.statusCode));
			e.cancel = true;
		}
			
		private void LoadDocument()
		{
			// Icons and element images are cached here under the temp path, and the rewritten HTML
			// points into this folder.
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Ixlavik.tp2.icons");
			
			try
			{
				if (!System.IO.Directory.Exists(dir))
					System.IO.Directory.CreateDirectory(dir);
				
				// Each icon is copied from an embedded resource only if its file is absent; an
				// exception ends the loop and is traced, and the transform still runs.
				foreach (string pngFile in new string[] { "IconError.png", "IconWarning.png", "IconInfo.png" })
				{
					if (!System.IO.File.Exists(System.IO.Path.Combine(dir, pngFile)))
					{
						Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ixlavik.TouchPanel2V20.UIControls." + pngFile);
						if (s != null)
						{
							using (FileStream f = new FileStream(System.IO.Path.Combine(dir, pngFile), FileMode.CreateNew))
							{
								byte[] b = new byte[s.Length];
								s.Read(b, 0, (int)s.Length);
								f.Write(b, 0, (int)s.Length);
							}
						}
						else
						{
							System.Diagnostics.Trace.WriteLine("Failed to locate Ixlavik.TouchPanel2V20.UIControls." + pngFile);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("W#Error creating icon files in temp directory: " + ex.ToString());
			}

			//	get the transform if we have not already done so...
			if (m_clTransform == null)
			{
				Stream clXslStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ixlavik.TouchPanel2V20.UIControls.PrintData.xsl");
				if (clXslStream == null)
				{
					Trace.WriteLine("Failed to locate Ixlavik.TouchPanel2V20.UIControls.PrintData.xsl");
					// Returns before the transform is assigned, so it stays null and the next call
					// tries again.
					return;
				}
				m_clTransform = new XslTransform();
				try
				{
					m_clTransform.Load(new XmlTextReader(clXslStream), null, null);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(string.Format("Failed to load PrintData.xsl: {0}", ex));
					// The error is rethrown to the caller, which is either the Document setter or
					// OnDocumentComplete.
					throw;
				}
				
				// Copy the image files to the temp directory...
				ResourceManager	clResources = new ResourceManager(typeof(ElementTreeControl));
				System.Windows.Forms.ImageList clImageList = new System.Windows.Forms.ImageList();
				clImageList.ImageSize = new System.Drawing.Size(16, 16);
				// The images come from ElementTreeControl's resources and are saved as E0.png,
				// E1.png and so on, in index order.
				clImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(clResources.GetObject("m_clElementImageList.ImageStream")));
				clImageList.TransparentColor = System.Drawing.Color.Transparent;
				for (int i = 0; i < clImageList.Images.Count; i++)
				{
					string	dest = System.IO.Path.Combine(dir, String.Format("E{0}.png", i));
					if (c_boReCreateCachedImageFiles || !File.Exists(dest))
						clImageList.Images[i].Save(dest,  System.Drawing.Imaging.ImageFormat.Png);
				}
				c_boReCreateCachedImageFiles = false;
			}
				
			//	transform the document to html text using the transform object we've just loaded..
			StringBuilder	clSb = new StringBuilder();
			StringWriter	clSw = new StringWriter(clSb);
			// The output is collected as a string so that its body and style parts can be cut out.
			m_clTransform.Transform(m_clXmlDocument, null, clSw, null);
			
			//	load the document into the embedded html control...
			string strHTML = clSb.ToString();
			string strBody;
			
			//	issue: instead of creating the body, replace its content after it has been created....
			int nBodyStart = strHTML.IndexOf("<body>");
			int nBodyEnd = strHTML.IndexOf("</body>");
			if (nBodyStart >= 0 && nBodyEnd > nBodyStart)
			{
				// 6 is the length of "<body>": with "<body>" at 10 and "</body>" at 40, the body
				// is the 24 characters starting at 16, trimmed.
				strBody = strHTML.Substring(nBodyStart + 6, nBodyEnd - nBodyStart - 6).Trim();
			}
			else
			{
				strBody = strHTML;
			}
			strBody = strBody.Replace("<img src=\"", "<img src=\"file://" + dir.Replace(@"\", "/") + "/");
			strBody = strBody.Replace("url(", "url(" + dir.Replace(@"\", "/") + "/");
			
			object doc = m_clWebBrowser.Document;
			// The browser document is reached by late binding, so the member names are resolved by
			// name at run time.
			object bodyObject = doc.GetType().InvokeMember("body", System.Reflection.BindingFlags.GetProperty, null, doc, null);
			bodyObject.GetType().InvokeMember("innerHTML", System.Reflection.BindingFlags.PutDispProperty, null, bodyObject, new object[] { strBody });

			// set the html page title with the window caption
			doc.GetType().InvokeMember("title", System.Reflection.BindingFlags.PutDispProperty, null, doc, new object[] { PrintTitle });
			
			// set the style sheet (since we cannot add the styles to the body because we are not allowed to set innerText)
			try
			{
				int nTagStart = strHTML.IndexOf("<style type=\"text/css\">");
				int nTagEnd = strHTML.IndexOf("</style>");
				if (nTagStart >= 0 && nTagEnd > nTagStart)
				{
					// 23 is the length of the opening style tag including its type attribute; only
					// this exact spelling of the tag is found.
					string strStyle = strHTML.Substring(nTagStart + 23, nTagEnd - nTagStart - 23).Trim();
					strStyle = strStyle.Replace("<img src=\"", "<img src=\"file://" + dir.Replace(@"\", "/") + "/");
					strStyle = strStyle.Replace("url(", "url(" + dir.Replace(@"\", "/") + "/");

					object styleSheets = doc.GetType().InvokeMember("styleSheets", System.Reflection.BindingFlags.GetProperty, null, doc, null);
					object styleSheetObject;
					object length = styleSheets.GetType().InvokeMember("length", System.Reflection.BindingFlags.GetProperty, null, styleSheets, null);
					// A blank page may have no style sheet, so one is created; otherwise the text
					// of the first sheet is replaced.
					if ((int)length == 0)
						styleSheetObject = doc.GetType().InvokeMember("createStyleSheet", System.Reflection.BindingFlags.InvokeMethod, null, doc, null);
					else
						styleSheetObject = styleSheets.GetType().InvokeMember("item", System.Reflection.BindingFlags.GetProperty, null, styleSheets, new object[] { 0 });
					styleSheetObject.GetType().InvokeMember("cssText", System.Reflection.BindingFlags.PutDispProperty, null, styleSheetObject, new object[] { strStyle });
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(String.Format("Exception {0} while setting style sheet", ex));
			}
		}
			
		private void OnLoad(object sender, System.EventArgs e)
		{
			if (m_clWebBrowserSite == null)
			{
				m_clWebBrowserSite = new WebBrowserSite();
			}
			// The site object is created once and reused if the form loads again.
			m_clWebBrowser.SetSite(m_clWebBrowserSite);
			if (!DesignMode)
			{
				object	o1 = "about:blank"; object o2 = null; object o3 = null; object o4 = null; object o5 = null;
				// Loading a blank page gives the browser a document whose body LoadDocument can
				// fill; Navigate2 takes all its arguments by reference.
				m_clWebBrowser.Navigate2(ref o1, ref o2, ref o3, ref o4, ref o5);
			}
			if (m_boPrintAndExitImmediately)
			{
				// Minimized so the automatic print-and-close runs without showing the preview.
				WindowState = System.Windows.Forms.FormWindowState.Minimized;
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			m_clPersistAppearance.SavePosition(this);
			base.OnClosing (e);
		}
			
		public void Print()
		{
			object o1 = (Int16)2;
			object o2 = null;
			// Asks the user through the print dialog before printing the current page.
			m_clWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref o1, ref o2);
		}
			
		private void OnPrint(object sender, System.EventArgs e)
		{
			Print();
			// Returns focus to the preview after the print call.
			Focus();
		}
	}
}	//	namespace
