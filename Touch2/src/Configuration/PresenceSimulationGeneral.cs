namespace Configuration
{
    /// <summary>
    /// The general part of the presence simulation page; its channels
    /// (<see cref="PresenceSimulationChannel"/>) are its clInteractionUnits.
    /// wObjectReferenceExternal is the object Function, the next one the object Stop.
    /// </summary>
    public class PresenceSimulationGeneral : InteractionUnit
    {
        public RecordingSpan enRecordingSpan;
        /// <summary>
        /// Recording mode until the user sets one.
        /// </summary>
        public Timing.RecordingMode enRecordingMode;
        public StartDelay enStartDelay;
    }
}
