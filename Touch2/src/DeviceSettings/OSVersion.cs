/*
 * Reads two string values, an article number and a build date, from the same key under
 * HKEY_LOCAL_MACHINE. Each getter opens the key with CreateSubKey, so calling either one creates
 * the key when it is absent.
 */
using System;
using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Reads out firmware version and build date
    /// </summary>
    public static class OSVersion
    {
        #region Constants

        private const string m_cstrRegistryKeyArticleNr = @"SOFTWARE\Evnezo\MNImage\Version";
        private const string m_cstrRegistryValueArticleNr = "ArticleNr";

        /// <summary>
        /// Same key path as the article number; the two values only differ in their value names.
        /// </summary>
        private const string m_cstrRegistryKeyBuildDate = @"SOFTWARE\Evnezo\MNImage\Version";
        private const string m_cstrRegistryValueBuildDate = "BuildDate";


        #endregion

        #region Interface

        static public string strGetArticleNr()
        {       
            // get registry key main version
            RegistryKey objRegKeyFirmwareVersion = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyArticleNr);
            // The cast yields null when the value is missing, while a value stored with a
            // non-string type throws InvalidCastException.
            string strArticleNr = (string)objRegKeyFirmwareVersion.GetValue(m_cstrRegistryValueArticleNr);

            return strArticleNr;
        }

        static public string strGetBuildDate()
        {
            // get registry key build date            
            RegistryKey objRegKeyImageBuildDate = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyBuildDate);
            string strBuildDate = (string)objRegKeyImageBuildDate.GetValue(m_cstrRegistryValueBuildDate);
            return strBuildDate;
        }

        #endregion
    }
    
}
