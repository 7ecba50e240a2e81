using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
    /// <summary>
    /// The title strip over a group of controls, with its caption. It takes no focus, so the
    /// text box of a dialog has it when the dialog is shown.
    /// </summary>
    public class GUIGroupLabel : Control
    {
        private string m_strCaption = "";

        public GUIGroupLabel()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// The title of the control that starts at sdwX, sdwY: the strip lies just above it.
        /// </summary>
        public GUIGroupLabel(int sdwX, int sdwY, int sdwWidth)
            : this()
        {
            Location = new Point(sdwX, sdwY - GUI.GUI.csdwTitleHeight);
            Size = new Size(sdwWidth, GUI.GUI.csdwTitleHeight);
        }

        public string strCaption
        {
            get { return m_strCaption; }
            set
            {
                m_strCaption = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            StringFormat clFormat = new StringFormat();
            clFormat.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawImage(GUI.GUI.clInteractionUnitTitle, ClientRectangle);
            e.Graphics.DrawString(m_strCaption, GUI.GUI.CreateFont(GUI.FontSizeAndStyle.Small), new SolidBrush(GUI.GUI.clTextColorTitle),
                new Rectangle(GUI.GUI.csdwTextPosX, 0, Width - 2 * GUI.GUI.csdwTextPosX, Height), clFormat);
        }
    }
}
