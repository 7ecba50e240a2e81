namespace Configuration
{
    /// <summary>
    /// A lock module: its external object (wObjectReferenceExternal) locks, and its internal
    /// object (wObjectReferenceInternal) forwards the lock to the units linked to it.
    /// </summary>
    public class LockModule : InteractionUnit
    {
        public LockTrigger enLockTrigger;
    }
}
