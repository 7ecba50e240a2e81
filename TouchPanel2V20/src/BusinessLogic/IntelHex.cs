/*
 * Writes and reads byte arrays as Intel HEX text records. Write splits the data into data records
 * (type 00) of at most 16 bytes, and WriteEnd emits the end-of-file record. Read collects data
 * records that fall inside a given address window until it meets an end record. For example, 20
 * bytes written at 0x1000 become a 16-byte record at 1000 and a 4-byte record at 1010.
 */
using System;
using System.Text;
using System.IO;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for IntelHex.
	/// </summary>
	public class IntelHex
	{
		private IntelHex()
		{
		}

		public static void Write(StreamWriter clFile, byte[] abData, ushort wStartAddr)
		{
			for(ushort i = 0; i < abData.Length; i += 16)
			{
				ushort wLength = (ushort) (abData.Length - i);
				if(wLength > 16) 
					wLength = 16;

				StringBuilder strHexLine = new StringBuilder(50);
				strHexLine.Append(":");
				strHexLine.Append(wLength.ToString("X02"));
				strHexLine.Append((wStartAddr + i).ToString("X04"));
				strHexLine.Append("00");

				// The checksum starts as the sum of length, address high byte and address low
				// byte; record type 00 adds nothing. Data bytes are added with byte wraparound,
				// and the result is then negated. For example, one byte 01 at address 0000 gives a
				// sum of 2, so the checksum is FE.
				byte sbyChecksum = (byte) (wLength + (byte) ((wStartAddr+i) >> 8) + (byte) (wStartAddr+i));
				for(ushort j = 0; j < wLength; j++)
				{
					strHexLine.Append(abData[i+j].ToString("X02"));
					sbyChecksum += (byte) abData[i+j];
				}
				// When the sum is 0, 256 - 0 = 256 is cast back to byte and becomes 00.
				sbyChecksum = (byte) (256 - sbyChecksum);
				strHexLine.Append(sbyChecksum.ToString("X02"));
				clFile.WriteLine(strHexLine);
			}
		}
		public static void WriteEnd(StreamWriter clFile)
		{
			clFile.WriteLine(":00000001FF");
		}
		/// <summary>
		/// The buffer spans wMaxLength bytes from wStartAddr. A line not starting with ':' throws
		/// IOException. Data records lying even partly outside the window, and all other record
		/// types except the end record, are skipped.
		/// </summary>
		public static byte[] Read(StreamReader clFile, ushort wStartAddr, ushort wMaxLength)
		{
			byte[] abData = new byte[wMaxLength];
			ushort wActLength = 0;

			string strReadLine;
			while((strReadLine = clFile.ReadLine()) != null)
			{
				if(!strReadLine.StartsWith(":"))
				{
					throw new IOException();
				}

				byte byLength = Convert.ToByte(strReadLine.Substring(1, 2), 16);
				ushort wAddress = Convert.ToUInt16(strReadLine.Substring(3, 4), 16);
				byte byRecordType = Convert.ToByte(strReadLine.Substring(7, 2), 16);

				if(byRecordType == 1) // End record type
					break;

				if(byRecordType == 0 && wAddress >= wStartAddr && wAddress + byLength <= wStartAddr + wMaxLength)
				{
					for(int nIndex = 0; nIndex < byLength; nIndex ++)
					{
						abData[wAddress - wStartAddr + nIndex] = Convert.ToByte(strReadLine.Substring(9 + 2 * nIndex, 2), 16);
					}
					// The returned length reaches the highest byte written, and gaps stay zero.
					// For example, with start 0x1000, one 4-byte record at 0x1008 yields 12 bytes
					// whose first 8 are zero.
					if(wAddress + byLength > wStartAddr + wActLength)
						wActLength = (ushort) (wAddress + byLength - wStartAddr);
				}

			}

			byte[] abReturnData = new byte[wActLength];
			Array.Copy(abData, 0, abReturnData, 0, wActLength);

			return abReturnData;
		}
	}
}
