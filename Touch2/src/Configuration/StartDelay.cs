namespace Configuration
{
    /// <summary>
    /// Delay before the presence simulation starts, as the configurator numbers it.
    /// </summary>
    public enum StartDelay : byte
    {
        NoDelay = 0,
        Delay30Seconds = 1,
        Delay1Minute = 2,
        Delay5Minutes = 3
    }
}
