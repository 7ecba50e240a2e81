namespace Configuration
{
    /// <summary>
    /// A timer channel; its switch times (<see cref="TimerSwitchTime"/>) are its
    /// clInteractionUnits. wObjectReferenceExternal is the first object of its function, and
    /// wObjectReferenceInternal its lock object if it is lockable.
    /// </summary>
    public class TimerChannel : InteractionUnit
    {
        public TimeChannelFunc enFunction;
        /// <summary>
        /// Panel scene recalled by a scene channel when scenes are panel scenes (Scene1..8).
        /// </summary>
        public ButtonFunction enSceneFunction;
        /// <summary>
        /// True: scenes are scene numbers sent on the bus (the configurator's new scene
        /// philosophy); false: panel scenes.
        /// </summary>
        public bool boSceneNumbers;
        public DataPointTypeValueView enValueType;
        /// <summary>
        /// True: the thermostat mode is sent on one KNX mode object; false: on the objects
        /// comfort, night, protection and dew point.
        /// </summary>
        public bool boThermostatModeObject;
        public bool boLockable;
        public LockBehavior enLockBehavior;
        public bool boSendOnUnlock;
    }
}
