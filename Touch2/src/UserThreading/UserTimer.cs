namespace UserThreading
{
    /// <summary>
    /// Timers of the application's own threads.
    /// </summary>
    public static class UserTimer
    {
        /// <summary>
        /// Detaches the user timers before the application exits. The application starts no user
        /// timer, so there is nothing to detach.
        /// </summary>
        public static void Detach()
        {
        }
    }
}
