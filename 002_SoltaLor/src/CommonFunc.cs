/*
 * Wraps kernel32 calls for debug output and INI files, computes a CRC-16 over byte arrays or a
 * byte range of a file, and reads file sizes and slices. The CRC helpers chain together: crc16
 * starts from CRC_SEED, crc16_MultiTImes takes the running value in and returns it, and crc16_file
 * feeds file chunks through it so the result matches one pass over the whole range.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace RenvaZo
{
    public class CommonFunc
    {
        /// <summary>
        /// 调试打印
        /// </summary>
        /// <param name="message"></param>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Chunk size in bytes used by crc16_file when reading a file range.
        /// </summary>
        private const ushort SECTOR_SIZE = 128;
        /// <summary>
        /// Starting CRC value for a fresh computation; with POLY16 the CRC is shifted most
        /// significant bit first, with no reflection and no final XOR.
        /// </summary>
        public const ushort CRC_SEED = 0xFFFF;
        public const ushort POLY16 = 0x1021;
        #region 读取配置文件
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(
                                    string lpAppName,    // points to section name
                                    string lpKeyName,    // points to key name
                                    string lpDefault,    // points to default string
                                    System.Text.StringBuilder lpReturnedString, // points to destination buffer
                                    int nSize,           // size of destination buffer
                                    string lpFileName    // points to initialization filename
                                );
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(
                                    string lpAppName,    // points to section name
                                    string lpKeyName,    // points to key name
                                    string lpDefault,    // points to default string
                                    byte[] lpReturnedString, // points to destination buffer
                                    int nSize,           // size of destination buffer
                                    string lpFileName    // points to initialization filename
                                );
        /// <summary>
        /// Fills the buffer with all key=value entries of a section; because CharSet is Unicode,
        /// the returned text is UTF-16.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetPrivateProfileSection(
            string lpAppName,    // section name
            byte[] lpReturnedString, // return buffer
            uint nSize,           // size of destination buffer
            string lpFileName    // initialization file name
            );
        //向Ini文件写入内容
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool WritePrivateProfileString(
                                    string lpAppName,    // section name
                                    string lpKeyName,    // key name
                                    string lpString,    // string to add
                                    string lpFileName    // initialization file
                                );
        #endregion
 
        #region 计算与比较函数 命名不分大小写
        #region CRC计算函数
        public static ushort crc16(byte[] buf, ushort length)
        {
            // One-shot CRC over the first length bytes, starting from the seed.
            return crc16_MultiTImes(buf, 0, length, CRC_SEED);
        }

        /// <summary>
        /// u16shift is the CRC so far, so a caller can split data into pieces and pass each result
        /// into the next call.
        /// </summary>
        public static ushort crc16_MultiTImes(byte[] buf, ushort wStartAddr, int length, ushort u16shift)
        {
            ushort result;
            ushort e = 0;
            ushort t;
            int i;
            int index;

            index = wStartAddr;
            result = u16shift;
            // length counts bytes, so a length of 3 runs 24 iterations and fetches a new byte at i
            // = 0, 8 and 16.
            for (i = 0; i < (length) * 8; i++)
            {
                // The byte sits in the high half of e, so its bits reach bit 15 one per iteration
                // as e shifts left.
                if ((i % 8) == 0) e = (ushort)(buf[index++] << 8);
                t = (ushort)(result ^ e);
                result = (ushort)(result << 1);
                e = (ushort)(e << 1);
                ushort msb = (ushort)(t & 0x8000);
                // The polynomial is applied only when the top bit of the CRC XOR the data bit was
                // set before the shift.
                if (msb != 0) result ^= POLY16;
            }
            return result;
        }

        //获取文件
        public static ushort crc16_file(string fileName, int index, int len)
        {
            ushort result = CRC_SEED;
            FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            fs.Position = index;
            byte[] ucData = new byte[SECTOR_SIZE];
            int blockSize = 0;
            // Stops at index + len or at the end of the file, whichever comes first.
            while (br.BaseStream.Position < index + len)
            {
                // Clamping to the stream length means a range past the end of the file yields zero
                // or a negative value, which ends the loop.
                int lastSpace = (int)(Math.Min(br.BaseStream.Length, (long)index + len) - br.BaseStream.Position);
                // For len 300 starting inside a large file, the blocks are 128, 128 and 44 bytes.
                blockSize = ucData.Length <= lastSpace ? ucData.Length : lastSpace;
                if (blockSize <= 0) break;
                br.Read(ucData, 0, blockSize);
                // Passing result back in chains the chunks into one CRC over the range.
                result = CommonFunc.crc16_MultiTImes(ucData, 0, blockSize, result);
            }
            br.Close();
            fs.Close();
            return result;
        }
        #endregion

        #region 读取文件

        //获取文件的长度
        public static long GetFileSize(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            return fi.Length;
        }

        //读取当前文件的一段内容
        public static byte[] ReadFromFile(string fileName, int offset, int len)
        {
            byte[] data = new byte[len];
            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                fs.Position = offset;
                // ReadBytes returns a shorter array when the file ends before len bytes.
                data = br.ReadBytes(len);
                br.Close();
                fs.Close();
            }
            catch (Exception)
            {
            }
            // If opening or reading throws, a zero-filled array of len bytes is returned instead.
            return data;
        }
        #endregion
        #endregion
    }
}
