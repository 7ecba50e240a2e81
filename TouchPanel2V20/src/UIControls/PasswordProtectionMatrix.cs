/*
 * Builds an editable matrix in which each row is a root-level function, predefined function or
 * navigation page (with its nested navigation pages) or a system setting, and each column after
 * the caption column stands for one user, administrators first. On load, Fill builds the DataTable
 * and appends to m_aclPages, in row order, either the Page object or the setting's name string for
 * each row. Save relies on that index-for-index match. The mouse handler and the ColumnChanged
 * handler keep each row to at most one checked normal user, with the administrator checked along
 * with it. OK writes the grid back to the pages and to GeneralSettings properties found by
 * reflection, then closes the undo unit opened on load with true; Cancel closes it with false and
 * writes nothing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Resources;
using Entities = Ixlavik.TouchPanel2V20.BusinessLogic;
using ResFactory = Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Dialog to assign the password protection of pages and system settings to users.
	/// </summary>
	public class PasswordProtectionMatrix : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created with "Protect"; the constructor calls InitPosition and OnClosing calls
		/// SavePosition, so the dialog reopens where it was last closed.
		/// </summary>
		private PersistAppearance	m_clPersistAppearance		= new PersistAppearance(
			"Protect");

		/// <summary>
		/// Contains the DataTable to be displayed in the DataGrid.
		/// </summary>
		private System.Windows.Forms.DataGrid m_clDataGrid;
		/// <summary>
		/// The DataTable to be displayed in the DataGrid.
		/// </summary>
		private DataTable m_clDataTable;
		/// <summary>
		/// The device whose protections are edited.
		/// </summary>
		private Entities.Device			m_clDevice;
		/// <summary>
		/// The list of page names. Some of them may be pages, others fixed strings.
		/// </summary>
		private ArrayList				m_aclPages;
		/// <summary>
		/// A UserDataColumn
		/// </summary>
		private class UserDataColumn : DataColumn
		{
			/// <summary>
			/// The user this column stands for; Fill compares it with each page's stored user, and
			/// Save copies it into the page or setting when the cell is checked.
			/// </summary>
			private Entities.UserRef m_clUserRef;
			/// <summary>
			/// Each user column holds a non-null bool, so the (bool) casts on its cells in Save and
			/// the event handlers never meet DBNull.
			/// </summary>
			public UserDataColumn(string strColumnName, Entities.UserRef clUserRef) 
			{
				m_clUserRef = clUserRef;
				ColumnName = strColumnName;
				DataType = typeof(bool);
				AllowDBNull = false; // Disallow the use of null values
			}
			public Entities.UserRef UserRef 
			{
				get 
				{
					return m_clUserRef;
				}
			}
		}

		private System.Windows.Forms.Button m_clOK;
		private System.Windows.Forms.Button m_clCancel;
		/// <summary>
		/// Non-null only between OnLoad opening it (when an enabled undo manager exists) and OK or
		/// Cancel closing it.
		/// </summary>
		private Ixlavik.TouchPanel2V20.BusinessLogic.ParentUndoUnit m_clParentUndoUnit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label m_clAdministratorHint;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor PasswordProtectionMatrix
		/// </summary>
		/// <param name="clDevice"></param>
		public PasswordProtectionMatrix(Entities.Device clDevice)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_clDevice = clDevice;
			m_aclPages = new ArrayList();
			// Runs after InitializeComponent, so a stored position overrides the location taken
			// from the resources.
			m_clPersistAppearance.InitPosition(this);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			ResourceManager cResources = new ResourceManager(typeof(PasswordProtectionMatrix));
			this.m_clDataGrid = new System.Windows.Forms.DataGrid();
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_clAdministratorHint = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_clDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// m_clDataGrid
			// 
			this.m_clDataGrid.AccessibleDescription = cResources.GetString("m_clDataGrid.AccessibleDescription");
			this.m_clDataGrid.AccessibleName = cResources.GetString("m_clDataGrid.AccessibleName");
			this.m_clDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("m_clDataGrid.Anchor")));
			this.m_clDataGrid.BackgroundImage = ((System.Drawing.Image)(cResources.GetObject("m_clDataGrid.BackgroundImage")));
			this.m_clDataGrid.CaptionFont = ((System.Drawing.Font)(cResources.GetObject("m_clDataGrid.CaptionFont")));
			this.m_clDataGrid.CaptionText = cResources.GetString("m_clDataGrid.CaptionText");
			this.m_clDataGrid.CaptionVisible = false;
			this.m_clDataGrid.DataMember = "";
			this.m_clDataGrid.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("m_clDataGrid.Dock")));
			this.m_clDataGrid.Enabled = ((bool)(cResources.GetObject("m_clDataGrid.Enabled")));
			this.m_clDataGrid.Font = ((System.Drawing.Font)(cResources.GetObject("m_clDataGrid.Font")));
			this.m_clDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_clDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("m_clDataGrid.ImeMode")));
			this.m_clDataGrid.Location = ((System.Drawing.Point)(cResources.GetObject("m_clDataGrid.Location")));
			this.m_clDataGrid.Name = "m_clDataGrid";
			this.m_clDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("m_clDataGrid.RightToLeft")));
			this.m_clDataGrid.Size = ((System.Drawing.Size)(cResources.GetObject("m_clDataGrid.Size")));
			this.m_clDataGrid.TabIndex = ((int)(cResources.GetObject("m_clDataGrid.TabIndex")));
			this.m_clDataGrid.Visible = ((bool)(cResources.GetObject("m_clDataGrid.Visible")));
			this.m_clDataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DataGridMouseDown);
			// 
			// m_clOK
			// 
			this.m_clOK.AccessibleDescription = cResources.GetString("m_clOK.AccessibleDescription");
			this.m_clOK.AccessibleName = cResources.GetString("m_clOK.AccessibleName");
			this.m_clOK.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("m_clOK.Anchor")));
			this.m_clOK.BackgroundImage = ((System.Drawing.Image)(cResources.GetObject("m_clOK.BackgroundImage")));
			this.m_clOK.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("m_clOK.Dock")));
			this.m_clOK.Enabled = ((bool)(cResources.GetObject("m_clOK.Enabled")));
			this.m_clOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(cResources.GetObject("m_clOK.FlatStyle")));
			this.m_clOK.Font = ((System.Drawing.Font)(cResources.GetObject("m_clOK.Font")));
			this.m_clOK.Image = ((System.Drawing.Image)(cResources.GetObject("m_clOK.Image")));
			this.m_clOK.ImageAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clOK.ImageAlign")));
			this.m_clOK.ImageIndex = ((int)(cResources.GetObject("m_clOK.ImageIndex")));
			this.m_clOK.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("m_clOK.ImeMode")));
			this.m_clOK.Location = ((System.Drawing.Point)(cResources.GetObject("m_clOK.Location")));
			this.m_clOK.Name = "m_clOK";
			this.m_clOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("m_clOK.RightToLeft")));
			this.m_clOK.Size = ((System.Drawing.Size)(cResources.GetObject("m_clOK.Size")));
			this.m_clOK.TabIndex = ((int)(cResources.GetObject("m_clOK.TabIndex")));
			this.m_clOK.Text = cResources.GetString("m_clOK.Text");
			this.m_clOK.TextAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clOK.TextAlign")));
			this.m_clOK.Visible = ((bool)(cResources.GetObject("m_clOK.Visible")));
			this.m_clOK.Click += new System.EventHandler(this.OnOK);
			// 
			// m_clCancel
			// 
			this.m_clCancel.AccessibleDescription = cResources.GetString("m_clCancel.AccessibleDescription");
			this.m_clCancel.AccessibleName = cResources.GetString("m_clCancel.AccessibleName");
			this.m_clCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("m_clCancel.Anchor")));
			this.m_clCancel.BackgroundImage = ((System.Drawing.Image)(cResources.GetObject("m_clCancel.BackgroundImage")));
			this.m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_clCancel.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("m_clCancel.Dock")));
			this.m_clCancel.Enabled = ((bool)(cResources.GetObject("m_clCancel.Enabled")));
			this.m_clCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(cResources.GetObject("m_clCancel.FlatStyle")));
			this.m_clCancel.Font = ((System.Drawing.Font)(cResources.GetObject("m_clCancel.Font")));
			this.m_clCancel.Image = ((System.Drawing.Image)(cResources.GetObject("m_clCancel.Image")));
			this.m_clCancel.ImageAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clCancel.ImageAlign")));
			this.m_clCancel.ImageIndex = ((int)(cResources.GetObject("m_clCancel.ImageIndex")));
			this.m_clCancel.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("m_clCancel.ImeMode")));
			this.m_clCancel.Location = ((System.Drawing.Point)(cResources.GetObject("m_clCancel.Location")));
			this.m_clCancel.Name = "m_clCancel";
			this.m_clCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("m_clCancel.RightToLeft")));
			this.m_clCancel.Size = ((System.Drawing.Size)(cResources.GetObject("m_clCancel.Size")));
			this.m_clCancel.TabIndex = ((int)(cResources.GetObject("m_clCancel.TabIndex")));
			this.m_clCancel.Text = cResources.GetString("m_clCancel.Text");
			this.m_clCancel.TextAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clCancel.TextAlign")));
			this.m_clCancel.Visible = ((bool)(cResources.GetObject("m_clCancel.Visible")));
			this.m_clCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = cResources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = cResources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(cResources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(cResources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(cResources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(cResources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(cResources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(cResources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(cResources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(cResources.GetObject("label1.TabIndex")));
			this.label1.Text = cResources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(cResources.GetObject("label1.Visible")));
			// 
			// m_clAdministratorHint
			// 
			this.m_clAdministratorHint.AccessibleDescription = cResources.GetString("m_clAdministratorHint.AccessibleDescription");
			this.m_clAdministratorHint.AccessibleName = cResources.GetString("m_clAdministratorHint.AccessibleName");
			this.m_clAdministratorHint.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("m_clAdministratorHint.Anchor")));
			this.m_clAdministratorHint.AutoSize = ((bool)(cResources.GetObject("m_clAdministratorHint.AutoSize")));
			this.m_clAdministratorHint.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("m_clAdministratorHint.Dock")));
			this.m_clAdministratorHint.Enabled = ((bool)(cResources.GetObject("m_clAdministratorHint.Enabled")));
			this.m_clAdministratorHint.Font = ((System.Drawing.Font)(cResources.GetObject("m_clAdministratorHint.Font")));
			this.m_clAdministratorHint.Image = ((System.Drawing.Image)(cResources.GetObject("m_clAdministratorHint.Image")));
			this.m_clAdministratorHint.ImageAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clAdministratorHint.ImageAlign")));
			this.m_clAdministratorHint.ImageIndex = ((int)(cResources.GetObject("m_clAdministratorHint.ImageIndex")));
			this.m_clAdministratorHint.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("m_clAdministratorHint.ImeMode")));
			this.m_clAdministratorHint.Location = ((System.Drawing.Point)(cResources.GetObject("m_clAdministratorHint.Location")));
			this.m_clAdministratorHint.Name = "m_clAdministratorHint";
			this.m_clAdministratorHint.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("m_clAdministratorHint.RightToLeft")));
			this.m_clAdministratorHint.Size = ((System.Drawing.Size)(cResources.GetObject("m_clAdministratorHint.Size")));
			this.m_clAdministratorHint.TabIndex = ((int)(cResources.GetObject("m_clAdministratorHint.TabIndex")));
			this.m_clAdministratorHint.Text = cResources.GetString("m_clAdministratorHint.Text");
			this.m_clAdministratorHint.TextAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("m_clAdministratorHint.TextAlign")));
			this.m_clAdministratorHint.Visible = ((bool)(cResources.GetObject("m_clAdministratorHint.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = cResources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = cResources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(cResources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(cResources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(cResources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(cResources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(cResources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(cResources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(cResources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(cResources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(cResources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(cResources.GetObject("label2.TabIndex")));
			this.label2.Text = cResources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(cResources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(cResources.GetObject("label2.Visible")));
			// 
			// PasswordProtectionMatrix
			// 
			this.AcceptButton = this.m_clOK;
			this.AccessibleDescription = cResources.GetString("$this.AccessibleDescription");
			this.AccessibleName = cResources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(cResources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(cResources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(cResources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(cResources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(cResources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_clCancel;
			this.ClientSize = ((System.Drawing.Size)(cResources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_clAdministratorHint);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_clCancel);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clDataGrid);
			this.Enabled = ((bool)(cResources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(cResources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(cResources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(cResources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(cResources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(cResources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(cResources.GetObject("$this.MinimumSize")));
			this.Name = "PasswordProtectionMatrix";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(cResources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(cResources.GetObject("$this.StartPosition")));
			this.Text = cResources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.m_clDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds the table in a fixed order: caption column, administrator columns, other user
		/// columns, then page rows, then system-setting rows. Each row is paired with one
		/// m_aclPages entry. The ColumnChanged handler is attached only at the end, so setting
		/// cells while building rows does not trigger the radio-button logic.
		/// </summary>
		private void Fill()
		{
			m_clDataTable = new DataTable();
			// The DataTable property reads the grid's DataSource, so this binding must come before
			// any use of that property below.
			m_clDataGrid.DataSource = m_clDataTable;
			
			// With no rows added or deleted through the grid, row indexes stay aligned with
			// m_aclPages for Save.
			m_clDataTable.DefaultView.AllowDelete = false;
			m_clDataTable.DefaultView.AllowNew = false;

            ////////
            // Main
            ////////
			// Caption column
			string strColumnName = ResFactory.ResourceManager.GetString("Caption_ColumnName");
			// Column 0 holds the row caption, which is why every loop over user cells starts at
			// index 1.
			DataColumn clColumn = new DataColumn(strColumnName);
			DataTable.Columns.Add(clColumn);

			try 
			{
				// Systemadministrator users column
				if (Device.Root.NonVisualFunctionsPage != null) 
				{
					// Administrator columns are added in a separate first pass so they sit
					// directly after the caption column.
					foreach (Entities.Element clElement in Device.Root.NonVisualFunctionsPage.Children) 
					{
						if (clElement is Entities.User && ((Entities.User)clElement).UserID.ToUInt16() == (ushort)Entities.User.SpecialUsers.Administrator) 
						{
							string strUserName = Device.TextResourceManager.GetText(((Entities.User)clElement).Caption, Entities.C.LANG_DEFAULT);
							clColumn = new UserDataColumn(strUserName, ((Entities.User)clElement).UserID);
							DataTable.Columns.Add(clColumn);
							// Puts the administrator's name into the placeholder of the hint
							// label's resource text.
							m_clAdministratorHint.Text = string.Format(m_clAdministratorHint.Text, strUserName);
						}
					}

					// Normal users columns
					foreach (Entities.Element clElement in Device.Root.NonVisualFunctionsPage.Children) 
					{
						if (clElement is Entities.User && ((Entities.User)clElement).UserID.ToUInt16() != (ushort)Entities.User.SpecialUsers.Administrator) 
						{
							string strUserName = Device.TextResourceManager.GetText(((Entities.User)clElement).Caption, Entities.C.LANG_DEFAULT);
							// Column names are unique regardless of case, so a repeated caption gets
							// the user ID appended.
							if (DataTable.Columns.Contains(strUserName))
							{
								// For example, if two users are both captioned "Operator" and the
								// second has ID 7, its column becomes "Operator (7)".
								strUserName += " (" + ((Entities.User)clElement).UserID.ToUInt16() + ")";
							}
							clColumn = new UserDataColumn(strUserName, ((Entities.User)clElement).UserID);
							DataTable.Columns.Add(clColumn);
						}
					}
				}

                //////////////////
                // Function pages
                //////////////////
				foreach (Entities.Element clElement in Device.Root.Children) 
				{
					// Only function pages at the root level
					if (clElement is Entities.FunctionPage ||
						clElement is Entities.PredefinedFunctionPage ||
						clElement is Entities.NavigationPage)
					{
						// Adds this page's row and then, recursively, rows for its nested
						// navigation pages, so children directly follow their parent.
						AddRowForPage((Entities.Page)clElement);
					}
				}

				////////////////////////
				// Special system pages
				////////////////////////
				string[] astrConfigurationNames;
				// When all system settings share one protection, only the SystemAll row is shown;
				// otherwise nine setting rows appear.
				if (Device.Root.GeneralSettings.PasswordProtectionSystemAll)
				{
					string[] astr = {"SystemAll"};
					astrConfigurationNames = astr;
				}
				else
				{
					string[] astr = {"SystemAll", "Commissioning", "Display", "Calibration", "Signalling", "TimeDate", "DataExchange", "ScriptFile", "EditBrowserLink"};
					astrConfigurationNames = astr;
				}
				if (astrConfigurationNames != null)
				{
					foreach (string strConfigurationName in astrConfigurationNames)
					{
						// A name such as "Display" selects the resource text and the
						// GeneralSettings properties PasswordProtectionDisplay and
						// PasswordUserDisplay.
						string strPageName = ResFactory.ResourceManager.GetString("ElementGeneralSettings_PasswordProtection" + strConfigurationName);
						PropertyInfo clProtectionColumnInfo = typeof(Entities.GeneralSettings).GetProperty("PasswordProtection" + strConfigurationName);
						PropertyInfo clUserColumnInfo = typeof(Entities.GeneralSettings).GetProperty("PasswordUser" + strConfigurationName);

						DataRow clNewRow = DataTable.NewRow();
						clNewRow[0] = strPageName;
						// Storing the name string instead of a Page lets Save tell setting rows
						// from page rows by type.
						m_aclPages.Add(strConfigurationName);

						for (int nColumnIndex = 1; nColumnIndex < DataTable.Columns.Count; nColumnIndex++) 
						{
							bool bProtected = (bool)clProtectionColumnInfo.GetValue(Device.Root.GeneralSettings, null);
							if (bProtected) 
							{
								Entities.UserRef clColumnUserRef = (Entities.UserRef)clUserColumnInfo.GetValue(Device.Root.GeneralSettings, null);
								Entities.UserRef clRowUserRef = ((UserDataColumn)DataTable.Columns[nColumnIndex]).UserRef;
								// In a protected row, the administrator column is always checked,
								// plus the column of the stored user. For example, a setting
								// protected for user 5 shows administrator and user 5 checked and
								// every other column unchecked.
								clNewRow[nColumnIndex] = (clRowUserRef.ToUInt16() == (ushort)Entities.User.SpecialUsers.Administrator || (Entities.ResourceRef)clColumnUserRef == (Entities.ResourceRef)clRowUserRef);
							}
							else
							{
								clNewRow[nColumnIndex] = false;
							}
						}
						DataTable.Rows.Add(clNewRow);
					}
				}
			}
			catch (DuplicateNameException) 
			{
				// Ignore column duplicates
			}

			// Adjust column widths
			const int MinimumColumnWidth = 50;
			int nPageColumnWidth = 0;
			int nUserColumnsWidth = 0;
			// Caption widths are measured with the grid's own font and drawing surface, so they
			// match the rendered text.
			using (Graphics clGraphics = Graphics.FromHwnd(m_clDataGrid.Handle))
			{
				// Page column
				foreach (DataRow clRow in DataTable.Rows)
				{
					string strCaption = clRow[0].ToString();
					int nWidth = (int)clGraphics.MeasureString(strCaption, m_clDataGrid.Font).Width;
					if (nWidth > nPageColumnWidth)
					{
						nPageColumnWidth = nWidth;
					}
				}

				// User columns
				foreach (DataColumn clUserColumn in DataTable.Columns)
				{
					if (clUserColumn is UserDataColumn)
					{
						// No Caption is set on these columns, so this returns the column name,
						// i.e. the user name.
						string strCaption = ((UserDataColumn)clUserColumn).Caption;
						int nWidth = (int)clGraphics.MeasureString(strCaption, m_clDataGrid.Font).Width;
						if (nWidth > nUserColumnsWidth)
						{
							nUserColumnsWidth = nWidth;
						}
					}
				}
			}

			// Any style from an earlier call is dropped before a new one is built for this table.
			if (m_clDataGrid.TableStyles.Count > 0)
			{
				m_clDataGrid.TableStyles.RemoveAt(0);
			}
			DataGridTableStyle clTableStyle = new DataGridTableStyle();
			clTableStyle.RowHeadersVisible = false;
			// For example, a widest page caption of 120 pixels gives a 136-pixel column, while
			// user names measuring 20 pixels give 36, which is raised to the 50-pixel minimum.
			int nPageColumnWidthNew = Math.Max(nPageColumnWidth + 16, MinimumColumnWidth);
			int nUserColumnWidthNew = Math.Max(nUserColumnsWidth + 16, MinimumColumnWidth);
			clTableStyle.MappingName = DataTable.TableName;
			clTableStyle.PreferredColumnWidth	= nUserColumnWidthNew;
			// Adding the style to the bound grid creates one column style per table column; the
			// bool columns get DataGridBoolColumn styles, which the cast below depends on.
			m_clDataGrid.TableStyles.Add (clTableStyle);
			clTableStyle.GridColumnStyles[0].Width = nPageColumnWidthNew;
			clTableStyle.GridColumnStyles[0].ReadOnly = true;
			for (int nColumnIndex = 1; nColumnIndex < clTableStyle.GridColumnStyles.Count; nColumnIndex++)
			{
				DataGridBoolColumn clBoolColumn = (DataGridBoolColumn)clTableStyle.GridColumnStyles[nColumnIndex];
				// Checkboxes then cycle only between true and false, with no third state.
				clBoolColumn.AllowNull = false;
			}

			// Listen for changes in the cell data for radio button behaviour
			m_clDataTable.ColumnChanged += new DataColumnChangeEventHandler(DataTableColumnChanged);
		}

		/// <summary>
		/// This is a recursive method.  Add pages and all its child navigation pages.
		/// </summary>
		/// <param name="clPage">Root navigation page</param>
		private void AddRowForPage(Entities.Page clPage)
		{
			// Uses the same check rule as the setting rows in Fill. The row and its m_aclPages
			// entry are added before any children, so the two stay in step through the recursion.
			string strPageName = Device.TextResourceManager.GetText(clPage.Caption, Entities.C.LANG_DEFAULT);
			DataRow clNewRow = DataTable.NewRow();
			clNewRow[0] = strPageName;
			m_aclPages.Add(clPage);

			for (int nColumnIndex = 1; nColumnIndex < DataTable.Columns.Count; nColumnIndex++) 
			{
				if (clPage.PasswordProtection) 
				{
					Entities.UserRef clRowUserRef = ((UserDataColumn)DataTable.Columns[nColumnIndex]).UserRef;
					clNewRow[nColumnIndex] = (clRowUserRef.ToUInt16() == (ushort)Entities.User.SpecialUsers.Administrator || (Entities.ResourceRef)clPage.PasswordUser == (Entities.ResourceRef)clRowUserRef);
				}
				else
				{
					clNewRow[nColumnIndex] = false;
				}
			}
			DataTable.Rows.Add(clNewRow);

			// Check for child pages only if the page is a navigation page
			if (clPage is Entities.NavigationPage)
			{
				// Only navigation pages below a navigation page become rows; other children are
				// skipped.
				foreach (Entities.Element clElement in clPage.Children) 
				{
					// Only function pages at this level
					if (clElement is Entities.NavigationPage)
					{
						AddRowForPage((Entities.Page)clElement);
					}
				}
			}
		}

		/// <summary>
		/// Saves the dialog content.
		/// </summary>
		private void Save()
		{
			// Row nRow of the table and entry nRow of m_aclPages describe the same page or
			// setting.
			for (int nRow = 0; nRow < DataTable.Rows.Count; nRow++) 
			{
				DataRow clRow = DataTable.Rows[nRow];

				// Try if it is a page
				if (m_aclPages[nRow] is Entities.Page)
				{
					Entities.Page clPage = (Entities.Page)m_aclPages[nRow];
					// Find first column selected
					Entities.UserRef clUserRef = new Entities.UserRef();
					// For example, with the administrator and user 5 checked, the administrator is
					// taken first, then user 5 replaces it and the loop stops. With only the
					// administrator checked, the page is protected for the administrator.
					for (int nColumn = 1; nColumn < DataTable.Columns.Count; nColumn++) 
					{
						if ((bool)clRow[nColumn]) 
						{
							clUserRef = ((UserDataColumn)DataTable.Columns[nColumn]).UserRef;
							if (clUserRef.ToUInt16() != (ushort)Entities.User.SpecialUsers.Administrator)
							{
								// A selected normal user takes precedence over the system administrator.
								break;
							}
						}
					}
					clPage.PasswordUser = clUserRef;
					clPage.PasswordProtection = !clUserRef.IsEmpty;
				}
				else // It is a configuration name
				{
					string strConfigurationName = (string)m_aclPages[nRow];
					PropertyInfo clProtectionProperty = typeof(Entities.GeneralSettings).GetProperty("PasswordProtection" + strConfigurationName);
					PropertyInfo clUserProperty = typeof(Entities.GeneralSettings).GetProperty("PasswordUser" + strConfigurationName);

					// Find first column selected
					Entities.UserRef clUserRef = new Entities.UserRef();
					for (int nColumn = 1; nColumn < DataTable.Columns.Count; nColumn++) 
					{
						if ((bool)clRow[nColumn]) 
						{
							clUserRef = ((UserDataColumn)DataTable.Columns[nColumn]).UserRef;
							if (clUserRef.ToUInt16() != (ushort)Entities.User.SpecialUsers.Administrator)
							{
								// A selected normal user takes precedence over the system administrator.
								break;
							}
						}
					}
					// Same selection rule as for pages, written through the properties named after
					// the setting.
					clUserProperty.SetValue(Device.Root.GeneralSettings, clUserRef, null);
					clProtectionProperty.SetValue(Device.Root.GeneralSettings, !clUserRef.IsEmpty, null);
				}
			}
		}

		/// <summary>
		/// Gets the used device.
		/// </summary>
		/// <value>Device.</value>
		private Entities.Device Device
		{
			get {return m_clDevice;}
		}

		private DataTable DataTable
		{
			// Returns null until Fill has bound the table.
			get {return (DataTable)m_clDataGrid.DataSource;}
		}

		/// <summary>
		/// Event that is called after a user has changed a cell.
		/// </summary>
		/// <param name="clSender"></param>
		/// <param name="clArgs">Arguments.</param>
		private void DataTableColumnChanged(object clSender, DataColumnChangeEventArgs clArgs)
		{
			// Only user columns
			if (clArgs.Column is UserDataColumn)
			{
				// Unchecking the administrator clears every other cell in the row, since no normal
				// user may stay checked without it. Each cleared cell raises this event again, but
				// the normal-user branch only acts on true, so the chain stops there.
				if (((UserDataColumn)clArgs.Column).UserRef.ToUInt16() == (ushort)Entities.User.SpecialUsers.Administrator)
				{
					// Reset all other columns in the same row
					if ((bool)clArgs.ProposedValue == false)
					{
						// Only the administrator can be false (= all other are false)
						for (int nColumn = 1; nColumn < clArgs.Row.ItemArray.Length; nColumn++) 
						{
							// Skip concerned column
							if (DataTable.Columns[nColumn] != clArgs.Column)
							{
								clArgs.Row[nColumn] = false;
							}
						}
					}
				}
				else
				{
					// Checking a normal user checks the administrator and clears the other users.
					// For example, checking user 5 in a row where user 3 was checked leaves the
					// administrator and user 5 checked. The nested events end because the
					// administrator branch only acts on false.
					if ((bool)clArgs.ProposedValue == true)
					{
						// Only one normal or none can be true
						for (int nColumn = 1; nColumn < clArgs.Row.ItemArray.Length; nColumn++) 
						{
							// Skip concerned column
							if (DataTable.Columns[nColumn] != clArgs.Column)
							{
								// Set the administrator column true, all other false
								if (((UserDataColumn)DataTable.Columns[nColumn]).UserRef.ToUInt16() == (ushort)Entities.User.SpecialUsers.Administrator)
								{
									clArgs.Row[nColumn] = true;
								}
								else
								{
									clArgs.Row[nColumn] = false;
								}
							}
						}
					}
				}
			}
		}

		private void DataGridMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Get the cell under the cursor
			System.Windows.Forms.DataGrid.HitTestInfo hitInfo = m_clDataGrid.HitTest(e.X, e.Y); 

			// Handle only cell clicks, not headers.
			if (hitInfo.Type == DataGrid.HitTestType.Cell && hitInfo.Column > 0) 
			{
				// A Column above 0 excludes the read-only caption column.
				DataRow row = DataTable.Rows[hitInfo.Row];
				
				// Unchecking raises ColumnChanged, so unchecking the administrator also clears the
				// normal user in that row.
				if ((bool)row[hitInfo.Column]) 
				{
					// If cell is already checked, uncheck
					row[hitInfo.Column] = false;
				}
				else
				{// Clear all other radio buttons
					// Each assignment raises ColumnChanged. For example, with the administrator in
					// column 1 and a click on column 3: setting column 1 false clears the row,
					// setting column 3 true makes the handler set column 1 back to true, and later
					// columns stay false.
					for (int i = 1; i < row.ItemArray.Length; i++) 
					{
						row[i] = (i == hitInfo.Column);
					}
				}
			}		
		}

		#region Event dispatcher
		private void OnLoad(object sender, System.EventArgs e)
		{
			// The undo unit is opened only after the table is built, and stays open until OK or
			// Cancel.
			Fill();

			if (m_clDevice.UndoManager != null && m_clDevice.UndoManager.Enabled)
			{
				m_clParentUndoUnit = new Entities.ParentUndoUnit(true);
				m_clDevice.UndoManager.Open(m_clParentUndoUnit);
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Save position and size
			m_clPersistAppearance.SavePosition(this);

			// Position is saved on every close path, OK and Cancel alike.
			base.OnClosing(e);
		}

		private void OnOK(object sender, System.EventArgs e)
		{
			// Save runs before the undo unit is closed, so its changes are made while the unit is
			// open. Clearing the field keeps the unit from being closed twice.
			Save();
			if (m_clParentUndoUnit != null)
			{
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, true);
				m_clParentUndoUnit = null;
			}
			Close();
		}
		private void OnCancel(object sender, System.EventArgs e)
		{
			// Save is not called here, so grid changes are discarded.
			if (m_clParentUndoUnit != null)
			{
				m_clDevice.UndoManager.Close(m_clParentUndoUnit, false);
				m_clParentUndoUnit = null;
			}
			Close();
		}
		#endregion Event dispatcher
	}
}
