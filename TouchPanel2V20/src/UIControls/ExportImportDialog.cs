/*
 * Shows a dialog where the user picks what to carry along when an element is imported into or
 * exported from a device: which extra languages, and whether external group addresses, internal
 * group addresses and, on import only, slideshow images come with it. Each public constructor
 * stores the device, element and preview image and sets the mode flag, then InitializeComponent
 * builds the controls. OnLoad runs on the Load event and fills the captions, checkbox states and
 * language list from either the import info or the device's text resources. After ShowDialog
 * returns, the caller reads the With properties and Languages. These read the live control states,
 * so they match OnLoad's setup only once the form has been shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Ixlavik.TouchPanel2V20.BusinessLogic;
namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ExportImportDialog : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Label m_clCaptionLabel;
		private System.Windows.Forms.PictureBox m_clImageBox;
		private Label m_clElementLabel;
		private Label m_clTypeLabel;
		private Label m_clLanguagesLabel;
		private CheckedListBox m_clLanguages;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;
		private bool m_boImport;
		private Element m_clElement;
		private Device m_clDevice;
		private Device.ImportInfo m_stImportInfo;
		private CheckBox m_clWithExternalGroupAddressesCheckBox;
		private CheckBox m_clWithInternalGroupAddressesCheckBox;
		private Label label1;
		private Label m_clPrimaryLanguageName;
		private CheckBox m_clWithSlideshowImagesCheckBox;
		/// <summary>
		/// The preview image from either constructor; OnLoad puts it into m_clImageBox.
		/// </summary>
		private Image m_clImage;

		/// <summary>
		/// Private constructor disables the default constructor
		/// </summary>
		private ExportImportDialog()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Constructor for import dialog
		/// </summary>
		public ExportImportDialog(Device clDevice, Element clElement, Device.ImportInfo clImportInfo, 
			Image clImage)
		{
			m_clDevice = clDevice;
			m_clElement = clElement;
			m_stImportInfo = clImportInfo;
			// This flag selects the branch taken by OnLoad and by Languages. Only the import
			// branches read m_stImportInfo.
			m_boImport = true;
			m_clImage = clImage;
			// Only the controls are built here. Their texts, states and list items are set later
			// in OnLoad, when Load fires.
			InitializeComponent();
		}

		/// <summary>
		/// Constructor for export dialog
		/// </summary>
		public ExportImportDialog(Device clDevice, Element clElement, Image clImage)
		{
			m_clDevice = clDevice;
			m_clElement = clElement;
			m_boImport = false;
			m_clImage = clImage;
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true, that is, on an explicit
			// Dispose call and not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// ToString supplies the text shown in the list. Index is a position in the import info's
		/// language arrays when importing, and a device language number when exporting.
		/// </summary>
		struct LanguageItem
		{
			public string Name;
			public ushort Index;

			public LanguageItem(string strName, ushort wIndex)
			{
				Name = strName;
				Index = wIndex;
			}

			public override string ToString()
			{
				return Name;
			}
		}

		/// <summary>
		/// Nearly every visual property is read from the form's resources by control name, so the
		/// layout and texts follow the resources. OK and Cancel carry DialogResult values, so
		/// clicking either closes a ShowDialog call with that result. The Load handler is attached
		/// at the end.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExportImportDialog));
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clCaptionLabel = new System.Windows.Forms.Label();
			this.m_clWithExternalGroupAddressesCheckBox = new System.Windows.Forms.CheckBox();
			this.m_clLanguagesLabel = new System.Windows.Forms.Label();
			this.m_clLanguages = new System.Windows.Forms.CheckedListBox();
			this.m_clElementLabel = new System.Windows.Forms.Label();
			this.m_clTypeLabel = new System.Windows.Forms.Label();
			this.m_clImageBox = new System.Windows.Forms.PictureBox();
			this.m_clWithInternalGroupAddressesCheckBox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_clPrimaryLanguageName = new System.Windows.Forms.Label();
			this.m_clWithSlideshowImagesCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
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
			// 
			// m_clCancel
			// 
			this.m_clCancel.AccessibleDescription = resources.GetString("m_clCancel.AccessibleDescription");
			this.m_clCancel.AccessibleName = resources.GetString("m_clCancel.AccessibleName");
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
			// m_clCaptionLabel
			// 
			this.m_clCaptionLabel.AccessibleDescription = resources.GetString("m_clCaptionLabel.AccessibleDescription");
			this.m_clCaptionLabel.AccessibleName = resources.GetString("m_clCaptionLabel.AccessibleName");
			this.m_clCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCaptionLabel.Anchor")));
			this.m_clCaptionLabel.AutoSize = ((bool)(resources.GetObject("m_clCaptionLabel.AutoSize")));
			this.m_clCaptionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCaptionLabel.Dock")));
			this.m_clCaptionLabel.Enabled = ((bool)(resources.GetObject("m_clCaptionLabel.Enabled")));
			this.m_clCaptionLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clCaptionLabel.Font")));
			this.m_clCaptionLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clCaptionLabel.Image")));
			this.m_clCaptionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCaptionLabel.ImageAlign")));
			this.m_clCaptionLabel.ImageIndex = ((int)(resources.GetObject("m_clCaptionLabel.ImageIndex")));
			this.m_clCaptionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCaptionLabel.ImeMode")));
			this.m_clCaptionLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clCaptionLabel.Location")));
			this.m_clCaptionLabel.Name = "m_clCaptionLabel";
			this.m_clCaptionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCaptionLabel.RightToLeft")));
			this.m_clCaptionLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clCaptionLabel.Size")));
			this.m_clCaptionLabel.TabIndex = ((int)(resources.GetObject("m_clCaptionLabel.TabIndex")));
			this.m_clCaptionLabel.Text = resources.GetString("m_clCaptionLabel.Text");
			this.m_clCaptionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCaptionLabel.TextAlign")));
			this.m_clCaptionLabel.Visible = ((bool)(resources.GetObject("m_clCaptionLabel.Visible")));
			// 
			// m_clWithExternalGroupAddressesCheckBox
			// 
			this.m_clWithExternalGroupAddressesCheckBox.AccessibleDescription = resources.GetString("m_clWithExternalGroupAddressesCheckBox.AccessibleDescription");
			this.m_clWithExternalGroupAddressesCheckBox.AccessibleName = resources.GetString("m_clWithExternalGroupAddressesCheckBox.AccessibleName");
			this.m_clWithExternalGroupAddressesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Anchor")));
			this.m_clWithExternalGroupAddressesCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Appearance")));
			this.m_clWithExternalGroupAddressesCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.BackgroundImage")));
			this.m_clWithExternalGroupAddressesCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.CheckAlign")));
			this.m_clWithExternalGroupAddressesCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Dock")));
			this.m_clWithExternalGroupAddressesCheckBox.Enabled = ((bool)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Enabled")));
			this.m_clWithExternalGroupAddressesCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.FlatStyle")));
			this.m_clWithExternalGroupAddressesCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Font")));
			this.m_clWithExternalGroupAddressesCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Image")));
			this.m_clWithExternalGroupAddressesCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.ImageAlign")));
			this.m_clWithExternalGroupAddressesCheckBox.ImageIndex = ((int)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.ImageIndex")));
			this.m_clWithExternalGroupAddressesCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.ImeMode")));
			this.m_clWithExternalGroupAddressesCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Location")));
			this.m_clWithExternalGroupAddressesCheckBox.Name = "m_clWithExternalGroupAddressesCheckBox";
			this.m_clWithExternalGroupAddressesCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.RightToLeft")));
			this.m_clWithExternalGroupAddressesCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Size")));
			this.m_clWithExternalGroupAddressesCheckBox.TabIndex = ((int)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.TabIndex")));
			this.m_clWithExternalGroupAddressesCheckBox.Text = resources.GetString("m_clWithExternalGroupAddressesCheckBox.Text");
			this.m_clWithExternalGroupAddressesCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.TextAlign")));
			this.m_clWithExternalGroupAddressesCheckBox.Visible = ((bool)(resources.GetObject("m_clWithExternalGroupAddressesCheckBox.Visible")));
			// 
			// m_clLanguagesLabel
			// 
			this.m_clLanguagesLabel.AccessibleDescription = resources.GetString("m_clLanguagesLabel.AccessibleDescription");
			this.m_clLanguagesLabel.AccessibleName = resources.GetString("m_clLanguagesLabel.AccessibleName");
			this.m_clLanguagesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLanguagesLabel.Anchor")));
			this.m_clLanguagesLabel.AutoSize = ((bool)(resources.GetObject("m_clLanguagesLabel.AutoSize")));
			this.m_clLanguagesLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLanguagesLabel.Dock")));
			this.m_clLanguagesLabel.Enabled = ((bool)(resources.GetObject("m_clLanguagesLabel.Enabled")));
			this.m_clLanguagesLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clLanguagesLabel.Font")));
			this.m_clLanguagesLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clLanguagesLabel.Image")));
			this.m_clLanguagesLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLanguagesLabel.ImageAlign")));
			this.m_clLanguagesLabel.ImageIndex = ((int)(resources.GetObject("m_clLanguagesLabel.ImageIndex")));
			this.m_clLanguagesLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLanguagesLabel.ImeMode")));
			this.m_clLanguagesLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clLanguagesLabel.Location")));
			this.m_clLanguagesLabel.Name = "m_clLanguagesLabel";
			this.m_clLanguagesLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLanguagesLabel.RightToLeft")));
			this.m_clLanguagesLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clLanguagesLabel.Size")));
			this.m_clLanguagesLabel.TabIndex = ((int)(resources.GetObject("m_clLanguagesLabel.TabIndex")));
			this.m_clLanguagesLabel.Text = resources.GetString("m_clLanguagesLabel.Text");
			this.m_clLanguagesLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLanguagesLabel.TextAlign")));
			this.m_clLanguagesLabel.Visible = ((bool)(resources.GetObject("m_clLanguagesLabel.Visible")));
			// 
			// m_clLanguages
			// 
			this.m_clLanguages.AccessibleDescription = resources.GetString("m_clLanguages.AccessibleDescription");
			this.m_clLanguages.AccessibleName = resources.GetString("m_clLanguages.AccessibleName");
			this.m_clLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLanguages.Anchor")));
			this.m_clLanguages.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clLanguages.BackgroundImage")));
			this.m_clLanguages.CheckOnClick = true;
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
			// m_clElementLabel
			// 
			this.m_clElementLabel.AccessibleDescription = resources.GetString("m_clElementLabel.AccessibleDescription");
			this.m_clElementLabel.AccessibleName = resources.GetString("m_clElementLabel.AccessibleName");
			this.m_clElementLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clElementLabel.Anchor")));
			this.m_clElementLabel.AutoSize = ((bool)(resources.GetObject("m_clElementLabel.AutoSize")));
			this.m_clElementLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clElementLabel.Dock")));
			this.m_clElementLabel.Enabled = ((bool)(resources.GetObject("m_clElementLabel.Enabled")));
			this.m_clElementLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clElementLabel.Font")));
			this.m_clElementLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clElementLabel.Image")));
			this.m_clElementLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clElementLabel.ImageAlign")));
			this.m_clElementLabel.ImageIndex = ((int)(resources.GetObject("m_clElementLabel.ImageIndex")));
			this.m_clElementLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clElementLabel.ImeMode")));
			this.m_clElementLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clElementLabel.Location")));
			this.m_clElementLabel.Name = "m_clElementLabel";
			this.m_clElementLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clElementLabel.RightToLeft")));
			this.m_clElementLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clElementLabel.Size")));
			this.m_clElementLabel.TabIndex = ((int)(resources.GetObject("m_clElementLabel.TabIndex")));
			this.m_clElementLabel.Text = resources.GetString("m_clElementLabel.Text");
			this.m_clElementLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clElementLabel.TextAlign")));
			this.m_clElementLabel.Visible = ((bool)(resources.GetObject("m_clElementLabel.Visible")));
			// 
			// m_clTypeLabel
			// 
			this.m_clTypeLabel.AccessibleDescription = resources.GetString("m_clTypeLabel.AccessibleDescription");
			this.m_clTypeLabel.AccessibleName = resources.GetString("m_clTypeLabel.AccessibleName");
			this.m_clTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clTypeLabel.Anchor")));
			this.m_clTypeLabel.AutoSize = ((bool)(resources.GetObject("m_clTypeLabel.AutoSize")));
			this.m_clTypeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clTypeLabel.Dock")));
			this.m_clTypeLabel.Enabled = ((bool)(resources.GetObject("m_clTypeLabel.Enabled")));
			this.m_clTypeLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clTypeLabel.Font")));
			this.m_clTypeLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clTypeLabel.Image")));
			this.m_clTypeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clTypeLabel.ImageAlign")));
			this.m_clTypeLabel.ImageIndex = ((int)(resources.GetObject("m_clTypeLabel.ImageIndex")));
			this.m_clTypeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clTypeLabel.ImeMode")));
			this.m_clTypeLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clTypeLabel.Location")));
			this.m_clTypeLabel.Name = "m_clTypeLabel";
			this.m_clTypeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clTypeLabel.RightToLeft")));
			this.m_clTypeLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clTypeLabel.Size")));
			this.m_clTypeLabel.TabIndex = ((int)(resources.GetObject("m_clTypeLabel.TabIndex")));
			this.m_clTypeLabel.Text = resources.GetString("m_clTypeLabel.Text");
			this.m_clTypeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clTypeLabel.TextAlign")));
			this.m_clTypeLabel.Visible = ((bool)(resources.GetObject("m_clTypeLabel.Visible")));
			// 
			// m_clImageBox
			// 
			this.m_clImageBox.AccessibleDescription = resources.GetString("m_clImageBox.AccessibleDescription");
			this.m_clImageBox.AccessibleName = resources.GetString("m_clImageBox.AccessibleName");
			this.m_clImageBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clImageBox.Anchor")));
			this.m_clImageBox.BackColor = System.Drawing.Color.Transparent;
			this.m_clImageBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clImageBox.BackgroundImage")));
			this.m_clImageBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clImageBox.Dock")));
			this.m_clImageBox.Enabled = ((bool)(resources.GetObject("m_clImageBox.Enabled")));
			this.m_clImageBox.Font = ((System.Drawing.Font)(resources.GetObject("m_clImageBox.Font")));
			this.m_clImageBox.Image = ((System.Drawing.Image)(resources.GetObject("m_clImageBox.Image")));
			this.m_clImageBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clImageBox.ImeMode")));
			this.m_clImageBox.Location = ((System.Drawing.Point)(resources.GetObject("m_clImageBox.Location")));
			this.m_clImageBox.Name = "m_clImageBox";
			this.m_clImageBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clImageBox.RightToLeft")));
			this.m_clImageBox.Size = ((System.Drawing.Size)(resources.GetObject("m_clImageBox.Size")));
			this.m_clImageBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_clImageBox.SizeMode")));
			this.m_clImageBox.TabIndex = ((int)(resources.GetObject("m_clImageBox.TabIndex")));
			this.m_clImageBox.TabStop = false;
			this.m_clImageBox.Text = resources.GetString("m_clImageBox.Text");
			this.m_clImageBox.Visible = ((bool)(resources.GetObject("m_clImageBox.Visible")));
			// 
			// m_clWithInternalGroupAddressesCheckBox
			// 
			this.m_clWithInternalGroupAddressesCheckBox.AccessibleDescription = resources.GetString("m_clWithInternalGroupAddressesCheckBox.AccessibleDescription");
			this.m_clWithInternalGroupAddressesCheckBox.AccessibleName = resources.GetString("m_clWithInternalGroupAddressesCheckBox.AccessibleName");
			this.m_clWithInternalGroupAddressesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Anchor")));
			this.m_clWithInternalGroupAddressesCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Appearance")));
			this.m_clWithInternalGroupAddressesCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.BackgroundImage")));
			this.m_clWithInternalGroupAddressesCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.CheckAlign")));
			this.m_clWithInternalGroupAddressesCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Dock")));
			this.m_clWithInternalGroupAddressesCheckBox.Enabled = ((bool)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Enabled")));
			this.m_clWithInternalGroupAddressesCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.FlatStyle")));
			this.m_clWithInternalGroupAddressesCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Font")));
			this.m_clWithInternalGroupAddressesCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Image")));
			this.m_clWithInternalGroupAddressesCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.ImageAlign")));
			this.m_clWithInternalGroupAddressesCheckBox.ImageIndex = ((int)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.ImageIndex")));
			this.m_clWithInternalGroupAddressesCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.ImeMode")));
			this.m_clWithInternalGroupAddressesCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Location")));
			this.m_clWithInternalGroupAddressesCheckBox.Name = "m_clWithInternalGroupAddressesCheckBox";
			this.m_clWithInternalGroupAddressesCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.RightToLeft")));
			this.m_clWithInternalGroupAddressesCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Size")));
			this.m_clWithInternalGroupAddressesCheckBox.TabIndex = ((int)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.TabIndex")));
			this.m_clWithInternalGroupAddressesCheckBox.Text = resources.GetString("m_clWithInternalGroupAddressesCheckBox.Text");
			this.m_clWithInternalGroupAddressesCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.TextAlign")));
			this.m_clWithInternalGroupAddressesCheckBox.Visible = ((bool)(resources.GetObject("m_clWithInternalGroupAddressesCheckBox.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// m_clPrimaryLanguageName
			// 
			this.m_clPrimaryLanguageName.AccessibleDescription = resources.GetString("m_clPrimaryLanguageName.AccessibleDescription");
			this.m_clPrimaryLanguageName.AccessibleName = resources.GetString("m_clPrimaryLanguageName.AccessibleName");
			this.m_clPrimaryLanguageName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clPrimaryLanguageName.Anchor")));
			this.m_clPrimaryLanguageName.AutoSize = ((bool)(resources.GetObject("m_clPrimaryLanguageName.AutoSize")));
			this.m_clPrimaryLanguageName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clPrimaryLanguageName.Dock")));
			this.m_clPrimaryLanguageName.Enabled = ((bool)(resources.GetObject("m_clPrimaryLanguageName.Enabled")));
			this.m_clPrimaryLanguageName.Font = ((System.Drawing.Font)(resources.GetObject("m_clPrimaryLanguageName.Font")));
			this.m_clPrimaryLanguageName.Image = ((System.Drawing.Image)(resources.GetObject("m_clPrimaryLanguageName.Image")));
			this.m_clPrimaryLanguageName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clPrimaryLanguageName.ImageAlign")));
			this.m_clPrimaryLanguageName.ImageIndex = ((int)(resources.GetObject("m_clPrimaryLanguageName.ImageIndex")));
			this.m_clPrimaryLanguageName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clPrimaryLanguageName.ImeMode")));
			this.m_clPrimaryLanguageName.Location = ((System.Drawing.Point)(resources.GetObject("m_clPrimaryLanguageName.Location")));
			this.m_clPrimaryLanguageName.Name = "m_clPrimaryLanguageName";
			this.m_clPrimaryLanguageName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clPrimaryLanguageName.RightToLeft")));
			this.m_clPrimaryLanguageName.Size = ((System.Drawing.Size)(resources.GetObject("m_clPrimaryLanguageName.Size")));
			this.m_clPrimaryLanguageName.TabIndex = ((int)(resources.GetObject("m_clPrimaryLanguageName.TabIndex")));
			this.m_clPrimaryLanguageName.Text = resources.GetString("m_clPrimaryLanguageName.Text");
			this.m_clPrimaryLanguageName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clPrimaryLanguageName.TextAlign")));
			this.m_clPrimaryLanguageName.Visible = ((bool)(resources.GetObject("m_clPrimaryLanguageName.Visible")));
			// 
			// m_clWithSlideshowImagesCheckBox
			// 
			this.m_clWithSlideshowImagesCheckBox.AccessibleDescription = resources.GetString("m_clWithSlideshowImagesCheckBox.AccessibleDescription");
			this.m_clWithSlideshowImagesCheckBox.AccessibleName = resources.GetString("m_clWithSlideshowImagesCheckBox.AccessibleName");
			this.m_clWithSlideshowImagesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Anchor")));
			this.m_clWithSlideshowImagesCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Appearance")));
			this.m_clWithSlideshowImagesCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clWithSlideshowImagesCheckBox.BackgroundImage")));
			this.m_clWithSlideshowImagesCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithSlideshowImagesCheckBox.CheckAlign")));
			this.m_clWithSlideshowImagesCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Dock")));
			this.m_clWithSlideshowImagesCheckBox.Enabled = ((bool)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Enabled")));
			this.m_clWithSlideshowImagesCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clWithSlideshowImagesCheckBox.FlatStyle")));
			this.m_clWithSlideshowImagesCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Font")));
			this.m_clWithSlideshowImagesCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Image")));
			this.m_clWithSlideshowImagesCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithSlideshowImagesCheckBox.ImageAlign")));
			this.m_clWithSlideshowImagesCheckBox.ImageIndex = ((int)(resources.GetObject("m_clWithSlideshowImagesCheckBox.ImageIndex")));
			this.m_clWithSlideshowImagesCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWithSlideshowImagesCheckBox.ImeMode")));
			this.m_clWithSlideshowImagesCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Location")));
			this.m_clWithSlideshowImagesCheckBox.Name = "m_clWithSlideshowImagesCheckBox";
			this.m_clWithSlideshowImagesCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clWithSlideshowImagesCheckBox.RightToLeft")));
			this.m_clWithSlideshowImagesCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Size")));
			this.m_clWithSlideshowImagesCheckBox.TabIndex = ((int)(resources.GetObject("m_clWithSlideshowImagesCheckBox.TabIndex")));
			this.m_clWithSlideshowImagesCheckBox.Text = resources.GetString("m_clWithSlideshowImagesCheckBox.Text");
			this.m_clWithSlideshowImagesCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWithSlideshowImagesCheckBox.TextAlign")));
			this.m_clWithSlideshowImagesCheckBox.Visible = ((bool)(resources.GetObject("m_clWithSlideshowImagesCheckBox.Visible")));
			// 
			// ExportImportDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.m_clPrimaryLanguageName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_clCaptionLabel);
			this.Controls.Add(this.m_clImageBox);
			this.Controls.Add(this.m_clElementLabel);
			this.Controls.Add(this.m_clTypeLabel);
			this.Controls.Add(this.m_clLanguagesLabel);
			this.Controls.Add(this.m_clLanguages);
			this.Controls.Add(this.m_clWithExternalGroupAddressesCheckBox);
			this.Controls.Add(this.m_clWithInternalGroupAddressesCheckBox);
			this.Controls.Add(this.m_clWithSlideshowImagesCheckBox);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clCancel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ExportImportDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reads the checkbox when called. On export OnLoad checks it, and the user may clear it.
		/// </summary>
		public bool WithExternalGroupAddresses
		{
			get
			{
				return m_clWithExternalGroupAddressesCheckBox.Checked;
			}
		}

		public bool WithInternalGroupAddresses
		{
			get
			{
				return m_clWithInternalGroupAddressesCheckBox.Checked;
			}
		}

		/// <summary>
		/// On export OnLoad hides this box and never checks it, so the property reads false unless
		/// the resources set it.
		/// </summary>
		public bool WithSlideshowImages
		{
			get
			{
				return m_clWithSlideshowImagesCheckBox.Checked;
			}
		}

		/// <summary>
		/// Slot 0 names the primary language and slots 1 onward hold the checked list entries in
		/// list order. The length is 1 plus the checked count, so with nothing checked the result
		/// has one element.
		/// </summary>
		public ushort[] Languages
		{
			get
			{
				ushort[] awLanguages;

				// For example, with three entries checked the array has four slots.
				awLanguages = new ushort[1 + m_clLanguages.CheckedIndices.Count];

				if (m_boImport)
				{
					// Slot 0 becomes the position of the first import language that the device
					// maps to its language 0. If none maps, it stays 0.
					for (int i=0; i<m_stImportInfo.ImportLanguageCodes.Length; i++)
					{
						// FindLanguage returning 0 means the device treats this import language as
						// its language 0.
						if (m_clDevice.TextResourceManager.FindLanguage(
							m_stImportInfo.ImportLanguageCodes[i]) == 0)
						{
							awLanguages[0] = (ushort) i;
							break;
						}
					}

					for (int i=0; i<m_clLanguages.CheckedIndices.Count; i++)
					{
						// j is a list position. The item's Index is stored instead, because the
						// list leaves out the primary language. With import codes at positions 0,
						// 1 and 2, where position 1 maps to language 0, the list holds positions 0
						// and 2, and checking both gives [1, 0, 2].
						int j = m_clLanguages.CheckedIndices[i];
						LanguageItem stLang = (LanguageItem) m_clLanguages.Items[j];

						awLanguages[1 + i] = stLang.Index;
					}
				}
				else
				{
					// On export the primary language is always the device's language 0.
					awLanguages[0] = 0;

					for (int i=0; i<m_clLanguages.CheckedIndices.Count; i++)
					{
						int j = m_clLanguages.CheckedIndices[i];
						// Export example: a device with three languages and both list entries
						// checked gives [0, 1, 2].
						LanguageItem stLang = (LanguageItem) m_clLanguages.Items[j];

						awLanguages[1 + i] = stLang.Index;
					}
				}

				return awLanguages;
			}
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			string strTypName = Element.GetLocalizedElementTypeName(m_clElement.GetType());
			int i;

			m_clTypeLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString("Label_Type") +
				strTypName;
			m_clImageBox.Image = m_clImage;

			if (m_boImport)
			{
				this.Text = ResourceFactory.ResFactory.ResourceManager.GetString("Caption_Import");
				m_clCaptionLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString(
					"Label_ToImport");

				// The caption is looked up in the import info's own text resources. The export
				// branch looks it up in the device's.
				string strLabel = m_stImportInfo.TextResourceManager.GetText(
					m_clElement.Caption);

				// A missing or empty caption text falls back to the element's localized type name.
				if ((strLabel == null) || (strLabel.Equals("")))
				{
					strLabel = Element.GetLocalizedElementTypeName(
						m_clElement.GetType());
				}

				m_clElementLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString("Label_Element") +
					strLabel;

				m_clLanguagesLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString(
					"Label_ImportLanguages");

				// A kind of content the import does not carry is unchecked and disabled, so the
				// matching With property reads false.
				if (m_stImportInfo.ExternalMainGroups.Count > 0)
				{
					m_clWithExternalGroupAddressesCheckBox.Checked = true;
				}
				else
				{
					m_clWithExternalGroupAddressesCheckBox.Checked = false;
					m_clWithExternalGroupAddressesCheckBox.Enabled = false;
				}

				if (m_stImportInfo.InternalGroupAddresses.Count > 0)
				{
					m_clWithInternalGroupAddressesCheckBox.Checked = true;
				}
				else
				{
					m_clWithInternalGroupAddressesCheckBox.Checked = false;
					m_clWithInternalGroupAddressesCheckBox.Enabled = false;
				}

				if (((m_stImportInfo.SlideshowImgResourceManager != null) && 
					(m_stImportInfo.SlideshowImgResourceManager.GetResources().Length > 0)))
				{
					uint dwDataSize;
					string strSize;

					m_clWithSlideshowImagesCheckBox.Checked = true;

					// The total is only shown in the checkbox label. It does not change what is
					// imported.
					dwDataSize = m_stImportInfo.SlideshowImgResourceManager.GetTotalDataSize(1);

					// Size thresholds are decimal but the divisors are binary, and adding half the
					// divisor rounds to nearest. For example, 999 gives "999 Byte", 1500 gives
					// (1500+512)/1024 = 1 kByte, 999999 gives 977 kByte, and 2000000 gives
					// (2000000+524288)/1048576 = 2 MByte.
					if (dwDataSize < 1000)
					{
						strSize = String.Format("{0} Byte", dwDataSize);
					}
					else if (dwDataSize < 1000000)
					{
						strSize = String.Format("{0} kByte", (dwDataSize+512)/1024);
					}
					else
					{
						strSize = String.Format("{0} MByte", (dwDataSize+524288)/1048576);
					}

					// This appends to the text loaded from resources, so the size appears after
					// the label.
					m_clWithSlideshowImagesCheckBox.Text += " (" + strSize + ")";
				}
				else
				{
					m_clWithSlideshowImagesCheckBox.Checked = false;
					m_clWithSlideshowImagesCheckBox.Enabled = false;
				}

				// An import language that the device maps to its language 0 only fills the
				// primary-language label and is not listed. Every other one is listed by its
				// position i in the import arrays and starts checked.
				for (i=0; i<m_stImportInfo.ImportLanguageCodes.Length; i++)
				{
					int j = m_clDevice.TextResourceManager.FindLanguage(
						m_stImportInfo.ImportLanguageCodes[i]);

					if (j == 0)
					{
						// The label shows the device's name for language 0, not the import's name
						// for it.
						m_clPrimaryLanguageName.Text =
							m_clDevice.TextResourceManager.GetLanguageName(0);
					}
					else
					{
						// Add returns the index of the new item, and that index is used to check
						// it.
						int k = m_clLanguages.Items.Add(
							new LanguageItem(
							m_stImportInfo.ImportLanguageNames[i],
							(ushort) i)
							);
						m_clLanguages.SetItemChecked(k, true);
					}
				}
			}
			else
			{
				this.Text = ResourceFactory.ResFactory.ResourceManager.GetString("Caption_Export");
				m_clCaptionLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString(
					"Label_ToExport");

				string strLabel = m_clDevice.TextResourceManager.GetText(
					m_clElement.Caption);

				if ((strLabel == null) || (strLabel.Equals("")))
				{
					strLabel = Element.GetLocalizedElementTypeName(
						m_clElement.GetType());
				}

				m_clElementLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString("Label_Element") +
					strLabel;

				m_clLanguagesLabel.Text = ResourceFactory.ResFactory.ResourceManager.GetString(
					"Label_ExportLanguages");

				// Both address options start checked on export, because there is no import info to
				// test.
				m_clWithExternalGroupAddressesCheckBox.Checked = true;
				m_clWithInternalGroupAddressesCheckBox.Checked = true;
				m_clWithSlideshowImagesCheckBox.Visible = false;

				m_clPrimaryLanguageName.Text = 
					m_clDevice.TextResourceManager.GetLanguageName(0);

				// Language 0 is shown as the primary language, so the list starts at 1. All
				// languages start checked.
				for (ushort j=1; j<m_clDevice.TextResourceManager.LanguageCount; j++)
				{
					i = m_clLanguages.Items.Add(
						new LanguageItem(
							m_clDevice.TextResourceManager.GetLanguageName(j),
							j));
					m_clLanguages.SetItemChecked(i, true);
				}
			}
		}
	}
}
