using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class RenvaZoTests
    {
        // Readback (FU6832) reads the 512-byte parameter block at 0x3C00 of a 16 KB code image.
        [Fact]
        public void ReadFromFile_GivesTheParameterBlockOfACodeImage()
        {
            byte[] image = new byte[16 * 1024];
            // (byte)(i + 1) wraps, so the block runs 1..255, 0, 1..255, 0, and is never all zeros
            // the way a failed read is. A read from the wrong offset would not match it.
            for (int i = 0; i < 512; i++) image[0x3C00 + i] = (byte)(i + 1);
            // GetTempFileName creates the file, so it is deleted in finally even when an assertion
            // fails.
            string strFile = Path.GetTempFileName();
            File.WriteAllBytes(strFile, image);
            try
            {
                byte[] block = RenvaZo.CommonFunc.ReadFromFile(strFile, 0x3C00, 512);
                Assert.Equal(image.Skip(0x3C00).Take(512), block);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        // A file that cannot be read gives a zeroed block, which Readback reports as not showable.
        [Fact]
        public void ReadFromFile_OfAMissingFile_GivesZeros()
        {
            byte[] block = RenvaZo.CommonFunc.ReadFromFile(Path.Combine(Path.GetTempPath(), "no_such_code.bin"), 0x3C00, 512);
            Assert.Equal(512, block.Length);
            // Bytes are never negative, so a sum of 0 means every one of the 512 bytes is zero.
            Assert.Equal(0, block.Sum(x => x));
        }
    }
}
