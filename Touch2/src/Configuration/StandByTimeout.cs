namespace Configuration
{
    /// <summary>
    /// Time without a touch until stand-by; the value is the number of minutes.
    /// </summary>
    public enum StandByTimeout : byte
    {
    }
}
