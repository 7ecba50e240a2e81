namespace SystemEvents
{
    /// <summary>
    /// System notifications of Windows CE (CeRunAppAtEvent).
    /// </summary>
    public enum NotificationEvent
    {
        /// <summary>
        /// No notification: removes a registration.
        /// </summary>
        None = 0,
        /// <summary>
        /// The system time was changed.
        /// </summary>
        TimeChange = 1
    }
}
