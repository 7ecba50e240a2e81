/*
 * Dialog asking for a number from 1 to MaximumNumber, titled with the given element type text. The
 * constructor sets a maximum of 100 and a value of 1. OnLoad selects the whole text so that typing
 * replaces it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ElementNumberDialog : System.Windows.Forms.Form
	{
		#region Initialization and disposal

		public ElementNumberDialog(string strElementType)
		{
			InitializeComponent();

			Text = strElementType;
			// Set before Number so that the default value lies inside the range.
			MaximumNumber = 100;
			Number = 1;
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
		#endregion

		#region Public methods
		public uint MaximumNumber
		{
			get { return System.Convert.ToUInt32(m_clNumber.Maximum); }
			set
			{
				m_clNumber.Maximum = value;
				// A maximum of 100 shows "[1...100]".
				m_clMaxCountLabel.Text = string.Format("[1...{0}]", value);
				m_clMaxCountLabel.Show();
			}
		}

		public uint Number
		{
			get { return System.Convert.ToUInt32(m_clNumber.Value); }
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its range, so 0
			// throws because the minimum is 1.
			set { m_clNumber.Value = value; }
		}
		#endregion

		#region Private methods
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ElementNumberDialog));
			this.m_clNumberLabel = new System.Windows.Forms.Label();
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clNumber = new System.Windows.Forms.NumericUpDown();
			this.m_clMaxCountLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_clNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// m_clNumberLabel
			// 
			this.m_clNumberLabel.AccessibleDescription = resources.GetString("m_clNumberLabel.AccessibleDescription");
			this.m_clNumberLabel.AccessibleName = resources.GetString("m_clNumberLabel.AccessibleName");
			this.m_clNumberLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clNumberLabel.Anchor")));
			this.m_clNumberLabel.AutoSize = ((bool)(resources.GetObject("m_clNumberLabel.AutoSize")));
			this.m_clNumberLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clNumberLabel.Dock")));
			this.m_clNumberLabel.Enabled = ((bool)(resources.GetObject("m_clNumberLabel.Enabled")));
			this.m_clNumberLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clNumberLabel.Font")));
			this.m_clNumberLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clNumberLabel.Image")));
			this.m_clNumberLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clNumberLabel.ImageAlign")));
			this.m_clNumberLabel.ImageIndex = ((int)(resources.GetObject("m_clNumberLabel.ImageIndex")));
			this.m_clNumberLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clNumberLabel.ImeMode")));
			this.m_clNumberLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clNumberLabel.Location")));
			this.m_clNumberLabel.Name = "m_clNumberLabel";
			this.m_clNumberLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clNumberLabel.RightToLeft")));
			this.m_clNumberLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clNumberLabel.Size")));
			this.m_clNumberLabel.TabIndex = ((int)(resources.GetObject("m_clNumberLabel.TabIndex")));
			this.m_clNumberLabel.Text = resources.GetString("m_clNumberLabel.Text");
			this.m_clNumberLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clNumberLabel.TextAlign")));
			this.m_clNumberLabel.Visible = ((bool)(resources.GetObject("m_clNumberLabel.Visible")));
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
			// m_clNumber
			// 
			this.m_clNumber.AccessibleDescription = resources.GetString("m_clNumber.AccessibleDescription");
			this.m_clNumber.AccessibleName = resources.GetString("m_clNumber.AccessibleName");
			this.m_clNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clNumber.Anchor")));
			this.m_clNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clNumber.Dock")));
			this.m_clNumber.Enabled = ((bool)(resources.GetObject("m_clNumber.Enabled")));
			this.m_clNumber.Font = ((System.Drawing.Font)(resources.GetObject("m_clNumber.Font")));
			this.m_clNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clNumber.ImeMode")));
			this.m_clNumber.Location = ((System.Drawing.Point)(resources.GetObject("m_clNumber.Location")));
			this.m_clNumber.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.m_clNumber.Name = "m_clNumber";
			this.m_clNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clNumber.RightToLeft")));
			this.m_clNumber.Size = ((System.Drawing.Size)(resources.GetObject("m_clNumber.Size")));
			this.m_clNumber.TabIndex = ((int)(resources.GetObject("m_clNumber.TabIndex")));
			this.m_clNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clNumber.TextAlign")));
			this.m_clNumber.ThousandsSeparator = ((bool)(resources.GetObject("m_clNumber.ThousandsSeparator")));
			this.m_clNumber.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_clNumber.UpDownAlign")));
			this.m_clNumber.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.m_clNumber.Visible = ((bool)(resources.GetObject("m_clNumber.Visible")));
			// 
			// m_clMaxCountLabel
			// 
			this.m_clMaxCountLabel.AccessibleDescription = resources.GetString("m_clMaxCountLabel.AccessibleDescription");
			this.m_clMaxCountLabel.AccessibleName = resources.GetString("m_clMaxCountLabel.AccessibleName");
			this.m_clMaxCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaxCountLabel.Anchor")));
			this.m_clMaxCountLabel.AutoSize = ((bool)(resources.GetObject("m_clMaxCountLabel.AutoSize")));
			this.m_clMaxCountLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaxCountLabel.Dock")));
			this.m_clMaxCountLabel.Enabled = ((bool)(resources.GetObject("m_clMaxCountLabel.Enabled")));
			this.m_clMaxCountLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaxCountLabel.Font")));
			this.m_clMaxCountLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clMaxCountLabel.Image")));
			this.m_clMaxCountLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxCountLabel.ImageAlign")));
			this.m_clMaxCountLabel.ImageIndex = ((int)(resources.GetObject("m_clMaxCountLabel.ImageIndex")));
			this.m_clMaxCountLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaxCountLabel.ImeMode")));
			this.m_clMaxCountLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaxCountLabel.Location")));
			this.m_clMaxCountLabel.Name = "m_clMaxCountLabel";
			this.m_clMaxCountLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaxCountLabel.RightToLeft")));
			this.m_clMaxCountLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaxCountLabel.Size")));
			this.m_clMaxCountLabel.TabIndex = ((int)(resources.GetObject("m_clMaxCountLabel.TabIndex")));
			this.m_clMaxCountLabel.Text = resources.GetString("m_clMaxCountLabel.Text");
			this.m_clMaxCountLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxCountLabel.TextAlign")));
			this.m_clMaxCountLabel.Visible = ((bool)(resources.GetObject("m_clMaxCountLabel.Visible")));
			// 
			// ElementNumberDialog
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
			this.ControlBox = false;
			this.Controls.Add(this.m_clMaxCountLabel);
			this.Controls.Add(this.m_clNumber);
			this.Controls.Add(this.m_clCancel);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clNumberLabel);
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
			this.Name = "ElementNumberDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.m_clNumber)).EndInit();
			this.ResumeLayout(false);

		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Selects all digits so that the first keystroke overwrites the default value.
			m_clNumber.Select(0, m_clNumber.Text.Length);
		}
		#endregion

		
		#region Private data
		private Label m_clNumberLabel;
		private Button m_clOK;
		private Button m_clCancel;
		private NumericUpDown m_clNumber;
		private Label m_clMaxCountLabel;

		private System.ComponentModel.Container components;
		#endregion
	}
}
