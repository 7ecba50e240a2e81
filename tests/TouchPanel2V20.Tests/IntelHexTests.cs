/*
 * Writes 20 bytes at 0x1000 as Intel HEX and reads them back. Records hold up to 16 bytes here, so
 * the data splits into a 0x10-byte record at 1000 and a 4-byte one at 1010, followed by the end
 * record: three lines in all.
 */
using System.IO;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Xunit;

namespace TouchPanel2V20.Tests
{
    public class IntelHexTests
    {
        [Fact]
        public void WrittenRecordsReadBackWithinTheWindow()
        {
            byte[] abData = new byte[20];
            for (int i = 0; i < abData.Length; i++)
                abData[i] = (byte)(i * 7);
            var clStream = new MemoryStream();
            var clWriter = new StreamWriter(clStream);
            IntelHex.Write(clWriter, abData, 0x1000);
            IntelHex.WriteEnd(clWriter);
            clWriter.Flush();

            clStream.Position = 0;
            string[] astrLines = new StreamReader(clStream).ReadToEnd().Trim().Split('\n');
            Assert.Equal(3, astrLines.Length);
            Assert.StartsWith(":10100000", astrLines[0]);
            Assert.StartsWith(":04101000", astrLines[1]);

            clStream.Position = 0;
            // Reading a 0x100-byte window from 0x1000 returns exactly those 20 bytes.
            Assert.Equal(abData, IntelHex.Read(new StreamReader(clStream), 0x1000, 0x100));
        }
    }
}
