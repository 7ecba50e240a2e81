// Stands in for the CabLib library (cabinet files): creating is handed on to gcab.
using System.IO;

namespace CabLib
{
	/// <summary>
	/// Creates cabinet files.
	/// </summary>
	public class Compress
	{
		/// <summary>
		/// Packs every file below strFolder, with its path relative to strFolder, into strCabFile.
		/// </summary>
		public void CompressFolder(string strFolder, string strCabFile)
		{
			string strArguments = string.Format("-c -z \"{0}\"", Path.GetFullPath(strCabFile));
			foreach (string strFile in Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories))
			{
				strArguments += string.Format(" \"{0}\"", strFile.Substring(strFolder.Length).TrimStart(Path.DirectorySeparatorChar));
			}
			Extract.Run("gcab", strArguments, strFolder);
		}
	}
}
