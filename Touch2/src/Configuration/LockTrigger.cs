namespace Configuration
{
    /// <summary>
    /// Value of a lock object that locks (configurator: LockOperation = 0, lock with 1;
    /// InvertedOperation = 1, lock with 0).
    /// </summary>
    public enum LockTrigger : byte
    {
        LockOperation = 0,
        InvertedOperation = 1
    }
}
