using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FileHandling.Coding
{
    /// <summary>
    /// Checks files that carry the MD5 hash code of their content.
    /// </summary>
    public static class MD5HashCodeHandler
    {
        /// <summary>
        /// A batch file is encoded if its first line is "REM " followed by the MD5 hash code, as 32
        /// hexadecimal digits, of all bytes after that line. The hash line is itself a batch
        /// comment, so the file runs unchanged.
        /// </summary>
        /// <param name="clFile">The batch file.</param>
        /// <returns>True if the first line holds the hash code of the rest of the file.</returns>
        public static bool boBatchFileIsEncoded(FileInfo clFile)
        {
            byte[] abFile = new byte[clFile.Length];
            using (FileStream clStream = clFile.OpenRead())
            {
                clStream.Read(abFile, 0, abFile.Length);
            }
            int sdwLineEnd = Array.IndexOf(abFile, (byte)'\n');
            if (sdwLineEnd < 0)
            {
                return false;
            }
            byte[] abHash = new MD5CryptoServiceProvider().ComputeHash(abFile, sdwLineEnd + 1, abFile.Length - sdwLineEnd - 1);
            string strFirstLine = Encoding.ASCII.GetString(abFile, 0, sdwLineEnd).Trim();
            return String.Compare(strFirstLine, "REM " + BitConverter.ToString(abHash).Replace("-", ""), true) == 0;
        }
    }
}
