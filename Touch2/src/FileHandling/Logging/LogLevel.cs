namespace FileHandling.Logging
{
    /// <summary>
    /// Log level of a log file: a line is written if its category is not above the level.
    /// </summary>
    public enum LogLevel
    {
        Error,
        Warning,
        Info,
        Interactive
    }
}
