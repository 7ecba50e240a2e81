using System;
using System.Runtime.InteropServices;

namespace SoundPlaying
{
    /// <summary>
    /// Sounds of the panel (alarm and beep), played by Windows CE.
    /// </summary>
    public static class SoundPlayer
    {
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern bool PlaySound(string strSound, IntPtr hModule, uint dwFlags);

        /// <summary>
        /// Stops the sound playing.
        /// </summary>
        public static void Stop()
        {
            PlaySound(null, IntPtr.Zero, 0);
        }
    }
}
