/*
 * Shows topics from a compiled help file in an embedded browser control. ShowHelpTopic builds an
 * ms-its URL from HelpFilePath and the topic. It skips navigation when that URL is already current
 * or was just requested, and it shows an empty page for URLs that failed before. OnNavigateError
 * cancels failed navigations and records their URLs, and OnNavigateComplete tracks the URL
 * actually shown. OnLoad installs a site whose TranslateUrl redirects the browser's DNS error page
 * to DefaultTopic or a blank page.
 */
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Windows.Forms;

using AxSHDocVw;

using Ixlavik.TouchPanel2V20.UIControls.ComInterfaces;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ContextHelpControl : UserControl
	{
		#region Public methods
		public ContextHelpControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_clWebBrowser.NavigateError += new DWebBrowserEvents2_NavigateErrorEventHandler(OnNavigateError);
			m_clWebBrowser.TabIndex = 100;	// otherwise it seems to grab the focus several times :-(

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public string HelpFilePath
		{
			get { return m_strHelpFilePath; }
			set { m_strHelpFilePath = value; }
		}

		public string DefaultTopic
		{
			get { return m_strDefaultTopic; }
			set { m_strDefaultTopic = value; }
		}

		public void ShowHelpTopic(string strTopic)
		{
			if (m_strHelpFilePath != null && m_strHelpFilePath.Length > 0 &&
				strTopic != null && strTopic.Length > 0)
			{
				// Both parts are URL-path encoded, so spaces become %20; topic "Intro" yields
				// "ms-its:<encoded path>::Intro.htm".
				string strURL = string.Format("{0}:{1}::{2}.htm",
					ContextHelpControl.strProtocol,
					HttpUtility.UrlPathEncode(m_strHelpFilePath),
					HttpUtility.UrlPathEncode(strTopic));
				// Only the key matters, and it must equal the URL string the browser reported in
				// NavigateError.
				if (m_listNonExistentPages.Contains(strURL))
				{
					Empty();
				}
				else if (strURL != m_strCurrentURL && strURL != m_strLastURL)
				{
					m_clWebBrowser.ShowURL(strURL);
					m_strLastURL = strURL;
				}
			}
			else
			{
				Empty();
			}
		}

		public void Empty()
		{
			// Avoids reloading a page that is already blank.
			if (m_strCurrentURL != "about:blank")
			{
				m_clWebBrowser.ShowEmpty();
			}
			// Reset so that the same topic can be shown again after the control was emptied.
			m_strLastURL = null;
		}
		#endregion

		#region Private methods
		private class ContextHelpControlBrowserSite : WebBrowserSite
		{
			private ContextHelpControl m_clControl;

			public ContextHelpControlBrowserSite(ContextHelpControl clControl)
			{
				m_clControl = clControl;
			}

			public override int TranslateUrl(uint dwTranslate, string pchURLIn, out string ppchURLOut)
			{
				// Exact string match on the browser's DNS error page; all other URLs take the base
				// behaviour, which returns them unchanged.
				if (pchURLIn == "res://ieframe.dll/dnserrordiagoff_webOC.htm")
				{
					if (m_clControl.m_strDefaultTopic.Length > 0 &&
						!(pchURLIn.EndsWith(m_clControl.m_strDefaultTopic + ".htm")))
					{
						// After a "URL not found" error with a topic included in the current URL, IE remembers 
						// the the URL before the error page and assumes that what we want to show is the page under 
						// that URL. So - that page should always be the "default page", which should be located in the
						// same directory as the help file...
						ppchURLOut = string.Format("{0}:{1}::{2}.htm",
							ContextHelpControl.strProtocol,
							HttpUtility.UrlPathEncode(m_clControl.m_strHelpFilePath),
							HttpUtility.UrlPathEncode(m_clControl.m_strDefaultTopic));
					}
					else
					{
						ppchURLOut = "about:blank";
					}
					// S_OK makes the browser use ppchURLOut in place of the error page.
					return COM_constants.S_OK;
				}
				return base.TranslateUrl(dwTranslate, pchURLIn, out ppchURLOut);
			}
		}


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContextHelpControl));
			this.m_clWebBrowser = new WebBrowserControl();
			((System.ComponentModel.ISupportInitialize)(this.m_clWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// m_clWebBrowser
			// 
			this.m_clWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_clWebBrowser.Enabled = false;
			this.m_clWebBrowser.Location = new System.Drawing.Point(0, 0);
			this.m_clWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_clWebBrowser.OcxState")));
			this.m_clWebBrowser.Size = new System.Drawing.Size(272, 264);
			this.m_clWebBrowser.TabIndex = 100;
			this.m_clWebBrowser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.OnNavigateComplete);
			// 
			// ContextHelpControl
			// 
			this.Controls.Add(this.m_clWebBrowser);
			this.Name = "ContextHelpControl";
			this.Size = new System.Drawing.Size(272, 264);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.m_clWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Private members
		private const string strProtocol = "ms-its";
		private WebBrowserControl m_clWebBrowser;
		private ContextHelpControlBrowserSite m_clWebBrowserSite = null;
		private System.ComponentModel.Container components;
		#endregion

		#region Event handling
		private void OnNavigateError(object sender, DWebBrowserEvents2_NavigateErrorEvent e)
		{
			Trace.WriteLine(string.Format("1#Could not navigate to {0}: ${1:X8}",
				e.uRL, e.statusCode));
			e.cancel = true;
			// Records the failed URL so that later ShowHelpTopic calls for it go straight to
			// Empty.
			m_listNonExistentPages[(string) e.uRL] = true;
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Created once and reused if the control loads again.
			if (m_clWebBrowserSite == null)
			{
				m_clWebBrowserSite = new ContextHelpControlBrowserSite(this);
			}
			m_clWebBrowser.SetSite(m_clWebBrowserSite);

			Empty();
		}

		private void OnNavigateComplete(object sender, DWebBrowserEvents2_NavigateComplete2Event e)
		{
			// Updated only when a navigation completes, unlike m_strLastURL, which is set when a
			// navigation is requested.
			m_strCurrentURL = (string) e.uRL;
		}

		#endregion

		#region Private data
		private string m_strHelpFilePath;
		private string m_strDefaultTopic;
		private string m_strLastURL;
		private string m_strCurrentURL;
		private Hashtable m_listNonExistentPages = new Hashtable();
		#endregion
	}
}
