// Stands in for the CabLib library (cabinet files), which is not available here: the work is
// handed on to Debian's cabextract and gcab.
using System;
using System.Diagnostics;

namespace CabLib
{
	/// <summary>
	/// Unpacks cabinet files.
	/// </summary>
	public class Extract
	{
		/// <summary>
		/// Unpacks every file of strCabFile into strDestDir.
		/// </summary>
		public void ExtractFile(string strCabFile, string strDestDir)
		{
			Run("cabextract", string.Format("-q -d \"{0}\" \"{1}\"", strDestDir, strCabFile), null);
		}

		/// <summary>
		/// Runs a tool and throws with its error output if it fails.
		/// </summary>
		internal static void Run(string strTool, string strArguments, string strWorkingDir)
		{
			ProcessStartInfo clStart = new ProcessStartInfo(strTool, strArguments);
			clStart.UseShellExecute = false;
			clStart.RedirectStandardError = true;
			if (strWorkingDir != null)
			{
				clStart.WorkingDirectory = strWorkingDir;
			}
			using (Process clProcess = Process.Start(clStart))
			{
				string strError = clProcess.StandardError.ReadToEnd();
				clProcess.WaitForExit();
				if (clProcess.ExitCode != 0)
				{
					throw new Exception(strTool + ": " + strError);
				}
			}
		}
	}
}
