/*
 * Builds and sends debug-parameter writes for a motor-control target over the serial port ComPort,
 * and logs the register values it writes to text files under the application's log folder.
 * SendDebugCmdAllParamPer8B wraps SendDebugCmdAllParamPer8BReal. That method fills a 240-byte
 * block through CaclulateParam, mirrors it into the shared m_sPreReg register table and sends it
 * in 8-, 4-, 2- and 1-byte chunks through SendDebugCmd. The single-register senders each compute
 * one value and write it, high byte first, to its own address. The setters at the end store
 * download options that SendDownloadCmdFromBin reads when it picks a worker thread for a firmware
 * or serial-number write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.IO.Ports;
using System.Threading;
using System.IO;
namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes a 6-byte frame: 'F','T', command 0x09, 'S','M', then the crc8 of Data with
        /// arguments 0 and Length-1 (5) in the last byte. It returns 1 without writing when the
        /// port is closed and 0 after the write. An exception from ComPort.Write propagates to the
        /// caller.
        /// </summary>
        private int SendEBikeStopCmd()
        {
            int wRet = 0;
            if (!ComPort.IsOpen)
            {
                return 1;
            }
            Byte[] Data = new Byte[6];
            Data[0] = (byte)'F';
            Data[1] = (byte)'T';
            Data[2] = (byte)0x09;//cmd code
            Data[3] = (byte)'S';
            Data[4] = (byte)'M';
            Data[5] = crc8(Data, 0, Data.Length - 1);
            ComPort.Write(Data, 0, Data.Length);
            return wRet;
        }

        /// <summary>
        /// Copies the first byRegisterNum address/value pairs of m_sPreReg into a fresh S_PreReg
        /// and hands it to WriteArrayToTxt. The copy loop is outside any try, so byRegisterNum must
        /// not exceed MAX_REG_NUM or the length of m_sPreReg's arrays. The method returns true even
        /// when WriteArrayToTxt reports a failure.
        /// </summary>
        private bool LogWriteDataToTxt()
        {
            bool bRet = true;
            S_PreReg sPregParm = new S_PreReg();
            sPregParm.adwRegAdd = new UInt16[MAX_REG_NUM];
            sPregParm.adwRegVal = new UInt16[MAX_REG_NUM];
            int i = 0;
            sPregParm.byRegisterNum = m_sPreReg.byRegisterNum;
            for (i = 0; i < m_sPreReg.byRegisterNum; i++)
            {
                sPregParm.adwRegAdd[i] = m_sPreReg.adwRegAdd[i];
                sPregParm.adwRegVal[i] = m_sPreReg.adwRegVal[i];
            }
            // Resolves to "<exe folder>\log\logWriteReg.txt". If the log folder does not exist,
            // the FileStream in WriteArrayToTxt throws, that method returns false, and the failure
            // is not surfaced here.
            string path = AppDomain.CurrentDomain.BaseDirectory + "log\\logWriteReg.txt";
            WriteArrayToTxt(sPregParm, path);

            return bRet;
        }

        /// <summary>
        /// Builds the same kind of snapshot of m_sPreReg as LogWriteDataToTxt and writes it to
        /// logReadReg.txt. The count stored in byRegisterNum ends up as m_sPreReg.byRegisterNum.
        /// The result is always true, whatever the file write does.
        /// </summary>
        public bool LogReadDataToTxt()
        {
            bool bRet = true;
            S_PreReg sPregParm = new S_PreReg();
            sPregParm.byRegisterNum = 31;
            sPregParm.adwRegAdd = new UInt16[MAX_REG_NUM];
            sPregParm.adwRegVal = new UInt16[MAX_REG_NUM];
            int i = 0;
            sPregParm.byRegisterNum = m_sPreReg.byRegisterNum;
            for (i = 0; i < m_sPreReg.byRegisterNum; i++)
            {
                sPregParm.adwRegAdd[i] = 0;
                sPregParm.adwRegVal[i] = 0;

                sPregParm.adwRegAdd[i] = m_sPreReg.adwRegAdd[i];
                sPregParm.adwRegVal[i] = m_sPreReg.adwRegVal[i];
            }
            string path = AppDomain.CurrentDomain.BaseDirectory + "log\\logReadReg.txt";
            WriteArrayToTxt(sPregParm, path);

            return bRet;
        }

        /// <summary>
        /// Joins the strings with '|' and overwrites the file at path with the result. It returns
        /// false on a null argument or any exception.
        /// </summary>
        private bool ArrayToTxt(string[] array, string path)
        {
            if (path == null || array == null)
            {
                return false;
            }
            try
            {
                string s = "";
                foreach (string str in array)
                {
                    s += str; s += "|";
                }
                // Strips the trailing '|'. For an empty array s is "", so Substring(0, -1) throws
                // ArgumentOutOfRangeException, which the catch turns into false.
                s = s.Substring(0, s.Length - 1);
                // FileMode.Create truncates an existing file, so each call replaces the previous
                // contents instead of appending.
                FileStream fs1 = new FileStream(path, FileMode.Create); StreamWriter sw = new StreamWriter(fs1); sw.Write(s); //开始写入值
                sw.Flush(); sw.Close(); fs1.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reverses ArrayToTxt by reading the whole file and splitting on '|'. It returns null for
        /// a null path or any read error. An empty file yields a one-element array holding "".
        /// </summary>
        private string[] TxtToArray(string path)
        {
            if (path == null)
            {
                return null;
            }
            try
            {
                string s = "";
                StreamReader sr = new StreamReader(path);
                s = sr.ReadToEnd();
                sr.Close();
                string[] ss = s.Split(new char[] { '|' });
                return ss;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Renders a register table as text and overwrites path with it. The text has a fixed
        /// title, a column header, and one "Reg[...] = value" line per register up to
        /// sPregParm.byRegisterNum. It returns false on a null path or any exception, including an
        /// index past the end of adwRegAdd or adwRegVal.
        /// </summary>
        private bool WriteArrayToTxt(S_PreReg sPregParm, string path)
        {
            if (path == null)
            {
                return false;
            }
            try
            {
                UInt16 wStr1 = 0;
                UInt16 wStr2 = 0;
                string s = "";

                string strtemp1 = "";
                string strtemp2 = "";
                bool bFirst = true;
                // bFirst is set to true just above, so the header block is always emitted once per
                // file.
                if (bFirst)
                {
                    s += "        SelroTec  FT68xx  OnlineDebugger    \r\n"; s += "----------------------------------------------------------------\r\n";
                    // The header column reads "RevValue" when m_byDataReverse is 1. In that mode
                    // SendDebugCmdAllParamPer8BReal has already stored bit-inverted values in the
                    // table.
                    if (m_byDataReverse == 1)
                    {
                        s += "      Type      RevValue ";
                    }
                    else
                    {
                        s += "      Type      Value";
                    }
                    s += "\r\n";
                    s += "----------------------------------------------------------------\r\n";
                    bFirst = false;
                }
                
                for (int i = 0; i < sPregParm.byRegisterNum; i++)
                {
                    string strRegName = "";
                    wStr1 = sPregParm.adwRegAdd[i];
                    wStr2 = sPregParm.adwRegVal[i];
                    // The address is printed as at least three hex digits, for example 0x600 gives
                    // "   Reg[0x600]".
                    strRegName = string.Format("   Reg[0x{0:X3}]", (wStr1));
                    strtemp1 = strRegName;
                    // The value is printed low byte first. For example, 0x1234 is written as "
                    // 0x3412", so the text shows the bytes in their buffer order, not the numeric
                    // value.
                    strtemp2 = string.Format(" 0x{0:X2}{1:X2}", (wStr2 & (0xff)), ((wStr2 >> 8) & (0xff)));
                    s += strtemp1;
                    s += " = ";
                    s += strtemp2;
                    s += "\r\n";
                }
                // Drops only the final character, the '\n' of the last "\r\n". The header always
                // ends in "\r\n", so the string is never empty here, even with zero registers.
                s = s.Substring(0, s.Length - 1);
                FileStream fs1 = new FileStream(path, FileMode.Create); StreamWriter sw = new StreamWriter(fs1); sw.Write(s); //开始写入值
                sw.Flush(); sw.Close(); fs1.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same behaviour as TxtToArray: the whole file is split on '|', and null comes back on a
        /// null path or an exception.
        /// </summary>
        private string[] ReadTxtToArray(string path)
        {
            if (path == null)
            {
                return null;
            }
            try
            {
                string s = "";
                StreamReader sr = new StreamReader(path);
                s = sr.ReadToEnd();
                sr.Close();
                string[] ss = s.Split(new char[] { '|' });
                return ss;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs the bulk send and reports the outcome in label_status: red "Send failed." for any
        /// non-zero code, light green "Send success." for 0. The method touches a WPF control, so
        /// it must run on the UI thread.
        /// </summary>
        public int SendDebugCmdAllParamPer8B()
        {
            int wRet = 0;
            label_status.Content = "Sending...";
            wRet = SendDebugCmdAllParamPer8BReal();
            if (wRet != 0)
            {
                label_status.Content = "Send failed.";
                label_status.Foreground = Brushes.Red;
            }
            else
            {
                label_status.Content = "Send success.";
                label_status.Foreground = Brushes.LightGreen;
            }
            return wRet;
        }

        /// <summary>
        /// Sends the whole parameter block. The block is split into as many 8-byte chunks as fit,
        /// then at most one 4-, one 2- and one 1-byte chunk for the remainder. The first non-zero
        /// SendDebugCmd result stops the sequence and is returned, leaving later chunks unsent.
        /// </summary>
        public int SendDebugCmdAllParamPer8BReal()
        {
            int wRet = 0;
            UInt16 wAddrLowBound = 0x600;
            UInt16 wAddrHighBound = 0x6F0; //1776
            // 0x6F0 - 0x600 = 0xF0, so the buffer holds 240 bytes, which is 120 16-bit registers.
            UInt16 wLen = (UInt16)(wAddrHighBound - wAddrLowBound);
            UInt16 wAddr;
            byte[] byDataBuf = new byte[wLen];
            CaclulateParam(byDataBuf);
            // m_sPreReg is shared state: this loop overwrites its first 120 entries, and the log
            // methods and any other reader see the new values.
            m_sPreReg.byRegisterNum = (UInt16)(wLen / 2);
            for (int i = 0; i < wLen / 2; i++)
            {
                m_sPreReg.adwRegAdd[i] = (UInt16)(wAddrLowBound + 2 * i);
                // Each register pairs address 0x600 + 2i with bytes 2i and 2i+1 of the buffer.
                // BitConverter reads them in machine byte order, which is little-endian on
                // x86/x64.
                m_sPreReg.adwRegVal[i] = System.BitConverter.ToUInt16(byDataBuf, 2 * i);
                // The inversion changes only the logged table copy. For example, 0x1234 is stored
                // as 0xEDCB. The bytes actually sent below are still taken from byDataBuf
                // unchanged.
                if (m_byDataReverse == 1)
                {
                    m_sPreReg.adwRegVal[i] = (UInt16)(~m_sPreReg.adwRegVal[i]);
                }
            }
            // The log is written before any transmission, so it records the intended values even
            // if a later send fails.
            if (m_bSaveLogFlag) LogWriteDataToTxt();
            byte[] buffer8B = new byte[14];//8B param send
            byte[] buffer4B = new byte[10];//4B param send
            byte[] buffer2B = new byte[8]; //2B param send
            byte[] buffer1B = new byte[7]; //1B param send

            byte[] byData8B = new byte[8];
            byte[] byData4B = new byte[4];
            byte[] byData2B = new byte[2];
            byte[] byData1B = new byte[1];

            byte bySend8BNum, bySend4BNum, bySend2BNum, bySend1BNum;
            int iStart = 0;
            // send 8Byte
            bySend8BNum = (byte)(wLen / 8);
            // 240 / 8 = 30 chunks and no remainder, so with the current bounds the method returns
            // at the first "wLen <= 0" check. The byte cast holds only while wLen / 8 is at most
            // 255.
            if (bySend8BNum > 0)
            {
                buffer8B[0] = (byte)'F';buffer8B[1] = (byte)'T';
                for (int i = 0; i < bySend8BNum; i++)
                {
                    iStart = i * 8;
                    buffer8B[2] = 0x50;//8 byte command
                    // Chip types 1 and 3 use the fixed base 0x600. Every other type uses
                    // m_wBasicWriteAddr02 as the base, so the same buffer offset lands at a
                    // different target address.
                    if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
                    {
                        wAddr = 0x600;
                    }
                    else
                    {
                        wAddr = m_wBasicWriteAddr02;
                    }
                    // The chunk address is the base plus the byte offset. For example, chunk 3
                    // with base 0x600 goes to 0x618.
                    wAddr = (UInt16)(wAddr + iStart);
                    buffer8B[3] = (byte)(wAddr & 0xFF);
                    buffer8B[4] = (byte)((wAddr >> 8));
                    for (int j = 0; j < 8; j++)
                    {
                        buffer8B[5 + j] = byDataBuf[iStart + j];
                        byData8B[j] = byDataBuf[iStart + j];
                    }
                    // The local frame is 'F','T', 0x50, the address low then high byte, 8 data
                    // bytes, and the checksum that crc8 leaves in m_byCrc8Val at index 13.
                    // SendDebugCmd is given the separate 8-byte payload copy, the address and the
                    // length.
                    crc8(0x00, buffer8B, 13);
                    buffer8B[13] = m_byCrc8Val;

                    wRet = SendDebugCmd(byData8B, wAddr, 8, 0);
                    if (wRet != 0) return wRet;
                }
                // The last chunk started at (count-1)*8, so adding 8 points iStart at the first
                // byte not yet sent. For example, after 30 chunks it becomes 240.
                iStart = iStart + 8;
            }
            // This leaves the remainder below 8. Because wLen is unsigned, the following "<= 0"
            // test only returns when nothing is left.
            wLen = (UInt16)(wLen - (UInt16)(bySend8BNum) * ((UInt16)8));

            if (wLen <= 0) return wRet;
            // The remainder is under 8, so this loop runs at most once, with i = 0, starting at
            // iStart. For example, with wLen = 246 it sends bytes 240..243 and leaves 2.
            bySend4BNum = (byte)(wLen / 4);
            if (bySend4BNum > 0)
            {
                buffer4B[0] = (byte)'F';buffer4B[1] = (byte)'T';
                for (int i = 0; i < bySend4BNum; i++)
                {
                    iStart = iStart + i * 4;
                    buffer4B[2] = 0x34;//4 byte command
                    if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
                    {
                        wAddr = 0x600;
                    }
                    else
                    {
                        wAddr = m_wBasicWriteAddr02;
                    }
                    wAddr = (UInt16)(wAddr + iStart);
                    buffer4B[3] = (byte)(wAddr & 0xFF);
                    buffer4B[4] = (byte)((wAddr >> 8));
                    for (int j = 0; j < 4; j++)
                    {
                        buffer4B[5 + j] = byDataBuf[iStart + j];
                        byData4B[j] = byDataBuf[iStart + j];
                    }
                    crc8(0x00, buffer4B, 9);
                    buffer4B[9] = m_byCrc8Val;
                    wRet = SendDebugCmd(byData4B, wAddr, 4, 0);
                    if (wRet != 0) return wRet;
                }
                iStart = iStart + 4;
            }
            wLen = (UInt16)(wLen - (UInt16)(bySend4BNum) * ((UInt16)4));

            if (wLen <= 0) return wRet;
            // After the 4-byte step fewer than 4 bytes remain, so at most one 2-byte chunk is sent
            // here.
            bySend2BNum = (byte)(wLen / 2);
            if (bySend2BNum > 0)
            {
                buffer2B[0] = (byte)'F';buffer2B[1] = (byte)'T';
                for (int i = 0; i < bySend2BNum; i++)
                {
                    iStart = iStart + i * 2;
                    buffer2B[2] = 0x12;//2 byte command
                    if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
                    {
                        wAddr = 0x600;
                    }
                    else
                    {
                        wAddr = m_wBasicWriteAddr02;
                    }
                    wAddr = (UInt16)(wAddr + iStart);
                    buffer2B[3] = (byte)(wAddr & 0xFF);
                    buffer2B[4] = (byte)((wAddr >> 8));
                    for (int j = 0; j < 2; j++)
                    {
                        buffer2B[5 + j] = byDataBuf[iStart + j];
                        byData2B[j] = byDataBuf[iStart + j];
                    }
                    crc8(0x00, buffer2B, 7);
                    buffer2B[7] = m_byCrc8Val;
                    wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
                    if (wRet != 0) return wRet;
                }
                iStart = iStart + 2;
            }
            wLen = (UInt16)(wLen - (UInt16)(bySend2BNum) * ((UInt16)2));

            if (wLen <= 0) return wRet;
            // Fewer than 2 bytes can remain at this point, so this sends at most one final byte.
            bySend1BNum = (byte)(wLen / 1);
            if (bySend1BNum > 0)
            {
                buffer1B[0] = (byte)'F';buffer1B[1] = (byte)'T';
                for (int i = 0; i < bySend1BNum; i++)
                {
                    iStart = iStart + i;
                    buffer1B[2] = 0x02;//1 byte command
                    if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
                    {
                        wAddr = 0x600;
                    }
                    else
                    {
                        wAddr = m_wBasicWriteAddr02;
                    }
                    wAddr = (UInt16)(wAddr + iStart);
                    buffer1B[3] = (byte)(wAddr & 0xFF);
                    buffer1B[4] = (byte)((wAddr >> 8));
                    for (int j = 0; j < 1; j++)
                    {
                        buffer1B[5 + j] = byDataBuf[iStart + j];
                        byData1B[j] = byDataBuf[iStart + j];
                    }
                    crc8(0x00, buffer1B, 6);
                    buffer1B[6] = m_byCrc8Val;
                    wRet = SendDebugCmd(byData1B, wAddr, 1, 0);
                    if (wRet != 0) return wRet;
                }
            }
            return wRet;
        }

        /// <summary>
        /// Writes the 16-bit flag to address 0x800, high byte first. For example, 0x0001 goes out
        /// as [0x00, 0x01]. The return value is SendDebugCmd's code.
        /// </summary>
        public int SendDebugCmdStartStop(UInt16 wStopFlag)
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = wStopFlag;
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x800;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        /// <summary>
        /// Each of the following observer senders computes one value with its Calc function and
        /// writes it as two bytes, high byte first. These go to fixed addresses from 0x620 upward
        /// in steps of 2, independent of chip type.
        /// </summary>
        public int SendDebugCmdObsFbase()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsFbaseValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x620;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsKlpf()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsKlpfValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x622;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsEaKs()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsEaKsValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x624;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsK1t()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsK1tValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x626;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsK2t()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsK2tValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x628;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsK2tSmo()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsK2tSmoValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x62a;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsK2tActu()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsK2tActualValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x62c;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObsK3t()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            wData = CalcObsK3tValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            UInt16 wAddr = 0x62e;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        /// <summary>
        /// wData is signed. The shift sign-extends before masking with 0xFF, so -2 (0xFFFE) still
        /// goes out as [0xFF, 0xFE].
        /// </summary>
        public int SendDebugCmdObsK4t()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            Int16 wData = 0;
            UInt16 wAddr;
            wData = CalcObsK4tValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            wAddr = 0x630;
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        /// <summary>
        /// From here the address depends on chip type. Types 1 and 3 use fixed addresses from
        /// 0x632, and the others use m_wBasicWriteAddr02 plus the same offset (0x632 - 0x600 = 50).
        /// The two layouts coincide when that base is 0x600.
        /// </summary>
        public int SendDebugCmdObswKpGain()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKpGainValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x632;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 50);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        public int SendDebugCmdObswKiGain()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKiGainValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x634;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 52);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        /// <summary>
        /// Sends the value from CalcObswKpGainRun1Value. The companion senders use the Run2 and
        /// TailLow/TailHigh Calc functions as written in each body.
        /// </summary>
        public int SendDebugCmdObswKpGainRun()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKpGainRun1Value();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x636;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 54);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKiGainRun()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKiGainRun1Value();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x638;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 56);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKpGainRun1()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKpGainRun2Value();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x63a;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 58);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKiGainRun1()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKiGainRun2Value();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x63c;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 60);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKpGainRun2()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKpGainTailLow();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x63e;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 62);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKiGainRun2()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKiGainTailLow();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x640;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 64);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKpGainRun3()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKpGainTailHigh();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x642;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 66);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdObswKiGainRun3()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            UInt16 wData = 0;
            UInt16 wAddr;
            wData = CalcObswKiGainTailHigh();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x644;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 68);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        /// <summary>
        /// The four output-limit values come from m_ucSetting1 as signed 16-bit numbers. They are
        /// split high byte first, in the same way as K4t, and go to offsets 70 to 76 from the base.
        /// </summary>
        public int SendDebugCmdDOutMax()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            Int16 wData = 0;
            UInt16 wAddr;
            wData = m_ucSetting1.CalcDOUTMAXValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x646;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 70);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdDOutMin()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            Int16 wData = 0;
            UInt16 wAddr;
            wData = m_ucSetting1.CalcDOUTMINValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x648;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 72);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdQOutMax()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            Int16 wData = 0;
            UInt16 wAddr;
            wData = m_ucSetting1.CalcQOUTMAXValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x64a;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 74);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }
        public int SendDebugCmdQOutMmin()
        {
            int wRet = 0;
            byte[] byData2B = new byte[2];
            Int16 wData = 0;
            UInt16 wAddr;
            wData = m_ucSetting1.CalcQOUTMINValue();
            byData2B[0] = (byte)(wData >> 8 & 0xFF);
            byData2B[1] = (byte)(wData & 0xFF);
            if ((this.m_sParamCfg.m_sMotorParamCfg.byChipType == 1) || (this.m_sParamCfg.m_sMotorParamCfg.byChipType == 3))
            {
                wAddr = 0x64c;
            }
            else wAddr = (UInt16)(m_wBasicWriteAddr02 + 76);
            wRet = SendDebugCmd(byData2B, wAddr, 2, 0);
            return wRet;
        }

        /// <summary>
        /// A null or false check box state both give 0; only true gives 1.
        /// </summary>
        public void SetEditLast2thSector(bool? bCheckBoxIsChecked)
        {
            if (bCheckBoxIsChecked == true)
            {
                m_byEditLast2thSector = 1;//configuration for lastsector, second to last sector 
            }
            else
            {
                m_byEditLast2thSector = 0;
            }

        }
        public void SetEditLast2thSecSucc(byte byEditLast2thSecSucc)
        {
            m_byEditLast2thSecSucc = byEditLast2thSecSucc;
            
        }
        public void SetAddSerialNumber(bool bCheckBoxIsChecked)
        {
            m_bAddSerialNumber = bCheckBoxIsChecked;
        }
        public void SetOnlyWriteSerialNumber(bool bChecked)
        {
            m_bOnlyWriteSN = bChecked;
        }

        public void SetChipID(UInt32 chipID)
        {
            m_dwChipID = chipID;
        }

        /// <summary>
        /// The begin sector is stored in m_bySTAS and the second argument in m_byENDS, without
        /// range checks.
        /// </summary>
        public void SetSecRange(byte beginSec, byte offset)
        {
            m_bySTAS = beginSec;
            m_byENDS = offset;
        }
        public void SetSecSize(UInt16 sectorSize)
        {
            m_wSecSize = sectorSize;
        }
        /// <summary>
        /// Returns 1 and changes nothing when m_csBtldrParam is null. Otherwise it sets the
        /// handshake interval and returns 0.
        /// </summary>
        public int SetHsInterval(int interval)
        {
            if (m_csBtldrParam == null) return 1;
            m_csBtldrParam.HandshakeInterval = interval;
            return 0;
        }
        /// <summary>
        /// Starts a background send of byDataBuf. It returns early when the port is closed or a
        /// send is already in progress.
        /// </summary>
        public void SendDownloadCmdFromBin(byte[] byDataBuf)
        {
            // Check port state
            if (!ComPort.IsOpen)
            {
                System.Windows.MessageBox.Show("Please open port.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                // The Write control's flag is flipped back and its controls re-enabled from the
                // restored flag. This way a click that found the port closed leaves the UI as it
                // was before.
                m_ucWrite.SetWriteFlag(!m_ucWrite.GetWriteFlag());      // undo the Write click's toggle
                m_ucWrite.EnableCtrl(!m_ucWrite.GetWriteFlag());
                return;
            }
            // A call made while Sending is true is dropped silently, without the flag restore done
            // for a closed port.
            if (Sending) return;

            // m_bOnlyWriteSN selects the serial-number-only worker; otherwise the full binary
            // download worker runs. _ComSend is replaced on every call that gets this far.
            if (m_bOnlyWriteSN)
                _ComSend = new Thread(new ParameterizedThreadStart(SendDownloadCmdToWriteSN));
            else
                _ComSend = new Thread(new ParameterizedThreadStart(SendDownloadCmdFromBinMT));

            // SendSet is shared with the worker thread. These three fields are set before Start so
            // the thread sees the mode, the source flag and the data buffer when it begins.
            SendSet.SendSetMode = true;
            SendSet.SendSrcSt = false;
            SendSet.bySendBuffer = byDataBuf;
            _ComSend.Start(SendSet);
        }
    }
}
