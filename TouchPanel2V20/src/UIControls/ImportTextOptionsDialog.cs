/*
 * Lets the user choose which languages of an import to take in, given the text resource manager's
 * current languages and a list of import language texts. The public constructor stores both.
 * OnLoad turns each import text into a code and a name, then fills a checked list with every
 * import language except the one matching the manager's language 0, and pre-checks those the
 * manager already has. If language 0 is missing from the import, an error label is shown and OK is
 * disabled. OnOK then builds SelectedLanguages, which stays null until OK is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ImportTextOptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_clLabelLanguages;
		private System.Windows.Forms.CheckedListBox m_clLanguages;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;

		private System.Windows.Forms.Label m_clLabelPrimaryLanguage;
		private System.Windows.Forms.TextBox m_clPrimaryLanguage;
		
		private System.Windows.Forms.Label m_clErrorPrimaryLanguage;

		private TextResourceManager m_clTextResourceManager;
		private string[]			m_astrImportLanguages;
		private string[]			m_astrSelectedLanguages;
		

		private System.ComponentModel.Container components;

		/// <summary>
		/// Runs the designer setup. The public constructor chains here so the controls exist before
		/// its fields are set, and it must be the one used because OnLoad reads the import array.
		/// </summary>
		private ImportTextOptionsDialog()
		{
			InitializeComponent();
		}

		public ImportTextOptionsDialog(TextResourceManager clTextResourceManager, string[] astrImportLanguages):this()
		{
			m_clTextResourceManager = clTextResourceManager;
			m_astrImportLanguages	= astrImportLanguages;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportTextOptionsDialog));
            this.m_clCancel = new System.Windows.Forms.Button();
            this.m_clOK = new System.Windows.Forms.Button();
            this.m_clLanguages = new System.Windows.Forms.CheckedListBox();
            this.m_clLabelPrimaryLanguage = new System.Windows.Forms.Label();
            this.m_clPrimaryLanguage = new System.Windows.Forms.TextBox();
            this.m_clLabelLanguages = new System.Windows.Forms.Label();
            this.m_clErrorPrimaryLanguage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_clCancel
            // 
            this.m_clCancel.AccessibleDescription = resources.GetString("m_clCancel.AccessibleDescription");
            this.m_clCancel.AccessibleName = resources.GetString("m_clCancel.AccessibleName");
            this.m_clCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.m_clCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCancel.Anchor")));
            this.m_clCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clCancel.BackgroundImage")));
            this.m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_clCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCancel.Dock")));
            this.m_clCancel.Enabled = ((bool)(resources.GetObject("m_clCancel.Enabled")));
            this.m_clCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clCancel.FlatStyle")));
            this.m_clCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_clCancel.Font")));
            this.m_clCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_clCancel.Image")));
            this.m_clCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.ImageAlign")));
            this.m_clCancel.ImageIndex = ((int)(resources.GetObject("m_clCancel.ImageIndex")));
            this.m_clCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCancel.ImeMode")));
            this.m_clCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_clCancel.Location")));
            this.m_clCancel.Name = "m_clCancel";
            this.m_clCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCancel.RightToLeft")));
            this.m_clCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_clCancel.Size")));
            this.m_clCancel.TabIndex = ((int)(resources.GetObject("m_clCancel.TabIndex")));
            this.m_clCancel.Text = resources.GetString("m_clCancel.Text");
            this.m_clCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.TextAlign")));
            this.m_clCancel.Visible = ((bool)(resources.GetObject("m_clCancel.Visible")));
            // 
            // m_clOK
            // 
            this.m_clOK.AccessibleDescription = resources.GetString("m_clOK.AccessibleDescription");
            this.m_clOK.AccessibleName = resources.GetString("m_clOK.AccessibleName");
            this.m_clOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clOK.Anchor")));
            this.m_clOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clOK.BackgroundImage")));
            this.m_clOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_clOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clOK.Dock")));
            this.m_clOK.Enabled = ((bool)(resources.GetObject("m_clOK.Enabled")));
            this.m_clOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clOK.FlatStyle")));
            this.m_clOK.Font = ((System.Drawing.Font)(resources.GetObject("m_clOK.Font")));
            this.m_clOK.Image = ((System.Drawing.Image)(resources.GetObject("m_clOK.Image")));
            this.m_clOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.ImageAlign")));
            this.m_clOK.ImageIndex = ((int)(resources.GetObject("m_clOK.ImageIndex")));
            this.m_clOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clOK.ImeMode")));
            this.m_clOK.Location = ((System.Drawing.Point)(resources.GetObject("m_clOK.Location")));
            this.m_clOK.Name = "m_clOK";
            this.m_clOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clOK.RightToLeft")));
            this.m_clOK.Size = ((System.Drawing.Size)(resources.GetObject("m_clOK.Size")));
            this.m_clOK.TabIndex = ((int)(resources.GetObject("m_clOK.TabIndex")));
            this.m_clOK.Text = resources.GetString("m_clOK.Text");
            this.m_clOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.TextAlign")));
            this.m_clOK.Visible = ((bool)(resources.GetObject("m_clOK.Visible")));
            this.m_clOK.Click += new System.EventHandler(this.OnOK);
            // 
            // m_clLanguages
            // 
            this.m_clLanguages.AccessibleDescription = resources.GetString("m_clLanguages.AccessibleDescription");
            this.m_clLanguages.AccessibleName = resources.GetString("m_clLanguages.AccessibleName");
            this.m_clLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLanguages.Anchor")));
            this.m_clLanguages.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clLanguages.BackgroundImage")));
            this.m_clLanguages.ColumnWidth = ((int)(resources.GetObject("m_clLanguages.ColumnWidth")));
            this.m_clLanguages.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLanguages.Dock")));
            this.m_clLanguages.Enabled = ((bool)(resources.GetObject("m_clLanguages.Enabled")));
            this.m_clLanguages.Font = ((System.Drawing.Font)(resources.GetObject("m_clLanguages.Font")));
            this.m_clLanguages.HorizontalExtent = ((int)(resources.GetObject("m_clLanguages.HorizontalExtent")));
            this.m_clLanguages.HorizontalScrollbar = ((bool)(resources.GetObject("m_clLanguages.HorizontalScrollbar")));
            this.m_clLanguages.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLanguages.ImeMode")));
            this.m_clLanguages.IntegralHeight = ((bool)(resources.GetObject("m_clLanguages.IntegralHeight")));
            this.m_clLanguages.Location = ((System.Drawing.Point)(resources.GetObject("m_clLanguages.Location")));
            this.m_clLanguages.Name = "m_clLanguages";
            this.m_clLanguages.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLanguages.RightToLeft")));
            this.m_clLanguages.ScrollAlwaysVisible = ((bool)(resources.GetObject("m_clLanguages.ScrollAlwaysVisible")));
            this.m_clLanguages.Size = ((System.Drawing.Size)(resources.GetObject("m_clLanguages.Size")));
            this.m_clLanguages.TabIndex = ((int)(resources.GetObject("m_clLanguages.TabIndex")));
            this.m_clLanguages.Visible = ((bool)(resources.GetObject("m_clLanguages.Visible")));
            // 
            // m_clLabelPrimaryLanguage
            // 
            this.m_clLabelPrimaryLanguage.AccessibleDescription = resources.GetString("m_clLabelPrimaryLanguage.AccessibleDescription");
            this.m_clLabelPrimaryLanguage.AccessibleName = resources.GetString("m_clLabelPrimaryLanguage.AccessibleName");
            this.m_clLabelPrimaryLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLabelPrimaryLanguage.Anchor")));
            this.m_clLabelPrimaryLanguage.AutoSize = ((bool)(resources.GetObject("m_clLabelPrimaryLanguage.AutoSize")));
            this.m_clLabelPrimaryLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLabelPrimaryLanguage.Dock")));
            this.m_clLabelPrimaryLanguage.Enabled = ((bool)(resources.GetObject("m_clLabelPrimaryLanguage.Enabled")));
            this.m_clLabelPrimaryLanguage.Font = ((System.Drawing.Font)(resources.GetObject("m_clLabelPrimaryLanguage.Font")));
            this.m_clLabelPrimaryLanguage.Image = ((System.Drawing.Image)(resources.GetObject("m_clLabelPrimaryLanguage.Image")));
            this.m_clLabelPrimaryLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLabelPrimaryLanguage.ImageAlign")));
            this.m_clLabelPrimaryLanguage.ImageIndex = ((int)(resources.GetObject("m_clLabelPrimaryLanguage.ImageIndex")));
            this.m_clLabelPrimaryLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLabelPrimaryLanguage.ImeMode")));
            this.m_clLabelPrimaryLanguage.Location = ((System.Drawing.Point)(resources.GetObject("m_clLabelPrimaryLanguage.Location")));
            this.m_clLabelPrimaryLanguage.Name = "m_clLabelPrimaryLanguage";
            this.m_clLabelPrimaryLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLabelPrimaryLanguage.RightToLeft")));
            this.m_clLabelPrimaryLanguage.Size = ((System.Drawing.Size)(resources.GetObject("m_clLabelPrimaryLanguage.Size")));
            this.m_clLabelPrimaryLanguage.TabIndex = ((int)(resources.GetObject("m_clLabelPrimaryLanguage.TabIndex")));
            this.m_clLabelPrimaryLanguage.Text = resources.GetString("m_clLabelPrimaryLanguage.Text");
            this.m_clLabelPrimaryLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLabelPrimaryLanguage.TextAlign")));
            this.m_clLabelPrimaryLanguage.Visible = ((bool)(resources.GetObject("m_clLabelPrimaryLanguage.Visible")));
            // 
            // m_clPrimaryLanguage
            // 
            this.m_clPrimaryLanguage.AccessibleDescription = resources.GetString("m_clPrimaryLanguage.AccessibleDescription");
            this.m_clPrimaryLanguage.AccessibleName = resources.GetString("m_clPrimaryLanguage.AccessibleName");
            this.m_clPrimaryLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clPrimaryLanguage.Anchor")));
            this.m_clPrimaryLanguage.AutoSize = ((bool)(resources.GetObject("m_clPrimaryLanguage.AutoSize")));
            this.m_clPrimaryLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clPrimaryLanguage.BackgroundImage")));
            this.m_clPrimaryLanguage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_clPrimaryLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clPrimaryLanguage.Dock")));
            this.m_clPrimaryLanguage.Enabled = ((bool)(resources.GetObject("m_clPrimaryLanguage.Enabled")));
            this.m_clPrimaryLanguage.Font = ((System.Drawing.Font)(resources.GetObject("m_clPrimaryLanguage.Font")));
            this.m_clPrimaryLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clPrimaryLanguage.ImeMode")));
            this.m_clPrimaryLanguage.Location = ((System.Drawing.Point)(resources.GetObject("m_clPrimaryLanguage.Location")));
            this.m_clPrimaryLanguage.MaxLength = ((int)(resources.GetObject("m_clPrimaryLanguage.MaxLength")));
            this.m_clPrimaryLanguage.Multiline = ((bool)(resources.GetObject("m_clPrimaryLanguage.Multiline")));
            this.m_clPrimaryLanguage.Name = "m_clPrimaryLanguage";
            this.m_clPrimaryLanguage.PasswordChar = ((char)(resources.GetObject("m_clPrimaryLanguage.PasswordChar")));
            this.m_clPrimaryLanguage.ReadOnly = true;
            this.m_clPrimaryLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clPrimaryLanguage.RightToLeft")));
            this.m_clPrimaryLanguage.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clPrimaryLanguage.ScrollBars")));
            this.m_clPrimaryLanguage.Size = ((System.Drawing.Size)(resources.GetObject("m_clPrimaryLanguage.Size")));
            this.m_clPrimaryLanguage.TabIndex = ((int)(resources.GetObject("m_clPrimaryLanguage.TabIndex")));
            this.m_clPrimaryLanguage.Text = resources.GetString("m_clPrimaryLanguage.Text");
            this.m_clPrimaryLanguage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clPrimaryLanguage.TextAlign")));
            this.m_clPrimaryLanguage.Visible = ((bool)(resources.GetObject("m_clPrimaryLanguage.Visible")));
            this.m_clPrimaryLanguage.WordWrap = ((bool)(resources.GetObject("m_clPrimaryLanguage.WordWrap")));
            // 
            // m_clLabelLanguages
            // 
            this.m_clLabelLanguages.AccessibleDescription = resources.GetString("m_clLabelLanguages.AccessibleDescription");
            this.m_clLabelLanguages.AccessibleName = resources.GetString("m_clLabelLanguages.AccessibleName");
            this.m_clLabelLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLabelLanguages.Anchor")));
            this.m_clLabelLanguages.AutoSize = ((bool)(resources.GetObject("m_clLabelLanguages.AutoSize")));
            this.m_clLabelLanguages.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLabelLanguages.Dock")));
            this.m_clLabelLanguages.Enabled = ((bool)(resources.GetObject("m_clLabelLanguages.Enabled")));
            this.m_clLabelLanguages.Font = ((System.Drawing.Font)(resources.GetObject("m_clLabelLanguages.Font")));
            this.m_clLabelLanguages.Image = ((System.Drawing.Image)(resources.GetObject("m_clLabelLanguages.Image")));
            this.m_clLabelLanguages.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLabelLanguages.ImageAlign")));
            this.m_clLabelLanguages.ImageIndex = ((int)(resources.GetObject("m_clLabelLanguages.ImageIndex")));
            this.m_clLabelLanguages.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLabelLanguages.ImeMode")));
            this.m_clLabelLanguages.Location = ((System.Drawing.Point)(resources.GetObject("m_clLabelLanguages.Location")));
            this.m_clLabelLanguages.Name = "m_clLabelLanguages";
            this.m_clLabelLanguages.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLabelLanguages.RightToLeft")));
            this.m_clLabelLanguages.Size = ((System.Drawing.Size)(resources.GetObject("m_clLabelLanguages.Size")));
            this.m_clLabelLanguages.TabIndex = ((int)(resources.GetObject("m_clLabelLanguages.TabIndex")));
            this.m_clLabelLanguages.Text = resources.GetString("m_clLabelLanguages.Text");
            this.m_clLabelLanguages.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLabelLanguages.TextAlign")));
            this.m_clLabelLanguages.Visible = ((bool)(resources.GetObject("m_clLabelLanguages.Visible")));
            // 
            // m_clErrorPrimaryLanguage
            // 
            this.m_clErrorPrimaryLanguage.AccessibleDescription = resources.GetString("m_clErrorPrimaryLanguage.AccessibleDescription");
            this.m_clErrorPrimaryLanguage.AccessibleName = resources.GetString("m_clErrorPrimaryLanguage.AccessibleName");
            this.m_clErrorPrimaryLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clErrorPrimaryLanguage.Anchor")));
            this.m_clErrorPrimaryLanguage.AutoSize = ((bool)(resources.GetObject("m_clErrorPrimaryLanguage.AutoSize")));
            this.m_clErrorPrimaryLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clErrorPrimaryLanguage.Dock")));
            this.m_clErrorPrimaryLanguage.Enabled = ((bool)(resources.GetObject("m_clErrorPrimaryLanguage.Enabled")));
            this.m_clErrorPrimaryLanguage.Font = ((System.Drawing.Font)(resources.GetObject("m_clErrorPrimaryLanguage.Font")));
            this.m_clErrorPrimaryLanguage.Image = ((System.Drawing.Image)(resources.GetObject("m_clErrorPrimaryLanguage.Image")));
            this.m_clErrorPrimaryLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clErrorPrimaryLanguage.ImageAlign")));
            this.m_clErrorPrimaryLanguage.ImageIndex = ((int)(resources.GetObject("m_clErrorPrimaryLanguage.ImageIndex")));
            this.m_clErrorPrimaryLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clErrorPrimaryLanguage.ImeMode")));
            this.m_clErrorPrimaryLanguage.Location = ((System.Drawing.Point)(resources.GetObject("m_clErrorPrimaryLanguage.Location")));
            this.m_clErrorPrimaryLanguage.Name = "m_clErrorPrimaryLanguage";
            this.m_clErrorPrimaryLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clErrorPrimaryLanguage.RightToLeft")));
            this.m_clErrorPrimaryLanguage.Size = ((System.Drawing.Size)(resources.GetObject("m_clErrorPrimaryLanguage.Size")));
            this.m_clErrorPrimaryLanguage.TabIndex = ((int)(resources.GetObject("m_clErrorPrimaryLanguage.TabIndex")));
            this.m_clErrorPrimaryLanguage.Text = resources.GetString("m_clErrorPrimaryLanguage.Text");
            this.m_clErrorPrimaryLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clErrorPrimaryLanguage.TextAlign")));
            this.m_clErrorPrimaryLanguage.Visible = ((bool)(resources.GetObject("m_clErrorPrimaryLanguage.Visible")));
            // 
            // ImportTextOptionsDialog
            // 
            this.AcceptButton = this.m_clOK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_clCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_clErrorPrimaryLanguage);
            this.Controls.Add(this.m_clLabelLanguages);
            this.Controls.Add(this.m_clPrimaryLanguage);
            this.Controls.Add(this.m_clLabelPrimaryLanguage);
            this.Controls.Add(this.m_clLanguages);
            this.Controls.Add(this.m_clCancel);
            this.Controls.Add(this.m_clOK);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ImportTextOptionsDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// Holds language 0's code first, then the checked codes in list order, or null if the
		/// dialog closed without OK.
		/// </summary>
		public string[]		SelectedLanguages
		{
			get
			{
				return m_astrSelectedLanguages;
			}
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Both arrays stay parallel to m_astrImportLanguages, so index i means the same import
			// entry in all three.
			string[] astrLanguageCodes = new string[m_astrImportLanguages.Length];
			string[] astrLanguageNames = new string[m_astrImportLanguages.Length];

			for(int i=0;i<m_astrImportLanguages.Length;i++)
			{
				astrLanguageCodes[i] = TextResourceManager.GetLanguageCodeFromText(m_astrImportLanguages[i]);
				astrLanguageNames[i] = TextResourceManager.GetLanguageNameFromText(m_astrImportLanguages[i]);
			}

			m_clPrimaryLanguage.Text = string.Format("{0} = {1}", m_clTextResourceManager.GetLanguageCode(0), m_clTextResourceManager.GetLanguageName(0));

			// This is -1 when the manager's language 0 code is not among the import codes, and
			// then the loop below skips no entry.
			int iPrimaryIndex = Array.IndexOf(astrLanguageCodes, m_clTextResourceManager.GetLanguageCode(0));
			
			if(iPrimaryIndex<0)
			{
				m_clErrorPrimaryLanguage.Top = m_clLabelLanguages.Top;
				m_clErrorPrimaryLanguage.Visible = true;

				//Need to make some room for the error text
				int iLanguageTop = m_clErrorPrimaryLanguage.Height + (m_clLabelLanguages.Top- m_clLabelPrimaryLanguage.Bottom);

				// The shift is the error label's height plus the gap between the primary label and
				// the languages label. For example, a height of 13 and a gap of 8 move the label
				// and the list down 21, and the list shrinks by 21 so its bottom edge stays where
				// it was.
				m_clLabelLanguages.Top	+= iLanguageTop;
				m_clLanguages.Top		+= iLanguageTop;
				m_clLanguages.Height	-= iLanguageTop;

				m_clOK.Enabled					= false;
				m_clLabelLanguages.Enabled		= false;
				m_clLanguages.Enabled			= false;
			}

			for(int i=0;i<m_astrImportLanguages.Length;i++)
			{
				if(i!=iPrimaryIndex)
				{
					LanguageItem	clLanguageItem	= new LanguageItem(i, astrLanguageCodes[i], astrLanguageNames[i]);
					int				iIndex			= m_clLanguages.Items.Add(clLanguageItem);

					// Languages the manager already holds start checked, and the others start
					// unchecked.
					if(m_clTextResourceManager.FindLanguage(astrLanguageCodes[i])>=0)
					{
						m_clLanguages.SetItemChecked(iIndex, true);
					}
				}
			}

		}

		private void OnOK(object sender, System.EventArgs e)
		{

			// The extra slot is for language 0, which always goes first even though it never
			// appears in the list.
			m_astrSelectedLanguages = new string[m_clLanguages.CheckedItems.Count +1];

			m_astrSelectedLanguages[0]	= m_clTextResourceManager.GetLanguageCode(0);

			for(int i=0; i<m_clLanguages.CheckedItems.Count; i++)
			{
				m_astrSelectedLanguages[i+1] = ((LanguageItem)(m_clLanguages.CheckedItems[i])).LanguageCode;
			}

		}

		/// <summary>
		/// List entry whose ToString gives the "code = name" text the checked list shows; Index
		/// keeps the entry's position in the import array.
		/// </summary>
		private class LanguageItem
		{
			private int		m_sdwIndex;
			private string	m_strCode;
			private string	m_strName;

			public LanguageItem(int sdwIndex, string strCode, string strName)
			{
				m_sdwIndex	= sdwIndex;
				m_strCode	= strCode;
				m_strName	= strName;
			}

			public string LanguageCode
			{
				get
				{
					return m_strCode;
				}
			}

			public string LanguageName
			{
				get
				{
					return m_strName;
				}
			}

			public int	Index
			{
				get
				{
					return m_sdwIndex;
				}
			}

			public override string ToString()
			{
				return string.Format("{0} = {1}", LanguageCode, LanguageName);		
			}
		}
	}
}
