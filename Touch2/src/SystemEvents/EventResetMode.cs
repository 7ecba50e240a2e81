namespace SystemEvents
{
    /// <summary>
    /// How a <see cref="NamedEvents"/> is reset after releasing a waiting thread.
    /// </summary>
    public enum EventResetMode
    {
        /// <summary>
        /// Reset as soon as one waiting thread is released.
        /// </summary>
        AutoReset = System.Threading.EventResetMode.AutoReset
    }
}
