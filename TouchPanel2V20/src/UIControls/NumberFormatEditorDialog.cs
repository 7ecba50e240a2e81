/*
 * Edits a NumberFormat object passed in through the NumberFormat property, which must be set
 * before the form loads because OnLoad reads it. OnLoad copies the object's values into the
 * controls. After that, each control change calls RefreshPreview, which writes the controls back
 * into the same object and shows the test input formatted with the object's ToString result. Edits
 * therefore reach the object as the user makes them, and OK writes them once more.
 */
namespace Ixlavik.TouchPanel2V20.UIControls
{

	/// <summary>
	/// Allows the user to format a numeric value for output in a format string.
	/// </summary>
	public class NumberFormatEditorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_clCancel;
		private System.Windows.Forms.Button m_clOK;                       

		private System.ComponentModel.Container components = null;

		private Ixlavik.TouchPanel2V20.BusinessLogic.NumberFormat m_nf;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox m_clTestOutput;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox m_clTestInput;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.NumericUpDown m_clDecimalPlaces;
		private System.Windows.Forms.CheckBox m_clLeadingZeroes;
		private System.Windows.Forms.NumericUpDown m_clFieldWidth;
		private System.Windows.Forms.Label m_clFieldWidthLabel;

		/// <summary>
		/// True while OnLoad fills the controls, so ValueChanged events raised by that loading do
		/// not write half-loaded values back.
		/// </summary>
		private bool m_boInitializing;

