namespace Configuration
{
    /// <summary>
    /// Meaning of a DPT 5.00x value (configurator: Percent = 0, Angle = 1); Normal, the raw
    /// value, is the panel's own.
    /// </summary>
    public enum ViewFormat : byte
    {
        Normal = 2
    }
}
