using System.Windows.Forms;

namespace BusinessLogic
{
    /// <summary>
    /// Controller of a thermostat control button: the left key (button on) steps the room
    /// thermostat's mode towards comfort, the right key (button off) away from it, through the
    /// modes the control offers in the order comfort, stand-by, night, protection (DPT 20.102: 1,
    /// 2, 3, 4), from comfort on. The mode goes to the KNX mode object, or to the single objects
    /// comfort, night and protection (stand-by: none set). It lives as long as the button's
    /// event holds it.
    /// </summary>
    public class ThermostatControl
    {
        /// <summary>
        /// The modes offered, by the active thermostat modes of the control.
        /// </summary>
        private static readonly byte[][] m_cabModes = new byte[][] {
            new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }, new byte[] { 1, 2, 3, 4 } };
        /// <summary>
        /// The mode of each single object.
        /// </summary>
        private static readonly byte[] m_cabSingleObjectModes = new byte[] { 1, 3, 4 };

        private GUI.GUIThermostatControlButton m_clGUIThermostatControlButton;
        private int m_sdwMode;

        public ThermostatControl(GUI.GUIThermostatControlButton clGUIThermostatControlButton)
        {
            m_clGUIThermostatControlButton = clGUIThermostatControlButton;
            clGUIThermostatControlButton.MouseUp += new MouseEventHandler(GUIThermostatControlButton_MouseUp);
        }

        private void GUIThermostatControlButton_MouseUp(object clSender, MouseEventArgs clMouseEventArgs)
        {
            Configuration.ThermostatControl clThermostatControl = (Configuration.ThermostatControl)m_clGUIThermostatControlButton.Tag;
            byte[] abModes = m_cabModes[clThermostatControl.bActiveThermostatModes];
            m_sdwMode = System.Math.Max(0, System.Math.Min(abModes.Length - 1,
                m_sdwMode + ((clMouseEventArgs.X < m_clGUIThermostatControlButton.Width / 2) ? -1 : 1)));
            m_clGUIThermostatControlButton.SetKeyOn((m_sdwMode == 0) ? 0 : 1);
            GUI.GUI.Beep();
            if (clThermostatControl.wObjectReferenceExternal != 0xFFFF)
            {
                byte bObject = (byte)clThermostatControl.wObjectReferenceExternal;
                if (clThermostatControl.boModeObject)
                {
                    GUI.Program.clBcuInterface.WriteObjectValue(bObject, new byte[] { abModes[m_sdwMode] });
                }
                else
                {
                    for (int sdwObject = 0; sdwObject < m_cabSingleObjectModes.Length; sdwObject++)
                    {
                        GUI.Program.clBcuInterface.WriteObjectValue((byte)(bObject + sdwObject),
                            new byte[] { (byte)((abModes[m_sdwMode] == m_cabSingleObjectModes[sdwObject]) ? 1 : 0) });
                    }
                }
            }
        }
    }
}
