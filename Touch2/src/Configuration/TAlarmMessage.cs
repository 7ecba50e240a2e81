namespace Configuration
{
    /// <summary>
    /// An alarm message of the alarm page; the messages are the clInteractionUnits of the page's
    /// <see cref="AlarmModule"/>. Its objects follow wObjectReferenceExternal in this order: the
    /// alert, the confirmation if boSendOnConfirmation, the external confirmation if
    /// boExternalConfirmation.
    /// </summary>
    public class TAlarmMessage : InteractionUnit
    {
        public bool boGeneratePopUp;
        /// <summary>
        /// True: the alert and confirmation objects are texts (DPT 16); false: switches (DPT 1).
        /// </summary>
        public bool boTextAlert;
        /// <summary>
        /// Switch value that raises the alarm; the other value clears it.
        /// </summary>
        public bool boAlertTrigger;
        public bool boBuzzer;
        public BuzzerTimeout enBuzzerTimeout;
        public bool boSendOnConfirmation;
        public bool boConfirmationValue;
        public string strConfirmationText;
        public bool boExternalConfirmation;
        public bool boExternalConfirmationTrigger;
        public ushort wPageID;
        public bool boHistoryEntry;
        /// <summary>
        /// Number of history entries kept for this message.
        /// </summary>
        public ushort wMaxEntryCount;
        public bool boAppearEntry;
        public bool boDisAppearEntry;
        public bool boConfirmationEntry;

        public TAlarmMessage()
        {
            strConfirmationText = "";
            wPageID = 0xFFFF;
        }
    }
}
