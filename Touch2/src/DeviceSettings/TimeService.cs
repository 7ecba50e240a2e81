using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Settings of the time service: automatic change between summer and winter time, and time
    /// synchronization over the network (SNTP). The service reads them when the device starts, so a
    /// change takes effect after a reboot.
    /// </summary>
    public static class TimeService
    {
        private const string m_cstrRegistryKeyTimeService = @"Services\TIMESVC";
        private const string m_cstrRegistryValueAutoDst = "AutoDST";
        private const string m_cstrRegistryValueAutoUpdate = "AutoUpdate";

        /// <summary>
        /// Returns true if the setting changed, so a reboot is necessary.
        /// </summary>
        public static bool boSetAutoChangeSummerWinter(bool boEnable)
        {
            return boSet(m_cstrRegistryValueAutoDst, boEnable);
        }

        /// <summary>
        /// Returns true if the setting changed, so a reboot is necessary.
        /// </summary>
        public static bool boSetTimeSynchronization(bool boEnable)
        {
            return boSet(m_cstrRegistryValueAutoUpdate, boEnable);
        }

        public static bool boGetAutoChangeWinterSummer()
        {
            return boGet(m_cstrRegistryValueAutoDst);
        }

        public static bool boGetTimeSynchronization()
        {
            return boGet(m_cstrRegistryValueAutoUpdate);
        }

        private static bool boGet(string strValue)
        {
            return (int)Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTimeService).GetValue(strValue, 0) != 0;
        }

        private static bool boSet(string strValue, bool boEnable)
        {
            if (boGet(strValue) == boEnable)
            {
                return false;
            }
            Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTimeService).SetValue(strValue, boEnable ? 1 : 0);
            return true;
        }
    }
}
