namespace Configuration
{
    /// <summary>
    /// Interval in which the panel as time master sends time and date.
    /// </summary>
    public enum TimeDateAutoSend : byte
    {
        PerMinute = 0,
        PerHour = 1,
        PerDay = 2
    }
}
