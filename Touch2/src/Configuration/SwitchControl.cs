namespace Configuration
{
    /// <summary>
    /// Forces a device on or off over its control object (DPT 2.001) by its key pair, or gives
    /// it back to its automatic; the keys show their symbols by the view mode. Its lock object,
    /// if lockable, is wObjectReferenceInternal.
    /// </summary>
    public class SwitchControl : InteractionUnit
    {
        public ViewMode enViewMode;
        public ushort wSymbolButtonOnFileRef;
        public ushort wSymbolButtonOffFileRef;
    }
}
