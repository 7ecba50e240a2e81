/*
 * Reads and writes per-user settings as named values in a registry key under the current user's
 * Software key, nested as company, product and version subkeys. GetRegistryKey walks that chain
 * one level at a time: for reading it returns null as soon as a level is missing, and for writing
 * it creates each missing level. Get converts a stored value to the requested type, the overload
 * that takes a default falls back to it when nothing is stored, and Set deletes the value when
 * given null. FtpProxy builds a proxy endpoint from three such settings.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Ixlavik.TouchPanel2V20.Common;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Per-user settings stored under HKCU\Software\Ixlavik AG\TouchPanel2\2.0. The version is part
	/// of the path, so settings are separate for each product version.
	/// </summary>
	public abstract class GlobalUserSettings
	{
        /// <summary>
        /// These constants name the subkeys in nesting order, and RegistryPath formats the same
        /// chain as a path string.
        /// </summary>
        const string CompanyName = "Ixlavik AG";
        const string ProductName = "TouchPanel2";
        const string ProductVersion = "2.0";

        /// <summary>
        /// Returns null when any key in the chain or the value itself is absent. A stored value
        /// that is not already of clType is converted with Convert.ChangeType, so a stored int 21
        /// asked for as UInt16 comes back as (ushort)21. A null clType returns the raw value.
        /// </summary>
        public static object Get(string strSetting, Type clType)
        {
            RegistryKey clKey = GetRegistryKey(false);
            if (clKey == null)
            {
                return null;
            }

            Object clValue = clKey.GetValue(strSetting);
            if (clValue != null && clType != null && !clType.IsInstanceOfType(clValue))
            {
                clValue = Convert.ChangeType(clValue, clType);
            }

            return clValue;
        }

        /// <summary>
        /// The default's runtime type chooses the conversion, so clDefault must be non-null; a
        /// missing key or value returns clDefault itself.
        /// </summary>
        public static object Get(string strSetting, object clDefault)
        {
            Object clValue = Get(strSetting, clDefault.GetType());
            if (clValue == null)
            {
                return clDefault;
            }

            return clValue;
        }

        /// <summary>
        /// Opens the key for writing, creating the chain if needed. With a null value the setting
        /// is removed, and because throwOnMissingValue is false, deleting a value that is not there
        /// does not throw.
        /// </summary>
        public static void Set(string strSetting, object value)
        {
            RegistryKey key = GetRegistryKey(true);

            if (value == null)
            {
                key.DeleteValue(strSetting, false);
                return;
            }

            key.SetValue(strSetting, value);
        }

        public static String RegistryPath
        {
            get
            {
                return String.Format("Software\\{0}\\{1}\\{2}",
                    CompanyName,
                    ProductName,
                    ProductVersion);
            }
        }

        public static RegistryKey GetRegistryKey(bool boWritable)
        {
            // Each level is opened with the requested access, so a key returned for writing stays
            // writable all the way down.
            RegistryKey clKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", boWritable);
            if (clKey == null)
            {
                if (!boWritable)
                {
                    return null;
                }
                clKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software");
            }

            RegistryKey clCompanyKey = clKey.OpenSubKey(CompanyName, boWritable);
            if (clCompanyKey == null)
            {
                if (!boWritable)
                {
                    return null;
                }
                clCompanyKey = clKey.CreateSubKey(CompanyName);
            }

            RegistryKey clProductKey = clCompanyKey.OpenSubKey(ProductName, boWritable);
            if (clProductKey == null)
            {
                if (!boWritable)
                {
                    return null;
                }
                clProductKey = clCompanyKey.CreateSubKey(ProductName);
            }

            RegistryKey clVersionKey = clProductKey.OpenSubKey(ProductVersion, boWritable);
            if (clVersionKey == null)
            {
                if (!boWritable)
                {
                    return null;
                }
                clVersionKey = clProductKey.CreateSubKey(ProductVersion);
            }

            return clVersionKey;
        }

        public static FtpServer FtpProxy
        {
            get
            {
                // A proxy is returned only when UseFtpProxy is stored as true; with no stored
                // value the default false makes this null.
                if (!((bool)Get("UseFtpProxy", false)))
                {
                    return null;
                }
                else
                {
                    // A missing address falls back to an empty string and a missing port to 8021.
                    return new FtpServer(
                        (String)Get("ProxyAddress", ""),
                        (UInt16)Get("ProxyPort", (UInt16)8021));
                }
            }
        }
	}
}
