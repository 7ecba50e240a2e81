using System;

using Configuration;

namespace AlarmHandling
{
    /// <summary>
    /// An alarm of the alarm page: the state of one configured alarm message, or, in the history,
    /// one event of it (enStatus: appeared, disappeared, confirmed) with its time.
    /// </summary>
    public class AlarmMessage
    {
        public enum Status
        {
            Appear = 0,
            DisAppear = 1,
            Confirmation = 2
        }

        public TAlarmMessage clConfiguration;
        public string strCaption;
        /// <summary>
        /// Text of a text alert; otherwise empty.
        /// </summary>
        public string strText;
        /// <summary>
        /// Time of the last event.
        /// </summary>
        public DateTime stTime;
        public Status enStatus;
        /// <summary>
        /// Set while the alert is present.
        /// </summary>
        public bool boActive;
        /// <summary>
        /// Set once the alarm was confirmed after it last appeared.
        /// </summary>
        public bool boConfirmed;

        public AlarmMessage(TAlarmMessage clConfiguration)
        {
            this.clConfiguration = clConfiguration;
            strCaption = (clConfiguration != null) ? clConfiguration.strCaption : "";
            strText = "";
            boConfirmed = true;
        }

        /// <summary>
        /// A copy for the history.
        /// </summary>
        public AlarmMessage clCopy()
        {
            return (AlarmMessage)MemberwiseClone();
        }
    }
}
