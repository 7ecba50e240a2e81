/*
 * Shows and hides the Windows CE input panel by passing an on or off flag to SipShowIM in coredll.
 */
using System.Runtime.InteropServices;

namespace DeviceSettings
{
    /// <summary>
    /// The input panel (on-screen keyboard) of Windows CE.
    /// </summary>
    public static class SoftKeyboard
    {
        /// <summary>
        /// Flags passed to SipShowIM: Hide sends 0 and Show sends 1.
        /// </summary>
        private const uint m_cdwSipfOff = 0;
        private const uint m_cdwSipfOn = 1;

        [DllImport("coredll.dll")]
        private static extern bool SipShowIM(uint dwFlag);

        public static void Show()
        {
            SipShowIM(m_cdwSipfOn);
        }

        public static void Hide()
        {
            SipShowIM(m_cdwSipfOff);
        }
    }
}
