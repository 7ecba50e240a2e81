namespace Configuration
{
    /// <summary>
    /// A logic gate. Its inputs (<see cref="LogicInput"/>) and its output (<see cref="LogicOutput"/>)
    /// are its clInteractionUnits; its lock object, if lockable, is wObjectReferenceInternal.
    /// </summary>
    public class LogicGate : InteractionUnit
    {
        public GateType enGateType;
        /// <summary>
        /// True: the output is sent on every input telegram; false: only when it changes.
        /// </summary>
        public bool boOutputAlways;
        public bool boDelayEnable;
        /// <summary>
        /// Output delay in 0.1 s.
        /// </summary>
        public ushort wOutputDelay;
        public bool boFilterEnable;
        /// <summary>
        /// Filter: true sends only 0 telegrams, false only 1 telegrams.
        /// </summary>
        public bool boFilterOnlyOff;
        public bool boLockable;
        public LockBehavior enLockBehavior;
        public bool boSendOnUnlock;
    }
}
