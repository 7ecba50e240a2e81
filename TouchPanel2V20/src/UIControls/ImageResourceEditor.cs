/*
 * Runs a modal dialog that lists the image resources held by an ImageResourceManager for one
 * device, each with a thumbnail and, optionally, the number of usages found for it. Users add an
 * image from a file, edit or delete the selected one, and export or import an archive; added and
 * edited images pass through the image editor dialog and a size-fitting step before their bits are
 * stored through the manager. OnLoad needs the device and manager given to the public constructor:
 * it trims the usage column, fills the list and opens an undo unit. OK or Closed commits that unit
 * and Cancel discards it. List items and image list thumbnails are paired by index, and the
 * last-used folders are kept in the user settings.
 */
#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20;
using Ixlavik.TouchPanel2V20.ResourceFactory;
#endregion

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Dialog for managing the image resources of a device.
	/// </summary>
	public class ImageResourceEditor : Form
	{
		#region Member variables
		/// <summary>
		/// The key names the saved position; both constructors restore it, and OnClosing stores it
		/// again.
		/// </summary>
		private PersistAppearance m_clPersistAppearance = new PersistAppearance("ImgResEditor");	// The persisted window position
		private System.ComponentModel.IContainer components;

		// Controls
		private ListView m_clImages;
		private ColumnHeader m_clColumnHeader;
		/// <summary>
		/// The usage column; it is added last in InitializeComponent, and OnLoad removes it when
		/// usage is not shown.
		/// </summary>
		private ColumnHeader m_clColumnHeaderUsed;
		/// <summary>
		/// Holds one thumbnail per list item, at the index stored in that item's ImageIndex. Only
		/// ReloadImages clears it.
		/// </summary>
		private ImageList m_clImageList;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;
		private System.Windows.Forms.Button m_clAddImage;
		private System.Windows.Forms.Button m_clDelete;
		private System.Windows.Forms.Button m_clEditImage;
		private System.Windows.Forms.Button m_clExport;
		private System.Windows.Forms.Button m_clImport;

		// Other
		private Device					m_clDevice;
		/// <summary>
		/// Supplies the resources, file extension, editor size and image conversions. Its subclass
		/// decides the size rules applied in DoImageEditorDialog.
		/// </summary>
		private ImageResourceManager	m_clImageResourceManager;
		/// <summary>
		/// Non-null only while the dialog's undo group is open. OnOK, OnCancel and OnClosed each
		/// close it and then set it to null, so it is closed once.
		/// </summary>
		ParentUndoUnit					m_clParentUndoUnit;
		/// <summary>
		/// Holds the caller's preselection on entry and the chosen reference after OK.
		/// </summary>
		ResourceRef						m_clImgRef;
		/// <summary>
		/// When true, a double-click on the list acts as the OK button.
		/// </summary>
		private bool					m_boCloseOnDoubleClick;
		/// <summary>
		/// Fixed at construction; it decides both whether the column is kept and whether items get
		/// a usage sub-item.
		/// </summary>
		private bool					m_boShowUsageColumn;
		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Used only for designer support. Device and manager stay null, so OnLoad cannot run on
		/// this instance.
		/// </summary>
		private ImageResourceEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_clImageResourceManager = null;
			m_clDevice = null;
			m_boCloseOnDoubleClick = false;
			m_boShowUsageColumn = false;

			m_clPersistAppearance.InitPosition(this);
		}

	    /// <summary>
	    /// The device must have a Root and GeneralSettings, because OnLoad, the delete check and
	    /// the editor sizing read them. Column visibility cannot be changed after this point.
	    /// </summary>
	    public ImageResourceEditor(Device clDevice, ImageResourceManager clImageResourceManager, bool boShowUsageColumn)
		{
			InitializeComponent();

			m_clImageResourceManager = clImageResourceManager;
			m_clDevice = clDevice;
			m_boShowUsageColumn = boShowUsageColumn;

			m_clPersistAppearance.InitPosition(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the image list, so disposing it also disposes the
			// thumbnails.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Methods

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageResourceEditor));
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clExport = new System.Windows.Forms.Button();
			this.m_clImport = new System.Windows.Forms.Button();
			this.m_clAddImage = new System.Windows.Forms.Button();
			this.m_clImages = new System.Windows.Forms.ListView();
			this.m_clColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.m_clColumnHeaderUsed = new System.Windows.Forms.ColumnHeader();
			this.m_clImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_clDelete = new System.Windows.Forms.Button();
			this.m_clEditImage = new System.Windows.Forms.Button();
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
			this.m_clCancel.Click += new System.EventHandler(this.OnCancel);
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
			// m_clExport
			// 
			this.m_clExport.AccessibleDescription = resources.GetString("m_clExport.AccessibleDescription");
			this.m_clExport.AccessibleName = resources.GetString("m_clExport.AccessibleName");
			this.m_clExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clExport.Anchor")));
			this.m_clExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clExport.BackgroundImage")));
			this.m_clExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clExport.Dock")));
			this.m_clExport.Enabled = ((bool)(resources.GetObject("m_clExport.Enabled")));
			this.m_clExport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clExport.FlatStyle")));
			this.m_clExport.Font = ((System.Drawing.Font)(resources.GetObject("m_clExport.Font")));
			this.m_clExport.Image = ((System.Drawing.Image)(resources.GetObject("m_clExport.Image")));
			this.m_clExport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clExport.ImageAlign")));
			this.m_clExport.ImageIndex = ((int)(resources.GetObject("m_clExport.ImageIndex")));
			this.m_clExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clExport.ImeMode")));
			this.m_clExport.Location = ((System.Drawing.Point)(resources.GetObject("m_clExport.Location")));
			this.m_clExport.Name = "m_clExport";
			this.m_clExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clExport.RightToLeft")));
			this.m_clExport.Size = ((System.Drawing.Size)(resources.GetObject("m_clExport.Size")));
			this.m_clExport.TabIndex = ((int)(resources.GetObject("m_clExport.TabIndex")));
			this.m_clExport.Text = resources.GetString("m_clExport.Text");
			this.m_clExport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clExport.TextAlign")));
			this.m_clExport.Visible = ((bool)(resources.GetObject("m_clExport.Visible")));
			this.m_clExport.Click += new System.EventHandler(this.OnExport);
			// 
			// m_clImport
			// 
			this.m_clImport.AccessibleDescription = resources.GetString("m_clImport.AccessibleDescription");
			this.m_clImport.AccessibleName = resources.GetString("m_clImport.AccessibleName");
			this.m_clImport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clImport.Anchor")));
			this.m_clImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clImport.BackgroundImage")));
			this.m_clImport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clImport.Dock")));
			this.m_clImport.Enabled = ((bool)(resources.GetObject("m_clImport.Enabled")));
			this.m_clImport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clImport.FlatStyle")));
			this.m_clImport.Font = ((System.Drawing.Font)(resources.GetObject("m_clImport.Font")));
			this.m_clImport.Image = ((System.Drawing.Image)(resources.GetObject("m_clImport.Image")));
			this.m_clImport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clImport.ImageAlign")));
			this.m_clImport.ImageIndex = ((int)(resources.GetObject("m_clImport.ImageIndex")));
			this.m_clImport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clImport.ImeMode")));
			this.m_clImport.Location = ((System.Drawing.Point)(resources.GetObject("m_clImport.Location")));
			this.m_clImport.Name = "m_clImport";
			this.m_clImport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clImport.RightToLeft")));
			this.m_clImport.Size = ((System.Drawing.Size)(resources.GetObject("m_clImport.Size")));
			this.m_clImport.TabIndex = ((int)(resources.GetObject("m_clImport.TabIndex")));
			this.m_clImport.Text = resources.GetString("m_clImport.Text");
			this.m_clImport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clImport.TextAlign")));
			this.m_clImport.Visible = ((bool)(resources.GetObject("m_clImport.Visible")));
			this.m_clImport.Click += new System.EventHandler(this.OnImport);
			// 
			// m_clAddImage
			// 
			this.m_clAddImage.AccessibleDescription = resources.GetString("m_clAddImage.AccessibleDescription");
			this.m_clAddImage.AccessibleName = resources.GetString("m_clAddImage.AccessibleName");
			this.m_clAddImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clAddImage.Anchor")));
			this.m_clAddImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clAddImage.BackgroundImage")));
			this.m_clAddImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clAddImage.Dock")));
			this.m_clAddImage.Enabled = ((bool)(resources.GetObject("m_clAddImage.Enabled")));
			this.m_clAddImage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clAddImage.FlatStyle")));
			this.m_clAddImage.Font = ((System.Drawing.Font)(resources.GetObject("m_clAddImage.Font")));
			this.m_clAddImage.Image = ((System.Drawing.Image)(resources.GetObject("m_clAddImage.Image")));
			this.m_clAddImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clAddImage.ImageAlign")));
			this.m_clAddImage.ImageIndex = ((int)(resources.GetObject("m_clAddImage.ImageIndex")));
			this.m_clAddImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clAddImage.ImeMode")));
			this.m_clAddImage.Location = ((System.Drawing.Point)(resources.GetObject("m_clAddImage.Location")));
			this.m_clAddImage.Name = "m_clAddImage";
			this.m_clAddImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clAddImage.RightToLeft")));
			this.m_clAddImage.Size = ((System.Drawing.Size)(resources.GetObject("m_clAddImage.Size")));
			this.m_clAddImage.TabIndex = ((int)(resources.GetObject("m_clAddImage.TabIndex")));
			this.m_clAddImage.Text = resources.GetString("m_clAddImage.Text");
			this.m_clAddImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clAddImage.TextAlign")));
			this.m_clAddImage.Visible = ((bool)(resources.GetObject("m_clAddImage.Visible")));
			this.m_clAddImage.Click += new System.EventHandler(this.OnAddImage);
			// 
			// m_clImages
			// 
			this.m_clImages.AccessibleDescription = resources.GetString("m_clImages.AccessibleDescription");
			this.m_clImages.AccessibleName = resources.GetString("m_clImages.AccessibleName");
			this.m_clImages.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("m_clImages.Alignment")));
			this.m_clImages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clImages.Anchor")));
			this.m_clImages.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clImages.BackgroundImage")));
			this.m_clImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.m_clColumnHeader,
																						  this.m_clColumnHeaderUsed});
			this.m_clImages.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clImages.Dock")));
			this.m_clImages.Enabled = ((bool)(resources.GetObject("m_clImages.Enabled")));
			this.m_clImages.Font = ((System.Drawing.Font)(resources.GetObject("m_clImages.Font")));
			this.m_clImages.FullRowSelect = true;
			this.m_clImages.GridLines = true;
			this.m_clImages.HideSelection = false;
			this.m_clImages.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clImages.ImeMode")));
			this.m_clImages.LabelWrap = ((bool)(resources.GetObject("m_clImages.LabelWrap")));
			this.m_clImages.LargeImageList = this.m_clImageList;
			this.m_clImages.Location = ((System.Drawing.Point)(resources.GetObject("m_clImages.Location")));
			this.m_clImages.MultiSelect = false;
			this.m_clImages.Name = "m_clImages";
			this.m_clImages.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clImages.RightToLeft")));
			this.m_clImages.Size = ((System.Drawing.Size)(resources.GetObject("m_clImages.Size")));
			this.m_clImages.SmallImageList = this.m_clImageList;
			this.m_clImages.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_clImages.TabIndex = ((int)(resources.GetObject("m_clImages.TabIndex")));
			this.m_clImages.Text = resources.GetString("m_clImages.Text");
			this.m_clImages.View = System.Windows.Forms.View.Details;
			this.m_clImages.Visible = ((bool)(resources.GetObject("m_clImages.Visible")));
			this.m_clImages.DoubleClick += new System.EventHandler(this.ImageDoubleClick);
			this.m_clImages.SelectedIndexChanged += new System.EventHandler(this.SelectedImageChanged);
			// 
			// m_clColumnHeader
			// 
			this.m_clColumnHeader.Text = resources.GetString("m_clColumnHeader.Text");
			this.m_clColumnHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clColumnHeader.TextAlign")));
			this.m_clColumnHeader.Width = ((int)(resources.GetObject("m_clColumnHeader.Width")));
			// 
			// m_clColumnHeaderUsed
			// 
			this.m_clColumnHeaderUsed.Text = resources.GetString("m_clColumnHeaderUsed.Text");
			this.m_clColumnHeaderUsed.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clColumnHeaderUsed.TextAlign")));
			this.m_clColumnHeaderUsed.Width = ((int)(resources.GetObject("m_clColumnHeaderUsed.Width")));
			// 
			// m_clImageList
			// 
			this.m_clImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_clImageList.ImageSize")));
			this.m_clImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_clDelete
			// 
			this.m_clDelete.AccessibleDescription = resources.GetString("m_clDelete.AccessibleDescription");
			this.m_clDelete.AccessibleName = resources.GetString("m_clDelete.AccessibleName");
			this.m_clDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clDelete.Anchor")));
			this.m_clDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clDelete.BackgroundImage")));
			this.m_clDelete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clDelete.Dock")));
			this.m_clDelete.Enabled = ((bool)(resources.GetObject("m_clDelete.Enabled")));
			this.m_clDelete.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clDelete.FlatStyle")));
			this.m_clDelete.Font = ((System.Drawing.Font)(resources.GetObject("m_clDelete.Font")));
			this.m_clDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_clDelete.Image")));
			this.m_clDelete.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDelete.ImageAlign")));
			this.m_clDelete.ImageIndex = ((int)(resources.GetObject("m_clDelete.ImageIndex")));
			this.m_clDelete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clDelete.ImeMode")));
			this.m_clDelete.Location = ((System.Drawing.Point)(resources.GetObject("m_clDelete.Location")));
			this.m_clDelete.Name = "m_clDelete";
			this.m_clDelete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clDelete.RightToLeft")));
			this.m_clDelete.Size = ((System.Drawing.Size)(resources.GetObject("m_clDelete.Size")));
			this.m_clDelete.TabIndex = ((int)(resources.GetObject("m_clDelete.TabIndex")));
			this.m_clDelete.Text = resources.GetString("m_clDelete.Text");
			this.m_clDelete.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDelete.TextAlign")));
			this.m_clDelete.Visible = ((bool)(resources.GetObject("m_clDelete.Visible")));
			this.m_clDelete.Click += new System.EventHandler(this.OnDeleteImage);
			// 
			// m_clEditImage
			// 
			this.m_clEditImage.AccessibleDescription = resources.GetString("m_clEditImage.AccessibleDescription");
			this.m_clEditImage.AccessibleName = resources.GetString("m_clEditImage.AccessibleName");
			this.m_clEditImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clEditImage.Anchor")));
			this.m_clEditImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clEditImage.BackgroundImage")));
			this.m_clEditImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clEditImage.Dock")));
			this.m_clEditImage.Enabled = ((bool)(resources.GetObject("m_clEditImage.Enabled")));
			this.m_clEditImage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clEditImage.FlatStyle")));
			this.m_clEditImage.Font = ((System.Drawing.Font)(resources.GetObject("m_clEditImage.Font")));
			this.m_clEditImage.Image = ((System.Drawing.Image)(resources.GetObject("m_clEditImage.Image")));
			this.m_clEditImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clEditImage.ImageAlign")));
			this.m_clEditImage.ImageIndex = ((int)(resources.GetObject("m_clEditImage.ImageIndex")));
			this.m_clEditImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clEditImage.ImeMode")));
			this.m_clEditImage.Location = ((System.Drawing.Point)(resources.GetObject("m_clEditImage.Location")));
			this.m_clEditImage.Name = "m_clEditImage";
			this.m_clEditImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clEditImage.RightToLeft")));
			this.m_clEditImage.Size = ((System.Drawing.Size)(resources.GetObject("m_clEditImage.Size")));
			this.m_clEditImage.TabIndex = ((int)(resources.GetObject("m_clEditImage.TabIndex")));
			this.m_clEditImage.Text = resources.GetString("m_clEditImage.Text");
			this.m_clEditImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clEditImage.TextAlign")));
			this.m_clEditImage.Visible = ((bool)(resources.GetObject("m_clEditImage.Visible")));
			this.m_clEditImage.Click += new System.EventHandler(this.OnEditImage);
			// 
			// ImageResourceEditor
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
			this.Controls.Add(this.m_clEditImage);
			this.Controls.Add(this.m_clDelete);
			this.Controls.Add(this.m_clImages);
			this.Controls.Add(this.m_clAddImage);
			this.Controls.Add(this.m_clCancel);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clExport);
			this.Controls.Add(this.m_clImport);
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
			this.Name = "ImageResourceEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			this.Closed += new System.EventHandler(this.OnClosed);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Read at each double-click, so it may be set at any time before the dialog is shown.
		/// </summary>
		public bool CloseOnDoubleClick
		{
			get
			{
				return m_boCloseOnDoubleClick;
			}
			set
			{
				m_boCloseOnDoubleClick = value;
			}
		}

		/// <summary>
		/// Set this before showing the dialog to preselect an image. OK overwrites it with the
		/// single selected item; Cancel leaves it unchanged.
		/// </summary>
		public ResourceRef SelectedImage
		{
			get
			{
				return m_clImgRef;
			}
			set
			{
				m_clImgRef = value;
			}
		}
		#endregion

			#region Eventhandler

		private void OnLoad(object sender, System.EventArgs e)
		{
			if (m_boShowUsageColumn == false)
			{
				// This relies on the usage column being the last one added in InitializeComponent.
				// It must run before ReloadImages, because AddImage adds the usage sub-item only
				// when the column is shown.
				m_clImages.Columns.RemoveAt(m_clImages.Columns.Count - 1);	
			}

			ReloadImages();

			// One parent undo unit groups every change made while the dialog is open. OK and
			// closing the window commit it, and Cancel discards it.
			if (m_clDevice.UndoManager != null && m_clDevice.UndoManager.Enabled) 
			{
				// Without an enabled undo manager no unit is opened. The field then stays null,
				// and the close handlers skip the undo step.
				m_clParentUndoUnit = new ParentUndoUnit(true);
				m_clDevice.UndoManager.Open(m_clParentUndoUnit);
			}
			UpdateButtonStates();			
		}

		/// <summary>
		/// The position is saved before the Closing event is raised, so it is stored even if a
		/// handler then cancels the close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			m_clPersistAppearance.SavePosition(this);
			base.OnClosing (e);
		}

		private void ReloadImages()
		{
			m_clImages.BeginUpdate();
			m_clImages.Items.Clear();
			m_clImageList.Images.Clear();

			// The list sorts ascending by text, so the shown order follows item names, not the
			// order the manager returns.
			foreach (ResourceRef clResRef in m_clImageResourceManager.GetResources())
			{
				int sdwUsage = 0;

				if (m_boShowUsageColumn)
				{
					// Usages are looked up only when the column is shown. A null result counts as
					// zero.
					ResourceUsage[] arResUsage = m_clDevice.Root.GetResourceUsage(clResRef);
					if (arResUsage!=null)
					{
						sdwUsage = arResUsage.Length;
					}
				}
				// Default name, e.g. a reference of 0x1A gives "X001A." plus the manager's
				// extension. AddImage replaces it when the resource has a file name.
				string strName = string.Format("X{0:X4}.{1}", clResRef.ToUInt16(), m_clImageResourceManager.FileExtension);
				// AddImage may replace this default with the resource's own file name.
				ListViewItem clItem = AddImage(strName, clResRef, sdwUsage);

				// This keeps the caller's preselected image selected after a reload, including the
				// reload after an import.
				if (m_clImgRef != null && m_clImgRef == clResRef)
				{
					clItem.Selected = true;
					clItem.Focused = true;
				}
			}
			m_clImages.EndUpdate();
		}

		/// <summary>
		/// The undo group is committed before the selection is read.
		/// </summary>
		private void OnOK(object sender, System.EventArgs e)
		{
			if (m_clParentUndoUnit != null)
			{
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, true);
				m_clParentUndoUnit = null;
			}

			// MultiSelect is off, so at most one item can be selected. With none selected,
			// SelectedImage keeps the value the caller set.
			if (m_clImages.SelectedItems.Count == 1)
			{
				object obj = m_clImages.SelectedItems[0].Tag;
				if (obj is ResourceRef)
				{
					m_clImgRef = (ResourceRef)obj;
				}
			}	
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			// Cancel runs before Closed and clears the field, so OnClosed does not commit the
			// discarded unit.
			if (m_clParentUndoUnit != null)
			{
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, false);
				m_clParentUndoUnit = null;
			}
		}

		private void OnClosed(object sender, System.EventArgs e)
		{
			// Also reached when the window is closed without a button; in that case the changes
			// are committed.
			if (m_clParentUndoUnit != null)
			{
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, true);
				m_clParentUndoUnit = null;
			}

			// Update the device memory usage
			m_clDevice.GetMemoryUsage(true);
		}

		private void OnAddImage(object sender, System.EventArgs e)
		{
			OpenFileDialog clFileDialog = new OpenFileDialog();
			clFileDialog.ShowHelp = false;
			// Null when no folder has been stored yet, in which case the dialog opens at its
			// default location.
			string strFolder = (string)GlobalUserSettings.Get("ImageAddFolder", typeof(string));
			if (strFolder != null)
			{
				clFileDialog.InitialDirectory = strFolder;
			}
			clFileDialog.Filter = ResFactory.ResourceManager.GetString("Filter_AllPictureFiles");
						
			if (clFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				// Nothing is stored unless the editor returns an image; a cancelled editor leaves
				// the manager unchanged.
				Image clBitmap = Image.FromFile(clFileDialog.FileName);

				Image clEditedBitmap = DoImageEditorDialog(clBitmap);
				if (clEditedBitmap != null)
				{
					// The edited image becomes a buffer, the buffer becomes a resource, and
					// AddResource returns the new reference. That reference is used for the item's
					// name and Tag.
					byte[] arBits = m_clImageResourceManager.ConvertImageToBuffer(clEditedBitmap);
					ResourceRef clResRef = m_clImageResourceManager.AddResource(m_clImageResourceManager.ConvertImageBitsToResource(arBits));

					// Add new bitmap to the ImageList
					string strName = string.Format("X{0:X4}.{1} ({2})", clResRef.ToUInt16(), m_clImageResourceManager.FileExtension, Path.GetFileName(clFileDialog.FileName));
					// The usage count is zero because nothing refers to the new resource yet. The
					// source file name in brackets is kept unless the resource has a file name of
					// its own.
					ListViewItem clItem = AddImage(strName, clResRef, 0);
					clItem.Selected = true;
					// Update buttons
					UpdateButtonStates();
				}

				// The folder is remembered even when the image editor was cancelled.
				strFolder = Path.GetDirectoryName(clFileDialog.FileName);
				GlobalUserSettings.Set("ImageAddFolder", strFolder);
			}
		}

		private void OnDeleteImage(object sender, System.EventArgs e)
		{
			// Remembers a skipped stand-by item, so the warning is shown once after the loop.
			ListViewItem clStandByNoDelete = null;
			// With MultiSelect off, this loop sees at most one item.
			foreach (ListViewItem clItem in m_clImages.SelectedItems)
			{
				ResourceRef clResRef = (ResourceRef)clItem.Tag;
		
				// The stand-by picture is never deleted. The message names only the last item
				// skipped.
				if (clResRef is SlideshowImgRef && ((SlideshowImgRef)clResRef).Equals(m_clDevice.Root.GeneralSettings.StandByPicture))
				{
					clStandByNoDelete = clItem;
					continue;
				}
				m_clImageResourceManager.DeleteResource(clResRef);
				// Only the list item is removed. The thumbnail stays in the image list, so the
				// ImageIndex of the remaining items stays valid.
				m_clImages.Items.Remove(clItem);
			}
			if (clStandByNoDelete != null)
			{
				MessageBox.Show(this, string.Format(ResFactory.ResourceManager.GetString("Message_CannotDeleteStandByPicture"), clStandByNoDelete.Text), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void OnEditImage(object sender, System.EventArgs e)
		{
			// Only the first selected item is edited.
			if (m_clImages.SelectedItems.Count > 0)
			{
				ResourceRef clResRef = (ResourceRef)m_clImages.SelectedItems[0].Tag;

				// If the resource cannot be read as a bitmap, the edit ends without any message.
				Bitmap clSrcBitmap = m_clImageResourceManager.GetImageAsBitmap(clResRef);
				if (clSrcBitmap == null)
				{
					return;
				}

				Image clDstImage = DoImageEditorDialog(clSrcBitmap);
				if (clDstImage != null)
				{
					byte[] arBits = m_clImageResourceManager.ConvertImageToBuffer(clDstImage);
					m_clImageResourceManager.SetImage(clResRef, (m_clImageResourceManager.ConvertImageBitsToResource(arBits)));

					// The thumbnail is replaced in place at the item's index. The text is reset to
					// the generated name, which drops the source file name shown after adding.
					m_clImageList.Images[m_clImages.SelectedItems[0].ImageIndex] = GetThumbnail(clDstImage);
					m_clImages.SelectedItems[0].Text = string.Format("X{0:X4}.{1}", clResRef.ToUInt16(), m_clImageResourceManager.FileExtension);	
					m_clImages.Refresh();
				}					
			}
		}

		/// <summary>
		/// Export and import share one remembered folder key, which is separate from the folder
		/// used for adding images.
		/// </summary>
		private void OnExport(object sender, System.EventArgs e)
		{
			SaveFileDialog clFileDlg = new SaveFileDialog();
			string strFolder = (string)GlobalUserSettings.Get("ImageExportImportFolder", typeof(string));
			if (strFolder != null)
			{
				clFileDlg.InitialDirectory = strFolder;
			}
			clFileDlg.ShowHelp = false;

			clFileDlg.Filter = ResFactory.ResourceManager.GetString("Filter_ImageArchives");
									
			if (clFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				// The folder is remembered only after the dialog returned OK and the manager has
				// written the archive.
				m_clImageResourceManager.ExportAsCab(clFileDlg.FileName);
				strFolder = Path.GetDirectoryName(clFileDlg.FileName);
				GlobalUserSettings.Set("ImageExportImportFolder", strFolder);
			}
		}

		private void OnImport(object sender, System.EventArgs e)
		{
			OpenFileDialog clFileDlg = new OpenFileDialog();
			string strFolder = (string)GlobalUserSettings.Get("ImageExportImportFolder", typeof(string));
			if (strFolder != null)
			{
				clFileDlg.InitialDirectory = strFolder;
			}
			clFileDlg.ShowHelp = false;

			clFileDlg.Filter = ResFactory.ResourceManager.GetString("Filter_ImageArchives");		

			if (clFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				// After an import the whole list is rebuilt from the manager, and ReloadImages
				// reselects the caller's preselected image if it is still present.
				m_clImageResourceManager.ImportFromCab(clFileDlg.FileName);
				ReloadImages();
				// Update buttons
				UpdateButtonStates();
				strFolder = Path.GetDirectoryName(clFileDlg.FileName);
				GlobalUserSettings.Set("ImageExportImportFolder", strFolder);
			}	
		}

		private void SelectedImageChanged(object sender, System.EventArgs e)
		{
			UpdateButtonStates();
		}

		private void ImageDoubleClick(object sender, System.EventArgs e)
		{
			if (m_boCloseOnDoubleClick)
			{
				// This runs OnOK, and the button's DialogResult then closes the dialog with OK.
				m_clOK.PerformClick();
			}
		}
		#endregion

		#region Helper methods

		
		/// <summary>
		/// Opens Image Editor. Method returns null when canceled by the user or the Bitmap
		/// </summary>
		/// <param name="clSrcImage"></param>
		/// <returns></returns>
		private Image DoImageEditorDialog(Image clSrcImage)
		{
			// The editor limit defaults to the manager's size. Only slideshow images in portrait
			// orientation override it.
			Size clMaxSize = m_clImageResourceManager.Size;
			if (m_clImageResourceManager is SlideshowImgResourceManager)
			{
				if (m_clDevice.Root.GeneralSettings.OrientationIsPortrait)
				{
					// In portrait orientation the editor works on a 480x800 image
					clMaxSize = new Size(480, 800);
				}
			}

			ImageEditorDialog clImageEditor = new ImageEditorDialog(clSrcImage, clMaxSize);

			
			// Page images get fixed sets of allowed widths and heights instead of a single limit.
			if (m_clImageResourceManager is PageImgResourceManager)
			{
				// Multiple sizes allowed for PageImgRef
				if (m_clDevice.Root.GeneralSettings.OrientationIsLandscape)
				{
					// Page images may take only these widths and heights, and the sets depend on
					// the device orientation.
					clImageEditor.AllowMaxTargetSizeSelection(new int[] { 243, 499, 755}, new int[] { 52, 144, 236, 328});
				}
				else
				{
					// Portrait sets: two widths, and the four landscape heights plus 420 and 512.
					clImageEditor.AllowMaxTargetSizeSelection(new int[] { 211, 435}, new int[] {  52, 144, 236, 328, 420, 512});
				}
			}
			if (clImageEditor.ShowDialog(this) != DialogResult.OK)
			{
				return null;
			}

			// Images within MaxTargetSize in both dimensions are returned unchanged. Only larger
			// ones are resized below.
			Image clEditedImage = clImageEditor.Image;
							
			// Check dimensions first
			if (clEditedImage.Width > clImageEditor.MaxTargetSize.Width || clEditedImage.Height > clImageEditor.MaxTargetSize.Height)
			{
				// Image must be resized
				bool isPortrait = false;
				// Integer division: the quotient is 0 only when the width is less than the height,
				// so a square image does not count as portrait.
				if (clEditedImage.Width / clEditedImage.Height < 1)
				{
					isPortrait = true;
				}
				
				
				// Both ratios are rounded to two decimals so that near-equal ratios take the
				// exact-fit branch. E.g. 960x1600 gives 0.6 and a 480x800 limit gives 0.6, so the
				// image is resized to exactly 480x800.
				double dblAspect = (double)clEditedImage.Width / (double)clEditedImage.Height;
				dblAspect = Math.Round(dblAspect, 2);
				Size clMaxTargetSize = clImageEditor.MaxTargetSize;
				// The limit ratio is rounded the same way as the image ratio, so the equality test
				// compares two rounded values.
				double dblMaxAspect = (double)clMaxTargetSize.Width / (double)clImageEditor.MaxTargetSize.Height;
				dblMaxAspect = Math.Round(dblMaxAspect, 2);

				if (dblAspect == dblMaxAspect)
				{
					clEditedImage = ImageEditorDialog.ResizeImage(clEditedImage, clImageEditor.MaxTargetSize, true);
				}
				else if (dblAspect > dblMaxAspect)
				{
					// The image is relatively wider than the limit, so its width is fitted and its
					// height is derived from the rounded ratio. E.g. a 499x236 limit and a
					// 1000x250 image (4.0) give 499x124, since the 124.75 is truncated.
					Size sizRef = new Size(clImageEditor.MaxTargetSize.Width, (int)(clImageEditor.MaxTargetSize.Width / dblAspect));
					clEditedImage = ImageEditorDialog.ResizeImage(clEditedImage, sizRef, true);
				}
				else
				{
					if (isPortrait)
					{
						// The image is relatively taller and portrait, so its height is fitted.
						// E.g. a 435x512 limit and a 400x1000 image (0.4) give 204x512.
						Size sizRef = new Size((int)(clImageEditor.MaxTargetSize.Height * dblAspect), clImageEditor.MaxTargetSize.Height);
						clEditedImage = ImageEditorDialog.ResizeImage(clEditedImage, sizRef, true);
					}
					else
					{
						// Reached when the image is landscape or square but relatively narrower
						// than the limit, e.g. 1000x800 against 755x328. It is passed the whole
						// limit size.
						clEditedImage = ImageEditorDialog.ResizeImage(clEditedImage, clMaxTargetSize, true);
					}
				}
			}
			// Null only when the editor was cancelled; otherwise the edited image, resized if
			// needed.
			return clEditedImage;
		}
		/// <summary>
		/// Returns an image of exactly the image list size when the source exceeds that size in
		/// either dimension. Otherwise it returns the source itself.
		/// </summary>
		private Image GetThumbnail(Image clBitmap)
		{
			if (clBitmap.Width > m_clImageList.ImageSize.Width || clBitmap.Height > m_clImageList.ImageSize.Height)
			{				
				// Resize the loaded image to thumbnail size (does NOT work for null-bitmaps)
				int iWidthOrg = clBitmap.Width;
				int iHeightOrg = clBitmap.Height;
				// The factor fits the whole image inside the thumbnail and keeps its ratio, and
				// the image is centred on white. E.g. with a 64x48 thumbnail, 800x480 gives a
				// factor of 0.08, so 64x38 is drawn at y offset 5.
				double dblZoom = Math.Min((double)m_clImageList.ImageSize.Width / iWidthOrg, (double)m_clImageList.ImageSize.Height / iHeightOrg);
				// Rounding rather than truncating keeps a dimension that fits exactly at full
				// size; e.g. 48 x 1.0 stays 48.
				int iWidth = (int)Math.Round(iWidthOrg * dblZoom); // destination width
				int iHeight = (int)Math.Round(iHeightOrg * dblZoom); // destination height

				// The 24-bit format has no alpha, so the white fill shows in the margins around a
				// letterboxed image.
				Bitmap clTargetBitmap = new Bitmap(m_clImageList.ImageSize.Width, m_clImageList.ImageSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				using (Graphics clGraph = Graphics.FromImage(clTargetBitmap))
				{
					clGraph.FillRectangle(Brushes.White, 0, 0, m_clImageList.ImageSize.Width, m_clImageList.ImageSize.Height);
					// Just to make sure
					clGraph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					clGraph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					clGraph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
					// We want the thumbnail to stay within the boundaries
					clGraph.DrawImage(clBitmap, (m_clImageList.ImageSize.Width - iWidth) / 2, (m_clImageList.ImageSize.Height - iHeight) / 2, iWidth, iHeight);
				}
				return clTargetBitmap;
			}
			// Image is smaller than thumbnail-size, return original image
			return clBitmap;
		}

		/// <summary>
		/// Appends one thumbnail and one list item for a resource, and returns the item so the
		/// caller can select it.
		/// </summary>
		private ListViewItem AddImage(string strName, ResourceRef clResRef, int sdwUsageCount)
		{
			ImageResource clImageRes = m_clImageResourceManager.GetImage(clResRef);
			if (clImageRes.FileName != null)
			{
				strName = clImageRes.FileName;	
			}

			Bitmap clBitmap = clImageRes.GetAsBitmap();
			// The thumbnail must be added before ImageIndex is computed below, so that the count
			// includes it.
			m_clImageList.Images.Add(GetThumbnail(clBitmap));

			ListViewItem clItem = new ListViewItem();
			clItem.Text = strName;
			clItem.Tag = clResRef;
			if (m_boShowUsageColumn)
			{
				// The sub-item is added only when the column exists, matching the column removed
				// in OnLoad.
				clItem.SubItems.Add(sdwUsageCount.ToString());
			}
			// Items and thumbnails are appended together, so the newest thumbnail is the last
			// index. ReloadImages clears both lists to keep this pairing.
			clItem.ImageIndex = m_clImageList.Images.Count - 1;

			m_clImages.BeginUpdate();
			// This adds the item through its own update block, even when ReloadImages already
			// holds an outer one.
			m_clImages.Items.Add(clItem);
			m_clImages.EndUpdate();

			return clItem;
		}

		/// <summary>
		/// Only Edit and Delete depend on the selection; the other buttons keep their designer
		/// state.
		/// </summary>
		private void UpdateButtonStates()
		{
			if (m_clImages.SelectedItems.Count > 0)
			{
				m_clEditImage.Enabled = true;
				m_clDelete.Enabled = true;
			}
			else
			{
				m_clEditImage.Enabled = false;
				m_clDelete.Enabled = false;
			}
		}
		#endregion
	}
}
