namespace Configuration
{
    /// <summary>
    /// Display-off object that switches the display off in stand-by: none, or its 1 -> 0 or 0 -> 1 edge.
    /// </summary>
    public enum DisplayStandByOff : byte
    {
        None = 0,
        OneZero = 1,
        ZeroOne = 2
    }
}
