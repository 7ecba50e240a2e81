using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Brightness of the display backlight, kept in the registry where the backlight driver reads it.
    /// </summary>
    public static class DisplayBrightness
    {
        private const string m_cstrRegistryKeyBacklight = @"ControlPanel\Backlight";
        private const string m_cstrRegistryValueBrightness = "Brightness";

        /// <summary>
        /// 0 switches the backlight off.
        /// </summary>
        public static void SetBrightness(uint dwBrightness)
        {
            Registry.CurrentUser.CreateSubKey(m_cstrRegistryKeyBacklight).SetValue(m_cstrRegistryValueBrightness, (int)dwBrightness);
        }
    }
}
