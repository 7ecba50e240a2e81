/*
 * Builds the key pair of a switch control from its view mode and its on and off symbols. The
 * static AddInternalObjectEvent hook is passed to the base constructor so the lock object gets
 * registered, and the new control is then announced through the static CreateEvent. Both hooks are
 * read during construction, so their handlers must be added before any such control is built.
 */
namespace GUI
{
    /// <summary>
    /// The key pair of a switch control. Its controller in the business logic is made through
    /// CreateEvent.
    /// </summary>
    public class GUISwitchControlButton : GUIKeyPairControl
    {
        public delegate void CreateDelegate(GUISwitchControlButton clGUISwitchControlButton);

        private static CreateDelegate m_CreateEvent;
        public static event CreateDelegate CreateEvent
        {add {m_CreateEvent += value;} remove {m_CreateEvent -= value;}}

        private static AddInternalObjectDelegate m_AddInternalObjectEvent;
        public static event AddInternalObjectDelegate AddInternalObjectEvent
        {add {m_AddInternalObjectEvent += value;} remove {m_AddInternalObjectEvent -= value;}}

        public GUISwitchControlButton(Configuration.SwitchControl clSwitchControl, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clSwitchControl, clSwitchControl.enViewMode, clSwitchControl.wSymbolButtonOnFileRef, clSwitchControl.wSymbolButtonOffFileRef,
                m_AddInternalObjectEvent, boLargeControl, wTopLeftX, wTopLeftY)
        {
            if (m_CreateEvent != null)
            {
                m_CreateEvent(this);
            }
        }
    }
}
