namespace Configuration
{
    /// <summary>
    /// Volume; the value is the percentage (0..100 in steps of 10).
    /// </summary>
    public enum Volume : byte
    {
    }
}
