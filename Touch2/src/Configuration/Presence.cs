namespace Configuration
{
    /// <summary>
    /// Presence object that ends stand-by: none, or its 1 -> 0 or 0 -> 1 edge.
    /// </summary>
    public enum Presence : byte
    {
        None = 0,
        OneZero = 1,
        ZeroOne = 2
    }
}
