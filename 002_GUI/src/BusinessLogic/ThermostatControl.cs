using System.Windows.Forms;

namespace BusinessLogic
{
    /// <summary>
    /// Controller of a thermostat control button: the left half (button on) sets the room
    /// thermostat to comfort, the right half (button off) to stand-by, on its mode object
    /// (DPT 20.102). It lives as long as the button's event holds it.
    /// </summary>
    public class ThermostatControl
    {
        private const byte m_cbComfort = 1;
        private const byte m_cbStandBy = 2;

        private GUI.GUIThermostatControlButton m_clGUIThermostatControlButton;

        public ThermostatControl(GUI.GUIThermostatControlButton clGUIThermostatControlButton)
        {
            m_clGUIThermostatControlButton = clGUIThermostatControlButton;
            clGUIThermostatControlButton.MouseUp += new MouseEventHandler(GUIThermostatControlButton_MouseUp);
        }

        private void GUIThermostatControlButton_MouseUp(object clSender, MouseEventArgs clMouseEventArgs)
        {
            Configuration.InteractionUnit clInteractionUnit = (Configuration.InteractionUnit)m_clGUIThermostatControlButton.Tag;
            GUI.GUI.Beep();
            if (clInteractionUnit.wObjectReferenceExternal != 0xFFFF)
            {
                GUI.Program.clBcuInterface.WriteObjectValue((byte)clInteractionUnit.wObjectReferenceExternal,
                    new byte[] { (clMouseEventArgs.X < m_clGUIThermostatControlButton.Width / 2) ? m_cbComfort : m_cbStandBy });
            }
        }
    }
}
