using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// A key pair (on left, off right) with its symbols, as the switch control and the thermostat
    /// control show it; their internal object is the lock object.
    /// </summary>
    public abstract class GUIKeyPairControl : GUIInteractionUnit
    {
        private Configuration.ViewMode m_enViewMode;
        private ushort[] m_awSymbols;
        private bool m_boLocked;
        private int m_sdwKeyOn = -1;

        protected GUIKeyPairControl(Configuration.InteractionUnit clInteractionUnit, Configuration.ViewMode enViewMode, ushort wSymbolOn, ushort wSymbolOff,
            AddInternalObjectDelegate AddInternalObjectEvent, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clInteractionUnit, boLargeControl, wTopLeftX, wTopLeftY)
        {
            m_enViewMode = enViewMode;
            m_awSymbols = new ushort[] { wSymbolOn, wSymbolOff };
            Width = GUI.csdwInteractionUnitWidth;
            if ((clInteractionUnit.wObjectReferenceInternal != 0xFFFF) && (AddInternalObjectEvent != null))
            {
                AddInternalObjectEvent(clInteractionUnit.wObjectReferenceInternal, this);
            }
        }

        public void SetLock(bool boLocked)
        {
            m_boLocked = boLocked;
            Enabled = !boLocked;
            Invalidate();
        }

        /// <summary>
        /// Shows the left (0), the right (1) or no key (-1) as on.
        /// </summary>
        public void SetKeyOn(int sdwKey)
        {
            m_sdwKeyOn = sdwKey;
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// The key on (left) and the key off (right), each with its symbol in the symbol view mode.
        /// </summary>
        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            for (int sdwKey = 0; sdwKey < 2; sdwKey++)
            {
                Rectangle clRectangle = new Rectangle(sdwKey * Width / 2, 0, Width / 2, Height);
                clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\OneButton\\Btn" + ((sdwKey == m_sdwKeyOn) ? "On" : "Off") + (m_boLocked ? "Locked" : "Released")), clRectangle);
                Bitmap clSymbol = GUI.clGetSymbol(m_awSymbols[sdwKey]);
                if (GUIButton.boIconMode(m_enViewMode) && (clSymbol != null))
                {
                    clPaintArgs.Graphics.DrawImage(clSymbol, clRectangle.X + (clRectangle.Width - clSymbol.Width) / 2, (Height - clSymbol.Height) / 2);
                }
            }
        }
    }
}
