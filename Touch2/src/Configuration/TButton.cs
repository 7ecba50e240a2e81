namespace Configuration
{
    /// <summary>
    /// A button: one button, or a pair of buttons (two state machine instances) for the
    /// two-button philosophy.
    /// </summary>
    public class TButton : InteractionUnit
    {
        public ButtonFunction enFunction;
        public ButtonControlPhilosophy enControlPhilosophy;
        public ViewMode enViewMode;
        public ushort wSymbolButtonOnFileRef;
        public ushort wSymbolButtonOffFileRef;
        public ushort wCaptionReference;
        public ushort wBrowserLinkReference;
        public string strBrowserLink;
        public ushort wDestinationPageID;
        /// <summary>
        /// Value sent by a value transmitter.
        /// </summary>
        public byte bValue;
        /// <summary>
        /// Scene number, counted from 0.
        /// </summary>
        public byte bSceneNumber;
        public bool boLockable;
        public LockBehavior enLockBehavior;
        public bool boSendOnUnlock;

        public TButton()
        {
            wSymbolButtonOnFileRef = 0xFFFF;
            wSymbolButtonOffFileRef = 0xFFFF;
            wCaptionReference = 0xFFFF;
            wBrowserLinkReference = 0xFFFF;
            strBrowserLink = "";
            wDestinationPageID = 0xFFFF;
        }
    }
}
