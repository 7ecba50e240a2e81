using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// The key pair (on left, off right) of a thermostat control. Its controller in the business logic is made
    /// through CreateEvent; its internal object is the lock object.
    /// </summary>
    public class GUIThermostatControlButton : GUIInteractionUnit
    {
        public delegate void CreateDelegate(GUIThermostatControlButton clGUIThermostatControlButton);

        private static CreateDelegate m_CreateEvent;
        public static event CreateDelegate CreateEvent
        {add {m_CreateEvent += value;} remove {m_CreateEvent -= value;}}

        private static AddInternalObjectDelegate m_AddInternalObjectEvent;
        public static event AddInternalObjectDelegate AddInternalObjectEvent
        {add {m_AddInternalObjectEvent += value;} remove {m_AddInternalObjectEvent -= value;}}

        private Configuration.ThermostatControl m_clThermostatControl;
        private bool m_boLocked;
        private int m_sdwKeyOn = -1;

        public GUIThermostatControlButton(Configuration.ThermostatControl clThermostatControl, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clThermostatControl, boLargeControl, wTopLeftX, wTopLeftY)
        {
            m_clThermostatControl = clThermostatControl;
            Width = GUI.csdwInteractionUnitWidth;
            if ((clThermostatControl.wObjectReferenceInternal != 0xFFFF) && (m_AddInternalObjectEvent != null))
            {
                m_AddInternalObjectEvent(clThermostatControl.wObjectReferenceInternal, this);
            }
            if (m_CreateEvent != null)
            {
                m_CreateEvent(this);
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
            ushort[] awSymbols = new ushort[] { m_clThermostatControl.wSymbolButtonOnFileRef, m_clThermostatControl.wSymbolButtonOffFileRef };
            for (int sdwKey = 0; sdwKey < 2; sdwKey++)
            {
                Rectangle clRectangle = new Rectangle(sdwKey * Width / 2, 0, Width / 2, Height);
                clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\OneButton\\Btn" + ((sdwKey == m_sdwKeyOn) ? "On" : "Off") + (m_boLocked ? "Locked" : "Released")), clRectangle);
                Bitmap clSymbol = GUI.clGetSymbol(awSymbols[sdwKey]);
                if (GUIButton.boIconMode(m_clThermostatControl.enViewMode) && (clSymbol != null))
                {
                    clPaintArgs.Graphics.DrawImage(clSymbol, clRectangle.X + (clRectangle.Width - clSymbol.Width) / 2, (Height - clSymbol.Height) / 2);
                }
            }
        }
    }
}
