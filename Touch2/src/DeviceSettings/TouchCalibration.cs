using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Calibration data of the touch screen, which the calibration program writes to the registry.
    /// </summary>
    public static class TouchCalibration
    {
        private const string m_cstrRegistryKeyTouch = @"HARDWARE\DEVICEMAP\TOUCH";
        private const string m_cstrRegistryValueCalibrationData = "CalibrationData";

        /// <summary>
        /// Calibration data saved by <see cref="Backup"/>; null if there was none.
        /// </summary>
        private static object m_clCalibrationData;

        public static void Backup()
        {
            m_clCalibrationData = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTouch).GetValue(m_cstrRegistryValueCalibrationData);
        }

        /// <summary>
        /// Writes back the data saved by <see cref="Backup"/>.
        /// </summary>
        public static void Restore()
        {
            if (m_clCalibrationData != null)
            {
                Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTouch).SetValue(m_cstrRegistryValueCalibrationData, m_clCalibrationData);
            }
        }
    }
}
