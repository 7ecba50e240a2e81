using System;
using System.Runtime.InteropServices;

namespace DeviceSettings
{
    /// <summary>
    /// Local date and time of the system.
    /// </summary>
    public static class SystemTime
    {
        public delegate void SystemTimeUpdatedDelegate();

        /// <summary>
        /// Raised after the system time was set.
        /// </summary>
        public static event SystemTimeUpdatedDelegate SystemTimeUpdated;

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        [DllImport("coredll.dll")]
        private static extern bool SetLocalTime(ref SYSTEMTIME stSystemTime);

        /// <summary>
        /// Sets the local time if it differs from the current one by more than the tolerance, and
        /// returns the difference in seconds. For example the time sent on the bus every minute is
        /// set with a tolerance of 5 s, a time entered with none.
        /// </summary>
        public static int sdwSetSystemDateTime(DateTime stDateTime, int sdwToleranceSeconds)
        {
            int sdwDifference = (int)(stDateTime - DateTime.Now).TotalSeconds;
            if (Math.Abs(sdwDifference) > sdwToleranceSeconds)
            {
                SYSTEMTIME stSystemTime = new SYSTEMTIME();
                stSystemTime.wYear = (ushort)stDateTime.Year;
                stSystemTime.wMonth = (ushort)stDateTime.Month;
                stSystemTime.wDayOfWeek = (ushort)stDateTime.DayOfWeek;
                stSystemTime.wDay = (ushort)stDateTime.Day;
                stSystemTime.wHour = (ushort)stDateTime.Hour;
                stSystemTime.wMinute = (ushort)stDateTime.Minute;
                stSystemTime.wSecond = (ushort)stDateTime.Second;
                stSystemTime.wMilliseconds = (ushort)stDateTime.Millisecond;
                if (!SetLocalTime(ref stSystemTime))
                {
                    throw new DeviceSettingsException("The system time could not be set: " + stDateTime);
                }
                if (SystemTimeUpdated != null)
                {
                    SystemTimeUpdated();
                }
            }
            return sdwDifference;
        }
    }
}