		public NumberFormatEditorDialog() :
			base()
		{
			InitializeComponent();
			m_boInitializing = false;
		}
      
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NumberFormatEditorDialog));
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_clTestOutput = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_clTestInput = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_clDecimalPlaces = new System.Windows.Forms.NumericUpDown();
			this.m_clLeadingZeroes = new System.Windows.Forms.CheckBox();
			this.m_clFieldWidth = new System.Windows.Forms.NumericUpDown();
			this.m_clFieldWidthLabel = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_clDecimalPlaces)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_clFieldWidth)).BeginInit();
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
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
			this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.Add(this.m_clTestOutput);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.m_clTestInput);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
			this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
			this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
			this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
			this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
			this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
			this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = resources.GetString("groupBox1.Text");
			this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
			// 
			// m_clTestOutput
			// 
			this.m_clTestOutput.AccessibleDescription = resources.GetString("m_clTestOutput.AccessibleDescription");
			this.m_clTestOutput.AccessibleName = resources.GetString("m_clTestOutput.AccessibleName");
			this.m_clTestOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clTestOutput.Anchor")));
			this.m_clTestOutput.AutoSize = ((bool)(resources.GetObject("m_clTestOutput.AutoSize")));
			this.m_clTestOutput.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clTestOutput.BackgroundImage")));
			this.m_clTestOutput.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clTestOutput.Dock")));
			this.m_clTestOutput.Enabled = ((bool)(resources.GetObject("m_clTestOutput.Enabled")));
			this.m_clTestOutput.Font = ((System.Drawing.Font)(resources.GetObject("m_clTestOutput.Font")));
			this.m_clTestOutput.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clTestOutput.ImeMode")));
			this.m_clTestOutput.Location = ((System.Drawing.Point)(resources.GetObject("m_clTestOutput.Location")));
			this.m_clTestOutput.MaxLength = ((int)(resources.GetObject("m_clTestOutput.MaxLength")));
			this.m_clTestOutput.Multiline = ((bool)(resources.GetObject("m_clTestOutput.Multiline")));
			this.m_clTestOutput.Name = "m_clTestOutput";
			this.m_clTestOutput.PasswordChar = ((char)(resources.GetObject("m_clTestOutput.PasswordChar")));
			this.m_clTestOutput.ReadOnly = true;
			this.m_clTestOutput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clTestOutput.RightToLeft")));
			this.m_clTestOutput.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clTestOutput.ScrollBars")));
			this.m_clTestOutput.Size = ((System.Drawing.Size)(resources.GetObject("m_clTestOutput.Size")));
			this.m_clTestOutput.TabIndex = ((int)(resources.GetObject("m_clTestOutput.TabIndex")));
			this.m_clTestOutput.Text = resources.GetString("m_clTestOutput.Text");
			this.m_clTestOutput.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clTestOutput.TextAlign")));
			this.m_clTestOutput.Visible = ((bool)(resources.GetObject("m_clTestOutput.Visible")));
			this.m_clTestOutput.WordWrap = ((bool)(resources.GetObject("m_clTestOutput.WordWrap")));
			// 
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			this.label4.Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// m_clTestInput
			// 
			this.m_clTestInput.AccessibleDescription = resources.GetString("m_clTestInput.AccessibleDescription");
			this.m_clTestInput.AccessibleName = resources.GetString("m_clTestInput.AccessibleName");
			this.m_clTestInput.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clTestInput.Anchor")));
			this.m_clTestInput.AutoSize = ((bool)(resources.GetObject("m_clTestInput.AutoSize")));
			this.m_clTestInput.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clTestInput.BackgroundImage")));
			this.m_clTestInput.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clTestInput.Dock")));
			this.m_clTestInput.Enabled = ((bool)(resources.GetObject("m_clTestInput.Enabled")));
			this.m_clTestInput.Font = ((System.Drawing.Font)(resources.GetObject("m_clTestInput.Font")));
			this.m_clTestInput.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clTestInput.ImeMode")));
			this.m_clTestInput.Location = ((System.Drawing.Point)(resources.GetObject("m_clTestInput.Location")));
			this.m_clTestInput.MaxLength = ((int)(resources.GetObject("m_clTestInput.MaxLength")));
			this.m_clTestInput.Multiline = ((bool)(resources.GetObject("m_clTestInput.Multiline")));
			this.m_clTestInput.Name = "m_clTestInput";
			this.m_clTestInput.PasswordChar = ((char)(resources.GetObject("m_clTestInput.PasswordChar")));
			this.m_clTestInput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clTestInput.RightToLeft")));
			this.m_clTestInput.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_clTestInput.ScrollBars")));
			this.m_clTestInput.Size = ((System.Drawing.Size)(resources.GetObject("m_clTestInput.Size")));
			this.m_clTestInput.TabIndex = ((int)(resources.GetObject("m_clTestInput.TabIndex")));
			this.m_clTestInput.Text = resources.GetString("m_clTestInput.Text");
			this.m_clTestInput.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clTestInput.TextAlign")));
			this.m_clTestInput.Visible = ((bool)(resources.GetObject("m_clTestInput.Visible")));
			this.m_clTestInput.WordWrap = ((bool)(resources.GetObject("m_clTestInput.WordWrap")));
			this.m_clTestInput.TextChanged += new System.EventHandler(this.RefreshPreview);
			// 
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// m_clDecimalPlaces
			// 
			this.m_clDecimalPlaces.AccessibleDescription = resources.GetString("m_clDecimalPlaces.AccessibleDescription");
			this.m_clDecimalPlaces.AccessibleName = resources.GetString("m_clDecimalPlaces.AccessibleName");
			this.m_clDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clDecimalPlaces.Anchor")));
			this.m_clDecimalPlaces.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clDecimalPlaces.Dock")));
			this.m_clDecimalPlaces.Enabled = ((bool)(resources.GetObject("m_clDecimalPlaces.Enabled")));
			this.m_clDecimalPlaces.Font = ((System.Drawing.Font)(resources.GetObject("m_clDecimalPlaces.Font")));
			this.m_clDecimalPlaces.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clDecimalPlaces.ImeMode")));
			this.m_clDecimalPlaces.Location = ((System.Drawing.Point)(resources.GetObject("m_clDecimalPlaces.Location")));
			this.m_clDecimalPlaces.Maximum = new System.Decimal(new int[] {
																			  10,
																			  0,
																			  0,
																			  0});
			this.m_clDecimalPlaces.Name = "m_clDecimalPlaces";
			this.m_clDecimalPlaces.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clDecimalPlaces.RightToLeft")));
			this.m_clDecimalPlaces.Size = ((System.Drawing.Size)(resources.GetObject("m_clDecimalPlaces.Size")));
			this.m_clDecimalPlaces.TabIndex = ((int)(resources.GetObject("m_clDecimalPlaces.TabIndex")));
			this.m_clDecimalPlaces.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clDecimalPlaces.TextAlign")));
			this.m_clDecimalPlaces.ThousandsSeparator = ((bool)(resources.GetObject("m_clDecimalPlaces.ThousandsSeparator")));
			this.m_clDecimalPlaces.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_clDecimalPlaces.UpDownAlign")));
			this.m_clDecimalPlaces.Visible = ((bool)(resources.GetObject("m_clDecimalPlaces.Visible")));
			this.m_clDecimalPlaces.ValueChanged += new System.EventHandler(this.RefreshPreview);
			// 
			// m_clLeadingZeroes
			// 
			this.m_clLeadingZeroes.AccessibleDescription = resources.GetString("m_clLeadingZeroes.AccessibleDescription");
			this.m_clLeadingZeroes.AccessibleName = resources.GetString("m_clLeadingZeroes.AccessibleName");
			this.m_clLeadingZeroes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clLeadingZeroes.Anchor")));
			this.m_clLeadingZeroes.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clLeadingZeroes.Appearance")));
			this.m_clLeadingZeroes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clLeadingZeroes.BackgroundImage")));
			this.m_clLeadingZeroes.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLeadingZeroes.CheckAlign")));
			this.m_clLeadingZeroes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clLeadingZeroes.Dock")));
			this.m_clLeadingZeroes.Enabled = ((bool)(resources.GetObject("m_clLeadingZeroes.Enabled")));
			this.m_clLeadingZeroes.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clLeadingZeroes.FlatStyle")));
			this.m_clLeadingZeroes.Font = ((System.Drawing.Font)(resources.GetObject("m_clLeadingZeroes.Font")));
			this.m_clLeadingZeroes.Image = ((System.Drawing.Image)(resources.GetObject("m_clLeadingZeroes.Image")));
			this.m_clLeadingZeroes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLeadingZeroes.ImageAlign")));
			this.m_clLeadingZeroes.ImageIndex = ((int)(resources.GetObject("m_clLeadingZeroes.ImageIndex")));
			this.m_clLeadingZeroes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clLeadingZeroes.ImeMode")));
			this.m_clLeadingZeroes.Location = ((System.Drawing.Point)(resources.GetObject("m_clLeadingZeroes.Location")));
			this.m_clLeadingZeroes.Name = "m_clLeadingZeroes";
			this.m_clLeadingZeroes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clLeadingZeroes.RightToLeft")));
			this.m_clLeadingZeroes.Size = ((System.Drawing.Size)(resources.GetObject("m_clLeadingZeroes.Size")));
			this.m_clLeadingZeroes.TabIndex = ((int)(resources.GetObject("m_clLeadingZeroes.TabIndex")));
			this.m_clLeadingZeroes.Text = resources.GetString("m_clLeadingZeroes.Text");
			this.m_clLeadingZeroes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clLeadingZeroes.TextAlign")));
			this.m_clLeadingZeroes.Visible = ((bool)(resources.GetObject("m_clLeadingZeroes.Visible")));
			this.m_clLeadingZeroes.Click += new System.EventHandler(this.RefreshPreview);
			this.m_clLeadingZeroes.CheckStateChanged += new System.EventHandler(this.LeadingZeroesChanged);
			// 
			// m_clFieldWidth
			// 
			this.m_clFieldWidth.AccessibleDescription = resources.GetString("m_clFieldWidth.AccessibleDescription");
			this.m_clFieldWidth.AccessibleName = resources.GetString("m_clFieldWidth.AccessibleName");
			this.m_clFieldWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clFieldWidth.Anchor")));
			this.m_clFieldWidth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clFieldWidth.Dock")));
			this.m_clFieldWidth.Enabled = ((bool)(resources.GetObject("m_clFieldWidth.Enabled")));
			this.m_clFieldWidth.Font = ((System.Drawing.Font)(resources.GetObject("m_clFieldWidth.Font")));
			this.m_clFieldWidth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clFieldWidth.ImeMode")));
			this.m_clFieldWidth.Location = ((System.Drawing.Point)(resources.GetObject("m_clFieldWidth.Location")));
			this.m_clFieldWidth.Maximum = new System.Decimal(new int[] {
																		   11,
																		   0,
																		   0,
																		   0});
			this.m_clFieldWidth.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.m_clFieldWidth.Name = "m_clFieldWidth";
			this.m_clFieldWidth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clFieldWidth.RightToLeft")));
			this.m_clFieldWidth.Size = ((System.Drawing.Size)(resources.GetObject("m_clFieldWidth.Size")));
			this.m_clFieldWidth.TabIndex = ((int)(resources.GetObject("m_clFieldWidth.TabIndex")));
			this.m_clFieldWidth.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clFieldWidth.TextAlign")));
			this.m_clFieldWidth.ThousandsSeparator = ((bool)(resources.GetObject("m_clFieldWidth.ThousandsSeparator")));
			this.m_clFieldWidth.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_clFieldWidth.UpDownAlign")));
			this.m_clFieldWidth.Value = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			this.m_clFieldWidth.Visible = ((bool)(resources.GetObject("m_clFieldWidth.Visible")));
			this.m_clFieldWidth.ValueChanged += new System.EventHandler(this.RefreshPreview);
			// 
			// m_clFieldWidthLabel
			// 
			this.m_clFieldWidthLabel.AccessibleDescription = resources.GetString("m_clFieldWidthLabel.AccessibleDescription");
			this.m_clFieldWidthLabel.AccessibleName = resources.GetString("m_clFieldWidthLabel.AccessibleName");
			this.m_clFieldWidthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clFieldWidthLabel.Anchor")));
			this.m_clFieldWidthLabel.AutoSize = ((bool)(resources.GetObject("m_clFieldWidthLabel.AutoSize")));
			this.m_clFieldWidthLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clFieldWidthLabel.Dock")));
			this.m_clFieldWidthLabel.Enabled = ((bool)(resources.GetObject("m_clFieldWidthLabel.Enabled")));
			this.m_clFieldWidthLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clFieldWidthLabel.Font")));
			this.m_clFieldWidthLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clFieldWidthLabel.Image")));
			this.m_clFieldWidthLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFieldWidthLabel.ImageAlign")));
			this.m_clFieldWidthLabel.ImageIndex = ((int)(resources.GetObject("m_clFieldWidthLabel.ImageIndex")));
			this.m_clFieldWidthLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clFieldWidthLabel.ImeMode")));
			this.m_clFieldWidthLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clFieldWidthLabel.Location")));
			this.m_clFieldWidthLabel.Name = "m_clFieldWidthLabel";
			this.m_clFieldWidthLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clFieldWidthLabel.RightToLeft")));
			this.m_clFieldWidthLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clFieldWidthLabel.Size")));
			this.m_clFieldWidthLabel.TabIndex = ((int)(resources.GetObject("m_clFieldWidthLabel.TabIndex")));
			this.m_clFieldWidthLabel.Text = resources.GetString("m_clFieldWidthLabel.Text");
			this.m_clFieldWidthLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFieldWidthLabel.TextAlign")));
			this.m_clFieldWidthLabel.Visible = ((bool)(resources.GetObject("m_clFieldWidthLabel.Visible")));
			// 
			// NumberFormatEditorDialog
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
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_clDecimalPlaces);
			this.Controls.Add(this.m_clLeadingZeroes);
			this.Controls.Add(this.m_clFieldWidth);
			this.Controls.Add(this.m_clFieldWidthLabel);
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
			this.Name = "NumberFormatEditorDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OnLoad);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_clDecimalPlaces)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_clFieldWidth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public Ixlavik.TouchPanel2V20.BusinessLogic.NumberFormat NumberFormat
		{
			get { return m_nf; }
			set { m_nf = value; }
		}

		private void UpdateNumberFormat()
		{
			if(!m_boInitializing)
			{
				// The casts fit in a byte because the spinners bound field width to 1–11 and
				// decimal places to 0 and up to 10.
				m_nf.FieldWidth = (byte) m_clFieldWidth.Value;
				m_nf.ViewLeadingZeros = m_clLeadingZeroes.CheckState == System.Windows.Forms.CheckState.Checked;
				m_nf.DecimalPlaces = (byte) m_clDecimalPlaces.Value;
			}
		}

		private void RefreshPreview(object sender, System.EventArgs e)
		{
			RefreshPreview();
		}

		private void LeadingZeroesChanged(object sender, System.EventArgs e)
		{
			// The field width controls are shown only when leading zeros are checked.
			m_clFieldWidthLabel.Visible = m_clLeadingZeroes.CheckState == System.Windows.Forms.CheckState.Checked;
			m_clFieldWidth.Visible = m_clLeadingZeroes.CheckState == System.Windows.Forms.CheckState.Checked;
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			m_boInitializing = true;
			// A stored FieldWidth outside 1–11 makes this Value assignment throw.
			m_clFieldWidth.Value = NumberFormat.FieldWidth;
			m_clLeadingZeroes.CheckState = NumberFormat.ViewLeadingZeros == true ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;

			// If leading zeros is not checked, then hide the field width controls
			if(!NumberFormat.ViewLeadingZeros)
			{
				m_clFieldWidthLabel.Visible = false;
				m_clFieldWidth.Visible = false;
			}

			m_clDecimalPlaces.Value = NumberFormat.DecimalPlaces;
			m_clTestOutput.Text = "";
			// 12.5 is written with the current culture, so double.Parse reads it back.
			m_clTestInput.Text = (12.5).ToString();
			RefreshPreview();
			m_boInitializing = false;
		}

		private void OnOK(object sender, System.EventArgs e)
		{
			UpdateNumberFormat();
		}

		private void RefreshPreview()
		{
			string strOutput = "";
			// Any parse or format failure, such as empty input, leaves the preview blank.
			try
			{
				UpdateNumberFormat();
				double dblIn = double.Parse(m_clTestInput.Text);
				string strFormat = NumberFormat.ToString();
				strOutput = dblIn.ToString(strFormat);
			}
			catch(System.Exception)
			{
				// Nothing
			}
			m_clTestOutput.Text = strOutput;
		}

	}
}
