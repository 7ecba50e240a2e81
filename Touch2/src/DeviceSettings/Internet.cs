using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;

namespace DeviceSettings
{
    /// <summary>
    /// Settings of the network adapter and of the proxy, kept in the registry. The network stack
    /// reads the adapter settings when the device starts, so a change takes effect after a reboot.
    /// </summary>
    public static class Internet
    {
        private const string m_cstrRegistryKeyTcpIp = @"Comm\Ethernet1\Parms\TcpIp";
        private const string m_cstrRegistryKeyInternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

        /// <summary>
        /// Returns true if a setting changed, so a reboot is necessary.
        /// </summary>
        public static bool StoreNetworkAdapterSettingsEnableDhcp(string[] astrDns, string[] astrWins)
        {
            RegistryKey clKey = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTcpIp);
            return boSetValue(clKey, "EnableDHCP", 1) | boSetServers(clKey, astrDns, astrWins);
        }

        /// <summary>
        /// Returns true if a setting changed, so a reboot is necessary.
        /// </summary>
        public static bool StoreNetworkAdapterSettingsDisableDhcp(string strIpAddress, string strSubnetMask, string strDefaultGateway, string[] astrDns, string[] astrWins)
        {
            RegistryKey clKey = Registry.LocalMachine.CreateSubKey(m_cstrRegistryKeyTcpIp);
            return boSetValue(clKey, "EnableDHCP", 0)
                | boSetValue(clKey, "IpAddress", new string[] { strIpAddress })
                | boSetValue(clKey, "Subnetmask", new string[] { strSubnetMask })
                | boSetValue(clKey, "DefaultGateway", new string[] { strDefaultGateway })
                | boSetServers(clKey, astrDns, astrWins);
        }

        /// <summary>
        /// The proxy "address:port" is used when enabled; local addresses bypass it if so set.
        /// </summary>
        public static void StoreProxySettings(bool boProxyEnable, string strProxyAddress, string strProxyPort, bool boProxyBypassLocal)
        {
            RegistryKey clKey = Registry.CurrentUser.CreateSubKey(m_cstrRegistryKeyInternetSettings);
            clKey.SetValue("ProxyEnable", boProxyEnable ? 1 : 0);
            clKey.SetValue("ProxyServer", strProxyAddress + ":" + strProxyPort);
            clKey.SetValue("ProxyOverride", boProxyBypassLocal ? "<local>" : "");
        }

        /// <summary>
        /// Reads the current address, mask, gateway and MAC address of the network adapter; empty
        /// strings if there is none.
        /// </summary>
        public static void ReadNetworkSettings(out string strIpAddress, out string strSubnetMask, out string strDefaultGateway, out string strMacAddress)
        {
            strIpAddress = strSubnetMask = strDefaultGateway = strMacAddress = "";
            foreach (NetworkInterface clInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (clInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                IPInterfaceProperties clProperties = clInterface.GetIPProperties();
                foreach (UnicastIPAddressInformation clAddress in clProperties.UnicastAddresses)
                {
                    if (clAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        strIpAddress = clAddress.Address.ToString();
                        strSubnetMask = clAddress.IPv4Mask.ToString();
                        foreach (GatewayIPAddressInformation clGateway in clProperties.GatewayAddresses)
                        {
                            if (clGateway.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                strDefaultGateway = clGateway.Address.ToString();
                                break;
                            }
                        }
                        strMacAddress = BitConverter.ToString(clInterface.GetPhysicalAddress().GetAddressBytes());
                        return;
                    }
                }
            }
        }

        private static bool boSetServers(RegistryKey clKey, string[] astrDns, string[] astrWins)
        {
            return boSetValue(clKey, "DNS", Array.FindAll(astrDns, strServer => !string.IsNullOrEmpty(strServer)))
                | boSetValue(clKey, "WINS", Array.FindAll(astrWins, strServer => !string.IsNullOrEmpty(strServer)));
        }

        /// <summary>
        /// Writes the value if it differs from the one kept; returns true if it did.
        /// </summary>
        private static bool boSetValue(RegistryKey clKey, string strName, object clValue)
        {
            if (strText(clKey.GetValue(strName)) == strText(clValue))
            {
                return false;
            }
            clKey.SetValue(strName, clValue);
            return true;
        }

        private static string strText(object clValue)
        {
            return clValue is string[] ? string.Join(" ", (string[])clValue) : Convert.ToString(clValue);
        }
    }
}
