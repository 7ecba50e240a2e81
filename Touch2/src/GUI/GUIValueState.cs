/*
 * Shows the one-byte value of a state object as a decimal number centred over the view bitmap, and
 * reports mouse presses through the static PushedEvent that every instance shares. SetValueKNX
 * stores the byte and calls Invalidate, and Draw turns it into text on the next paint.
 */
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// Shows the one-byte value of a state object.
    /// </summary>
    public class GUIValueState : GUIInteractionUnit
    {
        public delegate void PushedDelegate(GUIValueState clGUIValueState, MouseEventArgs clMouseEventArgs);

        private static PushedDelegate m_PushedEvent;
        public static event PushedDelegate PushedEvent
        {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}

        /// <summary>
        /// Stays 0 until SetValueKNX is first called, so a new control shows "0".
        /// </summary>
        private byte m_bValue;

        public GUIValueState(ValueState clValueState, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clValueState, boLargeControl, wTopLeftX, wTopLeftY)
        {
            Width = GUI.csdwInteractionUnitWidth;
        }

        public void SetValueKNX(byte bValue)
        {
            m_bValue = bValue;
            Invalidate();
        }

        /// <summary>
        /// Left empty because Draw covers the whole client area with the view bitmap first.
        /// </summary>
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

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Handlers get this instance and the mouse arguments, and they run only after the base
            // class has handled the press.
            if (m_PushedEvent != null)
            {
                m_PushedEvent(this, e);
            }
        }
    }
}
