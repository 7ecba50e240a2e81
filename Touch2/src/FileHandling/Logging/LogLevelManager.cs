namespace FileHandling.Logging
{
    /// <summary>
    /// Log level management; its namespace is the XML namespace of the settings files.
    /// </summary>
    public static class LogLevelManager
    {
    }
}
