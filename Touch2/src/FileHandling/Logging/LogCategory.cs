namespace FileHandling.Logging
{
    /// <summary>
    /// Category of a log line, valued like the lowest <see cref="LogLevel"/> that writes it. The
    /// spellings of one meaning share one value.
    /// </summary>
    public enum LogCategory
    {
        Error = 0,
        ERR = Error,
        enError = Error,
        FW_ERROR = Error,
        Exception = Error,
        Warning = 1,
        WARN = Warning,
        Info = 2,
        COMM = Info,
        Interactive = 3
    }
}
