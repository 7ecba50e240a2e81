namespace Configuration
{
    /// <summary>
    /// The general part of a timer page; its channels (<see cref="TimerChannel"/>) are its
    /// clInteractionUnits, and its lock object, if lockable, is wObjectReferenceInternal.
    /// </summary>
    public class TimerGeneral : InteractionUnit
    {
        public bool boEnableUserEdit;
        public bool boLockable;
    }
}
