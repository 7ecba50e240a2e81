using System;
using System.Text;
using System.Security.Permissions;
using System.Diagnostics;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecFwk;

namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
	/// <summary>
	/// a log listener class for the trace messages to be written to the ETS log file.
	/// Use with Trace.WriteLine only.
	/// The identifier "E#", "W#" or "I#" at the start of the line can
	/// be used to control the severity level (ERROR, WARNING, INFO). 
	/// 
	/// </summary>
// this cannot be moved to the assembly.cs because it would
// then appear in the IDL and MIDL would complain (wrong base class).
	[ComVisible(false)]		
	public class EtsLogTraceListener : TraceListener
	{
		ILogSource m_clLogSource;
		StringBuilder m_clCurrentLine;

		public EtsLogTraceListener()
		{
			// If the host log source cannot be created the failure is swallowed; m_clLogSource
			// stays null and every message is then dropped.
			try
			{
				m_clLogSource = new LogSourceClass();
				((ILogSourceDisp)m_clLogSource).Source = "IxlavikTouchPanelV20";
			}
			catch (Exception)
			{
			}

			m_clCurrentLine = new StringBuilder();
		} // ctor

		/// <summary>
		/// Text is buffered until a write ends in a newline; that trailing "\n" is stripped and the
		/// whole buffered line is sent as one log entry.
		/// </summary>
		public override void Write(string strMessage)
		{
			if (strMessage.EndsWith("\n"))
			{
				WriteLine(strMessage.Substring(0, strMessage.Length - 1));
			}
			else
			{
				m_clCurrentLine.Append(strMessage);
			}
		} // Write

		public override void WriteLine(string strMessage)
		{
			string strFormatted;

			// Joins any text buffered by Write with this message, then empties the buffer so the
			// next line starts fresh.
			if (m_clCurrentLine.Length > 0)
			{
				m_clCurrentLine.Append(strMessage);
				strFormatted = m_clCurrentLine.ToString();
				m_clCurrentLine.Length = 0;
			}
			else
			{
				strFormatted = strMessage;
			}

			LOGSEVERITY enSeverity = LOGSEVERITY.LOGSEVERITY_INFORMATION;

			// A two-character prefix such as "E#" picks the severity and is removed; an unknown
			// letter before '#' leaves the text unchanged at information level. Example: "W#low"
			// logs "low" as a warning.
			if (strFormatted.Length >= 2 && strFormatted[1] == '#')
			{
				switch (strFormatted[0])
				{
					case 'E':
						enSeverity = LOGSEVERITY.LOGSEVERITY_ERROR;
						strFormatted = strFormatted.Substring(2);
						break;
					case 'W':
						enSeverity = LOGSEVERITY.LOGSEVERITY_WARNING;
						strFormatted = strFormatted.Substring(2);
						break;
					case 'I':
						enSeverity = LOGSEVERITY.LOGSEVERITY_INFORMATION;
						strFormatted = strFormatted.Substring(2);
						break;
					case '1':
						enSeverity = LOGSEVERITY.LOGSEVERITY_LEVEL1;
						strFormatted = strFormatted.Substring(2);
						break;
					case '2':
						enSeverity = LOGSEVERITY.LOGSEVERITY_LEVEL2;
						strFormatted = strFormatted.Substring(2);
						break;
				} // switch
			}


			if (m_clLogSource != null)
			{
				m_clLogSource.Log(enSeverity, strFormatted);
			}
		} // WriteLine


		/// <summary>
		/// Releases the COM log source once and sets it to null, so later writes and IsLogEnabled
		/// become no-ops instead of using a released object.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_clLogSource != null)
			{
				if (Marshal.IsComObject(m_clLogSource))
				{
					Marshal.ReleaseComObject(m_clLogSource);
				}
				m_clLogSource = null;
			}
			base.Dispose(disposing);
		}

		public bool IsLogEnabled(LOGSEVERITY enSev)
		{
			if (m_clLogSource != null)
			{
				return m_clLogSource.get_LogEnabled(enSev);
			}
			else
			{
				return false;
			}
		}
	} // class EtsLogTraceListener
} //namespace Ixlavik.TouchPanel2V20.EtsPlugin
