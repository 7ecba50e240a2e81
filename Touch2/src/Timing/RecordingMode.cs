namespace Timing
{
    /// <summary>
    /// What the presence simulation does while it is on, as the configurator numbers it.
    /// </summary>
    public enum RecordingMode : byte
    {
        Stop = 0,
        Record = 1,
        Play = 2
    }
}
