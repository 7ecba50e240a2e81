namespace Configuration
{
    /// <summary>
    /// What the clock shows.
    /// </summary>
    public enum ClockViewMode : byte
    {
        NOTHING = 0,
        TIME = 1,
        DATE = 2,
        BOTH = 3
    }
}
