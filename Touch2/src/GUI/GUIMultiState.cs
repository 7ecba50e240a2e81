/*
 * Shows a single byte as a decimal number centred over the view bitmap. SetState keeps only the
 * first byte of whatever object update it receives and then calls Invalidate, so the most recent
 * update wins and Draw repaints it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// Shows the value of its objects: the last one that changed.
    /// </summary>
    public class GUIMultiState : GUIInteractionUnit
    {
        /// <summary>
        /// Stays 0 until the first SetState, so a new control shows "0".
        /// </summary>
        private byte m_bValue;

        public GUIMultiState(Configuration.InteractionUnit clInteractionUnit, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clInteractionUnit, boLargeControl, wTopLeftX, wTopLeftY)
        {
            Width = GUI.csdwInteractionUnitWidth;
        }

        public void SetState(byte bObjectNr, byte[] abObjectValue)
        {
            // The object number is ignored, and an empty array throws here.
            m_bValue = abObjectValue[0];
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            StringFormat clFormat = new StringFormat();
            clFormat.Alignment = StringAlignment.Center;
            clFormat.LineAlignment = StringAlignment.Center;
            clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\View"), ClientRectangle);
            clPaintArgs.Graphics.DrawString(m_bValue.ToString(), GUI.CreateFont(FontSizeAndStyle.Large), new SolidBrush(GUI.clTextColorTitle), ClientRectangle, clFormat);
        }

    }
}
