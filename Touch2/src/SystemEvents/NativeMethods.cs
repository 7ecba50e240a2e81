using System.Runtime.InteropServices;

namespace SystemEvents
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Runs the application, or sets the named event "\\.\Notifications\NamedEvents\name",
        /// when the system event occurs; NotificationEvent.None removes the registration.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern bool CeRunAppAtEvent(string strAppName, NotificationEvent enWhichEvent);
    }
}
