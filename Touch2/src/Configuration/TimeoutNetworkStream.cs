namespace Configuration
{
    /// <summary>
    /// Time after which a network stream is closed; the value counts 30-second steps.
    /// </summary>
    public enum TimeoutNetworkStream : byte
    {
        NoTimeout = 0
    }
}
