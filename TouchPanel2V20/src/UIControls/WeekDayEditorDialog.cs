/*
 * A modal dialog that edits a WeekDay value with seven day checkboxes and a combo box of five
 * presets. The caller assigns WeekDay before showing the dialog, and OnLoad copies that value into
 * the controls. Each checkbox click or preset choice first changes the held value, then calls
 * UpdateControls to redraw all checkboxes and pick the matching preset. A shared suppress flag
 * stops those programmatic control changes from re-entering the handlers. OK copies the checkbox
 * states into the held value, which the caller can then read from WeekDay.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls {
  public class WeekDayEditorDialog : System.Windows.Forms.Form {
    private System.Windows.Forms.Button m_clCancel;
    private System.Windows.Forms.Button m_clOK;
    private System.Windows.Forms.ComboBox m_clPredefined;
    private System.Windows.Forms.CheckBox m_clMonday;
    private System.Windows.Forms.CheckBox m_clTuesday;
    private System.Windows.Forms.CheckBox m_clWednesday;
    private System.Windows.Forms.CheckBox m_clThursday;
    private System.Windows.Forms.CheckBox m_clFriday;
    private System.Windows.Forms.CheckBox m_clSaturday;
    private System.Windows.Forms.CheckBox m_clSunday;
    /// <summary>
    /// True only while UpdateControls is writing to the controls. Every handler returns early while
    /// it is set, so setting Checked or SelectedIndex from code neither toggles the value again nor
    /// loops.
    /// </summary>
    private bool m_boSuppressUpdate = false;
    private System.ComponentModel.Container components = null;

    public WeekDayEditorDialog() {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WeekDayEditorDialog));
      this.m_clCancel = new System.Windows.Forms.Button();
      this.m_clOK = new System.Windows.Forms.Button();
      this.m_clPredefined = new System.Windows.Forms.ComboBox();
      this.m_clMonday = new System.Windows.Forms.CheckBox();
      this.m_clTuesday = new System.Windows.Forms.CheckBox();
      this.m_clWednesday = new System.Windows.Forms.CheckBox();
      this.m_clThursday = new System.Windows.Forms.CheckBox();
      this.m_clFriday = new System.Windows.Forms.CheckBox();
      this.m_clSaturday = new System.Windows.Forms.CheckBox();
      this.m_clSunday = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();

      m_clCancel.AccessibleDescription = ((string)(resources.GetObject("m_clCancel.AccessibleDescription")));
      m_clCancel.AccessibleName = ((string)(resources.GetObject("m_clCancel.AccessibleName")));
      m_clCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      m_clCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCancel.Anchor")));
      m_clCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clCancel.BackgroundImage")));
      m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      m_clCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCancel.Dock")));
      m_clCancel.Enabled = ((bool)(resources.GetObject("m_clCancel.Enabled")));
      m_clCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clCancel.FlatStyle")));
      m_clCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_clCancel.Font")));
      m_clCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_clCancel.Image")));
      m_clCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.ImageAlign")));
      m_clCancel.ImageIndex = ((int)(resources.GetObject("m_clCancel.ImageIndex")));
      m_clCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCancel.ImeMode")));
      m_clCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_clCancel.Location")));
      m_clCancel.Name = "m_clCancel";
      m_clCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCancel.RightToLeft")));
      m_clCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_clCancel.Size")));
      m_clCancel.TabIndex = ((int)(resources.GetObject("m_clCancel.TabIndex")));
      m_clCancel.Text = resources.GetString("m_clCancel.Text");
      m_clCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.TextAlign")));
      m_clCancel.Visible = ((bool)(resources.GetObject("m_clCancel.Visible")));
      m_clOK.AccessibleDescription = ((string)(resources.GetObject("m_clOK.AccessibleDescription")));
      m_clOK.AccessibleName = ((string)(resources.GetObject("m_clOK.AccessibleName")));
      m_clOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clOK.Anchor")));
      m_clOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clOK.BackgroundImage")));
      m_clOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      m_clOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clOK.Dock")));
      m_clOK.Enabled = ((bool)(resources.GetObject("m_clOK.Enabled")));
      m_clOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clOK.FlatStyle")));
      m_clOK.Font = ((System.Drawing.Font)(resources.GetObject("m_clOK.Font")));
      m_clOK.Image = ((System.Drawing.Image)(resources.GetObject("m_clOK.Image")));
      m_clOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.ImageAlign")));
      m_clOK.ImageIndex = ((int)(resources.GetObject("m_clOK.ImageIndex")));
      m_clOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clOK.ImeMode")));
      m_clOK.Location = ((System.Drawing.Point)(resources.GetObject("m_clOK.Location")));
      m_clOK.Name = "m_clOK";
      m_clOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clOK.RightToLeft")));
      m_clOK.Size = ((System.Drawing.Size)(resources.GetObject("m_clOK.Size")));
      m_clOK.TabIndex = ((int)(resources.GetObject("m_clOK.TabIndex")));
      m_clOK.Text = resources.GetString("m_clOK.Text");
      m_clOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.TextAlign")));
      m_clOK.Visible = ((bool)(resources.GetObject("m_clOK.Visible")));
      m_clOK.Click += new System.EventHandler(this.OnOK);
      m_clPredefined.AccessibleDescription = ((string)(resources.GetObject("m_clPredefined.AccessibleDescription")));
      m_clPredefined.AccessibleName = ((string)(resources.GetObject("m_clPredefined.AccessibleName")));
      m_clPredefined.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clPredefined.Anchor")));
      m_clPredefined.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clPredefined.BackgroundImage")));
      m_clPredefined.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clPredefined.Dock")));
      m_clPredefined.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      m_clPredefined.Enabled = ((bool)(resources.GetObject("m_clPredefined.Enabled")));
      m_clPredefined.Font = ((System.Drawing.Font)(resources.GetObject("m_clPredefined.Font")));
      m_clPredefined.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clPredefined.ImeMode")));
      m_clPredefined.IntegralHeight = ((bool)(resources.GetObject("m_clPredefined.IntegralHeight")));
      m_clPredefined.ItemHeight = ((int)(resources.GetObject("m_clPredefined.ItemHeight")));
      m_clPredefined.Items.AddRange(new object[] {
                                                   resources.GetString("m_clPredefined.Items"),
                                                   resources.GetString("m_clPredefined.Items1"),
                                                   resources.GetString("m_clPredefined.Items2"),
                                                   resources.GetString("m_clPredefined.Items3"),
                                                   resources.GetString("m_clPredefined.Items4")});
      m_clPredefined.Location = ((System.Drawing.Point)(resources.GetObject("m_clPredefined.Location")));
      m_clPredefined.MaxDropDownItems = ((int)(resources.GetObject("m_clPredefined.MaxDropDownItems")));
      m_clPredefined.MaxLength = ((int)(resources.GetObject("m_clPredefined.MaxLength")));
      m_clPredefined.Name = "m_clPredefined";
      m_clPredefined.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clPredefined.RightToLeft")));
      m_clPredefined.Size = ((System.Drawing.Size)(resources.GetObject("m_clPredefined.Size")));
      m_clPredefined.TabIndex = ((int)(resources.GetObject("m_clPredefined.TabIndex")));
      m_clPredefined.Text = resources.GetString("m_clPredefined.Text");
      m_clPredefined.Visible = ((bool)(resources.GetObject("m_clPredefined.Visible")));
      m_clPredefined.SelectedIndexChanged += new System.EventHandler(this.OnPredefinedIndexChanged);
      m_clMonday.AccessibleDescription = ((string)(resources.GetObject("m_clMonday.AccessibleDescription")));
      m_clMonday.AccessibleName = ((string)(resources.GetObject("m_clMonday.AccessibleName")));
      m_clMonday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMonday.Anchor")));
      m_clMonday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clMonday.Appearance")));
      m_clMonday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clMonday.BackgroundImage")));
      m_clMonday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMonday.CheckAlign")));
      m_clMonday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMonday.Dock")));
      m_clMonday.Enabled = ((bool)(resources.GetObject("m_clMonday.Enabled")));
      m_clMonday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clMonday.FlatStyle")));
      m_clMonday.Font = ((System.Drawing.Font)(resources.GetObject("m_clMonday.Font")));
      m_clMonday.Image = ((System.Drawing.Image)(resources.GetObject("m_clMonday.Image")));
      m_clMonday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMonday.ImageAlign")));
      m_clMonday.ImageIndex = ((int)(resources.GetObject("m_clMonday.ImageIndex")));
      m_clMonday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMonday.ImeMode")));
      m_clMonday.Location = ((System.Drawing.Point)(resources.GetObject("m_clMonday.Location")));
      m_clMonday.Name = "m_clMonday";
      m_clMonday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMonday.RightToLeft")));
      m_clMonday.Size = ((System.Drawing.Size)(resources.GetObject("m_clMonday.Size")));
      m_clMonday.TabIndex = ((int)(resources.GetObject("m_clMonday.TabIndex")));
      m_clMonday.Text = resources.GetString("m_clMonday.Text");
      m_clMonday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMonday.TextAlign")));
      m_clMonday.Visible = ((bool)(resources.GetObject("m_clMonday.Visible")));
      m_clMonday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clTuesday.AccessibleDescription = ((string)(resources.GetObject("m_clTuesday.AccessibleDescription")));
      m_clTuesday.AccessibleName = ((string)(resources.GetObject("m_clTuesday.AccessibleName")));
      m_clTuesday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clTuesday.Anchor")));
      m_clTuesday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clTuesday.Appearance")));
      m_clTuesday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clTuesday.BackgroundImage")));
      m_clTuesday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clTuesday.CheckAlign")));
      m_clTuesday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clTuesday.Dock")));
      m_clTuesday.Enabled = ((bool)(resources.GetObject("m_clTuesday.Enabled")));
      m_clTuesday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clTuesday.FlatStyle")));
      m_clTuesday.Font = ((System.Drawing.Font)(resources.GetObject("m_clTuesday.Font")));
      m_clTuesday.Image = ((System.Drawing.Image)(resources.GetObject("m_clTuesday.Image")));
      m_clTuesday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clTuesday.ImageAlign")));
      m_clTuesday.ImageIndex = ((int)(resources.GetObject("m_clTuesday.ImageIndex")));
      m_clTuesday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clTuesday.ImeMode")));
      m_clTuesday.Location = ((System.Drawing.Point)(resources.GetObject("m_clTuesday.Location")));
      m_clTuesday.Name = "m_clTuesday";
      m_clTuesday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clTuesday.RightToLeft")));
      m_clTuesday.Size = ((System.Drawing.Size)(resources.GetObject("m_clTuesday.Size")));
      m_clTuesday.TabIndex = ((int)(resources.GetObject("m_clTuesday.TabIndex")));
      m_clTuesday.Text = resources.GetString("m_clTuesday.Text");
      m_clTuesday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clTuesday.TextAlign")));
      m_clTuesday.Visible = ((bool)(resources.GetObject("m_clTuesday.Visible")));
      m_clTuesday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clWednesday.AccessibleDescription = ((string)(resources.GetObject("m_clWednesday.AccessibleDescription")));
      m_clWednesday.AccessibleName = ((string)(resources.GetObject("m_clWednesday.AccessibleName")));
      m_clWednesday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clWednesday.Anchor")));
      m_clWednesday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clWednesday.Appearance")));
      m_clWednesday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clWednesday.BackgroundImage")));
      m_clWednesday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWednesday.CheckAlign")));
      m_clWednesday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clWednesday.Dock")));
      m_clWednesday.Enabled = ((bool)(resources.GetObject("m_clWednesday.Enabled")));
      m_clWednesday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clWednesday.FlatStyle")));
      m_clWednesday.Font = ((System.Drawing.Font)(resources.GetObject("m_clWednesday.Font")));
      m_clWednesday.Image = ((System.Drawing.Image)(resources.GetObject("m_clWednesday.Image")));
      m_clWednesday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWednesday.ImageAlign")));
      m_clWednesday.ImageIndex = ((int)(resources.GetObject("m_clWednesday.ImageIndex")));
      m_clWednesday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clWednesday.ImeMode")));
      m_clWednesday.Location = ((System.Drawing.Point)(resources.GetObject("m_clWednesday.Location")));
      m_clWednesday.Name = "m_clWednesday";
      m_clWednesday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clWednesday.RightToLeft")));
      m_clWednesday.Size = ((System.Drawing.Size)(resources.GetObject("m_clWednesday.Size")));
      m_clWednesday.TabIndex = ((int)(resources.GetObject("m_clWednesday.TabIndex")));
      m_clWednesday.Text = resources.GetString("m_clWednesday.Text");
      m_clWednesday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clWednesday.TextAlign")));
      m_clWednesday.Visible = ((bool)(resources.GetObject("m_clWednesday.Visible")));
      m_clWednesday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clThursday.AccessibleDescription = ((string)(resources.GetObject("m_clThursday.AccessibleDescription")));
      m_clThursday.AccessibleName = ((string)(resources.GetObject("m_clThursday.AccessibleName")));
      m_clThursday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clThursday.Anchor")));
      m_clThursday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clThursday.Appearance")));
      m_clThursday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clThursday.BackgroundImage")));
      m_clThursday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clThursday.CheckAlign")));
      m_clThursday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clThursday.Dock")));
      m_clThursday.Enabled = ((bool)(resources.GetObject("m_clThursday.Enabled")));
      m_clThursday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clThursday.FlatStyle")));
      m_clThursday.Font = ((System.Drawing.Font)(resources.GetObject("m_clThursday.Font")));
      m_clThursday.Image = ((System.Drawing.Image)(resources.GetObject("m_clThursday.Image")));
      m_clThursday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clThursday.ImageAlign")));
      m_clThursday.ImageIndex = ((int)(resources.GetObject("m_clThursday.ImageIndex")));
      m_clThursday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clThursday.ImeMode")));
      m_clThursday.Location = ((System.Drawing.Point)(resources.GetObject("m_clThursday.Location")));
      m_clThursday.Name = "m_clThursday";
      m_clThursday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clThursday.RightToLeft")));
      m_clThursday.Size = ((System.Drawing.Size)(resources.GetObject("m_clThursday.Size")));
      m_clThursday.TabIndex = ((int)(resources.GetObject("m_clThursday.TabIndex")));
      m_clThursday.Text = resources.GetString("m_clThursday.Text");
      m_clThursday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clThursday.TextAlign")));
      m_clThursday.Visible = ((bool)(resources.GetObject("m_clThursday.Visible")));
      m_clThursday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clFriday.AccessibleDescription = ((string)(resources.GetObject("m_clFriday.AccessibleDescription")));
      m_clFriday.AccessibleName = ((string)(resources.GetObject("m_clFriday.AccessibleName")));
      m_clFriday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clFriday.Anchor")));
      m_clFriday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clFriday.Appearance")));
      m_clFriday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clFriday.BackgroundImage")));
      m_clFriday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFriday.CheckAlign")));
      m_clFriday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clFriday.Dock")));
      m_clFriday.Enabled = ((bool)(resources.GetObject("m_clFriday.Enabled")));
      m_clFriday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clFriday.FlatStyle")));
      m_clFriday.Font = ((System.Drawing.Font)(resources.GetObject("m_clFriday.Font")));
      m_clFriday.Image = ((System.Drawing.Image)(resources.GetObject("m_clFriday.Image")));
      m_clFriday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFriday.ImageAlign")));
      m_clFriday.ImageIndex = ((int)(resources.GetObject("m_clFriday.ImageIndex")));
      m_clFriday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clFriday.ImeMode")));
      m_clFriday.Location = ((System.Drawing.Point)(resources.GetObject("m_clFriday.Location")));
      m_clFriday.Name = "m_clFriday";
      m_clFriday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clFriday.RightToLeft")));
      m_clFriday.Size = ((System.Drawing.Size)(resources.GetObject("m_clFriday.Size")));
      m_clFriday.TabIndex = ((int)(resources.GetObject("m_clFriday.TabIndex")));
      m_clFriday.Text = resources.GetString("m_clFriday.Text");
      m_clFriday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clFriday.TextAlign")));
      m_clFriday.Visible = ((bool)(resources.GetObject("m_clFriday.Visible")));
      m_clFriday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clSaturday.AccessibleDescription = ((string)(resources.GetObject("m_clSaturday.AccessibleDescription")));
      m_clSaturday.AccessibleName = ((string)(resources.GetObject("m_clSaturday.AccessibleName")));
      m_clSaturday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clSaturday.Anchor")));
      m_clSaturday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clSaturday.Appearance")));
      m_clSaturday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clSaturday.BackgroundImage")));
      m_clSaturday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSaturday.CheckAlign")));
      m_clSaturday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clSaturday.Dock")));
      m_clSaturday.Enabled = ((bool)(resources.GetObject("m_clSaturday.Enabled")));
      m_clSaturday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clSaturday.FlatStyle")));
      m_clSaturday.Font = ((System.Drawing.Font)(resources.GetObject("m_clSaturday.Font")));
      m_clSaturday.Image = ((System.Drawing.Image)(resources.GetObject("m_clSaturday.Image")));
      m_clSaturday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSaturday.ImageAlign")));
      m_clSaturday.ImageIndex = ((int)(resources.GetObject("m_clSaturday.ImageIndex")));
      m_clSaturday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clSaturday.ImeMode")));
      m_clSaturday.Location = ((System.Drawing.Point)(resources.GetObject("m_clSaturday.Location")));
      m_clSaturday.Name = "m_clSaturday";
      m_clSaturday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clSaturday.RightToLeft")));
      m_clSaturday.Size = ((System.Drawing.Size)(resources.GetObject("m_clSaturday.Size")));
      m_clSaturday.TabIndex = ((int)(resources.GetObject("m_clSaturday.TabIndex")));
      m_clSaturday.Text = resources.GetString("m_clSaturday.Text");
      m_clSaturday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSaturday.TextAlign")));
      m_clSaturday.Visible = ((bool)(resources.GetObject("m_clSaturday.Visible")));
      m_clSaturday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      m_clSunday.AccessibleDescription = ((string)(resources.GetObject("m_clSunday.AccessibleDescription")));
      m_clSunday.AccessibleName = ((string)(resources.GetObject("m_clSunday.AccessibleName")));
      m_clSunday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clSunday.Anchor")));
      m_clSunday.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_clSunday.Appearance")));
      m_clSunday.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clSunday.BackgroundImage")));
      m_clSunday.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSunday.CheckAlign")));
      m_clSunday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clSunday.Dock")));
      m_clSunday.Enabled = ((bool)(resources.GetObject("m_clSunday.Enabled")));
      m_clSunday.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clSunday.FlatStyle")));
      m_clSunday.Font = ((System.Drawing.Font)(resources.GetObject("m_clSunday.Font")));
      m_clSunday.Image = ((System.Drawing.Image)(resources.GetObject("m_clSunday.Image")));
      m_clSunday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSunday.ImageAlign")));
      m_clSunday.ImageIndex = ((int)(resources.GetObject("m_clSunday.ImageIndex")));
      m_clSunday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clSunday.ImeMode")));
      m_clSunday.Location = ((System.Drawing.Point)(resources.GetObject("m_clSunday.Location")));
      m_clSunday.Name = "m_clSunday";
      m_clSunday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clSunday.RightToLeft")));
      m_clSunday.Size = ((System.Drawing.Size)(resources.GetObject("m_clSunday.Size")));
      m_clSunday.TabIndex = ((int)(resources.GetObject("m_clSunday.TabIndex")));
      m_clSunday.Text = resources.GetString("m_clSunday.Text");
      m_clSunday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clSunday.TextAlign")));
      m_clSunday.Visible = ((bool)(resources.GetObject("m_clSunday.Visible")));
      m_clSunday.CheckedChanged += new System.EventHandler(this.OnWeekdayChanged);
      this.AcceptButton = m_clOK;
      this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
      this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.CancelButton = m_clCancel;
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.m_clMonday);
      this.Controls.Add(this.m_clPredefined);
      this.Controls.Add(this.m_clCancel);
      this.Controls.Add(this.m_clOK);
      this.Controls.Add(this.m_clTuesday);
      this.Controls.Add(this.m_clWednesday);
      this.Controls.Add(this.m_clThursday);
      this.Controls.Add(this.m_clFriday);
      this.Controls.Add(this.m_clSaturday);
      this.Controls.Add(this.m_clSunday);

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
      this.Name = "WeekDayEditorDialog";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.ShowInTaskbar = false;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.Load += new System.EventHandler(this.OnLoad);
      this.ResumeLayout(false);

    }
    #endregion

    public WeekDay WeekDay {
      get 
      {
        return m_stWeekDay;
      }
      set 
      {
        m_stWeekDay = value;
      }
    }

    /// <summary>
    /// The value being edited. Handlers change it first and the controls are refreshed from it, so
    /// the controls always mirror it.
    /// </summary>
    private WeekDay m_stWeekDay;

    private void OnLoad(object sender, System.EventArgs e) {
      UpdateControls();
    }

    /// <summary>
    /// Because UpdateControls keeps the checkboxes in step, this stores what the handlers already
    /// set. The button's DialogResult then closes the dialog.
    /// </summary>
    private void OnOK(object sender, System.EventArgs e) {
      m_stWeekDay.Monday = m_clMonday.Checked;
      m_stWeekDay.Tuesday = m_clTuesday.Checked;
      m_stWeekDay.Wednesday = m_clWednesday.Checked;
      m_stWeekDay.Thursday = m_clThursday.Checked;
      m_stWeekDay.Friday = m_clFriday.Checked;
      m_stWeekDay.Saturday = m_clSaturday.Checked;
      m_stWeekDay.Sunday = m_clSunday.Checked;
    }

    private void OnPredefinedIndexChanged(object sender, System.EventArgs e) {
      if(m_boSuppressUpdate)
        return;

      // Indexes follow the combo's five items: 0 all days, 1 Monday–Friday, 2 Monday–Saturday, 3
      // Saturday and Sunday, 4 none. Any other index, such as -1, leaves the value unchanged.
      switch(m_clPredefined.SelectedIndex) {
        case 0:
          m_stWeekDay.SetAllDays();
          break;
        case 1:
          m_stWeekDay.SetMondayToFriday();
          break;
        case 2:
          m_stWeekDay.SetMondayToSaturday();
          break;
        case 3:
          m_stWeekDay.SetSaturdayAndSunday();
          break;
        case 4:
          m_stWeekDay.SetNoDays();
          break;
      }

      UpdateControls();
    }

    private void OnWeekdayChanged(object sender, System.EventArgs e) {
      if(m_boSuppressUpdate)
        return;

      // This flips the stored day rather than reading Checked. That is correct only because the
      // flag blocks programmatic changes, so each event is one user click. For example, checking
      // Tuesday turns false into true, then UpdateControls sets the box to true again.
      if(sender == m_clMonday)
        m_stWeekDay.Monday = !m_stWeekDay.Monday;
      else if(sender == m_clTuesday)
        m_stWeekDay.Tuesday = !m_stWeekDay.Tuesday;
      else if(sender == m_clWednesday)
        m_stWeekDay.Wednesday = !m_stWeekDay.Wednesday;
      else if(sender == m_clThursday)
        m_stWeekDay.Thursday = !m_stWeekDay.Thursday;
      else if(sender == m_clFriday)
        m_stWeekDay.Friday = !m_stWeekDay.Friday;
      else if(sender == m_clSaturday)
        m_stWeekDay.Saturday = !m_stWeekDay.Saturday;
      else if(sender == m_clSunday)
        m_stWeekDay.Sunday = !m_stWeekDay.Sunday;

      UpdateControls();
    }

    private void UpdateControls() {
      if(m_boSuppressUpdate)
        return;

      m_boSuppressUpdate = true;

      try {
        m_clMonday.Checked = m_stWeekDay.Monday;
        m_clTuesday.Checked = m_stWeekDay.Tuesday;
        m_clWednesday.Checked = m_stWeekDay.Wednesday;
        m_clThursday.Checked = m_stWeekDay.Thursday;
        m_clFriday.Checked = m_stWeekDay.Friday;
        m_clSaturday.Checked = m_stWeekDay.Saturday;
        m_clSunday.Checked = m_stWeekDay.Sunday;

        // The first matching test wins. A mix that matches no preset clears the selection with -1,
        // which the switch ignores.
        if(!m_stWeekDay.AnyDaySet)
          m_clPredefined.SelectedIndex = 4;
        else if(m_stWeekDay.AllDaysSet)
          m_clPredefined.SelectedIndex = 0;
        else if(m_stWeekDay.MondayToFridaySet)
          m_clPredefined.SelectedIndex = 1;
        else if(m_stWeekDay.MondayToSaturdaySet)
          m_clPredefined.SelectedIndex = 2;
        else if(m_stWeekDay.SaturdayAndSundaySet)
          m_clPredefined.SelectedIndex = 3;
        else
          m_clPredefined.SelectedIndex = -1;
      }
      finally {
        // Clearing the flag in finally keeps the handlers working even if a setter throws.
        m_boSuppressUpdate = false;
      }
    }
  }
}
