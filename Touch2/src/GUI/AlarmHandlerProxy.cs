/*
 * Relays alarm indications from the program-wide alarm handler to one page, and passes history
 * queries and manual confirmations back to that handler. The constructor takes the page's first
 * interaction unit as its alarm module and subscribes to the shared handler, so each proxy
 * instance receives every indication the handler raises.
 */
using AlarmHandling;
using Configuration;

namespace GUI
{
    /// <summary>
    /// The AlarmHandlerProxy handles AlarmIndications for the separate Pages.
    /// </summary>
    public class AlarmHandlerProxy
    {
        #region Ereignisse

        public event AlarmHandler.AlarmMessageIndicationEventHandler AlarmMessageIndication;

        #endregion


        #region Variablen

        public AlarmModule clAlarmModule;

        private AlarmHandler m_clAlarmHandler;

        #endregion


        #region Konstruktoren

        public AlarmHandlerProxy(Page clConfigPage)
        {
            // The first interaction unit is expected to be an AlarmModule; any other type makes
            // this cast throw.
            clAlarmModule = (AlarmModule)clConfigPage.clInteractionUnits[0];
            m_clAlarmHandler = Program.clAlarmHandler;
            m_clAlarmHandler.OnAlarmMessageIndication += new AlarmHandler.AlarmMessageIndicationEventHandler(m_clAlarmHandler_OnAlarmMessageIndication);
        }

        #endregion


        #region Methoden

        private void m_clAlarmHandler_OnAlarmMessageIndication(AlarmMessage clAlarmMessage)
        {
            // The null check skips forwarding while no page code has subscribed.
            if (AlarmMessageIndication != null)
            {
                AlarmMessageIndication(clAlarmMessage);
            }
        }

        public AlarmHistory clGetAlarmHistoryMain()
        {
            return m_clAlarmHandler.clGetAlarmHistoryMain();
        }

        public void AlarmConfirmedManually(AlarmMessage clAlarmMessage)
        {
            m_clAlarmHandler.AlarmConfirmedManually(clAlarmMessage);
        }

        #endregion
    }
}
