/*
 * Builds a fixed dialog with a progress bar under a group label and centers it from the sizes
 * given by GUI; the caption setter writes both the form text and that label, and bValue reads and
 * writes the bar's value.
 */
using System.Drawing;
using System.Windows.Forms;

using GUIControls;

namespace GUI
{
    /// <summary>
    /// Shows the progress of a long operation under its caption. It is closed by setting
    /// DialogResult when the operation ends.
    /// </summary>
    public class DialogProgress : BaseDialog
    {
        private GUIGroupLabel m_clTitle;
        private ProgressBar m_clProgressBar;

        public DialogProgress(string strCaption)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Width = 2 * m_csdwBorderLeft + GUI.csdwInteractionUnitWidth + 2 * GUI.csdwTextPosX;
            Height = m_csdwBorderTop + GUI.csdwTitleHeight + GUI.cwFunctionAndBorderHeight + m_csdwBorderBottom + m_csdwCaptionHeight;
            CenterDialog();
            m_clProgressBar = new ProgressBar();
            // The bar starts below the title strip and is half a cell high; its width is the
            // dialog width minus both left borders and 8 more pixels.
            m_clProgressBar.Bounds = new Rectangle(m_csdwBorderLeft, m_csdwBorderTop + GUI.csdwTitleHeight, Width - 2 * m_csdwBorderLeft - 8, GUI.cwFunctionAndBorderHeight / 2);
            m_clTitle = new GUIGroupLabel(m_clProgressBar.Left, m_clProgressBar.Top, m_clProgressBar.Width);
            Controls.Add(m_clTitle);
            Controls.Add(m_clProgressBar);
            // The caption is set last because the setter writes to m_clTitle, which is null before
            // it is created.
            this.strCaption = strCaption;
        }

        public string strCaption
        {
            get { return Text; }
            set
            {
                Text = value;
                m_clTitle.strCaption = value;
            }
        }

        /// <summary>
        /// Progress in percent.
        /// </summary>
        public byte bValue
        {
            get { return (byte)m_clProgressBar.Value; }
            // With the bar's default range of 0 to 100, a value above 100 throws
            // ArgumentOutOfRangeException.
            set { m_clProgressBar.Value = value; }
        }
    }
}
