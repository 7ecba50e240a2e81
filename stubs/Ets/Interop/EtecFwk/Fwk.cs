// Stands in for ETS's COM interop (EIBA.Interop.EtecFwk): the framework services the plug-in uses.
// The log goes to the standard error output. The localiser is not registered in this stand-in, so
// its caller falls back to English.
using System;
using System.Runtime.InteropServices;

namespace EIBA.Interop.EtecFwk
{
	/// <summary>
	/// Formats values as ETS shows them; here group addresses in three levels.
	/// </summary>
	public class FormatterParserClass
	{
		public string Format(int dwValue, string strType, int dwFlags)
		{
			return string.Format("{0}/{1}/{2}", (dwValue >> 11) & 0x1F, (dwValue >> 8) & 0x07, dwValue & 0xFF);
		}
	}

	public interface ILocalise
	{
		void GetDefaultLCID(out uint lcid);
	}

	/// <summary>
	/// Not registered here: its caller releases it with Marshal.ReleaseComObject, which takes only
	/// real COM objects, and takes English (0x0409) when it cannot be created.
	/// </summary>
	public class LocaliseClass : ILocalise
	{
		public LocaliseClass()
		{
			throw new COMException("Class not registered", unchecked((int)0x80040154));
		}

		public void GetDefaultLCID(out uint lcid)
		{
			lcid = 0x0409;
		}
	}

	/// <summary>
	/// The framework manager; it offers no services here.
	/// </summary>
	public class FwkManagerClass : EIBA.Interop.EtecDOM.UCOMIServiceProvider
	{
		public void QueryService(ref Guid guidService, ref Guid riid, out object ppv)
		{
			ppv = null;
		}
	}

	public enum LOGSEVERITY
	{
		LOGSEVERITY_ERROR,
		LOGSEVERITY_WARNING,
		LOGSEVERITY_INFORMATION,
		LOGSEVERITY_LEVEL1,
		LOGSEVERITY_LEVEL2
	}

	public interface ILogSource
	{
		void Log(LOGSEVERITY enSeverity, string strText);
		bool get_LogEnabled(LOGSEVERITY enSeverity);
	}

	public interface ILogSourceDisp
	{
		string Source { set; }
	}

	/// <summary>
	/// Writes errors and warnings to the standard error output.
	/// </summary>
	public class LogSourceClass : ILogSource, ILogSourceDisp
	{
		private string m_strSource;

		public string Source
		{
			set { m_strSource = value; }
		}

		public void Log(LOGSEVERITY enSeverity, string strText)
		{
			if (get_LogEnabled(enSeverity))
			{
				Console.Error.WriteLine("{0} {1}: {2}", m_strSource, enSeverity.ToString().Substring(12), strText);
			}
		}

		public bool get_LogEnabled(LOGSEVERITY enSeverity)
		{
			return enSeverity <= LOGSEVERITY.LOGSEVERITY_WARNING;
		}
	}
}
