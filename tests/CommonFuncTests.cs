/*
 * Pins CommonFunc's CRC-16 to the CRC-16/CCITT-FALSE check value, 0x29B1 over the ASCII digits
 * 123456789, both for a buffer in memory and for a file.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class RenvaZoCommonFuncTests
    {
        [Fact]
        public void Crc16_GivesTheCcittFalseCheckValue()
        {
            byte[] buf = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x29B1, RenvaZo.CommonFunc.crc16(buf, (ushort)buf.Length));
        }

        [Fact]
        public void Crc16File_GivesTheCrcOfTheWholeFile()
        {
            string strFile = Path.GetTempFileName();
            File.WriteAllBytes(strFile, Encoding.ASCII.GetBytes("123456789"));
            try
            {
                // 0 and 9 span all nine bytes written, so the file result must equal the buffer
                // result above.
                Assert.Equal(0x29B1, RenvaZo.CommonFunc.crc16_file(strFile, 0, 9));
            }
            finally
            {
                File.Delete(strFile);
            }
        }
    }
}
