/*
 * Flashes a firmware image to a device bootloader over the serial port, and also polls parameters
 * from a running device. SendDownloadCmdFromBinMT runs on a worker thread. It retries the
 * handshake until it succeeds or the write flag on m_ucWrite is cleared, and may switch the link
 * to 115200 baud. It then sends each selected 128-byte sector of SendSet.bySendBuffer in a
 * CRC16-protected frame and checks a CRC read back from the device against one computed locally.
 * SendDownloadCmdToWriteSN follows the same handshake path but writes only the sector at 0x3D80,
 * and the loop-read methods keep sending read frames while m_bLoopReadFlag is set. Fields such as
 * m_wCmdID, m_wFlashAddr, m_bySetBaudRate and m_sParamCfg.m_sFstartOfUart are set before each send
 * call, so the order of those assignments matters.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.IO.Ports;

using System.Windows.Threading;

using Microsoft.Win32;



using System.Globalization;



namespace Prod_SyteTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 烧录线程函数
        /// </summary>
        /// <param name="obj"></param>
        public void SendDownloadCmdFromBinMT(object obj)
        {
            // Result code shared with the finally block: any non-zero value there makes it send
            // the exit-bootloader command when GetExitBLWhatever allows it. The value 115 (0x73)
            // marks a stop requested by clearing the write flag and also shows "Stop".
            int i32Ret = 0;
            // Stays 9600 unless the switch to 115200 below succeeds. Both the success path and the
            // finally block test it to decide whether the device must be switched back.
            double dbCacheRealBaudrate = 9600;  //STC_ISP系列的芯片，波特率不一样，设置波特率后，需要重新握手才能成功
            // Keeps the user's baud-rate choice, because m_bySetBaudRate is zeroed around the
            // handshake and restored from this copy afterwards.
            byte byCacheSetBaudRate = m_bySetBaudRate;

            byte byTotalProgress = 0;
            byte byTotalProgressState = 0;

            // Frame layout: 3 header bytes, 2 address bytes, 128 data bytes and 2 CRC bytes, 3 + 2
            // + 128 + 2 = 135.
            const int DATA_PACK_LEN = 128 + 7;
            byte[] bySendCmd = new byte[DATA_PACK_LEN];

            // Holds the 128 bytes of the sector being sent. For the edited penultimate sector it
            // is filled by New128Data instead.
            byte[] byEditSec5BD = new byte[128];
            // The same array the CRC check reads later, so when the penultimate sector is replaced
            // below the local CRC covers the edited bytes.
            byte[] bySendBuffer = SendSet.bySendBuffer;


            try
            {
                ushort wBeginSec = 0;
                ushort wEndSec = 0;

                // Returns sector indexes, not byte addresses; the send loop skips any sector
                // outside the inclusive range [wBeginSec, wEndSec].
                GetDownloadSec(ref wBeginSec, ref wEndSec, bySendBuffer);
                OutputDebugString("cpType:" + this.m_sParamCfg.m_sMotorParamCfg.byChipType);

                //开始进度条
                m_wTgtMainBlockCrc16 = 0;
                // State 0 while running; the finally block sets state 1 with the last progress
                // value.
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                System.Threading.Thread.Sleep(200);
                Sending = true;

                // The port button, baud checkbox and baud combo are disabled so serial settings
                // can't change mid-download; the finally block re-enables them.
                x = new System.Action(delegate () { label_status.Content = "Download..."; label_status.Foreground = System.Windows.Media.Brushes.Red; btn_OpenClosePort.IsEnabled = false; ckBox_ResetBaudRate.IsEnabled = false; cmbBox_BaudRate.IsEnabled = false; m_ucWrite.SetWriteBtnColor(); });
                UIAction(x);

                // Cleared for the handshake phase; it is set to the cached choice only around
                // SendCmdToResetBaudRate calls.
                m_bySetBaudRate = 0;
                OutputDebugString("StartHandShake");
                i32Ret = 1;
                // Each pass makes one handshake attempt (retry count 1). There is no attempt
                // limit, so the loop ends only on success or when the write flag is cleared, which
                // leaves 115.
                while (i32Ret != 0)
                {
                    if (m_ucWrite.GetWriteFlag() == false)
                    {
                        i32Ret = 115;
                        break;
                    }
                    // Returns 0 on success or 0xFF on any failure.
                    i32Ret = SendCmdToHandShakeBootloaderMT(1);
                }
                if (i32Ret != 0)
                {
                    x = new System.Action(delegate () { label_status.Content = "HandShake Failed."; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                    UIAction(x);
                    return;
                }
                x = new System.Action(delegate () { label_status.Content = "HandShake Success."; label_status.Foreground = System.Windows.Media.Brushes.LightGreen; });
                UIAction(x);
                byTotalProgress = 10;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                //机型编码/机型码
                x = new System.Action(delegate () { m_ucWrite.SetChipID(m_dwChipID); });
                UIAction(x);

                // The write flag is checked between every phase. Returning with 115 lets the
                // finally block exit the bootloader and show "Stop".
                if (m_ucWrite.GetWriteFlag() == false)
                {
                    i32Ret = 115;
                    return;
                }
                // Baud switch requested. The divisor is 1500000 / baud truncated, minus 1: for
                // 115200 that is 1500000 / 115200 = 13.02, giving 13 - 1 = 12.
                if (byCacheSetBaudRate == 1)
                {
                    m_bySetBaudRate = byCacheSetBaudRate;
                    m_i32BaudRateTmp = 115200;
                    dbCacheRealBaudrate = 115200;
                    ushort wCacheTemp = (ushort)((unchecked((ushort)(1500000 / dbCacheRealBaudrate))) - 1);
                    i32Ret = SendCmdToResetBaudRate(wCacheTemp, true);      //设置为115200
                    // A failed switch is not fatal. The rate is recorded as still 9600 so no
                    // switch-back is attempted, and i32Ret is overwritten by the next step.
                    if (i32Ret != 0)
                    {
                        dbCacheRealBaudrate = 9600;  //无需调整波特率
                    }
                    // Zeroed again right after the reset command, so only SendCmdToResetBaudRate
                    // sees the value 1.
                    m_bySetBaudRate = 0;
                }

                if (m_ucWrite.GetWriteFlag() == false)
                {
                    i32Ret = 115;
                    return;
                }

                
                // Any failure of this pre-write check ends the run before a single sector is sent.
                i32Ret = SendCmdToHandShakeBeforeWrite(true);  //写之前主动去跑跑状态字
                if (i32Ret != 0)
                {
                    x = new System.Action(delegate () { label_status.Content = "Failed before program."; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                    UIAction(x);
                    return;
                }

                //烧录前的进度条
                byTotalProgress = 15;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                if (m_ucWrite.GetWriteFlag() == false)
                {
                    i32Ret = 115;
                    return;
                }


                // Optional extra command sent before programming, when m_SpecCmdEnFlag is
                // non-zero.
                if (this.m_SpecCmdEnFlag != 0)
                {
                    OutputDebugString("spec1\r\n");
                    //发送特殊命令
                    SendDownloadSpecCmd(true);
                    byTotalProgress = 18; //烧录前的进度条
                    m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                }

                //烧录程序
                bySendCmd[0] = 0x46;  //F
                bySendCmd[1] = 0x54;  //T
                bySendCmd[2] = 0x44;  //D
                // Declared outside the loop because i, the sector count after the loop ends, is
                // used by the size check that follows.
                int i = 0;
                int j = 0;

                OutputDebugString("StartProgram");

                // Walks every whole 128-byte sector of the buffer; a 16384-byte image gives
                // sectors 0 to 127.
                for (i = 0; i < (bySendBuffer.Length / 128); i++)
                {
                    if (m_ucWrite.GetWriteFlag() == false)
                    {
                        i32Ret = 115;
                        return;
                    }
                    if (i < wBeginSec || i > wEndSec)
                    { continue; }

                    OutputDebugString("i1:" + i);
                    // Flash address is i * 128, sent little-endian. For example, i = 16 gives
                    // 0x0800, so byte 3 is 0x00 and byte 4 is 0x08.
                    bySendCmd[3] = (byte)(i * 0x80 & 0xff);
                    bySendCmd[4] = (byte)((i * 0x80 >> 8));
                    // Kept in step with the address bytes of the frame.
                    m_wFlashAddr = (ushort)(i * 0x80);  //烧录地址
                    // Only for a 16 KB image, and only on its penultimate sector (i = 126, address
                    // 0x3F00) when both edit flags are 1, the sector's data is replaced by the
                    // block built in New128Data. That block is also written back into bySendBuffer
                    // so the later local CRC covers what was actually sent.
                    if ((i == bySendBuffer.Length / 128 - 2) && bySendBuffer.Length == 16384 && m_byEditLast2thSector == 1 && m_byEditLast2thSecSucc == 1)
                    {
                        New128Data(byEditSec5BD);
                        for (j = 0; j < 128; j++)
                        {
                            bySendCmd[5 + j] = byEditSec5BD[j];
                            bySendBuffer[i * 128 + j] = byEditSec5BD[j];
                        }
                    }
                    else
                    {
                        for (j = 0; j < 128; j++)
                        {
                            bySendCmd[5 + j] = bySendBuffer[i * 128 + j];
                            byEditSec5BD[j] = bySendBuffer[i * 128 + j];
                        }
                    }
                    // CRC16 covers the first 133 bytes (header, address and data). It is stored
                    // high byte at index 133 and low byte at index 134.
                    ushort wTemp = crc16(bySendCmd, (DATA_PACK_LEN - 2));
                    bySendCmd[DATA_PACK_LEN - 1] = (byte)(wTemp);
                    bySendCmd[DATA_PACK_LEN - 2] = (byte)(wTemp >> 8);
                    // Set to 0x44, the same value as the 'D' in byte 2 of the frame.
                    m_wCmdID = 0x44;
                    OutputDebugString("i:" + i);
                    // Passes a retry count of 3 and 1000 as the interval argument. Any non-zero
                    // result stops programming at this sector.
                    i32Ret = SendDebugCmdRealMT(bySendCmd, DATA_PACK_LEN, true, 3, 1000);  //发送载有烧录数据的烧录帧

                    if (i32Ret != 0)
                    {
                        x = new System.Action(StopWriteErrow2);
                        UIAction(x);
                        return;
                    }

                    //烧录进度条到20-85%
                    if (bySendBuffer.Length < 0x2000)
                    {
                        byTotalProgress = (byte)(20 + i);
                        m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);
                    }
                    else
                    {
                        if ((i % (bySendBuffer.Length / 128 / 64)) == 0)
                        {
                            byTotalProgress = (byte)(20 + i / (bySendBuffer.Length / 128 / 64));
                            m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);
                        }
                    }
                }
                // After the loop i equals the sector count, so i * 128 is the buffer length. Chip
                // types 3 and 6 need exactly 0x8000 bytes, types 1 and 2 need 0x4000, and any
                // other type skips the check.
                switch (m_sParamCfg.m_sMotorParamCfg.byChipType)
                {
                    case 0x3://32k
                    case 0x6:
                        if ((i * 128) != 0x8000)
                        {
                            i32Ret = 1;
                        }
                        break;
                    case 0x1://16k
                    case 0x2:
                        if ((i * 128) != 0x4000)
                        {
                            i32Ret = 1;
                        }
                        break;
                }
                if (i32Ret != 0)
                {
                    x = new System.Action(StopWriteErrow1);
                    UIAction(x);
                    return;
                }
                byTotalProgress = 85;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);


                if (m_ucWrite.GetWriteFlag() == false)
                {
                    i32Ret = 115;
                    return;
                }
                //读CRC校验
                OutputDebugString("StartReadCrc16");
                // The device value is compared below through m_wTgtMainBlockCrc16, which was
                // zeroed at the start of the run.
                i32Ret = SendCmdToReadMcuCrc16();                //发烧录命令，读CRC校验码
                //计算校验码
                ushort wSrcMainBlockCrc16;
                // An m_byENDS of 127 means the CRC covers the whole buffer. Otherwise it covers
                // (m_byENDS + 1) * m_wSecSize bytes starting at m_bySTAS * m_wSecSize. These are
                // the same two fields GetDownloadCmd case 7 sends to the device.
                if (m_byENDS == 127)
                {
                    wSrcMainBlockCrc16 = crc16(bySendBuffer, bySendBuffer.Length);
                }
                else
                {
                    int i32ByteStas = m_bySTAS * m_wSecSize;
                    int i32BytesLen = (m_byENDS + 1) * m_wSecSize;
                    byte[] byCrcBuf = new byte[i32BytesLen];

                    Array.Copy(bySendBuffer, i32ByteStas, byCrcBuf, 0, i32BytesLen);
                    //计算校验码

                    wSrcMainBlockCrc16 = crc16(byCrcBuf, i32BytesLen);
                }

                // A failed read and a CRC mismatch both lead to the same error display.
                if (i32Ret != 0 || m_wTgtMainBlockCrc16 != wSrcMainBlockCrc16)
                {
                    x = new System.Action(WriteErrorDetail);
                    UIAction(x);
                    return;
                }
                //读CRC校验码 85~90%
                byTotalProgress = 90;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);



                // Restores the cached choice for the switch back to 9600; the divisor is 1500000 /
                // 9600 = 156.25, truncated to 156, minus 1 = 155.
                m_bySetBaudRate = byCacheSetBaudRate;

                //烧录完后 波特率可能有变化,重新设置波特率
                if ((m_bySetBaudRate == 1) && (dbCacheRealBaudrate != 9600))
                {
                    m_i32BaudRateTmp = 9600;
                    // Setting this to 9600 here keeps the finally block from sending a second
                    // switch-back.
                    dbCacheRealBaudrate = 9600;
                    ushort wTemp = (ushort)((unchecked((ushort)(1500000 / dbCacheRealBaudrate))) - 1);
                    i32Ret = SendCmdToResetBaudRate(wTemp, true);
                }
                m_bySetBaudRate = 0;



                // When the exit command fails, i32Ret becomes non-zero and the finally block sends
                // the exit command once more.
                if (m_ucWrite.GetExitBLWhatever())
                    i32Ret = SendExitBootloaderCmd(true);


                {
                    // On success the saved serial number setting is advanced with
                    // CommonFunc.IncrementBase36.
                    x = new System.Action(delegate () { label_status.Content = "Download Success."; label_status.Foreground = System.Windows.Media.Brushes.LightGreen; String strSN = global::Prod_SyteTro.Properties.Settings.Default.mySN; global::Prod_SyteTro.Properties.Settings.Default.mySN = CommonFunc.IncrementBase36(strSN); });
                    UIAction(x);
                }
                //读CRC校验码 90~100%
                byTotalProgress = 100;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);
            }
            finally
            {
                // Runs on every return path, including the early returns after a failed handshake
                // or a stop.
                OutputDebugString("ExitSendT");

                //在线升级失败如果没有退出boot，此处退出boot
                if ((i32Ret != 0) && m_ucWrite.GetExitBLWhatever())
                {
                    // 0x73 equals 115, the value left by a cleared write flag.
                    if (i32Ret == 0x73)
                    {
                        x = new System.Action(delegate () { label_status.Content = "Stop"; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                        UIAction(x);
                    }
                    i32Ret = SendExitBootloaderCmd(true);
                }


                // Sends the switch-back only if a return happened while the link was still at
                // 115200, because the success path already set dbCacheRealBaudrate to 9600.
                m_bySetBaudRate = byCacheSetBaudRate;

                //烧录完后 波特率可能有变化,重新设置波特率
                if ((m_bySetBaudRate == 1) && (dbCacheRealBaudrate != 9600))
                {
                    m_i32BaudRateTmp = 9600;
                    dbCacheRealBaudrate = 9600;
                    ushort wTemp = (ushort)((unchecked((ushort)(1500000 / dbCacheRealBaudrate))) - 1);
                    i32Ret = SendCmdToResetBaudRate(wTemp, true);
                }
                //开放portname，xml...控件
                Sending = false;

                // State 1 marks the progress display as finished, whether the run succeeded or
                // not.
                byTotalProgressState = 1;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                // The baud combo is re-enabled only while the reset-baud checkbox is ticked.
                // SetWriteFlag(false) clears the flag that the loops above poll.
                x = new System.Action(delegate () { btn_OpenClosePort.IsEnabled = true; ckBox_ResetBaudRate.IsEnabled = true; if (ckBox_ResetBaudRate.IsChecked == true) cmbBox_BaudRate.IsEnabled = true; else cmbBox_BaudRate.IsEnabled = false; m_ucWrite.SetWriteFlag(Sending); m_ucWrite.SetWriteBtnColor(); });
                UIAction(x);

                //软件错误结束多线程
                _ComSend.Abort();
            }
        }//end of function	

        /// <summary>
        /// Byte addresses come from UserOption.ini when both keys are present, otherwise from
        /// defaults chosen by chip type or image length; they are then turned into inclusive sector
        /// indexes. For the 32 KB default, 0x800 / 128 = 16 and 0x7F00 / 128 - 2 = 252; for the 16
        /// KB default the end is 0x3F80 / 128 - 1 = 126. The ini values get the same adjustment.
        /// </summary>
        public void GetDownloadSec(ref ushort wBeginSec, ref ushort wEndSec, byte[] byDataBuf)
        {
            wBeginSec = 0;
            wEndSec = 0;

            if (ParseDownloadSecFromIni(ref wBeginSec, ref wEndSec) == false)
            {
                //这里要注意下，wBeginSec和wEndSec都是含义地址，需要做除以128去转成扇区
                if ((m_sParamCfg.m_sMotorParamCfg.byChipType == 3 || m_sParamCfg.m_sMotorParamCfg.byChipType == 6) || byDataBuf.Length == 0x8000)
                {
                    wBeginSec = 0x800;
                    wEndSec = (0x7F00);

                }
                else if (m_sParamCfg.m_sMotorParamCfg.byChipType == 0x15 || byDataBuf.Length == 0x1800)
                {
                    wBeginSec = 0x300;
                    wEndSec = 0x1780;   //0x300~0x17FF
                }
                else
                {
                    wBeginSec = MAX_EFUSE_NUM;
                    wEndSec = 0x3F80;
                }
            }

            // Integer division, so an address that isn't a multiple of 128 falls to the sector
            // that contains it.
            wBeginSec = (ushort)(wBeginSec / 128);

            if ((m_sParamCfg.m_sMotorParamCfg.byChipType == 3 || m_sParamCfg.m_sMotorParamCfg.byChipType == 6) || byDataBuf.Length == 0x8000)
            {
                // An end address below 256 here, or below 128 in the branch below, wraps through
                // the ushort cast to a large value such as 0xFFFF.
                wEndSec = (ushort)(wEndSec / 128 - 2);
            }
            else
            {
                wEndSec = (ushort)(wEndSec / 128 - 1);
            }


            OutputDebugString(string.Format("start sec: 0x{0:X4}, end sec:0x{1:X4}", wBeginSec, wEndSec));
        }//end of function GetDownloadSec

        /// <summary>
        /// Returns false when the file is missing or either key is empty. In that case
        /// GetDownloadSec overwrites both outputs with defaults, even if BeginSecAddr was already
        /// parsed. Text that isn't valid hex, or doesn't fit a ushort, makes ushort.Parse throw.
        /// </summary>
        private bool ParseDownloadSecFromIni(ref ushort wBeignAddr, ref ushort wEndAddr)
        {
            string g_strAppPath = AppDomain.CurrentDomain.BaseDirectory; //程序所在文件夹
            string g_strUserOptionINI = g_strAppPath + "UserConfigFile\\UserOption.ini";
            if (File.Exists(g_strUserOptionINI) == false)
                return false;

            StringBuilder strOut = new StringBuilder();
            CommonFunc.GetPrivateProfileString("Download", "BeginSecAddr", "", strOut,
                                    10, g_strUserOptionINI);
            if (strOut.Length == 0)
            {
                return false;
            }

            // Only a lowercase "0x" is removed, and NumberStyles.HexNumber accepts no prefix, so a
            // value written as "0X1000" fails to parse.
            strOut.Replace("0x", "");
            wBeignAddr = ushort.Parse(strOut.ToString(), NumberStyles.HexNumber);


            CommonFunc.GetPrivateProfileString("Download", "EndSecAddr", "", strOut,
                                    10, g_strUserOptionINI);
            if (strOut.Length == 0)
            {
                return false;
            }
            strOut.Replace("0x", "");
            wEndAddr = ushort.Parse(strOut.ToString(), NumberStyles.HexNumber);
            return true;
        }

        /// <summary>
        /// Both outputs default to 1 and stay 1 when UIOption.ini is missing, in which case the
        /// method returns false. Keys that are absent read as "1", while non-numeric text makes
        /// byte.Parse throw.
        /// </summary>
        private bool ParseDbgDloadEnFromIni(ref byte byDebugEN, ref byte byDownloadEn)
        {
            byDebugEN = 1;
            byDownloadEn = 1;

            string g_strAppPath = AppDomain.CurrentDomain.BaseDirectory; //程序所在文件夹
            string g_strUiOptionINI = g_strAppPath + "UIConfigFile\\UIOption.ini";

            if (File.Exists(g_strUiOptionINI) == false)
                return false;

            StringBuilder strOut = new StringBuilder();
            CommonFunc.GetPrivateProfileString("BodyOption", "DbgEn", "1", strOut,
                                   10, g_strUiOptionINI);


            byDebugEN = byte.Parse(strOut.ToString());

            CommonFunc.GetPrivateProfileString("BodyOption", "DloadEn", "1", strOut,
                                   10, g_strUiOptionINI);
            byDownloadEn = byte.Parse(strOut.ToString());

            return true;
        }

        /// <summary>
        /// 烧录序列号线程函数
        /// </summary>
        /// <param name="obj"></param>
        public void SendDownloadCmdToWriteSN(object obj)
        {
            // Writes one serial-number sector: the 128 bytes at offset 0x3D80 of
            // SendSet.bySendBuffer go into a single 'F','T','D' frame for address 0x3D80 (sector
            // 123). This path has no baud switch, no CRC read-back and no exit-bootloader command.
            // The frame is built before the try, so a buffer shorter than 0x3E00 bytes throws
            // before the controls are disabled.
            int i32Ret = 0;
            byte byTotalProgress = 0;
            byte byTotalProgressState = 0;


            byte[] byCmdBuf = new byte[135];
            byte[] bySn = new byte[128];
            byte[] bySendBuffer = SendSet.bySendBuffer;

            
            byCmdBuf[0] = 0x46;
            byCmdBuf[1] = 0x54;
            byCmdBuf[2] = 0x44;
            // Address 0x3D80 in little-endian order, the same layout the main download frame uses.
            byCmdBuf[3] = 0x80;
            byCmdBuf[4] = 0x3d;

            for (int j = 0; j < 128; j++)
            {
                bySn[j] = bySendBuffer[0x3d80 + j];
                byCmdBuf[5 + j] = bySn[j];
            }

            // CRC16 over bytes 0 to 132, stored high byte first at index 133, as in
            // SendDownloadCmdFromBinMT.
            ushort checkout = crc16(byCmdBuf, 133);
            byCmdBuf[134] = (byte)(checkout);
            byCmdBuf[133] = (byte)(checkout >> 8);
            try
            {
                Sending = true;

                x = new System.Action(delegate () { label_status.Content = "Download..."; label_status.Foreground = System.Windows.Media.Brushes.Red; btn_OpenClosePort.IsEnabled = false; ckBox_ResetBaudRate.IsEnabled = false; cmbBox_BaudRate.IsEnabled = false; m_ucWrite.SetWriteBtnColor(); });
                UIAction(x);

                byTotalProgress = 0;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);
                m_bySetBaudRate = 0;
                OutputDebugString("StartHandShake");
                i32Ret = 1;
                // Same unbounded handshake retry as the main download; only clearing the write
                // flag ends it without success.
                while (i32Ret != 0)
                {
                    if (m_ucWrite.GetWriteFlag() == false)
                    {
                        i32Ret = 115;
                        break;
                    }
                    i32Ret = SendCmdToHandShakeBootloaderMT(1);
                }
                if (i32Ret != 0)
                {
                    x = new System.Action(delegate () { label_status.Content = "HandShake Failed."; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                    UIAction(x);
                    return;
                }
                x = new System.Action(delegate () { label_status.Content = "HandShake Success."; label_status.Foreground = System.Windows.Media.Brushes.LightGreen; });
                UIAction(x);

                //烧录前的进度条
                byTotalProgress = 20;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                i32Ret = SendCmdToHandShakeBeforeWrite(true);  //写之前主动去跑跑状态字
                if (i32Ret != 0)
                {
                    x = new System.Action(delegate () { label_status.Content = "Failed before program."; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                    UIAction(x);
                    return;
                }

                byTotalProgress = 40; //烧录前的进度条
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                //烧录指令
                m_wFlashAddr = 0x3d80;
                // Uses a 500 interval argument rather than the 1000 used for image sectors.
                i32Ret = SendDebugCmdRealMT(byCmdBuf, 135, true, 3, 500);

                if (i32Ret != 0)
                {
                    x = new System.Action(delegate () { label_status.Content = "Write Serial Number Failed."; label_status.Foreground = System.Windows.Media.Brushes.Red; });
                    UIAction(x);
                    return;
                }
                //烧录完成的进度条
                byTotalProgress = 80;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                // The serial number setting advances only after the frame was acknowledged with a
                // zero result.
                x = new System.Action(delegate () { label_status.Content = "Write Serial Number Success."; label_status.Foreground = System.Windows.Media.Brushes.LightGreen; String strSN = global::Prod_SyteTro.Properties.Settings.Default.mySN; global::Prod_SyteTro.Properties.Settings.Default.mySN = CommonFunc.IncrementBase36(strSN); });
                UIAction(x);

                //进度条到100%
                byTotalProgress = 100;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

            }
            finally
            {
                //开放portname，xml...控件
                Sending = false;

                byTotalProgressState = 1;
                m_ucWrite.SetProgressVal(byTotalProgress, byTotalProgressState);

                x = new System.Action(delegate () { btn_OpenClosePort.IsEnabled = true; ckBox_ResetBaudRate.IsEnabled = true; if (ckBox_ResetBaudRate.IsChecked == true) cmbBox_BaudRate.IsEnabled = true; else cmbBox_BaudRate.IsEnabled = false; m_ucWrite.SetWriteFlag(Sending); m_ucWrite.SetWriteBtnColor(); });
                UIAction(x);

                //软件错误结束多线程
                _ComSend.Abort();

            }
        }//end of function	

        /// <summary>
        /// Builds a 128-byte block from configuration strings. The buffer is zeroed first; each
        /// group is encoded with Encoding.Default and followed by one skipped byte, which stays 0
        /// as a separator. Version text always starts at offset 62.
        /// </summary>
        public void New128Data(byte[] byBuf128B)
        {
            int i = 0;
            int j = 0;
            int iOffset = 0;

            for (i = 0; i < 128; i++)
            {
                byBuf128B[i] = 0;
            }

            i = iOffset;
            string strTemp = "";
            byte[] bytmp = new byte[10];

            //GPN 10
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG1;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG2;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG3;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG4;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG5;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG6;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG7;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG8;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG9;
            strTemp += m_sParamCfg.m_sRDSetGPNCfg.strG10;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            // With every group at its noted length, the layout is: GPN at 0 to 9, SPN at 11 to 16,
            // VPN at 18 to 23, RL at 25, VID at 27 to 29, date at 31 to 35, SMFG at 37 to 38, Curr
            // at 40 to 42, NVol at 44 to 45 and RPM at 47 to 48. Longer strings shift every later
            // group, and writing past index 127 throws.
            for (i = 0, j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //SPN  6
            strTemp = m_sParamCfg.m_sRDSetSPNCfg.strSPN1;
            strTemp += m_sParamCfg.m_sRDSetSPNCfg.strSPN2;
            strTemp += m_sParamCfg.m_sRDSetSPNCfg.strSPN3;
            strTemp += m_sParamCfg.m_sRDSetSPNCfg.strSPN4;
            strTemp += m_sParamCfg.m_sRDSetSPNCfg.strSPN5;
            strTemp += m_sParamCfg.m_sRDSetSPNCfg.strSPN6;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //VPN  6
            strTemp = m_sParamCfg.m_sRDSetVPNCfg.strVPN1;
            strTemp += m_sParamCfg.m_sRDSetVPNCfg.strVPN2;
            strTemp += m_sParamCfg.m_sRDSetVPNCfg.strVPN3;
            strTemp += m_sParamCfg.m_sRDSetVPNCfg.strVPN4;
            strTemp += m_sParamCfg.m_sRDSetVPNCfg.strVPN5;
            strTemp += m_sParamCfg.m_sRDSetVPNCfg.strVPN6;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //RL  1
            strTemp = m_sParamCfg.m_sRDSetRLCfg.strRL;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //VID 3
            strTemp = m_sParamCfg.m_sRDSetVIDCfg.strVID1;
            strTemp += m_sParamCfg.m_sRDSetVIDCfg.strVID2;
            strTemp += m_sParamCfg.m_sRDSetVIDCfg.strVID3;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //Year month day 5
            strTemp = m_sParamCfg.m_sRDSetYearCfg.strYear1;
            strTemp += m_sParamCfg.m_sRDSetYearCfg.strYear2;
            strTemp += m_sParamCfg.m_sRDSetMonthCfg.strMonth;
            strTemp += m_sParamCfg.m_sRDSetDayCfg.strDay1;
            strTemp += m_sParamCfg.m_sRDSetDayCfg.strDay2;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //SMFG 2
            strTemp = m_sParamCfg.m_sRDSetSMFGCfg.strSMFG1;
            strTemp += m_sParamCfg.m_sRDSetSMFGCfg.strSMFG2;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //Curr 3
            strTemp = m_sParamCfg.m_sRDSetCurrCfg.strCurr1;
            strTemp += m_sParamCfg.m_sRDSetCurrCfg.strCurr2;
            strTemp += m_sParamCfg.m_sRDSetCurrCfg.strCurr3;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //NVol 2
            strTemp = m_sParamCfg.m_sRDSetNVolCfg.strNVol1;
            strTemp += m_sParamCfg.m_sRDSetNVolCfg.strNVol2;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //RPM 2
            strTemp = m_sParamCfg.m_sRDSetRPMCfg.strRPM1;
            strTemp += m_sParamCfg.m_sRDSetRPMCfg.strRPM2;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }
            i++;

            //Version
            strTemp = m_sParamCfg.m_sRDSetVersionCfg.strVersion;
            // Fixed position regardless of how many bytes the earlier groups used. Earlier groups
            // that run past 61 are partly overwritten here.
            i = 62;
            bytmp = System.Text.Encoding.Default.GetBytes(strTemp);
            for (j = 0; j < bytmp.Length; i++, j++)
            {
                byBuf128B[i] = bytmp[j];
            }

            // Covers bytes 0 to 62; the log line after it reads byte 63. Version text longer than
            // one byte reaches index 63.
            crc8((byte)0, byBuf128B, (ushort)63);
            OutputDebugString("CRC863:" + byBuf128B[63].ToString("X2"));
        }

        /// <summary>
        /// Sets the flag polled by both loop-read threads. The port button is disabled while
        /// looping so the port can't be closed under the reader. The method touches a WPF control
        /// directly, so it has to run on the UI thread.
        /// </summary>
        public void SetLoopReadFlag(bool bLoopReadFlag)
        {
            m_bLoopReadFlag = bLoopReadFlag;
            if (m_bLoopReadFlag)
            {
                btn_OpenClosePort.IsEnabled = false;
            }
            else
            {
                btn_OpenClosePort.IsEnabled = true;
            }

        }
        public void SetCmdID(ushort wCmdID)
        {
            m_wCmdID = wCmdID;
        }
        /// <summary>
        /// Chip types 11 and 12 use the EBike reader and all others use the generic one. The new
        /// thread replaces _ComSend and receives SendSet as its argument. With the port closed,
        /// only a warning is shown and no thread starts.
        /// </summary>
        public void SendDebugCmdLoopReadMT(byte[] byDataBuf)
        {
            if (ComPort.IsOpen == false)
            {
                MessageBox.Show("Please open port.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                byte byCacheType = GetChipType();
                if (byCacheType == 11 || byCacheType == 12)
                {
                    _ComSend = new Thread(new ParameterizedThreadStart(this.SendDebugCmdLoopReadRealMT_EBike));
                }
                else
                {
                    _ComSend = new Thread(new ParameterizedThreadStart(this.SendDebugCmdLoopReadRealMT));
                }

                SendSet.SendSetMode = true;
                SendSet.SendSrcSt = false;
                _ComSend.Start(SendSet);
            }
        }//end of function SendDebugCmdMT
        /// <summary>
        /// While m_bLoopReadFlag stays set and sending isn't paused, the loop sends one 8-byte read
        /// frame for each index whose m_byReadParamBuf entry is 1. While paused, the loop keeps
        /// spinning on the two flags without sleeping.
        /// </summary>
        public void SendDebugCmdLoopReadRealMT(object obj)
        {
            const byte STX1 = (byte)'F';
            const byte STX2 = (byte)'T';
            int i32Ret = 0;
            int i = 0;

                try
                {
                x = new System.Action(delegate () { m_ucReadParam.SetLoopReadColor();});
                UIAction(x);
                    while (m_bLoopReadFlag)
                    {
                        if (m_bPauseSendThread == false)
                        {
                            byte[] byDebugCmd = new byte[8];
                            byte byDataLength = 1;
                            byte byUartMode = 1;
                            byte byRwFlag = 1;
                            ushort wAdrr = 0x0;
                            i32Ret = 0;
                            for (i = 0; i < m_byReadParamBuf.Length; i++)
                            {
                                if (m_byReadParamBuf[i] == 1)
                                {
                                    byDebugCmd[0] = STX1;
                                    byDebugCmd[1] = STX2;
                                    // Byte 2 packs length (bits 4 to 6), UART mode (bits 1 to 3)
                                    // and the read flag (bit 0). With 1, 1 and 1 that is 0x10 |
                                    // 0x02 | 0x01 = 0x13. It is OR-ed into a byte that already
                                    // holds the same value after the first pass, so the result
                                    // stays 0x13.
                                    byDebugCmd[2] |= (byte)((((byDataLength) << 4) & 0x70));//三位后面补4个0
                                    byte temp = (byte)(byUartMode & 0x07);
                                    byDebugCmd[2] |= (byte)((temp << 1) & 0x0E);
                                    byDebugCmd[2] |= (byte)(byRwFlag & 0x01);
                                    // Parameters are 16-bit words at consecutive even addresses.
                                    // For chip types 1 and 3, index 3 gives 0x700 + 6 = 0x706,
                                    // sent little-endian as 0x06, 0x07.
                                    if (m_sParamCfg.m_sMotorParamCfg.byChipType == 0x01 || m_sParamCfg.m_sMotorParamCfg.byChipType == 3)
                                    {
                                        wAdrr = (ushort)(0x700 + i * 2);
                                    }
                                    else
                                    {
                                        wAdrr = (ushort)(0x160 + i * 2);
                                    }
                                    byDebugCmd[3] = (byte)(wAdrr);
                                    byDebugCmd[4] = (byte)(wAdrr >> 8);
                                    // CRC8 over the first 7 bytes of the 8-byte frame.
                                    crc8((byte)0x00, byDebugCmd, (ushort)7);
                                    // Records the length, mode, read flag and address of this
                                    // request in m_sFstartOfUart just before it is sent.
                                    m_sParamCfg.m_sFstartOfUart.byDataLen = byDataLength;
                                    m_sParamCfg.m_sFstartOfUart.byUartDataMode = temp;
                                    m_sParamCfg.m_sFstartOfUart.byReadFlag = byRwFlag;
                                    m_sParamCfg.m_sFstartOfUart.wDataAddr = wAdrr;
                                    m_wCmdID = 0;
                                    i32Ret = SendDebugCmdRealMT2(byDebugCmd, 8, false, 1);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    x = new System.Action(delegate () { m_ucReadParam.SetLoopReadColor(); });
                    UIAction(x);
                }

        }

        /// <summary>
        /// Each unpaused pass clears both serial buffers, then reads two blocks at addresses 0x0000
        /// and 0x0008 with 6-byte frames. Byte 2 is 0x30 | 0x06 | 0x01 = 0x37.
        /// </summary>
        public void SendDebugCmdLoopReadRealMT_EBike(object obj)
        {

            try
            {
                x = new System.Action(delegate () { m_ucEBike3.SetLoopReadColor(); });
                UIAction(x);
                while (m_bLoopReadFlag)
                {
                    if (m_bPauseSendThread == false)
                    {
                        ComPort.DiscardOutBuffer();
                        ComPort.DiscardInBuffer();

                        const int DATA_PACK_LEN = 6;
                        const byte STX1 = (byte)'F';
                        const byte STX2 = (byte)'T';
                        byte[] byDebugCmd = new byte[DATA_PACK_LEN];

                        byte byDataLength = 0x03;

                        byte byUartMode = 0x03;
                        byte byRwFlag = 1;      //读

                        ushort wAdrr = 0x0000;
                        int i32Ret = 0;
                        int j = 0;
                        for (j = 0; j < 2; j++)
                        {
                            byDebugCmd[0] = STX1;
                            byDebugCmd[1] = STX2;
                            byDebugCmd[2] |= (byte)((((byDataLength) << 4) & 0x70));//三位后面补4个0
                            byDebugCmd[2] |= (byte)((byUartMode << 1) & 0x0E);
                            byDebugCmd[2] |= (byte)(byRwFlag & 0x01);
                            // Unlike the generic reader, the address goes high byte first.
                            byDebugCmd[3] = (byte)((wAdrr) >> 8);
                            byDebugCmd[4] = (byte)(wAdrr);
                            // CRC8 of bytes 0 to 4 goes into the last byte.
                            byDebugCmd[5] = crc8(byDebugCmd, 0, 5);


                            // Records 8 as the expected data length, matching the 8-address step
                            // between the two requests.
                            m_sParamCfg.m_sFstartOfUart.byDataLen = 8;
                            m_sParamCfg.m_sFstartOfUart.byUartDataMode = byUartMode;
                            m_sParamCfg.m_sFstartOfUart.byReadFlag = byRwFlag;
                            m_sParamCfg.m_sFstartOfUart.wDataAddr = wAdrr;
                            i32Ret = SendDebugCmdRealMT2(byDebugCmd, 6, false, 1);
                            wAdrr += 8;
                        }
                    }
                }
            }
            finally
            {
                x = new System.Action(delegate () { m_ucEBike3.SetLoopReadColor(); });
                UIAction(x);
            }
        }

        /// <summary>
        /// 下载部分的命令
        /// </summary>

        public byte[] GetDownloadCmd(int index, int param)
        {
            // Builds bootloader command frames by index: 7 or 9 bytes long, each starting with
            // 'F','T' and ending with a big-endian CRC16 over all earlier bytes. An unknown index
            // leaves the length at 0 and returns an empty array. Case 4 puts param, truncated to a
            // ushort, little-endian at bytes 5 and 6: 155 gives 0x9B, 0x00. Case 5 truncates param
            // to one byte.
            byte[] bySendCmd = new byte[0];
            int i32CmdLen = 0;
            int i32CrcLen = 0;
            ushort wCrc16;
            switch (index)
            {
                case 0:
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)0x39;
                    bySendCmd[3] = (byte)'B';
                    bySendCmd[4] = (byte)'L';
                    break;
                case 1:
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)25;//0x19
                    bySendCmd[3] = (byte)'H';
                    bySendCmd[4] = (byte)'W';
                    break;
                case 2:
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)25;//0x19
                    bySendCmd[3] = (byte)'C';
                    bySendCmd[4] = (byte)'C';
                    break;
                case 3:
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)8;//0x08
                    bySendCmd[3] = (byte)'B';
                    bySendCmd[4] = (byte)'B';
                    break;
                case 4:
                    i32CmdLen = 9;
                    bySendCmd = new byte[i32CmdLen];
                    ushort wTemp = (ushort)param;
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)0x10;
                    bySendCmd[3] = (byte)(0x00);
                    bySendCmd[4] = (byte)(0x9a);
                    bySendCmd[5] = (byte)(wTemp);//低八位
                    bySendCmd[6] = (byte)(wTemp >> 8);//高八位
                    break;
                case 5:  //写EFUSE区
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    byte byTemp = (byte)param;
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)8;
                    bySendCmd[3] = (byte)'N';
                    bySendCmd[4] = byTemp;
                    break;
                case 6:  //读EFUSE区
                    i32CmdLen = 7;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)0x08;
                    bySendCmd[3] = (byte)'P';
                    bySendCmd[4] = (byte)'D';
                    break;
                case 7:  //设置自动下载地址
                    i32CmdLen = 9;
                    bySendCmd = new byte[i32CmdLen];
                    bySendCmd[0] = (byte)'F';
                    bySendCmd[1] = (byte)'T';
                    bySendCmd[2] = (byte)0x19;
                    bySendCmd[3] = (byte)'C';
                    bySendCmd[4] = (byte)'D';
                    // The same start and end values that SendDownloadCmdFromBinMT uses to choose
                    // the slice for the local CRC.
                    bySendCmd[5] = m_bySTAS;
                    bySendCmd[6] = m_byENDS;
                    break;
            }

            i32CrcLen = i32CmdLen - 2;
            // Only an unknown index can fail this test, since every case above sets a length of 7
            // or 9.
            if (i32CmdLen < 3)
            {
                return new byte[0];
            }
            wCrc16 = crc16(bySendCmd, i32CrcLen);
            // CRC high byte first, the same order as the data frames.
            bySendCmd[i32CmdLen - 2] = (byte)((wCrc16 >> 8) & 0xff);
            bySendCmd[i32CmdLen - 1] = (byte)((wCrc16) & 0xff);

            return bySendCmd;
        }//end of function GetDownloadCmd

        /// <summary>
        /// Sends the handshake frame from GetDownloadCmd(0, 0), passing the retry count and the
        /// configured handshake interval. Any non-zero send result is turned into 0xFF, so callers
        /// see only 0 or 0xFF.
        /// </summary>
        public int SendCmdToHandShakeBootloaderMT(byte byRetryTimes)
        {
            int i32Ret = 0;
            // 0x39 is the same value as byte 2 of the handshake frame.
            m_wCmdID = 0x39;

            byte[] byHandShakeCmdBuf = this.GetDownloadCmd(0, 0);
            OutputDebugString("st hdsk\r\n");
            i32Ret = this.SendDebugCmdRealMT(byHandShakeCmdBuf, (ushort)byHandShakeCmdBuf.Length, true, byRetryTimes, m_csBtldrParam.HandshakeInterval);

            if (i32Ret != 0)
                return 0xff;

            return i32Ret;
        }//end of function SendCmdToHandShakeBootloaderMT
    }//end of class
}//end of namespace
