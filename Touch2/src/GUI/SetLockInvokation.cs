namespace GUI
{
    /// <summary>
    /// Shows a unit locked or unlocked, on the unit's thread.
    /// </summary>
    public delegate void SetLockInvokation(bool boLocked);
}
