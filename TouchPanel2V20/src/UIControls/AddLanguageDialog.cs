using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Lets the user pick one language, listed as "code = name" like the TextResourceManager writes
	/// it: a language to add, the primary language of a new device or a language to delete.
	/// </summary>
	public class AddLanguageDialog : System.Windows.Forms.Form
	{
		private ListBox m_clLanguages;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;
		private LanguageDialogStyle m_enStyle;

		public AddLanguageDialog()
		{
			m_clLanguages = new ListBox();
			m_clLanguages.Dock = DockStyle.Fill;
			m_clLanguages.Sorted = true;
			m_clLanguages.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
			m_clLanguages.DoubleClick += new EventHandler(OnDoubleClick);
			m_clOK = new System.Windows.Forms.Button();
			m_clOK.Text = "OK";
			m_clOK.DialogResult = DialogResult.OK;
			m_clOK.Enabled = false;
			m_clCancel = new System.Windows.Forms.Button();
			m_clCancel.Text = "Cancel";
			m_clCancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel clButtons = new FlowLayoutPanel();
			clButtons.Dock = DockStyle.Bottom;
			clButtons.FlowDirection = FlowDirection.RightToLeft;
			clButtons.AutoSize = true;
			clButtons.Controls.Add(m_clCancel);
			clButtons.Controls.Add(m_clOK);
			// The list is added first so that it fills the space the button row leaves.
			Controls.Add(m_clLanguages);
			Controls.Add(clButtons);
			AcceptButton = m_clOK;
			CancelButton = m_clCancel;
			ClientSize = new Size(320, 360);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			LanguageDialogStyle = LanguageDialogStyle.AddLanguage;
		}

		public LanguageDialogStyle LanguageDialogStyle
		{
			get { return m_enStyle; }
			set
			{
				m_enStyle = value;
				switch (m_enStyle)
				{
					case LanguageDialogStyle.PrimaryLanguageSelection: Text = "Primary Language"; break;
					case LanguageDialogStyle.DeleteLanguage          : Text = "Delete Language";  break;
					default                                          : Text = "Add Language";     break;
				}
			}
		}

		/// <summary>
		/// Code of the selected language, e.g. "de".
		/// </summary>
		public string LanguageCode
		{
			get { return TextResourceManager.GetLanguageCodeFromText((string)m_clLanguages.SelectedItem); }
		}

		public string LanguageName
		{
			get { return TextResourceManager.GetLanguageNameFromText((string)m_clLanguages.SelectedItem); }
		}

		/// <summary>
		/// Lists every neutral culture the device has no texts for yet.
		/// </summary>
		public void ExcludeExistingLanguages(TextResourceManager clManager)
		{
			foreach (CultureInfo clCulture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (clCulture.Name.Length > 0 && clManager.FindLanguage(clCulture.Name) < 0)
				{
					m_clLanguages.Items.Add(clCulture.Name + " = " + clCulture.NativeName);
				}
			}
		}

		/// <summary>
		/// Lists the device's languages except the primary one.
		/// </summary>
		public void IncludeOnlySecondaryLanguages(TextResourceManager clManager)
		{
			for (int sdwLang = 1; sdwLang < clManager.LanguageCount; sdwLang++)
			{
				m_clLanguages.Items.Add(clManager.GetLanguageCode(sdwLang) + " = " + clManager.GetLanguageName(sdwLang));
			}
		}

		/// <summary>
		/// Lists the given culture codes; codes that are no culture are left out.
		/// </summary>
		public void IncludeLanguages(ArrayList aclCodes)
		{
			foreach (string strCode in aclCodes)
			{
				try
				{
					m_clLanguages.Items.Add(strCode + " = " + new CultureInfo(strCode).NativeName);
				}
				catch (ArgumentException)
				{
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (m_clLanguages.Items.Count > 0)
			{
				m_clLanguages.SelectedIndex = 0;
			}
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			m_clOK.Enabled = m_clLanguages.SelectedIndex >= 0;
		}

		private void OnDoubleClick(object sender, EventArgs e)
		{
			if (m_clLanguages.SelectedIndex >= 0)
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
