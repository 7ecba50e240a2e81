namespace Configuration
{
    /// <summary>
    /// Span of a presence simulation recording, as the configurator numbers it.
    /// </summary>
    public enum RecordingSpan : byte
    {
        Day = 0,
        Week = 1
    }
}
