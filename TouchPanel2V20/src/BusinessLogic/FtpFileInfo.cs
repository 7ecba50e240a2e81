/*
 * Immutable record of one remote file's name, attributes, last write time and length in bytes.
 * Only code in this assembly can create it, through the internal constructor, and callers read the
 * values back through the get-only properties.
 */
using System.IO;
using System;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for FtpFileInfo.
	/// </summary>
	public class FtpFileInfo
	{
		private String m_strName;
		private FileAttributes m_enAttributes;
		private DateTime m_stLastWriteTime;
		private Int64 m_lLength;

		/// <summary>
		/// Stores the four values exactly as given, with no checks.
		/// </summary>
		internal FtpFileInfo(String strName, FileAttributes enAttributes, DateTime stLastWriteTime, Int64 lLength)
		{
			this.m_strName = strName;
			this.m_enAttributes = enAttributes;
			this.m_stLastWriteTime = stLastWriteTime;
			this.m_lLength = lLength;
		}

		public String Name
		{
			get
			{
				return this.m_strName;
			}
		}
		public FileAttributes Attributes
		{
			get
			{
				return this.m_enAttributes;
			}
		}
		public DateTime LastWriteTime
		{
			get
			{
				return this.m_stLastWriteTime;
			}
		}
		public Int64 Length
		{
			get
			{
				return this.m_lLength;
			}
		}
	}
}
