/*
 * Dialog form where the user picks an internal or external search scope and enters an object
 * number, which the caller reads back through Internal and ObjectIndex. Find closes it with
 * DialogResult.OK and Cancel with DialogResult.Cancel. Layout and texts come from resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class FindCommunicationObject : System.Windows.Forms.Form
	{
		#region Fields
        private System.Windows.Forms.RadioButton m_clExternal;
        private System.Windows.Forms.RadioButton m_clInternal;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_clObjectNumber;
        private System.Windows.Forms.Button m_clFind;
        private System.Windows.Forms.Button m_clCancel;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Created before the constructor body, so InitPosition can place the form once the
        /// controls exist.
        /// </summary>
        private PersistAppearance m_clPersistAppearance=new PersistAppearance("FindCommObj");
		#endregion


        #region Constructor, Destructor, Dispose

		public FindCommunicationObject()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
            // Runs after InitializeComponent, so these defaults replace whatever the resources
            // set.
            Internal=false;
            ObjectIndex=0;
            m_clPersistAppearance.InitPosition(this);
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion


        #region Properties

        /// <summary>
        /// Liefert die aktuelle Einstellung des Internal/External-Flags.
        /// Mit der Einstellung, welchen Suchbereich man wünscht
        /// </summary>
        public bool Internal
        {
            get { return m_clInternal.Checked; }
            // Both radio buttons are set, so exactly one ends up checked.
            set {m_clExternal.Checked=!value;
                 m_clInternal.Checked=value;}
        }

        public ushort ObjectIndex
        {
            // Convert.ToUInt16 throws FormatException for non-numeric text and OverflowException
            // above 65535, for example "70000".
            get { return System.Convert.ToUInt16(m_clObjectNumber.Text); }
            set {m_clObjectNumber.Text=value.ToString(); }
        }

        #endregion


		#region Windows-Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FindCommunicationObject));
            this.m_clExternal = new System.Windows.Forms.RadioButton();
            this.m_clInternal = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.m_clObjectNumber = new System.Windows.Forms.TextBox();
            this.m_clFind = new System.Windows.Forms.Button();
            this.m_clCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_clExternal
            // 
            this.m_clExternal.AccessibleDescription = resources.GetString("m_clExternal.AccessibleDescription");
            this.m_clExternal.AccessibleName = resources.GetString("m_clExternal.AccessibleName");
            this.m_clExternal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clExternal.Anchor")));
            this.m_clExternal.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clExternal.Appearance")));
            this.m_clExternal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clExternal.BackgroundImage")));
            this.m_clExternal.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clExternal.CheckAlign")));
            this.m_clExternal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clExternal.Dock")));
            this.m_clExternal.Enabled = ((bool)(resources.GetObject("m_clExternal.Enabled")));
            this.m_clExternal.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clExternal.FlatStyle")));
            this.m_clExternal.Font = ((System.Drawing.Font)(resources.GetObject("m_clExternal.Font")));
            this.m_clExternal.Image = ((System.Drawing.Image)(resources.GetObject("m_clExternal.Image")));
            this.m_clExternal.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clExternal.ImageAlign")));
            this.m_clExternal.ImageIndex = ((int)(resources.GetObject("m_clExternal.ImageIndex")));
            this.m_clExternal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clExternal.ImeMode")));
            this.m_clExternal.Location = ((System.Drawing.Point)(resources.GetObject("m_clExternal.Location")));
            this.m_clExternal.Name = "m_clExternal";
            this.m_clExternal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clExternal.RightToLeft")));
            this.m_clExternal.Size = ((System.Drawing.Size)(resources.GetObject("m_clExternal.Size")));
            this.m_clExternal.TabIndex = ((int)(resources.GetObject("m_clExternal.TabIndex")));
            this.m_clExternal.Text = resources.GetString("m_clExternal.Text");
            this.m_clExternal.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clExternal.TextAlign")));
            this.m_clExternal.Visible = ((bool)(resources.GetObject("m_clExternal.Visible")));
            // 
            // m_clInternal
            // 
            this.m_clInternal.AccessibleDescription = resources.GetString("m_clInternal.AccessibleDescription");
            this.m_clInternal.AccessibleName = resources.GetString("m_clInternal.AccessibleName");
            this.m_clInternal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clInternal.Anchor")));
            this.m_clInternal.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clInternal.Appearance")));
            this.m_clInternal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clInternal.BackgroundImage")));
            this.m_clInternal.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clInternal.CheckAlign")));
            this.m_clInternal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clInternal.Dock")));
            this.m_clInternal.Enabled = ((bool)(resources.GetObject("m_clInternal.Enabled")));
            this.m_clInternal.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clInternal.FlatStyle")));
            this.m_clInternal.Font = ((System.Drawing.Font)(resources.GetObject("m_clInternal.Font")));
            this.m_clInternal.Image = ((System.Drawing.Image)(resources.GetObject("m_clInternal.Image")));
            this.m_clInternal.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clInternal.ImageAlign")));
            this.m_clInternal.ImageIndex = ((int)(resources.GetObject("m_clInternal.ImageIndex")));
            this.m_clInternal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clInternal.ImeMode")));
            this.m_clInternal.Location = ((System.Drawing.Point)(resources.GetObject("m_clInternal.Location")));
            this.m_clInternal.Name = "m_clInternal";
            this.m_clInternal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clInternal.RightToLeft")));
            this.m_clInternal.Size = ((System.Drawing.Size)(resources.GetObject("m_clInternal.Size")));
            this.m_clInternal.TabIndex = ((int)(resources.GetObject("m_clInternal.TabIndex")));
            this.m_clInternal.Text = resources.GetString("m_clInternal.Text");
            this.m_clInternal.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clInternal.TextAlign")));
            this.m_clInternal.Visible = ((bool)(resources.GetObject("m_clInternal.Visible")));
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
            // m_clObjectNumber
            // 
            this.m_clObjectNumber.AccessibleDescription = resources.GetString("m_clObjectNumber.AccessibleDescription");
            this.m_clObjectNumber.AccessibleName = resources.GetString("m_clObjectNumber.AccessibleName");
            this.m_clObjectNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clObjectNumber.Anchor")));
            this.m_clObjectNumber.AutoSize = ((bool)(resources.GetObject("m_clObjectNumber.AutoSize")));
            this.m_clObjectNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clObjectNumber.BackgroundImage")));
            this.m_clObjectNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clObjectNumber.Dock")));
            this.m_clObjectNumber.Enabled = ((bool)(resources.GetObject("m_clObjectNumber.Enabled")));
            this.m_clObjectNumber.Font = ((System.Drawing.Font)(resources.GetObject("m_clObjectNumber.Font")));
            this.m_clObjectNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clObjectNumber.ImeMode")));
            this.m_clObjectNumber.Location = ((System.Drawing.Point)(resources.GetObject("m_clObjectNumber.Location")));
            this.m_clObjectNumber.MaxLength = ((int)(resources.GetObject("m_clObjectNumber.MaxLength")));
            this.m_clObjectNumber.Multiline = ((bool)(resources.GetObject("m_clObjectNumber.Multiline")));
            this.m_clObjectNumber.Name = "m_clObjectNumber";
            this.m_clObjectNumber.PasswordChar = ((char)(resources.GetObject("m_clObjectNumber.PasswordChar")));
            this.m_clObjectNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clObjectNumber.RightToLeft")));
            this.m_clObjectNumber.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clObjectNumber.ScrollBars")));
            this.m_clObjectNumber.Size = ((System.Drawing.Size)(resources.GetObject("m_clObjectNumber.Size")));
            this.m_clObjectNumber.TabIndex = ((int)(resources.GetObject("m_clObjectNumber.TabIndex")));
            this.m_clObjectNumber.Text = resources.GetString("m_clObjectNumber.Text");
            this.m_clObjectNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clObjectNumber.TextAlign")));
            this.m_clObjectNumber.Visible = ((bool)(resources.GetObject("m_clObjectNumber.Visible")));
            this.m_clObjectNumber.WordWrap = ((bool)(resources.GetObject("m_clObjectNumber.WordWrap")));
            // 
            // m_clFind
            // 
            this.m_clFind.AccessibleDescription = resources.GetString("m_clFind.AccessibleDescription");
            this.m_clFind.AccessibleName = resources.GetString("m_clFind.AccessibleName");
            this.m_clFind.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clFind.Anchor")));
            this.m_clFind.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clFind.BackgroundImage")));
            this.m_clFind.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_clFind.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clFind.Dock")));
            this.m_clFind.Enabled = ((bool)(resources.GetObject("m_clFind.Enabled")));
            this.m_clFind.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clFind.FlatStyle")));
            this.m_clFind.Font = ((System.Drawing.Font)(resources.GetObject("m_clFind.Font")));
            this.m_clFind.Image = ((System.Drawing.Image)(resources.GetObject("m_clFind.Image")));
            this.m_clFind.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFind.ImageAlign")));
            this.m_clFind.ImageIndex = ((int)(resources.GetObject("m_clFind.ImageIndex")));
            this.m_clFind.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clFind.ImeMode")));
            this.m_clFind.Location = ((System.Drawing.Point)(resources.GetObject("m_clFind.Location")));
            this.m_clFind.Name = "m_clFind";
            this.m_clFind.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clFind.RightToLeft")));
            this.m_clFind.Size = ((System.Drawing.Size)(resources.GetObject("m_clFind.Size")));
            this.m_clFind.TabIndex = ((int)(resources.GetObject("m_clFind.TabIndex")));
            this.m_clFind.Text = resources.GetString("m_clFind.Text");
            this.m_clFind.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFind.TextAlign")));
            this.m_clFind.Visible = ((bool)(resources.GetObject("m_clFind.Visible")));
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
            // FindCommunicationObject
            // 
            this.AcceptButton = this.m_clFind;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_clCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_clCancel);
            this.Controls.Add(this.m_clFind);
            this.Controls.Add(this.m_clObjectNumber);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_clInternal);
            this.Controls.Add(this.m_clExternal);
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
            this.Name = "FindCommunicationObject";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);

        }
		#endregion
	}
}
