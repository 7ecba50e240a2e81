using System;
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// The time zones the system knows, and the time zone of the device, which is kept in the
    /// registry and identified by its standard name.
    /// </summary>
    public static class TimeZones
    {
        private const string m_cstrRegistryKeyTime = "Time";
        private const string m_cstrRegistryValueStandardName = "StandardName";

        /// <summary>
        /// Name to show and standard name of a time zone
        /// </summary>
        public class TimeZoneNames
        {
            public string strDisplayName;
            public string strStandardName;
        }

        public static TimeZoneNames[] clGetTimeZones()
        {
            ReadOnlyCollection<TimeZoneInfo> clSystemTimeZones = TimeZoneInfo.GetSystemTimeZones();
            TimeZoneNames[] aclTimeZones = new TimeZoneNames[clSystemTimeZones.Count];
            for (int sdwIndex = 0; sdwIndex < aclTimeZones.Length; sdwIndex++)
            {
                aclTimeZones[sdwIndex] = new TimeZoneNames();
                aclTimeZones[sdwIndex].strDisplayName = clSystemTimeZones[sdwIndex].DisplayName;
                aclTimeZones[sdwIndex].strStandardName = clSystemTimeZones[sdwIndex].StandardName;
            }
            return aclTimeZones;
        }

        /// <summary>
        /// The time zone set last, or the local one if none was set.
        /// </summary>
        public static string strGetTimeZoneStandardName()
        {
            return (string)Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTime).GetValue(m_cstrRegistryValueStandardName, TimeZoneInfo.Local.StandardName);
        }

        public static void SetTimeZone(string strStandardName)
        {
            Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTime).SetValue(m_cstrRegistryValueStandardName, strStandardName);
        }
    }
}
