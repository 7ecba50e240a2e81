namespace Locking
{
    /// <summary>
    /// State of a lock object, valued as its telegram: 0 unlocked, 1 locked. The files spell the
    /// states differently; each spelling is an alias.
    /// </summary>
    public enum LockingState : byte
    {
        Unlocked = 0,
        Released = Unlocked,
        Locked = 1,
        Lock = Locked
    }
}
