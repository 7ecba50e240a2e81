/*
 * A modal options form for three settings: the program's UI language, the device's display
 * language, and an FTP proxy. On Load, OnLoad fills both language lists and reads stored values
 * from GlobalUserSettings. OnOK writes the choices back, sets the device's current text language,
 * and records whether that language really changed. The Validating handlers keep focus in a proxy
 * box until its text parses, and the Validated handlers then clear the error icon.
 * DisplayLanguageChanged is only meaningful after OnOK has run, because OnLoad resets it to false.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class OptionsDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button m_clCancel;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_clUILanguage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox m_clDisplayLanguage;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Supplies the display language list through its TextResourceManager, and receives the
		/// chosen language index in OnOK.
		/// </summary>
		private Device m_clDevice;

		private System.Windows.Forms.TabControl m_clTabControl;
		private System.Windows.Forms.TabPage m_clPageLanguage;
		private System.Windows.Forms.TabPage m_clPageFtp;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Despite its name this is a CheckBox. Its Checked state drives the visibility of the
		/// address and port fields through UseFtpProxyComboBox_CheckedChanged.
		/// </summary>
		private System.Windows.Forms.CheckBox m_clUseFtpProxyComboBox;
		private System.Windows.Forms.TextBox m_clProxyAddressTextBox;
		private System.Windows.Forms.TextBox m_clProxyPortTextBox;
		/// <summary>
		/// Shows the validation message next to whichever proxy box failed to parse. The Validated
		/// handlers clear the message by setting an empty string.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;

		/// <summary>
		/// clDevice must not be null, since OnLoad reads its TextResourceManager.
		/// </summary>
		public OptionsDialog(Device clDevice)
		{
			InitializeComponent();
			m_clDevice = clDevice;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Private Attributes

		/// <summary>
		/// Only true when the last OnOK call moved the device to a different language index.
		/// </summary>
		private bool m_boDisplayLanguageChanged;

		#endregion


		#region Public Properties

		public bool DisplayLanguageChanged
		{
			get { return m_boDisplayLanguageChanged; }
		}

		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_clUILanguage = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_clDisplayLanguage = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_clTabControl = new System.Windows.Forms.TabControl();
			this.m_clPageLanguage = new System.Windows.Forms.TabPage();
			this.m_clPageFtp = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_clUseFtpProxyComboBox = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_clProxyAddressTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.m_clProxyPortTextBox = new System.Windows.Forms.TextBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.m_clTabControl.SuspendLayout();
			this.m_clPageLanguage.SuspendLayout();
			this.m_clPageFtp.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.m_clCancel, "m_clCancel");
			this.m_clCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.m_clCancel.CausesValidation = false;
			this.m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.errorProvider1.SetError(this.m_clCancel, resources.GetString("m_clCancel.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clCancel.IconAlignment"))));
			this.m_clCancel.Name = "m_clCancel";
			this.errorProvider1.SetIconPadding(this.m_clCancel, ((int)(resources.GetObject("m_clCancel.IconPadding"))));
			resources.ApplyResources(this.m_clOK, "m_clOK");
			this.m_clOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.errorProvider1.SetError(this.m_clOK, resources.GetString("m_clOK.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clOK.IconAlignment"))));
			this.m_clOK.Name = "m_clOK";
			this.errorProvider1.SetIconPadding(this.m_clOK, ((int)(resources.GetObject("m_clOK.IconPadding"))));
			this.m_clOK.Click += new System.EventHandler(this.OnOK);
			resources.ApplyResources(this.label1, "label1");
			this.errorProvider1.SetError(this.label1, resources.GetString("label1.Error"));
			this.errorProvider1.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.label1.Name = "label1";
			this.errorProvider1.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
			resources.ApplyResources(this.m_clUILanguage, "m_clUILanguage");
			this.m_clUILanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider1.SetError(this.m_clUILanguage, resources.GetString("m_clUILanguage.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clUILanguage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clUILanguage.IconAlignment"))));
			this.m_clUILanguage.Items.AddRange(new object[] {
																resources.GetString("m_clUILanguage.Items")});
			this.m_clUILanguage.Name = "m_clUILanguage";
			this.errorProvider1.SetIconPadding(this.m_clUILanguage, ((int)(resources.GetObject("m_clUILanguage.IconPadding"))));
			resources.ApplyResources(this.label2, "label2");
			this.errorProvider1.SetError(this.label2, resources.GetString("label2.Error"));
			this.errorProvider1.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
			this.label2.Name = "label2";
			this.errorProvider1.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
			resources.ApplyResources(this.m_clDisplayLanguage, "m_clDisplayLanguage");
			this.m_clDisplayLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider1.SetError(this.m_clDisplayLanguage, resources.GetString("m_clDisplayLanguage.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clDisplayLanguage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clDisplayLanguage.IconAlignment"))));
			this.m_clDisplayLanguage.Name = "m_clDisplayLanguage";
			this.errorProvider1.SetIconPadding(this.m_clDisplayLanguage, ((int)(resources.GetObject("m_clDisplayLanguage.IconPadding"))));
			resources.ApplyResources(this.label3, "label3");
			this.errorProvider1.SetError(this.label3, resources.GetString("label3.Error"));
			this.errorProvider1.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
			this.label3.Name = "label3";
			this.errorProvider1.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
			resources.ApplyResources(this.m_clTabControl, "m_clTabControl");
			this.m_clTabControl.Controls.Add(this.m_clPageLanguage);
			this.m_clTabControl.Controls.Add(this.m_clPageFtp);
			this.errorProvider1.SetError(this.m_clTabControl, resources.GetString("m_clTabControl.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clTabControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clTabControl.IconAlignment"))));
			this.m_clTabControl.Name = "m_clTabControl";
			this.m_clTabControl.SelectedIndex = 0;
			this.errorProvider1.SetIconPadding(this.m_clTabControl, ((int)(resources.GetObject("m_clTabControl.IconPadding"))));
			resources.ApplyResources(this.m_clPageLanguage, "m_clPageLanguage");
			this.m_clPageLanguage.Controls.Add(this.label1);
			this.m_clPageLanguage.Controls.Add(this.m_clUILanguage);
			this.m_clPageLanguage.Controls.Add(this.label2);
			this.m_clPageLanguage.Controls.Add(this.label3);
			this.m_clPageLanguage.Controls.Add(this.m_clDisplayLanguage);
			this.m_clPageLanguage.Name = "m_clPageLanguage";
			resources.ApplyResources(this.m_clPageFtp, "m_clPageFtp");
			this.m_clPageFtp.Controls.Add(this.groupBox1);
			this.m_clPageFtp.Name = "m_clPageFtp";
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.m_clUseFtpProxyComboBox);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.m_clProxyAddressTextBox);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.m_clProxyPortTextBox);
			this.errorProvider1.SetError(this.groupBox1, resources.GetString("groupBox1.Error"));
			this.errorProvider1.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment"))));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.errorProvider1.SetIconPadding(this.groupBox1, ((int)(resources.GetObject("groupBox1.IconPadding"))));
			resources.ApplyResources(this.m_clUseFtpProxyComboBox, "m_clUseFtpProxyComboBox");
			this.errorProvider1.SetError(this.m_clUseFtpProxyComboBox, resources.GetString("m_clUseFtpProxyComboBox.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clUseFtpProxyComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clUseFtpProxyComboBox.IconAlignment"))));
			this.m_clUseFtpProxyComboBox.Name = "m_clUseFtpProxyComboBox";
			this.errorProvider1.SetIconPadding(this.m_clUseFtpProxyComboBox, ((int)(resources.GetObject("m_clUseFtpProxyComboBox.IconPadding"))));
			this.m_clUseFtpProxyComboBox.CheckedChanged += new System.EventHandler(this.UseFtpProxyComboBox_CheckedChanged);
			resources.ApplyResources(this.label4, "label4");
			this.errorProvider1.SetError(this.label4, resources.GetString("label4.Error"));
			this.errorProvider1.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
			this.label4.Name = "label4";
			this.errorProvider1.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
			resources.ApplyResources(this.m_clProxyAddressTextBox, "m_clProxyAddressTextBox");
			this.errorProvider1.SetError(this.m_clProxyAddressTextBox, resources.GetString("m_clProxyAddressTextBox.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clProxyAddressTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clProxyAddressTextBox.IconAlignment"))));
			this.m_clProxyAddressTextBox.Name = "m_clProxyAddressTextBox";
			this.errorProvider1.SetIconPadding(this.m_clProxyAddressTextBox, ((int)(resources.GetObject("m_clProxyAddressTextBox.IconPadding"))));
			this.m_clProxyAddressTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ProxyAddressTextBox_Validating);
			this.m_clProxyAddressTextBox.Validated += new System.EventHandler(this.ProxyAddressTextBox_Validated);
			resources.ApplyResources(this.label5, "label5");
			this.errorProvider1.SetError(this.label5, resources.GetString("label5.Error"));
			this.errorProvider1.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
			this.label5.Name = "label5";
			this.errorProvider1.SetIconPadding(this.label5, ((int)(resources.GetObject("label5.IconPadding"))));
			resources.ApplyResources(this.m_clProxyPortTextBox, "m_clProxyPortTextBox");
			this.errorProvider1.SetError(this.m_clProxyPortTextBox, resources.GetString("m_clProxyPortTextBox.Error"));
			this.errorProvider1.SetIconAlignment(this.m_clProxyPortTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_clProxyPortTextBox.IconAlignment"))));
			this.m_clProxyPortTextBox.Name = "m_clProxyPortTextBox";
			this.errorProvider1.SetIconPadding(this.m_clProxyPortTextBox, ((int)(resources.GetObject("m_clProxyPortTextBox.IconPadding"))));
			this.m_clProxyPortTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ProxyPortTextBox_Validating);
			this.m_clProxyPortTextBox.Validated += new System.EventHandler(this.ProxyPortTextBox_Validated);
			resources.ApplyResources(this.errorProvider1, "errorProvider1");
			this.errorProvider1.ContainerControl = this;
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.m_clOK;
			this.CancelButton = this.m_clCancel;
			this.Controls.Add(this.m_clTabControl);
			this.Controls.Add(this.m_clCancel);
			this.Controls.Add(this.m_clOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.m_clTabControl.ResumeLayout(false);
			this.m_clPageLanguage.ResumeLayout(false);
			this.m_clPageFtp.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		#region Event Handlers

		void OnLoad(object sender, EventArgs e)
		{
			string strCurrentUILanguage = (string)GlobalUserSettings.Get("UILanguage","");

			if(strCurrentUILanguage.Length == 0)
			{
				// Index 0 is the resource entry added in InitializeComponent, since the folder
				// languages are only appended below.
				m_clUILanguage.SelectedIndex = 0;
			}

			Assembly clMainAssembly = Assembly.GetExecutingAssembly();
			// Each subfolder next to the executable is tried as a culture name. Folders that are
			// no culture, or whose culture has no satellite assembly, throw, are traced and are
			// left out of the list.
			string[] astrLocations = Directory.GetDirectories(Path.GetDirectoryName(clMainAssembly.Location));
			foreach(string strLoc in astrLocations)
			{
				string strUILanguage = Path.GetFileName(strLoc);
				try
				{
					CultureInfo clCulture = new CultureInfo(strUILanguage);
					// HINWEIS: Zur Laufzeit wird eine Ausnahme ausgelöst, falls die Satelliten-Assembly nicht
					//          vorhanden ist
					Assembly clSatAssembly = clMainAssembly.GetSatelliteAssembly(clCulture);

					// Folders are added in the order Directory.GetDirectories returns them. A
					// later matching folder would override an earlier selection, but only one can
					// match the saved name.
					int n = m_clUILanguage.Items.Add(new UILanguageItem(clCulture, strUILanguage));
					// Folder names and the saved setting are matched without regard to case.
					if(strUILanguage.ToLower() == strCurrentUILanguage.ToLower())
					{
						m_clUILanguage.SelectedIndex = n;
					}
				}
				catch(Exception clEx)
				{
					Trace.WriteLine(String.Format("W#Problem loading language {0}: {1}",strUILanguage,clEx));
				}
			}

			// The display list starts empty, so each item's position equals its language index.
			// For example, with LanguageCount 3 and current language 1, the items are 0, 1 and 2,
			// and item 1 is selected.
			for(ushort wLang = 0; wLang < m_clDevice.TextResourceManager.LanguageCount; wLang++)
			{
				int n = m_clDisplayLanguage.Items.Add(
					new DisplayLanguageItem(wLang, m_clDevice.TextResourceManager.GetLanguageName(wLang)));
				if(wLang == m_clDevice.TextResourceManager.CurrentUILanguage)
				{
					m_clDisplayLanguage.SelectedIndex = n;
				}
			}

			// Reset on every load, because only OnOK sets this flag.
			m_boDisplayLanguageChanged = false;

			m_clUseFtpProxyComboBox.Checked = (bool)GlobalUserSettings.Get("UseFtpProxy",false);
			// Setting Checked to the value it already has raises no CheckedChanged, so the handler
			// is called directly to bring the proxy fields' visibility in line with the loaded
			// setting.
			UseFtpProxyComboBox_CheckedChanged(m_clUseFtpProxyComboBox, EventArgs.Empty);
			m_clProxyAddressTextBox.Text = (string)GlobalUserSettings.Get("ProxyAddress","");
			// 8021 is used when no port has been stored.
			m_clProxyPortTextBox.Text = ((ushort)GlobalUserSettings.Get("ProxyPort",(ushort)8021)).ToString();
		}

		/// <summary>
		/// Runs from the OK button's Click, before the dialog closes with DialogResult.OK. Settings
		/// are written one by one, so nothing here is rolled back if a later step fails.
		/// </summary>
		void OnOK(object sender, EventArgs e)
		{
			// The first UI language entry comes from the designer resources as a plain string, so
			// "as" gives null for it and the setting is stored as null.
			UILanguageItem clItem = m_clUILanguage.SelectedItem as UILanguageItem;
			if(clItem == null)
			{
				GlobalUserSettings.Set("UILanguage", null);
			}
			else
			{
				GlobalUserSettings.Set("UILanguage", clItem.UILanguage);
			}

			// Captured before the assignment so a real change can be told apart from reselecting
			// the same language.
			ushort wPreviousUILanguage = m_clDevice.TextResourceManager.CurrentUILanguage;

			DisplayLanguageItem clDisplayItem = m_clDisplayLanguage.SelectedItem as DisplayLanguageItem;
			if(clDisplayItem == null)
			{
				// With nothing selected, the device falls back to language 0.
				m_clDevice.TextResourceManager.CurrentUILanguage = 0;
			}
			else
			{
				m_clDevice.TextResourceManager.CurrentUILanguage = clDisplayItem.LanguageIndex;
			}

			// For example, if the previous index was 0 and item 2 was chosen, this is true and the
			// device's image version is bumped. Choosing 0 again leaves it false and skips the
			// bump.
			m_boDisplayLanguageChanged = m_clDevice.TextResourceManager.CurrentUILanguage != wPreviousUILanguage;

			if(m_boDisplayLanguageChanged)
			{
				m_clDevice.BumpImageVersion();
			}


			GlobalUserSettings.Set("UseFtpProxy",m_clUseFtpProxyComboBox.Checked);
			// Address and port are written only while the proxy is on, so turning it off keeps the
			// values stored before.
			if(m_clUseFtpProxyComboBox.Checked)
			{
				GlobalUserSettings.Set("ProxyAddress",m_clProxyAddressTextBox.Text);
				GlobalUserSettings.Set("ProxyPort",m_clProxyPortTextBox.Text);
			}
		}


		/// <summary>
		/// All four proxy controls always share the checkbox state, so the labels never show
		/// without their boxes.
		/// </summary>
		void UseFtpProxyComboBox_CheckedChanged(object sender, System.EventArgs e)
		{
			label4.Visible = m_clUseFtpProxyComboBox.Checked;
			m_clProxyAddressTextBox.Visible = m_clUseFtpProxyComboBox.Checked;
			label5.Visible = m_clUseFtpProxyComboBox.Checked;
			m_clProxyPortTextBox.Visible = m_clUseFtpProxyComboBox.Checked;
		}

		
		private void ProxyAddressTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				IPAddress.Parse(m_clProxyAddressTextBox.Text);
			}
			catch(FormatException)
			{
				// Cancelling keeps focus in the box until the text parses. The Cancel button has
				// CausesValidation off, so the dialog can still be dismissed.
				e.Cancel = true;
				m_clProxyAddressTextBox.Select(0,m_clProxyAddressTextBox.Text.Length);
				this.errorProvider1.SetError(m_clProxyAddressTextBox, ResFactory.ResourceManager.GetString("Message_PleaseEnterIpAddress"));
			}
			catch(Exception clEx)
			{
				e.Cancel = true;
				m_clProxyAddressTextBox.Select(0,m_clProxyAddressTextBox.Text.Length);
				this.errorProvider1.SetError(m_clProxyAddressTextBox, clEx.Message);
			}
		}

		private void ProxyAddressTextBox_Validated(object sender, System.EventArgs e)
		{
			this.errorProvider1.SetError(m_clProxyAddressTextBox, "");
		}

		private void ProxyPortTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Only whole numbers from 0 to 65535 pass. "abc" throws FormatException and shows
				// the localized message. "70000" throws OverflowException, which falls to the
				// general catch and shows that exception's message.
				ushort.Parse(m_clProxyPortTextBox.Text);
			}
			catch(FormatException)
			{
				e.Cancel = true;
				m_clProxyPortTextBox.Select(0,m_clProxyPortTextBox.Text.Length);
				this.errorProvider1.SetError(m_clProxyPortTextBox, ResFactory.ResourceManager.GetString("Message_PleaseEnterPort"));
			}
			catch(Exception clEx)
			{
				e.Cancel = true;
				m_clProxyPortTextBox.Select(0,m_clProxyPortTextBox.Text.Length);
				this.errorProvider1.SetError(m_clProxyPortTextBox, clEx.Message);
			}
		}

		private void ProxyPortTextBox_Validated(object sender, System.EventArgs e)
		{
			this.errorProvider1.SetError(m_clProxyPortTextBox, "");
		}
		#endregion


		#region Helper Classes

		/// <summary>
		/// Pairs a culture, used for the list text through ToString, with the folder name it came
		/// from. OnOK stores the folder name, and OnLoad compares the saved setting against it.
		/// </summary>
		class UILanguageItem
		{
			private CultureInfo m_clCulture;
			private string m_strUILanguage;

			public UILanguageItem(CultureInfo clCulture, string strUILanguage)
			{
				m_clCulture = clCulture;
				m_strUILanguage = strUILanguage;
			}

			/// <summary>
			/// ComboBox shows each item's ToString, so the list reads as the culture's display name
			/// rather than the folder name.
			/// </summary>
			public override string ToString()
			{
				return m_clCulture.DisplayName;
			}

			public string UILanguage
			{
				get { return m_strUILanguage; }
			}
		}

		/// <summary>
		/// Holds a language index into the device's TextResourceManager, with its name as the list
		/// text.
		/// </summary>
		class DisplayLanguageItem
		{
			private ushort m_wLang;
			private string m_strLanguage;

			public DisplayLanguageItem(ushort wLang, string strLanguage)
			{
				m_wLang = wLang;
				m_strLanguage = strLanguage;
			}

			/// <summary>
			/// Gives the list the language name reported by the TextResourceManager, while
			/// LanguageIndex carries the value OnOK applies to the device.
			/// </summary>
			public override string ToString()
			{
				return m_strLanguage;
			}

			public ushort LanguageIndex
			{
				get { return m_wLang; }
			}
		}

		#endregion

	}
}
