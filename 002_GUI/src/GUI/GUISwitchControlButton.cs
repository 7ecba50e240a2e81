using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// The button of a switch control. Its controller in the business logic is made through CreateEvent; its internal
    /// object is the lock object.
    /// </summary>
    public class GUISwitchControlButton : GUIInteractionUnit
    {
        public delegate void CreateDelegate(GUISwitchControlButton clGUISwitchControlButton);

        private static CreateDelegate m_CreateEvent;
        public static event CreateDelegate CreateEvent
        {add {m_CreateEvent += value;} remove {m_CreateEvent -= value;}}

        private static AddInternalObjectDelegate m_AddInternalObjectEvent;
        public static event AddInternalObjectDelegate AddInternalObjectEvent
        {add {m_AddInternalObjectEvent += value;} remove {m_AddInternalObjectEvent -= value;}}

        private bool m_boLocked;

        public GUISwitchControlButton(Configuration.InteractionUnit clInteractionUnit, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clInteractionUnit, boLargeControl, wTopLeftX, wTopLeftY)
        {
            Width = GUI.csdwInteractionUnitWidth;
            if ((clInteractionUnit.wObjectReferenceInternal != 0xFFFF) && (m_AddInternalObjectEvent != null))
            {
                m_AddInternalObjectEvent(clInteractionUnit.wObjectReferenceInternal, this);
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

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\OneButton\\BtnOff" + (m_boLocked ? "Locked" : "Released")), ClientRectangle);
        }
    }
}
