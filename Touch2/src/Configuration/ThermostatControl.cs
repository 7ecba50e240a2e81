namespace Configuration
{
    /// <summary>
    /// Sets the mode of a room thermostat by its key pair, on the KNX mode object (DPT 20.102) or
    /// on the single objects comfort, night and protection from wObjectReferenceExternal on; the
    /// keys show their symbols by the view mode. Its lock object, if lockable, is
    /// wObjectReferenceInternal.
    /// </summary>
    public class ThermostatControl : InteractionUnit
    {
        public bool boModeObject;
        /// <summary>
        /// The modes offered: stand-by and comfort (0), with night (1), with protection (2), with
        /// night and protection (3).
        /// </summary>
        public byte bActiveThermostatModes;
        public ViewMode enViewMode;
        public ushort wSymbolButtonOnFileRef;
        public ushort wSymbolButtonOffFileRef;
    }
}
