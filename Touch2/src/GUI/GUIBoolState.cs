/*
 * Draws an on/off object inside the view frame and reports mouse presses on it. SetState stores
 * the state and calls Invalidate, and Draw then shows the configured on or off symbol centred, or,
 * when that symbol is missing, a circle outlined in the title colour and filled with it when on or
 * with the background colour when off. Presses go to the static PushedEvent, which every instance
 * shares, so a handler tells instances apart by its first argument.
 */
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// Shows an on/off object by its on or off symbol, or as a lamp where there is no symbol.
    /// </summary>
    public class GUIBoolState : GUIInteractionUnit
    {
        public delegate void PushedDelegate(GUIBoolState clGUIBoolState, MouseEventArgs clMouseEventArgs);

        private static PushedDelegate m_PushedEvent;
        public static event PushedDelegate PushedEvent
        {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}

        private BoolState m_clBoolState;
        private bool m_boOn;

        public GUIBoolState(BoolState clBoolState, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clBoolState, boLargeControl, wTopLeftX, wTopLeftY)
        {
            m_clBoolState = clBoolState;
            Width = GUI.csdwInteractionUnitWidth;
        }

        public void SetState(bool boOn)
        {
            m_boOn = boOn;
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
            clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\View"), ClientRectangle);
            Bitmap clSymbol = GUI.clGetSymbol(m_boOn ? m_clBoolState.wOnSymbolFileRef : m_clBoolState.wOffSymbolFileRef);
            if (clSymbol != null)
            {
                clPaintArgs.Graphics.DrawImage(clSymbol, (Width - clSymbol.Width) / 2, (Height - clSymbol.Height) / 2);
            }
            else
            {
                // This square of side csdwTitleHeight is centred in the control: width 100, height
                // 60 and side 20 give a square at (40, 20), 20 wide.
                Rectangle clLamp = new Rectangle(Width / 2 - GUI.csdwTitleHeight / 2, Height / 2 - GUI.csdwTitleHeight / 2, GUI.csdwTitleHeight, GUI.csdwTitleHeight);
                clPaintArgs.Graphics.FillEllipse(new SolidBrush(m_boOn ? GUI.clTextColorTitle : GUI.clColorBackground), clLamp);
                clPaintArgs.Graphics.DrawEllipse(new Pen(GUI.clTextColorTitle), clLamp);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Null while no handler is added, so a press then only runs the base handling.
            if (m_PushedEvent != null)
            {
                m_PushedEvent(this, e);
            }
        }
    }
}
