using System.Windows.Forms;

namespace BusinessLogic
{
    /// <summary>
    /// Controller of a switch control button: the left half forces the device on, the right half
    /// forces it off, and the half of the state already forced gives the device back to its
    /// automatic. The state goes to the bus on the control object (DPT 2.001: bit 1 control,
    /// bit 0 value). It lives as long as the button's event holds it.
    /// </summary>
    public class SwitchControl
    {
        private const byte m_cbAutomatic = 0;
        private const byte m_cbForcedOff = 2;
        private const byte m_cbForcedOn = 3;

        private GUI.GUISwitchControlButton m_clGUISwitchControlButton;
        private byte m_bState = m_cbAutomatic;

        public SwitchControl(GUI.GUISwitchControlButton clGUISwitchControlButton)
        {
            m_clGUISwitchControlButton = clGUISwitchControlButton;
            clGUISwitchControlButton.MouseUp += new MouseEventHandler(GUISwitchControlButton_MouseUp);
        }

        private void GUISwitchControlButton_MouseUp(object clSender, MouseEventArgs clMouseEventArgs)
        {
            Configuration.InteractionUnit clInteractionUnit = (Configuration.InteractionUnit)m_clGUISwitchControlButton.Tag;
            byte bState = (clMouseEventArgs.X < m_clGUISwitchControlButton.Width / 2) ? m_cbForcedOn : m_cbForcedOff;
            m_bState = (bState == m_bState) ? m_cbAutomatic : bState;
            m_clGUISwitchControlButton.SetKeyOn((m_bState == m_cbForcedOn) ? 0 : ((m_bState == m_cbForcedOff) ? 1 : -1));
            GUI.GUI.Beep();
            if (clInteractionUnit.wObjectReferenceExternal != 0xFFFF)
            {
                GUI.Program.clBcuInterface.WriteObjectValue((byte)clInteractionUnit.wObjectReferenceExternal, new byte[] { m_bState });
            }
        }
    }
}
