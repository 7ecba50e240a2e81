/*
 * Dialog for viewing and editing a device's text resources in a grid. Each text is one row, with a
 * hidden ID, a usage count and one string column per language. FillData copies the manager's texts
 * into a DataTable. InitColumns builds the grid's column styles. UpdateData writes the table's
 * deleted, modified and added rows back to the manager, and OK and every action that reloads the
 * table call it first. OnLoad opens a parent undo unit when the device's undo manager is enabled;
 * OK and closing commit it, while Cancel closes it with false.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Editor that allows to edit text resources for a device.
	/// </summary>
	public class TextResourceEditor : Form
	{
		/// <summary>
		/// Grid that refuses the Delete key while the current row's text is still in use, so
		/// referenced texts cannot be removed from the grid.
		/// </summary>
		public class TextResourceGrid : DataGrid
		{
			/// <summary>
			/// Catches Delete before the base grid handles it. Masking with Keys.KeyCode drops
			/// modifier bits, so Shift+Delete or Ctrl+Delete are checked the same way. Any other
			/// key, an empty list or a row whose count is 0 goes on to the base handler.
			/// </summary>
			protected override bool ProcessDialogKey( Keys keyData ) 
			{
				if( ( keyData & Keys.KeyCode ) == Keys.Delete )
				{
					// The binding context comes from the parent control, the form, so this is the
					// same currency manager the form uses for the grid's current row.
					CurrencyManager cmTexts = (CurrencyManager) Parent.BindingContext[ this.DataSource, this.DataMember ];
					if( cmTexts.Count > 0 )
					{
						DataRowView clDataRowView = (DataRowView) cmTexts.Current;
						object clObject = clDataRowView.Row[1];
						if( clObject != null )
						{
							if( clObject != System.DBNull.Value )
							{
								// Column 1 holds the usage count written by FillData. A row with
								// no count yet, such as a new row, falls through to normal
								// deletion.
								int iCount = (int) clObject;
								// The count was computed when FillData last ran, so a row keeps
								// this count until the next reload.
								if( iCount > 0 )
								{
									// return true to indicate that a hotkey was processed, i.e.
									// do not deliver this keypress further to the base.
									return true;
								}
							}
						}
					}
				}
				return base.ProcessDialogKey( keyData );
			}
		}

		/// <summary>
		/// Device being edited. It supplies the text resource manager, usage lookups through Root,
		/// the undo manager and the memory usage refresh on close.
		/// </summary>
		private Device					m_clDevice;
		/// <summary>
		/// Non-null only while the undo unit opened in OnLoad is still open. Whichever of OnOK,
		/// OnCancel or OnClosed sees it first closes it and clears the field, so it is not closed
		/// twice.
		/// </summary>
		private ParentUndoUnit			m_clParentUndoUnit;
		private TextResourceManager		m_clTextResourceManager;
		/// <summary>
		/// Text to preselect when the dialog opens, and after OK the text of the row that was
		/// current.
		/// </summary>
		private TextRef					m_clTextRef;

		/// <summary>
		/// Restores and saves the window position under the key shown.
		/// </summary>
		private PersistAppearance		m_clPersistAppearance = new PersistAppearance("TextResEditor");

		/// <summary>
		/// Current filter, set from the combo box index and passed to FillData, to the export and
		/// to delete-unused.
		/// </summary>
		private TextResourceManager.Filter  m_enFilter;

		private System.Windows.Forms.Button m_clExport;
		private System.Windows.Forms.Button m_clImport;
		private System.Windows.Forms.Button m_clAddLanguage;
		private System.Windows.Forms.Button m_clDeleteLanguage;
		private System.Windows.Forms.Button m_clDeleteUnused;
		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;
		private TextResourceGrid m_clDataGridTexts;
		/// <summary>
		/// Created in OnLoad, not in InitializeComponent, so the table does not exist until the
		/// form loads.
		/// </summary>
		private System.Data.DataSet m_clDataSet;
		private System.Data.DataTable m_clDataTable;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_clFilter;

		//----------------------------------------------------------------------
		private TextResourceEditor()
		{
			// This constructor leaves the device and the manager null; FillData and UpdateData
			// then skip all resource work.
			InitializeComponent();

			m_clTextResourceManager = null;
			m_clDevice = null;
			m_enFilter = TextResourceManager.Filter.AllTexts;

			m_clPersistAppearance.InitPosition(this);
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="TextResourceEditor"/> class.
		/// </summary>
		/// <param name="clDevice">The device whose text resources are to be edited.</param>
		public TextResourceEditor(Device clDevice)
		{
			InitializeComponent();

			m_clTextResourceManager = clDevice.TextResourceManager;
			m_clDevice = clDevice;
			m_enFilter = TextResourceManager.Filter.AllTexts;

			m_clPersistAppearance.InitPosition(this);
		}

		//----------------------------------------------------------------------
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

		//----------------------------------------------------------------------
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextResourceEditor));
			this.m_clDataGridTexts = new TextResourceEditor.TextResourceGrid();
			this.m_clExport = new System.Windows.Forms.Button();
			this.m_clImport = new System.Windows.Forms.Button();
			this.m_clAddLanguage = new System.Windows.Forms.Button();
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clDeleteLanguage = new System.Windows.Forms.Button();
			this.m_clDeleteUnused = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_clFilter = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.m_clDataGridTexts)).BeginInit();
			this.SuspendLayout();
			// 
			// m_clDataGridTexts
			// 
			this.m_clDataGridTexts.AccessibleDescription = resources.GetString("m_clDataGridTexts.AccessibleDescription");
			this.m_clDataGridTexts.AccessibleName = resources.GetString("m_clDataGridTexts.AccessibleName");
			this.m_clDataGridTexts.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clDataGridTexts.Anchor")));
			this.m_clDataGridTexts.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clDataGridTexts.BackgroundImage")));
			this.m_clDataGridTexts.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_clDataGridTexts.CaptionFont")));
			this.m_clDataGridTexts.CaptionText = resources.GetString("m_clDataGridTexts.CaptionText");
			this.m_clDataGridTexts.CaptionVisible = false;
			this.m_clDataGridTexts.DataMember = "";
			this.m_clDataGridTexts.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clDataGridTexts.Dock")));
			this.m_clDataGridTexts.Enabled = ((bool)(resources.GetObject("m_clDataGridTexts.Enabled")));
			this.m_clDataGridTexts.Font = ((System.Drawing.Font)(resources.GetObject("m_clDataGridTexts.Font")));
			this.m_clDataGridTexts.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_clDataGridTexts.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clDataGridTexts.ImeMode")));
			this.m_clDataGridTexts.Location = ((System.Drawing.Point)(resources.GetObject("m_clDataGridTexts.Location")));
			this.m_clDataGridTexts.Name = "m_clDataGridTexts";
			this.m_clDataGridTexts.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clDataGridTexts.RightToLeft")));
			this.m_clDataGridTexts.Size = ((System.Drawing.Size)(resources.GetObject("m_clDataGridTexts.Size")));
			this.m_clDataGridTexts.TabIndex = ((int)(resources.GetObject("m_clDataGridTexts.TabIndex")));
			this.m_clDataGridTexts.Visible = ((bool)(resources.GetObject("m_clDataGridTexts.Visible")));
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
			// m_clAddLanguage
			// 
			this.m_clAddLanguage.AccessibleDescription = resources.GetString("m_clAddLanguage.AccessibleDescription");
			this.m_clAddLanguage.AccessibleName = resources.GetString("m_clAddLanguage.AccessibleName");
			this.m_clAddLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clAddLanguage.Anchor")));
			this.m_clAddLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clAddLanguage.BackgroundImage")));
			this.m_clAddLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clAddLanguage.Dock")));
			this.m_clAddLanguage.Enabled = ((bool)(resources.GetObject("m_clAddLanguage.Enabled")));
			this.m_clAddLanguage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clAddLanguage.FlatStyle")));
			this.m_clAddLanguage.Font = ((System.Drawing.Font)(resources.GetObject("m_clAddLanguage.Font")));
			this.m_clAddLanguage.Image = ((System.Drawing.Image)(resources.GetObject("m_clAddLanguage.Image")));
			this.m_clAddLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clAddLanguage.ImageAlign")));
			this.m_clAddLanguage.ImageIndex = ((int)(resources.GetObject("m_clAddLanguage.ImageIndex")));
			this.m_clAddLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clAddLanguage.ImeMode")));
			this.m_clAddLanguage.Location = ((System.Drawing.Point)(resources.GetObject("m_clAddLanguage.Location")));
			this.m_clAddLanguage.Name = "m_clAddLanguage";
			this.m_clAddLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clAddLanguage.RightToLeft")));
			this.m_clAddLanguage.Size = ((System.Drawing.Size)(resources.GetObject("m_clAddLanguage.Size")));
			this.m_clAddLanguage.TabIndex = ((int)(resources.GetObject("m_clAddLanguage.TabIndex")));
			this.m_clAddLanguage.Text = resources.GetString("m_clAddLanguage.Text");
			this.m_clAddLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clAddLanguage.TextAlign")));
			this.m_clAddLanguage.Visible = ((bool)(resources.GetObject("m_clAddLanguage.Visible")));
			this.m_clAddLanguage.Click += new System.EventHandler(this.OnAddLanguage);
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
			// m_clDeleteLanguage
			// 
			this.m_clDeleteLanguage.AccessibleDescription = resources.GetString("m_clDeleteLanguage.AccessibleDescription");
			this.m_clDeleteLanguage.AccessibleName = resources.GetString("m_clDeleteLanguage.AccessibleName");
			this.m_clDeleteLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clDeleteLanguage.Anchor")));
			this.m_clDeleteLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clDeleteLanguage.BackgroundImage")));
			this.m_clDeleteLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clDeleteLanguage.Dock")));
			this.m_clDeleteLanguage.Enabled = ((bool)(resources.GetObject("m_clDeleteLanguage.Enabled")));
			this.m_clDeleteLanguage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clDeleteLanguage.FlatStyle")));
			this.m_clDeleteLanguage.Font = ((System.Drawing.Font)(resources.GetObject("m_clDeleteLanguage.Font")));
			this.m_clDeleteLanguage.Image = ((System.Drawing.Image)(resources.GetObject("m_clDeleteLanguage.Image")));
			this.m_clDeleteLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDeleteLanguage.ImageAlign")));
			this.m_clDeleteLanguage.ImageIndex = ((int)(resources.GetObject("m_clDeleteLanguage.ImageIndex")));
			this.m_clDeleteLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clDeleteLanguage.ImeMode")));
			this.m_clDeleteLanguage.Location = ((System.Drawing.Point)(resources.GetObject("m_clDeleteLanguage.Location")));
			this.m_clDeleteLanguage.Name = "m_clDeleteLanguage";
			this.m_clDeleteLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clDeleteLanguage.RightToLeft")));
			this.m_clDeleteLanguage.Size = ((System.Drawing.Size)(resources.GetObject("m_clDeleteLanguage.Size")));
			this.m_clDeleteLanguage.TabIndex = ((int)(resources.GetObject("m_clDeleteLanguage.TabIndex")));
			this.m_clDeleteLanguage.Text = resources.GetString("m_clDeleteLanguage.Text");
			this.m_clDeleteLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDeleteLanguage.TextAlign")));
			this.m_clDeleteLanguage.Visible = ((bool)(resources.GetObject("m_clDeleteLanguage.Visible")));
			this.m_clDeleteLanguage.Click += new System.EventHandler(this.OnDeleteLanguage);
			// 
			// m_clDeleteUnused
			// 
			this.m_clDeleteUnused.AccessibleDescription = resources.GetString("m_clDeleteUnused.AccessibleDescription");
			this.m_clDeleteUnused.AccessibleName = resources.GetString("m_clDeleteUnused.AccessibleName");
			this.m_clDeleteUnused.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clDeleteUnused.Anchor")));
			this.m_clDeleteUnused.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clDeleteUnused.BackgroundImage")));
			this.m_clDeleteUnused.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clDeleteUnused.Dock")));
			this.m_clDeleteUnused.Enabled = ((bool)(resources.GetObject("m_clDeleteUnused.Enabled")));
			this.m_clDeleteUnused.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clDeleteUnused.FlatStyle")));
			this.m_clDeleteUnused.Font = ((System.Drawing.Font)(resources.GetObject("m_clDeleteUnused.Font")));
			this.m_clDeleteUnused.Image = ((System.Drawing.Image)(resources.GetObject("m_clDeleteUnused.Image")));
			this.m_clDeleteUnused.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDeleteUnused.ImageAlign")));
			this.m_clDeleteUnused.ImageIndex = ((int)(resources.GetObject("m_clDeleteUnused.ImageIndex")));
			this.m_clDeleteUnused.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clDeleteUnused.ImeMode")));
			this.m_clDeleteUnused.Location = ((System.Drawing.Point)(resources.GetObject("m_clDeleteUnused.Location")));
			this.m_clDeleteUnused.Name = "m_clDeleteUnused";
			this.m_clDeleteUnused.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clDeleteUnused.RightToLeft")));
			this.m_clDeleteUnused.Size = ((System.Drawing.Size)(resources.GetObject("m_clDeleteUnused.Size")));
			this.m_clDeleteUnused.TabIndex = ((int)(resources.GetObject("m_clDeleteUnused.TabIndex")));
			this.m_clDeleteUnused.Text = resources.GetString("m_clDeleteUnused.Text");
			this.m_clDeleteUnused.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clDeleteUnused.TextAlign")));
			this.m_clDeleteUnused.Visible = ((bool)(resources.GetObject("m_clDeleteUnused.Visible")));
			this.m_clDeleteUnused.Click += new System.EventHandler(this.OnDeleteUnused);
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
			// m_clFilter
			// 
			this.m_clFilter.AccessibleDescription = resources.GetString("m_clFilter.AccessibleDescription");
			this.m_clFilter.AccessibleName = resources.GetString("m_clFilter.AccessibleName");
			this.m_clFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clFilter.Anchor")));
			this.m_clFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clFilter.BackgroundImage")));
			this.m_clFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clFilter.Dock")));
			this.m_clFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_clFilter.Enabled = ((bool)(resources.GetObject("m_clFilter.Enabled")));
			this.m_clFilter.Font = ((System.Drawing.Font)(resources.GetObject("m_clFilter.Font")));
			this.m_clFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clFilter.ImeMode")));
			this.m_clFilter.IntegralHeight = ((bool)(resources.GetObject("m_clFilter.IntegralHeight")));
			this.m_clFilter.ItemHeight = ((int)(resources.GetObject("m_clFilter.ItemHeight")));
			this.m_clFilter.Items.AddRange(new object[] {
															resources.GetString("m_clFilter.Items"),
															resources.GetString("m_clFilter.Items1"),
															resources.GetString("m_clFilter.Items2")});
			this.m_clFilter.Location = ((System.Drawing.Point)(resources.GetObject("m_clFilter.Location")));
			this.m_clFilter.MaxDropDownItems = ((int)(resources.GetObject("m_clFilter.MaxDropDownItems")));
			this.m_clFilter.MaxLength = ((int)(resources.GetObject("m_clFilter.MaxLength")));
			this.m_clFilter.Name = "m_clFilter";
			this.m_clFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clFilter.RightToLeft")));
			this.m_clFilter.Size = ((System.Drawing.Size)(resources.GetObject("m_clFilter.Size")));
			this.m_clFilter.TabIndex = ((int)(resources.GetObject("m_clFilter.TabIndex")));
			this.m_clFilter.Text = resources.GetString("m_clFilter.Text");
			this.m_clFilter.Visible = ((bool)(resources.GetObject("m_clFilter.Visible")));
			this.m_clFilter.SelectedIndexChanged += new System.EventHandler(this.FilterChanged);
			// 
			// TextResourceEditor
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
			this.Controls.Add(this.m_clFilter);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_clDeleteUnused);
			this.Controls.Add(this.m_clCancel);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clExport);
			this.Controls.Add(this.m_clDataGridTexts);
			this.Controls.Add(this.m_clImport);
			this.Controls.Add(this.m_clAddLanguage);
			this.Controls.Add(this.m_clDeleteLanguage);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "TextResourceEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			this.Closed += new System.EventHandler(this.OnClosed);
			((System.ComponentModel.ISupportInitialize)(this.m_clDataGridTexts)).EndInit();
			this.ResumeLayout(false);

		}

		#region Properties

		/// <summary>
		/// Callers set this before showing the dialog to preselect a row in OnLoad, and read it
		/// after OK. The value is not checked against the device's resources.
		/// </summary>
		public TextRef SelectedText
		{
			get
			{
				return m_clTextRef;
			}
			set
			{
				m_clTextRef = value;
			}
		}

		#endregion
		#region Implementation

		//----------------------------------------------------------------------
		private void FillData()
		{
			// Clear removes only the rows; the column set is trimmed separately below. For
			// example, with three languages the table has five columns; after a language is added,
			// the last three are removed and four are added back.
			m_clDataTable.Clear();

			// remove columns that might still be there from previous FillData() calls
			while (m_clDataTable.Columns.Count > 2)
			{
				m_clDataTable.Columns.RemoveAt(m_clDataTable.Columns.Count - 1);
			}

			// create columns

			DataColumn clDataColumn;

			// The ID and usage columns are created once and kept across calls. Only the language
			// columns after them are rebuilt.
			if (m_clDataTable.Columns.Count == 0)
			{
				clDataColumn = m_clDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
				clDataColumn.ReadOnly = true;
				// A hidden column gets no grid column style, so the grid's first column style is
				// the usage column, which InitColumns relies on.
				clDataColumn.ColumnMapping = MappingType.Hidden;

				clDataColumn = m_clDataTable.Columns.Add(
					ResourceFactory.ResFactory.ResourceManager.GetString("Header_Used"),
                    typeof(System.Int32)
                    );
				// Read-only, so usage counts cannot be edited in the grid; only FillData
				// recomputes them.
				clDataColumn.ReadOnly = true;
			}

			if (m_clTextResourceManager != null)
			{
				// Columns are added in language index order, so column 2 + i holds language i, the
				// layout that UpdateData reads back.
				for (ushort iLang = 0; iLang < m_clTextResourceManager.LanguageCount; iLang++)
				{
					string szLangName = m_clTextResourceManager.GetLanguageName(iLang);

					// The language index in the header keeps column names distinct even if two
					// languages share a name.
					clDataColumn = m_clDataTable.Columns.Add(
						string.Format("{0} [{1}]", szLangName, iLang),
						System.Type.GetType("System.String")
						);
				}

				// fill the table

				foreach (TextRef clTextRef in m_clTextResourceManager.GetResources())
				{
					// The text read here is used both for the marker test and as the row's first
					// text column.
					string szSystemText = m_clTextResourceManager.GetText(clTextRef, C.LANG_DEFAULT);

					bool bAdd = true;

                    // Texts whose language 0 text starts with this marker are never listed,
                    // whatever the filter.
                    if (szSystemText.StartsWith("$Invisible$"))
                    {
                        bAdd = false;
                    }
                    else if (m_enFilter == TextResourceManager.Filter.SystemTextsOnly)
					{
						// Any filter value other than the two tested here lists every text without
						// the marker.
						if (!m_clTextResourceManager.IsSystemText(clTextRef))
						{
							bAdd = false;
						}
					}
					else if (m_enFilter == TextResourceManager.Filter.UserTextsOnly)
					{
						if (m_clTextResourceManager.IsSystemText(clTextRef))
						{
							bAdd = false;
						}
					}

					if (bAdd)
					{
						// Row layout: 0 = ID, 1 = usage count, 2 + i = text of language i.
						object[] clRowValues = new object[2 + m_clTextResourceManager.LanguageCount];

						// The TextRef's 16-bit value is stored widened to int to match the Int32
						// column; UpdateData and OnOK narrow it back with (ushort)(int).
						clRowValues[0] = (int) clTextRef.ToUInt16();

						// Usage is looked up through the device's Root each time the table is
						// filled.
						ResourceUsage[] rgUsage = m_clDevice.Root.GetResourceUsage(clTextRef);
						// A null usage array counts as 0, so such a text can be deleted with the
						// Delete key.
						clRowValues[1] = (rgUsage == null) ? 0 : rgUsage.Length;

						clRowValues[2] = szSystemText;

						// Starts at 1 because language 0 is already in slot 2.
						for (ushort i = 1; i < m_clTextResourceManager.LanguageCount; i++)
						{
							clRowValues[2 + i] = m_clTextResourceManager.GetText(clTextRef, i);
						}

						m_clDataTable.Rows.Add(clRowValues);
					}
				}
			}

			// Marks the freshly loaded rows as unchanged, so UpdateData only sees the user's
			// edits.
			m_clDataTable.AcceptChanges();
		}

		//----------------------------------------------------------------------
		private void UpdateData()
		{
			if (m_clTextResourceManager != null)
			{
				// deleted rows
				DataTable clDataTableChanges = m_clDataTable.GetChanges(DataRowState.Deleted);
				if (clDataTableChanges != null)
				{
					foreach (DataRow clDataRow in clDataTableChanges.Rows)
					{
						// A deleted row only exposes its original values, so the ID is read from
						// DataRowVersion.Original.
						TextRef clTextRef = new TextRef(
							(ushort) (int) clDataRow[0, DataRowVersion.Original]
							);
						m_clTextResourceManager.DeleteResource(clTextRef);
					}
				}

				// edited rows
				clDataTableChanges = m_clDataTable.GetChanges(DataRowState.Modified);
				if (clDataTableChanges != null)
				{
					foreach (DataRow clDataRow in clDataTableChanges.Rows)
					{
						// Modified rows keep their ID, so the current version can be read
						// directly.
						TextRef clTextRef = new TextRef((ushort) (int) clDataRow[0]);

						for (ushort iLang = 0; iLang < m_clTextResourceManager.LanguageCount; iLang++)
						{
							// A cell the user cleared reads as DBNull and becomes null here.
							string szText = (clDataRow[2 + iLang] == System.DBNull.Value)
								? null
								: (string) clDataRow[2 + iLang];
							// Language 0 is never set to null. Other languages are written even
							// when they were cleared.
							if (iLang > 0 || szText != null)
							{
								m_clTextResourceManager.SetText(clTextRef, iLang, szText);
							}
						}
					}
				}

				// new rows
				clDataTableChanges = m_clDataTable.GetChanges(DataRowState.Added);
				if (clDataTableChanges != null)
				{
					foreach (DataRow clDataRow in clDataTableChanges.Rows)
					{
						// A new row without a language 0 text is created with an empty string.
						// Other languages are set only where a value was entered.
						string szText = (clDataRow[2] == System.DBNull.Value)
							? ""
							: (string) clDataRow[2];
						// The manager assigns the new text its ID. The grid row itself keeps a
						// DBNull ID until the next FillData, which is why OnOK tests for int.
						TextRef clTextRef = m_clTextResourceManager.AddTextResource(szText);

						for (ushort iLang = 1; iLang < m_clTextResourceManager.LanguageCount; iLang++)
						{
							if (clDataRow[2 + iLang] != System.DBNull.Value)
							{
								szText = (string) clDataRow[2 + iLang];
								m_clTextResourceManager.SetText(clTextRef, iLang, szText);
							}
						}
					}
				}
			}
			// Runs even when the manager is null. Accepting the changes means a later call will
			// not apply the same deletions, edits or additions a second time.
			m_clDataTable.AcceptChanges();
		}

		//----------------------------------------------------------------------
		private void OnLoad( object sender, EventArgs e )
		{
			m_clDataSet = new DataSet();
			m_clDataTable = m_clDataSet.Tables.Add("TextResourceManager");
			// The table must exist before this line, because changing the index raises
			// FilterChanged, which already calls FillData.
			m_clFilter.SelectedIndex = 0;
			FillData();

			m_clDataGridTexts.SetDataBinding(m_clDataSet, "TextResourceManager");
			InitColumns();

			// select the row that corresponds to the initial m_clTextRef

			if (m_clTextRef != null)
			{
				// The table row index is used as the currency position; this matches the view at
				// load because no sort has been applied yet. If the text is filtered out or not
				// found, the position stays where binding left it.
				for (int i = 0; i < m_clDataTable.Rows.Count; i++)
				{
					if ((int) (m_clDataTable.Rows[i].ItemArray[0]) == m_clTextRef.ToUInt16())
					{
						CurrencyManager clCurrency = (CurrencyManager) this.BindingContext[m_clDataGridTexts.DataSource, m_clDataGridTexts.DataMember];
						clCurrency.Position = i;
						break;
					}
				}
			}

			// enable/disable Delete Language button

			m_clDeleteLanguage.Enabled = m_clTextResourceManager.LanguageCount > 1;

			// open parent undo unit

			if (m_clDevice.UndoManager != null && m_clDevice.UndoManager.Enabled)
			{
				// When the undo manager is missing or disabled, no unit is opened, and OK, Cancel
				// and Closed skip their undo handling.
				m_clParentUndoUnit = new ParentUndoUnit(true);
				m_clDevice.UndoManager.Open(m_clParentUndoUnit);
			}
		}

		//----------------------------------------------------------------------
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, by OK or by Cancel, so position and column widths are stored
			// either way.
			m_clPersistAppearance.SavePosition(this);
			SaveColumnWidths();
			base.OnClosing( e );
		}

		//----------------------------------------------------------------------
		private void SaveColumnWidths()
		{
			// if the table style has been built, save widths of columns to global user settings:

			if (m_clDataGridTexts.TableStyles.Count == 1)
			{
				DataGridTableStyle tableStyle = m_clDataGridTexts.TableStyles[0];
				// The last column style is the usage column, moved there by InitColumns. The
				// stored text width is the widest text column: widths of 120, 200 and 150 save
				// 200, which InitColumns later applies to every text column.
				if (tableStyle.GridColumnStyles.Count >= 2)
				{
					// width of Used column
					int iUsedColWidth = tableStyle.GridColumnStyles[ tableStyle.GridColumnStyles.Count-1 ].Width;
					GlobalUserSettings.Set( "TextResEditorColWidthUsed", iUsedColWidth );
					// width of text columns
					int iTextColWidth = 0;
					for (int i = 0; i < tableStyle.GridColumnStyles.Count-1; i++)
					{
						if( tableStyle.GridColumnStyles[i].Width > iTextColWidth )
						{
							iTextColWidth = tableStyle.GridColumnStyles[i].Width;
						}
					}
					GlobalUserSettings.Set( "TextResEditorColWidthText", iTextColWidth );
				}
			}
		}

		//----------------------------------------------------------------------
		private void OnAddLanguage(object sender, EventArgs e)
		{
			using (AddLanguageDialog clAddLanguageDialog = new AddLanguageDialog())
			{
				// Offers only languages that the manager does not have yet.
				clAddLanguageDialog.ExcludeExistingLanguages(m_clTextResourceManager);
				if (clAddLanguageDialog.ShowDialog() == DialogResult.OK)
				{
					// Pending grid edits are written back first, and widths are saved, because
					// FillData and InitColumns rebuild the table and its columns.
					UpdateData();
					SaveColumnWidths();
					m_clTextResourceManager.AddLanguage(clAddLanguageDialog.LanguageCode, clAddLanguageDialog.LanguageName);
					FillData();
					InitColumns();
					// enable/disable Delete Language button
					m_clDeleteLanguage.Enabled = m_clTextResourceManager.LanguageCount > 1;
				}
			}
		}

		//----------------------------------------------------------------------
		private void OnDeleteLanguage(object sender, EventArgs e)
		{
			using (AddLanguageDialog clAddLanguageDialog = new AddLanguageDialog())
			{
				clAddLanguageDialog.LanguageDialogStyle = LanguageDialogStyle.DeleteLanguage;
				// Lists only secondary languages. The chosen code is then looked up again in the
				// manager to get its index.
				clAddLanguageDialog.IncludeOnlySecondaryLanguages(m_clTextResourceManager);

				if (clAddLanguageDialog.ShowDialog() == DialogResult.OK)
				{
					// OK is clicked
					int iLang = m_clTextResourceManager.FindLanguage(clAddLanguageDialog.LanguageCode);
					// Index 0 is excluded, so the first language can never be deleted here. A
					// negative result means the code was not found.
					if (iLang > 0)
					{
						UpdateData();
						SaveColumnWidths();
						m_clDataGridTexts.AllowSorting = false;
						try
						{
							m_clTextResourceManager.DeleteLanguage((ushort) iLang);
							FillData();
							// The grid is bound again after the table is refilled, and then gets
							// fresh column styles for the smaller language set.
							m_clDataGridTexts.SetDataBinding(m_clDataSet, "TextResourceManager");
							InitColumns();
							// enable/disable Delete Language button
							m_clDeleteLanguage.Enabled = m_clTextResourceManager.LanguageCount > 1;
						}
						finally
						{
							// make sure that AllowSorting gets re-set to true, even if the operation fails
							m_clDataGridTexts.AllowSorting = true;
						}
					}
				}
			}
		}

		//----------------------------------------------------------------------
		private void InitColumns()
		{
			if (m_clDataGridTexts.TableStyles.Count > 0)
			{
				// This method adds only one table style, so removing index 0 clears the previous
				// style before the new column set is styled.
				m_clDataGridTexts.TableStyles.RemoveAt(0);
			}

			// The saved width is clamped to the grid. For an 800 pixel grid, text columns get 100
			// to 700 pixels, and the default of -1 becomes 100.
			int iTextColWidth = (int) GlobalUserSettings.Get("TextResEditorColWidthText", -1);
			// make sure the width is between 1/8th and 7/8ths of the grid
			if (iTextColWidth < m_clDataGridTexts.Width / 8)
			{
				iTextColWidth = m_clDataGridTexts.Width / 8;
			}
			else if (iTextColWidth > (m_clDataGridTexts.Width * 7) / 8)
			{
				iTextColWidth = (m_clDataGridTexts.Width * 7) / 8;
			}


			// For an 800 pixel grid, the Used column gets 50 to 200 pixels, with 100 when nothing
			// is saved.
			int iUsedColWidth = (int) GlobalUserSettings.Get("TextResEditorColWidthUsed", m_clDataGridTexts.Width / 8);
			// make sure the width is between 1/16th and 1/4th of the grid
			if (iUsedColWidth < m_clDataGridTexts.Width / 16)
			{
				iUsedColWidth = m_clDataGridTexts.Width / 16;
			}
			else if (iUsedColWidth > (m_clDataGridTexts.Width / 4))
			{
				iUsedColWidth = (m_clDataGridTexts.Width / 4);
			}

			DataGridTableStyle clTableStyle = new DataGridTableStyle();
			clTableStyle.MappingName = "TextResourceManager";
			// Set before the style is added, because adding it to the bound grid creates the
			// column styles, and they take this width.
			clTableStyle.PreferredColumnWidth = iTextColWidth;
			m_clDataGridTexts.TableStyles.Add(clTableStyle);

			// move "Used" column to the end and set its appropriate column width
			clTableStyle.GridColumnStyles[0].Width = iUsedColWidth;
			DataGridColumnStyle clUsedColumn = clTableStyle.GridColumnStyles[0];
			clTableStyle.GridColumnStyles.RemoveAt(0);
			clTableStyle.GridColumnStyles.Add(clUsedColumn);
		}

		//----------------------------------------------------------------------
		private void OnExport(object sender, EventArgs e)
		{
			using (SaveFileDialog clSaveFileDialog = new SaveFileDialog())
			{
				// The export and import dialogs share one last-used folder; null means none has
				// been saved yet.
				string szDir = (string) GlobalUserSettings.Get("TextExportImportFolder", typeof(string));
				if (szDir != null)
				{
					clSaveFileDialog.InitialDirectory = szDir;
				}
				clSaveFileDialog.ShowHelp = false;
				clSaveFileDialog.Filter = ResourceFactory.ResFactory.ResourceManager.GetString("Filter_CsvFiles");
				clSaveFileDialog.FileName = ResourceFactory.ResFactory.ResourceManager.GetString("Default_TextResourceExportFile");
				if (clSaveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					// Grid edits are written back first so the exported file contains them. Only
					// texts matching the current filter are passed to the export.
					UpdateData();
					m_clTextResourceManager.ExportAsCsv(clSaveFileDialog.FileName, m_enFilter);

					// save the current directory for the next invocation
					szDir = System.IO.Path.GetDirectoryName(clSaveFileDialog.FileName);
					GlobalUserSettings.Set("TextExportImportFolder", szDir);
				}
			}
		}

		//----------------------------------------------------------------------
		private void OnImport(object sender, EventArgs e)
		{
			using (OpenFileDialog clOpenFileDialog = new OpenFileDialog())
			{
				string szDir = (string) GlobalUserSettings.Get("TextExportImportFolder", typeof(string));
				if (szDir != null)
				{
					clOpenFileDialog.InitialDirectory = szDir;
				}
				clOpenFileDialog.ShowHelp = false;
				clOpenFileDialog.Filter = ResourceFactory.ResFactory.ResourceManager.GetString("Filter_CsvTxtFiles");
				if (clOpenFileDialog.ShowDialog(this) == DialogResult.OK)
				{
                    string[] rgLanguageNames = null;

					// read the first line of the import file to determine which languages are available

					try
					{
                        // If reading the header fails, nothing has been changed yet, so the import
                        // is simply abandoned.
                        rgLanguageNames = m_clTextResourceManager.GetImportLanguages(clOpenFileDialog.FileName);
					}
					catch (Exception exception)
					{
						// The error message from reading the header is shown, and the grid and
						// manager are left as they were.
						System.Windows.Forms.MessageBox.Show(this, exception.Message,
							this.Text, System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}

					// show a dialog to let the user choose which languages to import

					ImportTextOptionsDialog importTextOptionsDialog = new ImportTextOptionsDialog(m_clTextResourceManager, rgLanguageNames);
					if (importTextOptionsDialog.ShowDialog(this) == DialogResult.OK)
					{
                        string[] rgSelectedLanguageCodes = importTextOptionsDialog.SelectedLanguages;
                        // A null or empty selection ends the import with nothing changed and the
                        // folder not saved.
                        if (rgSelectedLanguageCodes != null && rgSelectedLanguageCodes.Length > 0)
                        {
                            // Pending edits are saved before the import changes the manager and
                            // FillData reloads the table.
                            UpdateData();

                            // create new languages if required

                            bool bNewLanguage = false;
                            foreach (string szLanguageCode in rgSelectedLanguageCodes)
                            {
                                // Languages selected in the file but missing on the device are
                                // added before importing. The name comes from the file's header
                                // and stays empty if no header entry has that code.
                                if (m_clTextResourceManager.FindLanguage(szLanguageCode) < 0)
                                {
                                    string szLanguageName = "";
                                    for (int i = 0; i < rgLanguageNames.Length; i++)
                                    {
                                        // Header entries are matched by the code taken from each
                                        // entry, and the first match supplies the name.
                                        if (szLanguageCode == TextResourceManager.GetLanguageCodeFromText(rgLanguageNames[i]))
                                        {
                                            szLanguageName = TextResourceManager.GetLanguageNameFromText(rgLanguageNames[i]);
                                            break;
                                        }
                                    }
                                    m_clTextResourceManager.AddLanguage(szLanguageCode, szLanguageName);
                                    bNewLanguage = true;
                                }
                            }

                            // import the data

                            m_clTextResourceManager.ImportFromCsv(clOpenFileDialog.FileName, rgSelectedLanguageCodes);

                            FillData();
                            // The language columns only change when a language was added, so only
                            // then are the column styles rebuilt.
                            if (bNewLanguage)
                            {
                                InitColumns();
                            }

                            // save the current directory for the next invocation
                            szDir = System.IO.Path.GetDirectoryName(clOpenFileDialog.FileName);
                            GlobalUserSettings.Set("TextExportImportFolder", szDir);
                        }
                    }
				}
			}
		}

		//----------------------------------------------------------------------
		private void OnDeleteUnused(object sender, EventArgs e)
		{
			// Pending edits are written back first, otherwise FillData would discard them.
			UpdateData();
			// The current filter is passed with the request, as for export.
			m_clTextResourceManager.DeleteAllUnusedResources(m_enFilter);
			FillData();
		}

		//----------------------------------------------------------------------
		private void OnOK(object sender, EventArgs e)
		{
			// Pending edits are written back while the undo unit is still open, before it is
			// committed below.
			UpdateData();

			// commit parent undo unit
			if (m_clParentUndoUnit != null)
			{
				// Clearing the field afterwards stops OnClosed from closing the same unit again.
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, true);
				m_clParentUndoUnit = null;
			}

			// Hands the current row's ID back through SelectedText. A new row with no ID yet
			// leaves the previous value.
			CurrencyManager clCurrency = (CurrencyManager) this.BindingContext[m_clDataGridTexts.DataSource, m_clDataGridTexts.DataMember];
			if (clCurrency.Count > 0)
			{
				DataRowView clDataRowView = (DataRowView) clCurrency.Current;
				object clObject = clDataRowView.Row[0];
				if (clObject is int)
				{
					m_clTextRef = new TextRef((ushort) (int) clObject);
				}
			}
		}

		//----------------------------------------------------------------------
		private void OnCancel(object sender, EventArgs e)
		{
			// cancel parent undo unit
			if (m_clParentUndoUnit != null)
			{
				// Grid edits not yet written back are dropped, since UpdateData is not called
				// here. The unit is closed with false instead of true.
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, false);
				m_clParentUndoUnit = null;
			}
		}

		//----------------------------------------------------------------------
		private void OnClosed(object sender, EventArgs e)
		{
			// commit parent undo unit
			if (m_clParentUndoUnit != null)
			{
				// Reached when the form closes with the unit still open, that is, through neither
				// OK nor Cancel.
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, true);
				m_clParentUndoUnit = null;
			}
			// Called on every close, after the undo unit has been settled.
			m_clDevice.GetMemoryUsage(true);
		}

		//----------------------------------------------------------------------
		private void FilterChanged(object sender, EventArgs e)
		{
			// The combo box items must be in the same order as the Filter values, since the index
			// is cast directly.
			m_enFilter = (TextResourceManager.Filter) m_clFilter.SelectedIndex;
			FillData();
		}
		#endregion
	}
}
