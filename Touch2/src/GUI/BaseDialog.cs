using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Configuration;
using GUIControls;

namespace GUI
{
  #region public class BaseDialog : BaseForm
  /// <summary>
  /// Summary description for BaseDialog.
  /// </summary>
  public class BaseDialog : BaseForm
  {
    #region constructor BaseDialog
    /// <summary>
    /// create new instance of FrmBaseDialog
    /// </summary>
    public BaseDialog()
    {
      // Base for modal dialogs. The unit width depends on orientation and is used by SetSize.
      InitializeComponent();

      if (GUI.enDisplayOrientation == DisplayOrientation.Portrait)
        m_sdwUnitWidth = 256;
      else
        m_sdwUnitWidth = 224;

      clPictureBox.BackColor = GUI.clColorBackground;

      Configuration.Page clPageBase = new Configuration.Page();
      clPageBase.enParamDesc = Configuration.ParamDesc.TCommissioning;
      Tag = clPageBase;

      m_awFunctionPosY = 
          GUI.TwelveElements.cawFunctionPosY;
    }
    #endregion

    /// <summary>
    /// set size of instance
    /// </summary>
    /// <param name="sdwNrOfColumns">number of generic mainbar containers</param>
    /// <param name="sdwNrOfLines">number of lines</param>
    protected void SetSize(int sdwNrOfColumns, int sdwNrOfLines)
    {
      m_sdwNrOfColumns = sdwNrOfColumns;
      m_sdwNrOfLines = sdwNrOfLines;

      // One more unit is added than the counts passed in, plus the borders. For example, in
      // landscape with 2 columns and 1 line, the width is 3 × 224 + 30 = 702 and the height is 2 ×
      // 92 + 30 + 28 = 242.
      this.Width  = (m_sdwNrOfColumns + 1) * m_sdwUnitWidth + m_csdwBorderLeft + m_csdwBorderRight;
      this.Height = (m_sdwNrOfLines + 1) * m_csdwLargeUnitHeight + m_csdwBorderTop + m_csdwBorderBottom + m_csdwCaptionHeight;
    }

    /// <summary>
    /// center dialog on visible display area
    /// </summary>
    protected void CenterDialog()
    {
      Point clSize  = new Point();
      Point clPoint = new Point();

      clSize.X = this.Width / 2;
      clSize.Y = this.Height / 2;

      // The result can be negative when the dialog is larger than the screen.
      clPoint.X = GUI.cwScreenWidth / 2 - clSize.X;
      clPoint.Y = GUI.cwScreenHeight / 2 - clSize.Y;

      this.Location = clPoint;
    }

    /// <summary>
    /// draw and refresh current page
    /// </summary>
    public override System.Drawing.Bitmap DrawPage()
    {
      Bitmap clPageBitmap = base.DrawPage();

      // The width and height are reduced by one so the one-pixel frame stays inside the bitmap.
      Rectangle clRectangle = new Rectangle(0, 0, clPictureBox.Width - 1, clPictureBox.Height - 1);

      // The pen is created on each draw and never disposed.
      m_clPageGraphics.DrawRectangle(new Pen(Color.Black, 1), clRectangle);
      
      return clPageBitmap;
    }

    /// <summary>
    /// The page is going to be closed
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      // The image is released so the picture box no longer holds the page bitmap after the dialog
      // closes.
      clPictureBox.Image = null;

      base.OnClosed (e);
    }

    #region protected fields
    protected const int   m_csdwBorderLeft   = 15;
    protected const int   m_csdwBorderRight  = 15;
    protected const int   m_csdwBorderTop    = 15;
    protected const int   m_csdwBorderBottom = 15;
    protected const int   m_csdwMaxNrOfColumns = 3;
    protected const int   m_csdwMaxNrOfLines   = 4;
    protected const int   m_csdwUnitHeight = 64;
    protected const int   m_csdwLargeUnitHeight = 92;
    protected const int   m_csdwCaptionHeight = 28;

    /// <summary>
    /// width of one mainbar unit
    /// </summary>
    protected int m_sdwUnitWidth;
    /// <summary>
    /// number of columns for the linked mainbar
    /// </summary>
    protected int m_sdwNrOfColumns;
    /// <summary>
    /// number of lines
    /// </summary>
    protected int m_sdwNrOfLines;
    #endregion
    #region Designer generated code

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

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			this.SuspendLayout();
			// 
			// BaseDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(400, 240);
			this.Name = "BaseDialog";
			this.Text = "Base Dialog";
			this.ResumeLayout(false);

		}
    #endregion

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
  }
  #endregion
}
