/*
 * A fixed-size dialog takes its layout, text and images from the form's resources in
 * InitializeComponent. On load, it replaces the version box's text with the executing assembly's
 * version. Its link labels open their text through the shell. One button is both accept and cancel
 * button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Runtime;

namespace Ixlavik.TouchPanel2V20.MainUI {
	/// <summary>
	/// Summary description for AboutBox.
	/// </summary>
	public class AboutBoxBriritor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Because this is both AcceptButton and CancelButton, Enter and Escape each close the
		/// dialog with DialogResult.Cancel.
		/// </summary>
		private System.Windows.Forms.Button m_clOKButton;
		private System.Windows.Forms.Label m_clVersionLabel;
		private System.Windows.Forms.TextBox m_clVersionBox;
		private System.Windows.Forms.LinkLabel m_clWebLink;
		private System.Windows.Forms.LinkLabel m_clMailLink;
		private System.Windows.Forms.PictureBox m_clLogo;
		private System.Windows.Forms.TextBox m_clCompany;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.LinkLabel m_clMailLink2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AboutBoxBriritor() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new ResourceManager(typeof(AboutBoxBriritor));
			this.m_clOKButton = new System.Windows.Forms.Button();
			this.m_clVersionLabel = new System.Windows.Forms.Label();
			this.m_clLogo = new System.Windows.Forms.PictureBox();
			this.m_clCompany = new System.Windows.Forms.TextBox();
			this.m_clWebLink = new System.Windows.Forms.LinkLabel();
			this.m_clMailLink = new System.Windows.Forms.LinkLabel();
			this.m_clVersionBox = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.m_clMailLink2 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// m_clOKButton
			// 
			this.m_clOKButton.AccessibleDescription = ((string)(resources.GetObject("m_clOKButton.AccessibleDescription")));
			this.m_clOKButton.AccessibleName = ((string)(resources.GetObject("m_clOKButton.AccessibleName")));
			this.m_clOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clOKButton.Anchor")));
			this.m_clOKButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clOKButton.BackgroundImage")));
			this.m_clOKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_clOKButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clOKButton.Dock")));
			this.m_clOKButton.Enabled = ((bool)(resources.GetObject("m_clOKButton.Enabled")));
			this.m_clOKButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clOKButton.FlatStyle")));
			this.m_clOKButton.Font = ((System.Drawing.Font)(resources.GetObject("m_clOKButton.Font")));
			this.m_clOKButton.Image = ((System.Drawing.Image)(resources.GetObject("m_clOKButton.Image")));
			this.m_clOKButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOKButton.ImageAlign")));
			this.m_clOKButton.ImageIndex = ((int)(resources.GetObject("m_clOKButton.ImageIndex")));
			this.m_clOKButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clOKButton.ImeMode")));
			this.m_clOKButton.Location = ((System.Drawing.Point)(resources.GetObject("m_clOKButton.Location")));
			this.m_clOKButton.Name = "m_clOKButton";
			this.m_clOKButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clOKButton.RightToLeft")));
			this.m_clOKButton.Size = ((System.Drawing.Size)(resources.GetObject("m_clOKButton.Size")));
			this.m_clOKButton.TabIndex = ((int)(resources.GetObject("m_clOKButton.TabIndex")));
			this.m_clOKButton.Text = resources.GetString("m_clOKButton.Text");
			this.m_clOKButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOKButton.TextAlign")));
			this.m_clOKButton.Visible = ((bool)(resources.GetObject("m_clOKButton.Visible")));
			// 
			// m_clVersionLabel
			// 
			this.m_clVersionLabel.AccessibleDescription = ((string)(resources.GetObject("m_clVersionLabel.AccessibleDescription")));
			this.m_clVersionLabel.AccessibleName = ((string)(resources.GetObject("m_clVersionLabel.AccessibleName")));
			this.m_clVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clVersionLabel.Anchor")));
			this.m_clVersionLabel.AutoSize = ((bool)(resources.GetObject("m_clVersionLabel.AutoSize")));
			this.m_clVersionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clVersionLabel.Dock")));
			this.m_clVersionLabel.Enabled = ((bool)(resources.GetObject("m_clVersionLabel.Enabled")));
			this.m_clVersionLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clVersionLabel.Font")));
			this.m_clVersionLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clVersionLabel.Image")));
			this.m_clVersionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clVersionLabel.ImageAlign")));
			this.m_clVersionLabel.ImageIndex = ((int)(resources.GetObject("m_clVersionLabel.ImageIndex")));
			this.m_clVersionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clVersionLabel.ImeMode")));
			this.m_clVersionLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clVersionLabel.Location")));
			this.m_clVersionLabel.Name = "m_clVersionLabel";
			this.m_clVersionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clVersionLabel.RightToLeft")));
			this.m_clVersionLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clVersionLabel.Size")));
			this.m_clVersionLabel.TabIndex = ((int)(resources.GetObject("m_clVersionLabel.TabIndex")));
			this.m_clVersionLabel.Text = resources.GetString("m_clVersionLabel.Text");
			this.m_clVersionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clVersionLabel.TextAlign")));
			this.m_clVersionLabel.Visible = ((bool)(resources.GetObject("m_clVersionLabel.Visible")));
			// 
			// m_clLogo
			// 
			this.m_clLogo.AccessibleDescription = resources.GetString("m_clLogo.AccessibleDescription");
			this.m_clLogo.AccessibleName = resources.GetString("m_clLogo.AccessibleName");
			this.m_clLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLogo.Anchor")));
			this.m_clLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clLogo.BackgroundImage")));
			this.m_clLogo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLogo.Dock")));
			this.m_clLogo.Enabled = ((bool)(resources.GetObject("m_clLogo.Enabled")));
			this.m_clLogo.Font = ((System.Drawing.Font)(resources.GetObject("m_clLogo.Font")));
			this.m_clLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_clLogo.Image")));
			this.m_clLogo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLogo.ImeMode")));
			this.m_clLogo.Location = ((System.Drawing.Point)(resources.GetObject("m_clLogo.Location")));
			this.m_clLogo.Name = "m_clLogo";
			this.m_clLogo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLogo.RightToLeft")));
			this.m_clLogo.Size = ((System.Drawing.Size)(resources.GetObject("m_clLogo.Size")));
			this.m_clLogo.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_clLogo.SizeMode")));
			this.m_clLogo.TabIndex = ((int)(resources.GetObject("m_clLogo.TabIndex")));
			this.m_clLogo.TabStop = false;
			this.m_clLogo.Text = resources.GetString("m_clLogo.Text");
			this.m_clLogo.Visible = ((bool)(resources.GetObject("m_clLogo.Visible")));
			// 
			// m_clCompany
			// 
			this.m_clCompany.AccessibleDescription = ((string)(resources.GetObject("m_clCompany.AccessibleDescription")));
			this.m_clCompany.AccessibleName = ((string)(resources.GetObject("m_clCompany.AccessibleName")));
			this.m_clCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCompany.Anchor")));
			this.m_clCompany.AutoSize = ((bool)(resources.GetObject("m_clCompany.AutoSize")));
			this.m_clCompany.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clCompany.BackgroundImage")));
			this.m_clCompany.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_clCompany.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCompany.Dock")));
			this.m_clCompany.Enabled = ((bool)(resources.GetObject("m_clCompany.Enabled")));
			this.m_clCompany.Font = ((System.Drawing.Font)(resources.GetObject("m_clCompany.Font")));
			this.m_clCompany.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCompany.ImeMode")));
			this.m_clCompany.Location = ((System.Drawing.Point)(resources.GetObject("m_clCompany.Location")));
			this.m_clCompany.MaxLength = ((int)(resources.GetObject("m_clCompany.MaxLength")));
			this.m_clCompany.Multiline = ((bool)(resources.GetObject("m_clCompany.Multiline")));
			this.m_clCompany.Name = "m_clCompany";
			this.m_clCompany.PasswordChar = ((char)(resources.GetObject("m_clCompany.PasswordChar")));
			this.m_clCompany.ReadOnly = true;
			this.m_clCompany.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCompany.RightToLeft")));
			this.m_clCompany.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clCompany.ScrollBars")));
			this.m_clCompany.Size = ((System.Drawing.Size)(resources.GetObject("m_clCompany.Size")));
			this.m_clCompany.TabIndex = ((int)(resources.GetObject("m_clCompany.TabIndex")));
			this.m_clCompany.Text = resources.GetString("m_clCompany.Text");
			this.m_clCompany.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clCompany.TextAlign")));
			this.m_clCompany.Visible = ((bool)(resources.GetObject("m_clCompany.Visible")));
			this.m_clCompany.WordWrap = ((bool)(resources.GetObject("m_clCompany.WordWrap")));
			// 
			// m_clWebLink
			// 
			this.m_clWebLink.AccessibleDescription = ((string)(resources.GetObject("m_clWebLink.AccessibleDescription")));
			this.m_clWebLink.AccessibleName = ((string)(resources.GetObject("m_clWebLink.AccessibleName")));
			this.m_clWebLink.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWebLink.Anchor")));
			this.m_clWebLink.AutoSize = ((bool)(resources.GetObject("m_clWebLink.AutoSize")));
			this.m_clWebLink.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWebLink.Dock")));
			this.m_clWebLink.Enabled = ((bool)(resources.GetObject("m_clWebLink.Enabled")));
			this.m_clWebLink.Font = ((System.Drawing.Font)(resources.GetObject("m_clWebLink.Font")));
			this.m_clWebLink.Image = ((System.Drawing.Image)(resources.GetObject("m_clWebLink.Image")));
			this.m_clWebLink.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWebLink.ImageAlign")));
			this.m_clWebLink.ImageIndex = ((int)(resources.GetObject("m_clWebLink.ImageIndex")));
			this.m_clWebLink.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWebLink.ImeMode")));
			this.m_clWebLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("m_clWebLink.LinkArea")));
			this.m_clWebLink.Location = ((System.Drawing.Point)(resources.GetObject("m_clWebLink.Location")));
			this.m_clWebLink.Name = "m_clWebLink";
			this.m_clWebLink.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clWebLink.RightToLeft")));
			this.m_clWebLink.Size = ((System.Drawing.Size)(resources.GetObject("m_clWebLink.Size")));
			this.m_clWebLink.TabIndex = ((int)(resources.GetObject("m_clWebLink.TabIndex")));
			this.m_clWebLink.TabStop = true;
			this.m_clWebLink.Text = resources.GetString("m_clWebLink.Text");
			this.m_clWebLink.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWebLink.TextAlign")));
			this.m_clWebLink.Visible = ((bool)(resources.GetObject("m_clWebLink.Visible")));
			this.m_clWebLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ClickedWebLink);
			// 
			// m_clMailLink
			// 
			this.m_clMailLink.AccessibleDescription = ((string)(resources.GetObject("m_clMailLink.AccessibleDescription")));
			this.m_clMailLink.AccessibleName = ((string)(resources.GetObject("m_clMailLink.AccessibleName")));
			this.m_clMailLink.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMailLink.Anchor")));
			this.m_clMailLink.AutoSize = ((bool)(resources.GetObject("m_clMailLink.AutoSize")));
			this.m_clMailLink.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMailLink.Dock")));
			this.m_clMailLink.Enabled = ((bool)(resources.GetObject("m_clMailLink.Enabled")));
			this.m_clMailLink.Font = ((System.Drawing.Font)(resources.GetObject("m_clMailLink.Font")));
			this.m_clMailLink.Image = ((System.Drawing.Image)(resources.GetObject("m_clMailLink.Image")));
			this.m_clMailLink.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMailLink.ImageAlign")));
			this.m_clMailLink.ImageIndex = ((int)(resources.GetObject("m_clMailLink.ImageIndex")));
			this.m_clMailLink.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMailLink.ImeMode")));
			this.m_clMailLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("m_clMailLink.LinkArea")));
			this.m_clMailLink.Location = ((System.Drawing.Point)(resources.GetObject("m_clMailLink.Location")));
			this.m_clMailLink.Name = "m_clMailLink";
			this.m_clMailLink.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMailLink.RightToLeft")));
			this.m_clMailLink.Size = ((System.Drawing.Size)(resources.GetObject("m_clMailLink.Size")));
			this.m_clMailLink.TabIndex = ((int)(resources.GetObject("m_clMailLink.TabIndex")));
			this.m_clMailLink.TabStop = true;
			this.m_clMailLink.Text = resources.GetString("m_clMailLink.Text");
			this.m_clMailLink.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMailLink.TextAlign")));
			this.m_clMailLink.Visible = ((bool)(resources.GetObject("m_clMailLink.Visible")));
			this.m_clMailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ClickedMailLink);
			// 
			// m_clVersionBox
			// 
			this.m_clVersionBox.AccessibleDescription = ((string)(resources.GetObject("m_clVersionBox.AccessibleDescription")));
			this.m_clVersionBox.AccessibleName = ((string)(resources.GetObject("m_clVersionBox.AccessibleName")));
			this.m_clVersionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clVersionBox.Anchor")));
			this.m_clVersionBox.AutoSize = ((bool)(resources.GetObject("m_clVersionBox.AutoSize")));
			this.m_clVersionBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clVersionBox.BackgroundImage")));
			this.m_clVersionBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_clVersionBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clVersionBox.Dock")));
			this.m_clVersionBox.Enabled = ((bool)(resources.GetObject("m_clVersionBox.Enabled")));
			this.m_clVersionBox.Font = ((System.Drawing.Font)(resources.GetObject("m_clVersionBox.Font")));
			this.m_clVersionBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clVersionBox.ImeMode")));
			this.m_clVersionBox.Location = ((System.Drawing.Point)(resources.GetObject("m_clVersionBox.Location")));
			this.m_clVersionBox.MaxLength = ((int)(resources.GetObject("m_clVersionBox.MaxLength")));
			this.m_clVersionBox.Multiline = ((bool)(resources.GetObject("m_clVersionBox.Multiline")));
			this.m_clVersionBox.Name = "m_clVersionBox";
			this.m_clVersionBox.PasswordChar = ((char)(resources.GetObject("m_clVersionBox.PasswordChar")));
			this.m_clVersionBox.ReadOnly = true;
			this.m_clVersionBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clVersionBox.RightToLeft")));
			this.m_clVersionBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clVersionBox.ScrollBars")));
			this.m_clVersionBox.Size = ((System.Drawing.Size)(resources.GetObject("m_clVersionBox.Size")));
			this.m_clVersionBox.TabIndex = ((int)(resources.GetObject("m_clVersionBox.TabIndex")));
			this.m_clVersionBox.Text = resources.GetString("m_clVersionBox.Text");
			this.m_clVersionBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clVersionBox.TextAlign")));
			this.m_clVersionBox.Visible = ((bool)(resources.GetObject("m_clVersionBox.Visible")));
			this.m_clVersionBox.WordWrap = ((bool)(resources.GetObject("m_clVersionBox.WordWrap")));
			// 
			// textBox1
			// 
			this.textBox1.AccessibleDescription = ((string)(resources.GetObject("textBox1.AccessibleDescription")));
			this.textBox1.AccessibleName = ((string)(resources.GetObject("textBox1.AccessibleName")));
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox1.Anchor")));
			this.textBox1.AutoSize = ((bool)(resources.GetObject("textBox1.AutoSize")));
			this.textBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox1.BackgroundImage")));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox1.Dock")));
			this.textBox1.Enabled = ((bool)(resources.GetObject("textBox1.Enabled")));
			this.textBox1.Font = ((System.Drawing.Font)(resources.GetObject("textBox1.Font")));
			this.textBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox1.ImeMode")));
			this.textBox1.Location = ((System.Drawing.Point)(resources.GetObject("textBox1.Location")));
			this.textBox1.MaxLength = ((int)(resources.GetObject("textBox1.MaxLength")));
			this.textBox1.Multiline = ((bool)(resources.GetObject("textBox1.Multiline")));
			this.textBox1.Name = "textBox1";
			this.textBox1.PasswordChar = ((char)(resources.GetObject("textBox1.PasswordChar")));
			this.textBox1.ReadOnly = true;
			this.textBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox1.RightToLeft")));
			this.textBox1.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox1.ScrollBars")));
			this.textBox1.Size = ((System.Drawing.Size)(resources.GetObject("textBox1.Size")));
			this.textBox1.TabIndex = ((int)(resources.GetObject("textBox1.TabIndex")));
			this.textBox1.Text = resources.GetString("textBox1.Text");
			this.textBox1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox1.TextAlign")));
			this.textBox1.Visible = ((bool)(resources.GetObject("textBox1.Visible")));
			this.textBox1.WordWrap = ((bool)(resources.GetObject("textBox1.WordWrap")));
			// 
			// m_clMailLink2
			// 
			this.m_clMailLink2.AccessibleDescription = ((string)(resources.GetObject("m_clMailLink2.AccessibleDescription")));
			this.m_clMailLink2.AccessibleName = ((string)(resources.GetObject("m_clMailLink2.AccessibleName")));
			this.m_clMailLink2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMailLink2.Anchor")));
			this.m_clMailLink2.AutoSize = ((bool)(resources.GetObject("m_clMailLink2.AutoSize")));
			this.m_clMailLink2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMailLink2.Dock")));
			this.m_clMailLink2.Enabled = ((bool)(resources.GetObject("m_clMailLink2.Enabled")));
			this.m_clMailLink2.Font = ((System.Drawing.Font)(resources.GetObject("m_clMailLink2.Font")));
			this.m_clMailLink2.Image = ((System.Drawing.Image)(resources.GetObject("m_clMailLink2.Image")));
			this.m_clMailLink2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMailLink2.ImageAlign")));
			this.m_clMailLink2.ImageIndex = ((int)(resources.GetObject("m_clMailLink2.ImageIndex")));
			this.m_clMailLink2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMailLink2.ImeMode")));
			this.m_clMailLink2.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("m_clMailLink2.LinkArea")));
			this.m_clMailLink2.Location = ((System.Drawing.Point)(resources.GetObject("m_clMailLink2.Location")));
			this.m_clMailLink2.Name = "m_clMailLink2";
			this.m_clMailLink2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMailLink2.RightToLeft")));
			this.m_clMailLink2.Size = ((System.Drawing.Size)(resources.GetObject("m_clMailLink2.Size")));
			this.m_clMailLink2.TabIndex = ((int)(resources.GetObject("m_clMailLink2.TabIndex")));
			this.m_clMailLink2.TabStop = true;
			this.m_clMailLink2.Text = resources.GetString("m_clMailLink2.Text");
			this.m_clMailLink2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMailLink2.TextAlign")));
			this.m_clMailLink2.Visible = ((bool)(resources.GetObject("m_clMailLink2.Visible")));
			this.m_clMailLink2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ClickedMailLink);
			// 
			// AboutBoxBriritor
			// 
			this.AcceptButton = this.m_clOKButton;
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_clOKButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_clVersionBox);
			this.Controls.Add(this.m_clCompany);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.m_clMailLink);
			this.Controls.Add(this.m_clWebLink);
			this.Controls.Add(this.m_clLogo);
			this.Controls.Add(this.m_clVersionLabel);
			this.Controls.Add(this.m_clOKButton);
			this.Controls.Add(this.m_clMailLink2);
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
			this.Name = "AboutBoxBriritor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}
		#endregion

		private void OnLoad(object sender, EventArgs e) {
			Assembly clAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			Version  clVersion = clAssembly.GetName().Version;
			m_clVersionBox.Text = clVersion.ToString();
		}

		private void ClickedWebLink(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// Disposing the Process object releases only its handle; the opened program keeps
			// running.
			using (Process process = new Process()) {
				// The label's whole Text is used, not just its LinkArea.
				process.StartInfo.FileName = m_clWebLink.Text;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.RedirectStandardOutput = false;
				process.Start();
			}
		}

		private void ClickedMailLink(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			using (Process process = new Process()) {
				// m_clMailLink and m_clMailLink2 share this handler; the sender is whichever label
				// was clicked, and the "mailto:" prefix lets the shell open the default mail
				// client.
				process.StartInfo.FileName = "mailto:" + ((LinkLabel)sender).Text;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.RedirectStandardOutput = false;
				process.Start();
			}
		}
	}
}
