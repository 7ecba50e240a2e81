/*
 * Plain holder of FTP connection settings, whose public fields callers can change after
 * construction.
 */
using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	public class FtpServer
	{
		public String Host;
		public UInt16 Port;
		public String User;
		public String Password;
		public Boolean Passive;

		/// <summary>
		/// Defaults to port 21 and passive mode. User and Password stay null unless the
		/// four-argument constructor or a later assignment sets them.
		/// </summary>
		public FtpServer(String strHost)
		{
			this.Host = strHost;
			this.Port = 21;
			this.Passive = true;
		}

		public FtpServer(String strHost, UInt16 wPort)
		{
			this.Host = strHost;
			this.Port = wPort;
			this.Passive = true;
		}

		public FtpServer(String strHost, UInt16 wPort, String strUser, String strPassword)
		{
			this.Host = strHost;
			this.Port = wPort;
			this.User = strUser;
			this.Password = strPassword;
			this.Passive = true;
		}

	}

}
