/*
 * Manages the device's FTP daemon settings under Comm\FTPD in the local machine registry and its
 * NTLM user accounts through Ntlmssp.dll. The FTP methods open or create the key and write the
 * enable flag, default directory, anonymous flag and user list. The account methods add, delete
 * and enumerate users by P/Invoke; enumeration copies each name into a fixed 50-character buffer
 * struct. DeleteAllUsers chains enumeration and deletion, and a false result from the add or
 * delete call becomes a DeviceSettingsException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace DeviceSettings
{
    static class UserAccounts
    {
        #region Constants

        private const string m_cstrRegistryKeyFtpD = @"Comm\FTPD";
        private const string m_cstrRegistryValueUserList = "UserList";
        private const string m_cstrRegistryValueFtpEnable = "IsEnabled";
        private const string m_cstrRegistryValueAllowAnonymous = "AllowAnonymous";
        private const string m_cstrRegistryValueDefaultDir = "DefaultDir";

        /// <summary>
        /// Capacity in chars of the enumeration buffer; clGetUsers writes it back into cchData
        /// before every NTLMEnumUser call because that count is passed by ref.
        /// </summary>
        private const byte m_cbMaxNrOfChars = 50;

        #endregion
        #region Interface

        #region DLL imports

        [DllImport("Ntlmssp.dll")]
        private static extern bool NTLMSetUserInfo(string pszUser, string pszPassword);

        [DllImport("Ntlmssp.dll")]
        private static extern bool NTLMDeleteUser(string pszUser);

        /// <summary>
        /// Fills pszUser with the user at dwIndex, with pcchUser carrying the buffer size in chars;
        /// clGetUsers stops at the first false result.
        /// </summary>
        [DllImport("Ntlmssp.dll")]
        private unsafe static extern bool NTLMEnumUser(uint dwIndex, char* pszUser, ref uint pcchUser);

        #endregion

        /// <summary>
        /// Returns true only when IsEnabled is stored as a DWORD greater than zero; a missing
        /// value, or one of another type such as a string, reads as disabled.
        /// </summary>
        static public bool boFtpEnabled()
        {                     
            // create/open FTP-Deamon registry key
            RegistryKey objFtpKey = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyFtpD);            

            // get FTP-Deamon state value
            object objFtpEnable = objFtpKey.GetValue(m_cstrRegistryValueFtpEnable);

            // return bool result
            bool boEnabled = (objFtpEnable is int) && ((int)objFtpEnable > 0);
            return boEnabled;            
        }

        static public void SetFtpServerState(bool boEnable)
        {        
            // this parameter is needed for disabling an anonymous logon..
            int iDisableAlwaysAcceptAnonymous = 0;

            // create/open FTP-Deamon registry key
            RegistryKey objFtpKey = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyFtpD);           

            // create pramater for enabling or disabling server
            int iSetFtpDaemon;

            // Enabling also sets DefaultDir to GUI.GUI.cstrFTPExchangeDirectory and writes 0 to
            // AllowAnonymous; disabling writes only IsEnabled = 0 and leaves both of those values
            // as they were.
            if (boEnable)
            {                                                        
                iSetFtpDaemon = 1;
                // Makes sure, that only "my" path can be accessd by FTP (Important, because default is "My documents")                
                objFtpKey.SetValue(m_cstrRegistryValueDefaultDir, GUI.GUI.cstrFTPExchangeDirectory, RegistryValueKind.String);                
                // This is needed for disabling the anonymous logon- necessary for safety. Log on with username/ password is
                // now the only possibility.
                objFtpKey.SetValue(m_cstrRegistryValueAllowAnonymous, iDisableAlwaysAcceptAnonymous);                                                      
            }
            else
            {
                iSetFtpDaemon = 0;                
            }

            // Set Ftp_D state
            objFtpKey.SetValue(m_cstrRegistryValueFtpEnable, iSetFtpDaemon);            
        }

        static public void SetFtpUser(string strUser)
        {
            RegistryKey objFtpKey =
                    Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyFtpD);

            // Overwrites the whole UserList value with strUser, and Flush writes the key out right
            // away instead of waiting for the system to do it.
            objFtpKey.SetValue(m_cstrRegistryValueUserList, strUser);

            objFtpKey.Flush();
        }

        #region Add/ delete/ get users

        static public void DeleteUser(string strUser)
        {            
            if (!NTLMDeleteUser(strUser))
            {
                throw new DeviceSettingsException("The user " + strUser + " could not be deleted");

            }
                       
        }
        
        static public void DeleteAllUsers()
        {
            // The full list is collected before any deletion; a delete that fails throws out of
            // the loop, so the users after it stay in place.
            List<string> clUsers = clGetUsers();

            foreach(string strUser in clUsers)
            {
                DeleteUser(strUser);
            }
        }

        static public void AddUser(string strUserName, string strPassword)
        {            
            if (!NTLMSetUserInfo(strUserName, strPassword))
            {
                throw new DeviceSettingsException("The user " + strUserName + " could not be added!");
            }
        }

        static public unsafe List<string> clGetUsers()
        {
            tStData stUserInfo = new tStData();                   
            // stUserInfo is a local, so its address can be taken without pinning, and the pointer
            // addresses the start of its 50-char buffer.
            char* pcData = (char*)(&stUserInfo);

            uint uiIndex = 0;
            uint cchData = m_cbMaxNrOfChars;
            
            List<string> clUsers = new List<string>();
            
            while (NTLMEnumUser(uiIndex, pcData, ref cchData))
            {
                // achData converts to a char*, so the string is read up to the first null
                // character the native call wrote.
                string strUser = new string(stUserInfo.achData);
                clUsers.Add(strUser);
                uiIndex ++;
                cchData = m_cbMaxNrOfChars;
            }

            return clUsers;
        }

        #endregion 

        #endregion
        #region Internal

        /// <summary>
        /// Size fixes the struct at 50 UTF-16 chars, 100 bytes, which matches the count passed in
        /// cchData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = m_cbMaxNrOfChars*sizeof(char))]
        unsafe private struct tStData
        {
            public fixed char achData[m_cbMaxNrOfChars];
        }

        #endregion
    }
}
