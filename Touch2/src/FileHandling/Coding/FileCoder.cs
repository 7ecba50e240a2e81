using System;
using System.IO;

namespace FileHandling.Coding
{
    /// <summary>
    /// Reads coded data from text files.
    /// </summary>
    public static class FileCoder
    {
        /// <summary>
        /// Reads one line of a serial number file. A line holds the 6-byte serial number as 12
        /// hexadecimal digits; empty lines are skipped.
        /// </summary>
        /// <param name="clStreamReader">The file, read from its current line.</param>
        /// <param name="clSerialNumber">Set to the serial number of the line, if it holds one.</param>
        public static void ParseSerialNumberData(StreamReader clStreamReader, ref SerialNumber clSerialNumber)
        {
            string strLine = clStreamReader.ReadLine().Trim();
            if (strLine.Length == 0)
            {
                return;
            }
            if (strLine.Length != 12)
            {
                throw new UserExceptions.UserException("Invalid serial number: " + strLine);
            }
            byte[] abSerialNumber = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                abSerialNumber[i] = Convert.ToByte(strLine.Substring(2 * i, 2), 16);
            }
            clSerialNumber = new SerialNumber(abSerialNumber);
        }
    }
}
