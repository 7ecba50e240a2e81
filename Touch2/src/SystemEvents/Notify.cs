namespace SystemEvents
{
    public static class Notify
    {
        /// <summary>
        /// Notification of application startup.
        /// 
        /// Even if the system is already in a state in which the event has been raised, the Pocket PC OS will immediately run the
        /// application.
        /// </summary>
        /// <param name="whichEvent"></param>
        /// <param name="eventName"></param>
        public static void RegisterNamedEvent(NotificationEvent whichEvent, string eventName)
        {
            // The registration is keyed by eventName under the named-events path. Unregistering
            // must pass the same name.
            NativeMethods.CeRunAppAtEvent(@"\\.\Notifications\NamedEvents\" + eventName, whichEvent);
        }

        //Remove notification of application startup
        public static void UnregisterNamedEvent(string eventName)
        {
            // Passing NotificationEvent.None removes the startup registration for that name.
            NativeMethods.CeRunAppAtEvent(@"\\.\Notifications\NamedEvents\" + eventName, NotificationEvent.None);
        }
    }
}
