using System;
using System.Runtime.InteropServices;

namespace SoundPlaying
{
    /// <summary>
    /// Sounds of the panel (alarm and beep), played by Windows CE.
    /// </summary>
    public static class SoundPlayer
    {
        private const uint cdwAsync = 0x0001;
        private const uint cdwMemory = 0x0004;
        private const uint cdwLoop = 0x0008;
        private const uint cdwFileName = 0x00020000;

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern bool PlaySound(string strSound, IntPtr hModule, uint dwFlags);

        [DllImport("coredll.dll", EntryPoint = "PlaySound")]
        private static extern bool PlaySound(byte[] abSound, IntPtr hModule, uint dwFlags);

        /// <summary>
        /// Plays a wave file, over and over while boLoop, until Stop.
        /// </summary>
        public static void Play(string strFile, bool boLoop)
        {
            PlaySound(strFile, IntPtr.Zero, cdwAsync | cdwFileName | (boLoop ? cdwLoop : 0));
        }

        /// <summary>
        /// Plays a wave held in memory once.
        /// </summary>
        public static void Play(byte[] abWave)
        {
            PlaySound(abWave, IntPtr.Zero, cdwAsync | cdwMemory);
        }

        /// <summary>
        /// Stops the sound playing.
        /// </summary>
        public static void Stop()
        {
            PlaySound((string)null, IntPtr.Zero, 0);
        }
    }
}
