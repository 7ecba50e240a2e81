namespace Configuration
{
    /// <summary>
    /// Reaction of a button to its lock object (configurator: KeepStateAndLock = 0,
    /// OnAndLock = 1, OffAndLock = 2).
    /// </summary>
    public enum LockBehavior : byte
    {
        KeepStateAndLock = 0,
        NoReaction = KeepStateAndLock
    }
}
