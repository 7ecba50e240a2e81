using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Rotation of the display, kept in the registry where the display driver reads it when the
    /// device starts; a change takes effect after a reboot.
    /// </summary>
    public static class DisplayRotation
    {
        private const string m_cstrRegistryKeyRotation = @"System\GDI\Rotation";
        private const string m_cstrRegistryValueAngle = "Angle";

        /// <summary>
        /// The orientations are numbered clockwise in steps of 90 degrees; for example 180 degrees is
        /// LandscapeMirror.
        /// </summary>
        public static Configuration.Orientation GetOrientation()
        {
            object clAngle = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyRotation).GetValue(m_cstrRegistryValueAngle, 0);
            return (Configuration.Orientation)((int)clAngle / 90);
        }

        public static void SetOrientation(Configuration.Orientation enOrientation)
        {
            Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyRotation).SetValue(m_cstrRegistryValueAngle, (int)enOrientation * 90);
        }
    }
}
