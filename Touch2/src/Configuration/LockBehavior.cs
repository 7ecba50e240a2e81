namespace Configuration
{
    /// <summary>
    /// Reaction of a button or module to its lock object, as the configurator numbers it.
    /// </summary>
    public enum LockBehavior : byte
    {
        KeepStateAndLock = 0,
        NoReaction = KeepStateAndLock,
        OnAndLock = 1,
        OffAndLock = 2
    }
}
