namespace Configuration
{
    /// <summary>
    /// Night brightness: none, or by the night object's 1 -> 0 or 0 -> 1 edge.
    /// </summary>
    public enum NightReduction : byte
    {
        None = 0,
        OneZero = 1,
        ZeroOne = 2
    }
}
