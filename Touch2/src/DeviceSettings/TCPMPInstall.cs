/*
 * Checks for a media player package and installs it on the device. boTCPMPInstalled treats the
 * player as installed when its registry key holds at least one value, creating an empty key if
 * none exists. Install runs the package loader through cmd /C with /noaskdest and blocks until it
 * exits, wrapping any exception in a DeviceSettingsException.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;


namespace DeviceSettings
{
    public static class TCPMPInstall
    {
        #region Constants

        private const string m_cstrRegistryKeyTCPMP = @"SOFTWARE\Apps\TCPMP The Core Pocket Media Player";
        private const string m_cstrWCELoad = "wceload.exe";
        /// <summary>
        /// The leading space separates the path from /noaskdest, and the embedded quotes keep the
        /// path, which contains a space, together as one argument.
        /// </summary>
        private const string m_cstrTCPMPCabFile = @" ""\Program Files\tcpmp.all.0.72RC1.cab""";

        #endregion

        #region Interface

        public static bool boTCPMPInstalled()
        {
            // get registry key for TCPMP
            RegistryKey objRegKeyTCPMP = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTCPMP);            
            // if value count is greater than 0, TCPMP is installed
            return (objRegKeyTCPMP.ValueCount > 0);                        
        }

        public static void Install()
        {
            try
            {
                Process objTCPMPInstProc = new Process();

                objTCPMPInstProc.StartInfo.FileName = "cmd";

                objTCPMPInstProc.StartInfo.Arguments = " /C " +
                                                        m_cstrWCELoad +
                                                        " /noaskdest " +
                                                        m_cstrTCPMPCabFile;
                objTCPMPInstProc.Start();

                // The exit code is not read; only exceptions thrown while creating, starting or
                // waiting for the process reach the catch below.
                objTCPMPInstProc.WaitForExit();
            }
            catch(Exception ex)
            {
                throw new DeviceSettingsException("Media Player installation failed! Please update the Firmware with the ETS", ex);
            }
        }

        #endregion
    }
}
