using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// A form of the panel: a page or a dialog. Its background is a bitmap in clPictureBox that
    /// DrawPage draws when the form is shown, with the title strips of its units; a page that is
    /// left frees it again (GUI.FreePageMemory). A page with more units than cells is split into
    /// sub-pages, linked by clFirstSubPage, clPreviousSubPage and clNextSubPage.
    /// </summary>
    public class BaseForm : GUI
    {
        public PagePictureBox clPictureBox;
        public Form clFirstSubPage;
        public Form clPreviousSubPage;
        public Form clNextSubPage;
        /// <summary>
        /// Number of the sub-page, counted from 1.
        /// </summary>
        public ushort wSubPageNr = 1;
        public bool boPasswordProtection;
        /// <summary>
        /// The user whose password opens the page.
        /// </summary>
        public ushort wUserId = 0xFFFF;

        protected Graphics m_clPageGraphics;
        /// <summary>
        /// Top of the units in each row of the grid.
        /// </summary>
        protected int[] m_awFunctionPosY;

        public BaseForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            BackColor = clColorBackground;
            m_awFunctionPosY = TwelveElements.cawFunctionPosY;
            clPictureBox = new PagePictureBox();
            clPictureBox.Dock = DockStyle.Fill;
            Controls.Add(clPictureBox);
        }

        /// <summary>
        /// Draws the background of the form and the title strips of its visible units.
        /// </summary>
        public virtual Bitmap DrawPage()
        {
            Bitmap clPageBitmap = new Bitmap(clPictureBox.Width, clPictureBox.Height);
            m_clPageGraphics = Graphics.FromImage(clPageBitmap);
            DrawPageBackground();
            foreach (Control clControl in Controls)
            {
                if ((clControl is GUIInteractionUnit) && clControl.Visible)
                {
                    ((GUIInteractionUnit)clControl).DrawBackground(new PaintEventArgs(m_clPageGraphics, clControl.Bounds));
                }
            }
            return clPageBitmap;
        }

        protected virtual void DrawPageBackground()
        {
            m_clPageGraphics.Clear(clColorBackground);
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (Visible && (clPictureBox.Image == null))
            {
                clPictureBox.Image = DrawPage();
                clPictureBox.SendToBack();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// A form of the panel has no title bar: a dialog is sized to its units and draws its own
        /// frame (BaseDialog.DrawPage).
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams clParams = base.CreateParams;
                clParams.Style &= ~0x00C00000; // WS_CAPTION
                return clParams;
            }
        }

        /// <summary>
        /// Shows the sub-page number in the title of the main bar and enables the buttons to the
        /// previous and the next sub-page only where there is one.
        /// </summary>
        public void SetPageIndexAndSubPageButtons()
        {
            int sdwSubPages = 0;
            for (BaseForm clSubPage = clFirstSubPage as BaseForm; clSubPage != null; clSubPage = clSubPage.clNextSubPage as BaseForm)
            {
                sdwSubPages++;
            }
            foreach (Control clControl in Controls)
            {
                if (clControl is GUISystemLabel)
                {
                    ((GUISystemLabel)clControl).strCaption = (sdwSubPages > 1) ? Text + " " + wSubPageNr.ToString() + "/" + sdwSubPages.ToString() : Text;
                }
                else if (clControl is GUISystemButton)
                {
                    GUISystemButton clButton = (GUISystemButton)clControl;
                    if (clButton.enButtonType == SystemButtonType.Backward)
                    {
                        clButton.Enabled = (clPreviousSubPage != null);
                    }
                    else if (clButton.enButtonType == SystemButtonType.Forward)
                    {
                        clButton.Enabled = (clNextSubPage != null);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the faces of the two keys of a value setter, released and pushed: the key that
        /// lowers the value shows "-", the other "+"; large controls use the large font.
        /// </summary>
        public void GenerateButtonBitmaps(GUIValueSetButton clValueSetButton, bool boLargeControl)
        {
            Size clKeySize = new Size(clValueSetButton.Width / 3, clValueSetButton.Height);
            Font clFont = CreateFont(boLargeControl ? FontSizeAndStyle.Large : FontSizeAndStyle.Small);
            StringFormat clFormat = new StringFormat();
            clFormat.Alignment = StringAlignment.Center;
            clFormat.LineAlignment = StringAlignment.Center;
            string strDownUp = (clValueSetButton.clValueSet.clButton.enFunction == Configuration.ButtonFunction.ValueUp_ValueDown) ? "+-" : "-+";
            for (int sdwKey = 0; sdwKey < 2; sdwKey++)
            {
                Bitmap[] aclFaces = new Bitmap[] { new Bitmap(clKeySize.Width, clKeySize.Height), new Bitmap(clKeySize.Width, clKeySize.Height) };
                string[] astrStates = new string[] { "Released", "Pushed" };
                for (int sdwState = 0; sdwState < 2; sdwState++)
                {
                    Graphics clGraphics = Graphics.FromImage(aclFaces[sdwState]);
                    clGraphics.DrawImage(clGetSystemBitmap("Functions\\ValueSet\\Btn" + astrStates[sdwState]), new Rectangle(new Point(0, 0), clKeySize));
                    clGraphics.DrawString(strDownUp.Substring(sdwKey, 1), clFont,
                        new SolidBrush((sdwState == 0) ? clTextColorOffReleased : clTextColorOffPushed), new Rectangle(new Point(0, 0), clKeySize), clFormat);
                    clGraphics.Dispose();
                }
                clValueSetButton.aclBitmapsReleased[sdwKey] = aclFaces[0];
                clValueSetButton.aclBitmapsPushed[sdwKey] = aclFaces[1];
            }
        }
    }
}
