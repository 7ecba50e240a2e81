/*
 * Builds the key pair of a thermostat control from its view mode and its on and off symbols. The
 * static AddInternalObjectEvent hook goes to the base constructor, which registers the lock
 * object, and the finished control is then handed to the static CreateEvent. Both hooks are read
 * only while the control is being constructed, so a handler added afterwards never sees controls
 * that already exist.
 */
namespace GUI
{
    /// <summary>
    /// The key pair of a thermostat control. Its controller in the business logic is made through
    /// CreateEvent.
    /// </summary>
    public class GUIThermostatControlButton : GUIKeyPairControl
    {
        public delegate void CreateDelegate(GUIThermostatControlButton clGUIThermostatControlButton);

        private static CreateDelegate m_CreateEvent;
        public static event CreateDelegate CreateEvent
        {add {m_CreateEvent += value;} remove {m_CreateEvent -= value;}}

        private static AddInternalObjectDelegate m_AddInternalObjectEvent;
        public static event AddInternalObjectDelegate AddInternalObjectEvent
        {add {m_AddInternalObjectEvent += value;} remove {m_AddInternalObjectEvent -= value;}}

        public GUIThermostatControlButton(Configuration.ThermostatControl clThermostatControl, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clThermostatControl, clThermostatControl.enViewMode, clThermostatControl.wSymbolButtonOnFileRef, clThermostatControl.wSymbolButtonOffFileRef,
                m_AddInternalObjectEvent, boLargeControl, wTopLeftX, wTopLeftY)
        {
            if (m_CreateEvent != null)
            {
                m_CreateEvent(this);
            }
        }
    }
}
