/*
 * Handles the serial side of the main window: listing ports, refreshing them on Windows
 * device-change messages, probing baud rates with a bootloader handshake, and receiving replies.
 * Each DataReceived event reads the buffered bytes into a queue, and ComRec passes the frame to a
 * fixed series of reply checkers. A checker that recognises the reply for the command in flight
 * clears m_byContinueSendFlag, which the sending methods poll. Received frames are also logged to
 * a queue that spills to a file past 100000 frames, and are echoed to the UI through UIAction. Hex
 * or text typed in the send box goes out on a worker thread in 1000-byte chunks.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.IO.Ports;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

using System.Windows.Interop;
using System.Windows.Media;


using Microsoft.Win32;

namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
    public int MatchBaudRate()
    {
            int iRetVal = 0;
            int i = 0;
            int wLoopCnt = 0;

            i = cmbBox_BaudRate.SelectedIndex;
            // Tries at most six combo entries, starting at the current one and wrapping with the
            // modulo; with 8 entries and index 6 it tries 6, 7, 0, 1, 2, 3. The first pass keeps
            // the port's current rate. The loop ends early once a handshake reply clears
            // m_byContinueSendFlag, or after one pass when auto-match is unchecked. The return
            // value is the last handshake result.
            while (wLoopCnt < 6)
            {
                double dwBaudUsed = 0;
                ushort wDiv = 0;

                m_byContinueSendFlag = 1;   //reset
                cmbBox_BaudRate.SelectedIndex = i % cmbBox_BaudRate.Items.Count;
                if (wLoopCnt != 0)
                {
                    // m_bWaitClose makes ComReceive ignore data while the rate changes, and both
                    // buffers are discarded so bytes sent at the old rate are not parsed as a
                    // reply.
                    m_bWaitClose = true;
                    ComPort.BaudRate = Convert.ToInt32(cmbBox_BaudRate.SelectedValue);  //set new baud rate
                    ComPort.DiscardOutBuffer();
                    ComPort.DiscardInBuffer();
                    m_bWaitClose = false;
                }

                //设定更改后波特率
                dwBaudUsed = Convert.ToDouble(cmbBox_BaudRate.SelectedValue);
                wDiv = (ushort)((1500000.0 / (double)(dwBaudUsed)) - 1);
                iRetVal = SendCmdToHandShakeBootloader(1);// 发送握手指令
                if ((m_byContinueSendFlag == 0) || (ckBox_MatchBaudRateAuto.IsChecked == false))
                {
                    break;
                }
                i++;
                wLoopCnt++;
            }
            return iRetVal;
    }

    private void GetPorts()
    {
        byte byCnt = 0;
        comList.Clear();
        cmbBox_ComPorts.DisplayMemberPath = "com1";
        cmbBox_ComPorts.ItemsSource = null;
        ports = new string[System.IO.Ports.SerialPort.GetPortNames().Length];
        ports = System.IO.Ports.SerialPort.GetPortNames();
        if (ports.Length>0)
        {

            for (int i = 0; i < ports.Length; i++)
            {
                
                comList.Add(new customer() { com = ports[i] });
                string str = ports[i].ToString();
                // Notes whether the previously used port is still present so it can be reselected;
                // otherwise the first port is selected. With no ports the list stays empty and
                // unbound.
                if(str.Equals(m_strCurrPort))
                {
                    byCnt = 1;
                }
            }


            cmbBox_ComPorts.ItemsSource = comList;
            cmbBox_ComPorts.DisplayMemberPath = "com";
            cmbBox_ComPorts.SelectedValuePath = "com";
            if (byCnt == 1)
            {
                cmbBox_ComPorts.SelectedValue = m_strCurrPort;
            }
            else
                cmbBox_ComPorts.SelectedValue = ports[0];
        }
    }

        #region 窗口事件
        public void InitControlEvent()
        {
            this.SourceInitialized += new EventHandler(win_SourceInitialized);
        }
        #endregion

        #region 开启串口及相关显示/关闭事件

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            var source = PresentationSource.FromVisual((Visual)this) as HwndSource;

            if (source != null)
            {
                // The HwndSource exists only after the Win32 handle is created, which is why the
                // hook is added in SourceInitialized.
                source.AddHook(new HwndSourceHook(WndProc));
            }
        }

        /// <summary>
        /// 窗体的事件处理函数
        /// </summary>
        /// <param name="hwnd">处理的窗体句柄</param>
        /// <param name="msg">处理窗体的Windows消息</param>
        /// <param name="wParam">Windows消息的wParam字段</param>
        /// <param name="lParam">Windows消息的lParam字段</param>
        /// <param name="handled">如果由该处理函数参数设置为true，则不会再调用其他的处理函数</param>
        /// <returns></returns>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
               
                    // On a device-change message, i32Flag is reset, then set to 1 for event code
                    // 0x8000 when any removable drive is present, or to 2 for 0x8004. Every
                    // device-change message refreshes the port list.
                    if (WM_DEVICE_CHANGE == msg)
                    {
                        int iParam = wParam.ToInt32();
                        OutputDebugString(iParam.ToString());
                        i32Flag = 0;
                        switch (iParam)
                        {
                            case 0x8000:
                                DriveInfo[] s = DriveInfo.GetDrives();
                                foreach (DriveInfo drive in s)
                                {
                                    if (drive.DriveType == DriveType.Removable)
                                    {
                                        i32Flag = 1;
                                        break;

                                    }
                                }

                                
                                break;
                            case 0x8004:
                                i32Flag = 2;
                                break;
                            
                        }

                        GetPorts();
                    }
               
            }
            catch (Exception exc)
            {
                // Errors are reported and swallowed; handled is never set, so the message still
                // reaches default processing.
                MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return IntPtr.Zero;
        }
        private void SetAfterOpen()
        {
            btn_OpenClosePort.Content = "Close Port";
            elps_OpenPortStatus.Fill = new SolidColorBrush(Colors.LightGreen);
            m_bPortIsOpen = true;
            // While the port is open, port and baud selection are locked; the reset-baud option
            // can be used only while a port is open.
            m_bWaitClose = false;

            cmbBox_ComPorts.IsEnabled = false;
            cmbBox_BaudRate.IsEnabled = false;
            ckBox_MatchBaudRateAuto.IsEnabled = false;
            ckBox_ResetBaudRate.IsEnabled = true;
        }

        private void SetAfterClose()
        {
            btn_OpenClosePort.Content = "Open Port";
            elps_OpenPortStatus.Fill = new SolidColorBrush(Colors.Gray);
            m_bPortIsOpen = false;
            cmbBox_ComPorts.IsEnabled = true;
            cmbBox_BaudRate.IsEnabled = true;
            ckBox_MatchBaudRateAuto.IsEnabled = true;
            // Closing also unchecks the reset-baud option, so the next open starts without it.
            ckBox_ResetBaudRate.IsChecked = false;
            ckBox_ResetBaudRate.IsEnabled = false;
        }

        private void SetComLose()
        {
            
              // m_bWaitClose stops ComReceive from reading, and DoEvents keeps the UI thread
              // pumping until m_bListening drops, so this must run on the UI thread.
              m_bWaitClose = true;
            while (m_bListening)
              {
                  DispatcherHelper.DoEvents();
              }
            MessageBox.Show("Port Losed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            m_bWaitClose = false;
            GetPorts();
            SetAfterClose();
        }


        private void ComReceive(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the serial port's event thread. The 20 ms sleep gives the rest of a frame
            // time to arrive before BytesToRead is sampled.
            if (m_bWaitClose) return;
            Thread.Sleep(20);
            if (recStaus)
            {
                try
                {

                    // For commands with bit 8 set (the 0x1xx IDs that the eBike checkers expect),
                    // the handler returns unless exactly header plus expected data are buffered.
                    // For example, a byDataLen of 8 needs 14 bytes, and the bytes are left for the
                    // next event.
                    if (((m_wCmdID >> 8) & 1) == 1)
                    {
                        byte i = m_sParamCfg.m_sFstartOfUart.byDataLen;
                        int iCnt = ComPort.BytesToRead-6;
                        OutputDebugString("BTR:"+ComPort.BytesToRead+", DL:"+ m_sParamCfg.m_sFstartOfUart.byDataLen);
                        if (iCnt != i) return;
                    }

                 
                    byte[] rec = new byte[ComPort.BytesToRead];
                    ComPort.Read(rec, 0, rec.Length);
                    // Everything buffered is taken as one frame, so two replies that arrive
                    // together reach the checkers as a single array.
                    recQueue.Enqueue(rec);
                    ComRec();

                }
                catch
                {
                    // Errors are handled on the UI thread: a closed port is treated as lost,
                    // otherwise a message is shown.
                    Action action = delegate ()
                    {
                        if (!ComPort.IsOpen) { SetComLose(); }
                        else { MessageBox.Show("Unable to receive data.", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }
                    };
                    UIAction(action);
                }
            }
        }

        private void ComRec()
        {
            
            
            if (recQueue.Count > 0)
            {
                byte[] rece = (byte[])recQueue.Dequeue();
                // The clone goes to the log queue, so the logged copy is separate from the array
                // handed to the checkers and the UI.
                byte[] temp = (byte[])rece.Clone();

                if (!(rece.Length > 0)) return;

                int iRetVal = 0;

                lock (m_ObjMonitor)
                {
                    // Pulse wakes any thread waiting on m_ObjMonitor; that thread runs once this
                    // lock is released by the Wait below.
                    Monitor.Pulse(m_ObjMonitor);

                    // Every checker sees every frame and filters by length, header, CRC or
                    // m_wCmdID. A match is signalled by clearing m_byContinueSendFlag, which
                    // SendDebugCmdRealMT polls.
                    iRetVal = CheckIfRecvDebugCmdSignal(rece, (ushort)rece.Length);
                    iRetVal = CheckIfRecvDownloadCmdFeedback(rece,(ushort)rece.Length);
                    iRetVal = CheckIfRecvDevConnection(rece, (ushort)rece.Length);
                    CheckIfRecvReadParamBack(rece, (ushort)rece.Length);
                    CheckIfRecvEBikeWCmdStatus(rece, (ushort)rece.Length);
                    CheckIfRecvEBikeRCmdStatus(rece,(ushort)rece.Length);

                    recQueueAll.Enqueue(temp);

                    // Past 100000 queued frames, the log is written to a file and cleared, and the
                    // current frame is queued again so it also starts the new log.
                    iRetVal = SaveLogIfOversize(recQueueAll, recQueueAll.Count);
                    if (iRetVal != 0)
                    {
                        recQueueAll.Enqueue(temp);
                    }

                    Action action1 = delegate ()
                    {
                        ShowRecvData(rece);
                    };
                    UIAction(action1);


                    // Waiting 5 ms releases the lock briefly, so a thread woken by Pulse can run
                    // before this handler returns.
                    Monitor.Wait(m_ObjMonitor, 5);
                }
            }
            else
                Thread.Sleep(100);
        }

 

        public int CheckIfRecvDebugCmdSignal( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            // Accepts only a 7-byte frame: F, T, the control byte, address low, address high, Y,
            // then a CRC8 over the first six bytes. The expected control byte is rebuilt from
            // m_sFstartOfUart with the frame-ID bits zero. The address must match the recorded
            // one, so 0x0160 must arrive as 0x60 then 0x01.
            if (wBufSize != 7) return (1);
            iRetVal = crc8(1, byRecvBuf, (ushort)(wBufSize - 1));
            if (iRetVal != 0) return (1);

            byte byFrameID = 0;

            byte byUartDataMode = 0;
            byte byReadFlag = 0;
            ushort wDataAddr = 0;


            byUartDataMode = m_sParamCfg.m_sFstartOfUart.byUartDataMode;
            byReadFlag = m_sParamCfg.m_sFstartOfUart.byReadFlag;
            wDataAddr = m_sParamCfg.m_sFstartOfUart.wDataAddr;

            



            byte byFrame0 = 0;
            byte byAddrH = 0;
            byte byAddrL = 0;

            byFrame0 |= (byte)((byFrameID << 4) & 0x70);
            byFrame0 |= (byte)((byUartDataMode << 1) & 0x0E);
            byFrame0 |= (byte)((byReadFlag) & 0x01);

            byAddrL = (byte)wDataAddr;
            byAddrH = (byte)(wDataAddr >> 8);

            if ((byRecvBuf[0] == 'F') && (byRecvBuf[1] == 'T') &&
                (byRecvBuf[2] == byFrame0) && (byRecvBuf[3] == byAddrL) && (byRecvBuf[4] == byAddrH) &&
                (byRecvBuf[5] == 'Y'))
            {
                m_byContinueSendFlag = 0;
            }
            else return(1);

            return (iRetVal);

        }
        public int CheckIfRecvDownloadCmdFeedback( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            // Returns 2 for a frame under 3 bytes or without the F T header and 3 for a CRC16
            // mismatch. Otherwise it returns the result of the case for the command in flight, or
            // 0 when no case applies.
            if (wBufSize < 3) return (2);
            if ((byRecvBuf[0] != 'F') || (byRecvBuf[1] != 'T')) return (2);
            iRetVal = CheckCRC(byRecvBuf, 0x10);
            if (iRetVal!=0)
            { return (0x03);}
            else
            {
                OutputDebugString("crc pass\r\n");
                OutputDebugString("cmd: "+m_wCmdID.ToString("X2") + "\r\n");
                OutputDebugString("b[2]="+byRecvBuf[2].ToString("X2") + "\r\n");
                // Each case requires the reply length and command bytes for the current m_wCmdID,
                // so a checker can clear the wait flag only for its own command. IDs 0x09 and 0x0A
                // share CheckIfRecvHandShakeBeforeWrite.
                switch (m_wCmdID)
                {
                    case 0x0010:
                        if ((wBufSize == 8) && (byRecvBuf[2] == 0x10))
                        {
                            iRetVal = CheckIfBaudRateSetCorrect(byRecvBuf, wBufSize);
                        }
                        break;
                    case 0x0009:
                        if ((wBufSize == 8) && (byRecvBuf[2] == 0x08) && (byRecvBuf[3] == 0x4E))
                        {
                            iRetVal = CheckIfRecvHandShakeBeforeWrite(byRecvBuf, wBufSize);
                        }
                        break;
                    case 0x000A:
                        if ((wBufSize == 8) && (byRecvBuf[2] == 0x08) && (byRecvBuf[3] == 0x50))
                        {
                            iRetVal = CheckIfRecvHandShakeBeforeWrite(byRecvBuf, wBufSize);
                        }
                        break;
                    case 0x0039:
                        if ((wBufSize == 15) && (byRecvBuf[2] == 0x39))
                        {
                            iRetVal = CheckIfRecvBootloaderVer(byRecvBuf, wBufSize);
                        }
                        break;
                    case 0x0044:
                        if ((wBufSize == 8) && (byRecvBuf[2] == 0x44))
                        {
                            iRetVal = CheckIfRecvProgramStatus(byRecvBuf, wBufSize);
                        }
                        break;
                    case 0x0019:
                        if ((wBufSize == 9) && (byRecvBuf[2] == 0x19) && (byRecvBuf[3] == 0x43))
                        {
                            iRetVal = CheckIfRecvMainBlockCrc16(byRecvBuf, wBufSize);
                        }
                        break;
                    default:
                        break;
                }
                return (iRetVal);
            }
        }


        public int CheckCRC( byte[] byBuf, byte byMode)
        {
            int iRetVal = 0;
            int iLen = 0;
            ushort wCrcHighChar = 0;
            ushort wCrcLowChar = 0;

            iLen = byBuf.Length;


            // Mode 0x10 reads the trailing CRC16 high byte first and recomputes it over everything
            // before it. Mode 0x08 compares the last byte with a CRC8 over the rest. Any other
            // mode compares 0 with 0 and returns 0.
            if (byMode == 0x10)
            {
                if (iLen < 3) return (1);
                wCrcHighChar = (ushort)(byBuf[iLen - 2] << 8);
                wCrcHighChar |= byBuf[iLen - 1];

                wCrcLowChar = crc16(byBuf, (iLen - 2));
            }
            else if (byMode == 0x08)
            {
                if (byBuf.Length < 2) return (1);
                wCrcHighChar = (ushort)(byBuf[iLen - 1] & 0xFF);

                wCrcLowChar = crc8(byBuf, 0, (iLen - 1));
                

            }
            if (wCrcHighChar != wCrcLowChar) iRetVal = 1;

            return (iRetVal);
        }
        public int CheckIfRecvBootloaderVer( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            int i = 0;

            // Bytes 3-4 must be B and L. Bytes 5-8 are ORed big-endian into m_dwBootloaderVer, and
            // the chip ID is assembled the same way from bytes 9-12, so 12 34 56 78 gives
            // 0x12345678.
            if ((byRecvBuf[3] != 'B') || (byRecvBuf[4] != 'L')) return (1);

            m_byContinueSendFlag = 0;

            for (i = 0; i < 4; i++)
            {
                m_dwBootloaderVer |= (uint)(byRecvBuf[5 + i] << (8 * (3 - i)));
            }

            uint dwChipID = 0;
            for (i = 0; i < 4; i++)
            {
                dwChipID |= (uint)(byRecvBuf[9 + i] << (8 * (3 - i)));
            }
            m_dwChipID = dwChipID;

            return (iRetVal);
        }
        public int CheckIfBaudRateSetCorrect( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
           
            // Only this exact byte sequence at positions 3-5 clears the wait flag;
            // SendCmdToResetBaudRate then switches the local rate.
            if ((byRecvBuf[3] != 0x00) || (byRecvBuf[4] != 0x9A)|| (byRecvBuf[5] != 0x06)) return (1);

            m_byContinueSendFlag = 0;

            return (iRetVal);
        }


        public int CheckIfRecvProgramStatus( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            byte byAddlAddr;
            byte byAddrHAddr;
            byAddlAddr = (byte)(m_wFlashAddr);
            byAddrHAddr = (byte)(m_wFlashAddr >> 8);
            // The reply must echo m_wFlashAddr low byte then high byte (0x1A80 arrives as 0x80,
            // 0x1A), followed by 0x06. The stored status is therefore always 0x06 when this point
            // is reached.
            if (byRecvBuf[3] != byAddlAddr || byRecvBuf[4] != byAddrHAddr || byRecvBuf[5] != 0x06) return (1);

            m_byContinueSendFlag = 0;
            m_byProgramStatus = byRecvBuf[5];

            return (iRetVal);
        }
        public int CheckIfProgramFinish( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            if (wBufSize != 7) return (1);
            iRetVal = crc8(1, byRecvBuf, (ushort)(wBufSize - 1));
            if (iRetVal != 0) return (1);

            // Matches one fixed 7-byte frame after the CRC8 check.
            if ((byRecvBuf[0] == 'F') && (byRecvBuf[1] == 'T') &&
                (byRecvBuf[2] == 0x04) && (byRecvBuf[3] == 0x00) && (byRecvBuf[4] == 0x00) &&
                (byRecvBuf[5] == 0x06) && (byRecvBuf[6] == 0xBF))
            {
                m_byContinueSendFlag = 0;
            }
            else return (1);

            return (iRetVal);
        }
        public int CheckIfRecvMainBlockCrc16( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            m_byContinueSendFlag = 0;
            // The target CRC arrives low byte first at bytes 5-6, unlike the high-first trailer
            // checked by CheckCRC. For example, 0x34, 0x12 gives 0x1234, which WriteErrorDetail
            // shows and GetChipCrc returns.
            m_wTgtMainBlockCrc16 = byRecvBuf[5];
            m_wTgtMainBlockCrc16 |= (ushort)(byRecvBuf[6] << 8);

        
            return (iRetVal);
        }
        public int CheckIfRecvChipIDStatus( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;

          

            return (iRetVal);
        }
        public int CheckIfRecvHandShakeBeforeWrite( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            // Shared by both pre-write handshake command IDs; byte 5 must be 0x06.
            if (byRecvBuf[5] != 0x06) return (1);

            m_byContinueSendFlag = 0;

            return (iRetVal);
        }
        public int CheckIfRecvDevConnection(byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            OutputDebugString("bsize:"+ wBufSize.ToString());
            if (wBufSize != 8) return (1);
            // Any 8-byte frame resets m_byDevConnected first, so a non-matching frame of that
            // length leaves it 0. The CRC8 over the first seven bytes must equal 9, and bytes 5-6
            // must be S and h.
            m_byDevConnected = 0;

            byte crc = crc8(byRecvBuf, 0, (ushort)(wBufSize - 1));
            if ((iRetVal != 0) || (crc != 9)) return (1);

            if ((byRecvBuf[0] == 'F') && (byRecvBuf[1] == 'T') && (byRecvBuf[5] == 'S') && (byRecvBuf[6] == 'h'))
            {
                m_byDevConnected = 1;
                m_byContinueSendFlag = 0;
            }
            else return (1);

            return (iRetVal);
        }
        public int CheckIfRecvReadParamBack( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            if (wBufSize != 8) return (1);
            iRetVal = crc8(1, byRecvBuf, (ushort)(wBufSize - 1));
            if (iRetVal != 0) return (1);



            if ((byRecvBuf[0] == 'F') && (byRecvBuf[1] == 'T'))
            {
                byte byFrameID = 0;

                EBIKE_DATA17 unDataAddr = new EBIKE_DATA17();
                unDataAddr.wDataAddr = byRecvBuf[3];
                unDataAddr.wDataAddr |= (ushort)(byRecvBuf[4] << 8);

                // The address, low byte at 3, must equal the last requested one and lie in
                // 0x700-0x7FF or 0x160-0x1FF, the two read-parameter bases named in the CHIP_TYPE
                // comment.
                if (unDataAddr.wDataAddr != m_sParamCfg.m_sFstartOfUart.wDataAddr)
                {
                    return 1;
                }

                if( (unDataAddr.wDataAddr >= 0x700 && unDataAddr.wDataAddr <= 0x7FF) 
                    || (unDataAddr.wDataAddr >= 0x160 && unDataAddr.wDataAddr <= 0x1FF))
                {
                    byFrameID = 0;
                    byFrameID = (byte)(byRecvBuf[2] & 0x70);
                    // Bits 4-6 equal to 0x10 mean length code 1: a 2-byte value sent high byte
                    // first. For example, 0xFF, 0x38 gives 0xFF38, which is -200 as a short. Other
                    // codes still clear the wait flag but post nothing.
                    if (byFrameID == 0x10)
                    {
                        Data12Va data12Va = new Data12Va();
                        data12Va.un = unDataAddr;
                        data12Va.eb = this;
                        data12Va.i16Data = 0;
                        //这个数据高位在前
                        data12Va.i16Data = byRecvBuf[6];
                        data12Va.i16Data |= (short)((short)((short)byRecvBuf[5] << 8));
                        Action action1 = new Action(data12Va.SetEditBox);
                        UIAction(action1);
                    }

                    m_byContinueSendFlag = 0;
                }
               
            }
            return (iRetVal);        
        }
        public int CheckIfRecvEBikeWCmdStatus( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            // Active only while the high byte of m_wCmdID is 0x11; it returns -1 otherwise, so
            // other traffic is ignored.
            if (((m_wCmdID>>8)&0xFF) != 0x11)
            {
                return -1;
            }

            OutputDebugString("RW");
        

            iRetVal = crc8(1, byRecvBuf, (ushort)(wBufSize - 1));
            if (iRetVal != 0) return (1);
            if ((byRecvBuf[0] != 'F') || (byRecvBuf[1] != 'T')) return (2);
            // In the control-byte layout SendDebugCmd builds, these eight values are write
            // acknowledgements (bit 0 clear) for mode field 1 or 2 with any length code 0-3.
            if ((byRecvBuf[2] == 0x32) || (byRecvBuf[2] == 0x22) || (byRecvBuf[2] == 0x12) || (byRecvBuf[2] == 0x02) ||
                (byRecvBuf[2] == 0x34) || (byRecvBuf[2] == 0x24) || (byRecvBuf[2] == 0x14) || (byRecvBuf[2] == 0x04))        //16位写
            {
                m_byContinueSendFlag = 0;
            }
            else iRetVal = 3;

            return (iRetVal);
        }
        public int CheckIfRecvEBikeRCmdStatus( byte[] byRecvBuf, ushort wBufSize)
        {
            int iRetVal = 0;
            // Active only while the high byte of m_wCmdID is 0x01.
            if (((m_wCmdID>>8)&0xFF) != 0x01)
            {
                return -1;
            }
            OutputDebugString("RR");
            iRetVal = crc8(1, byRecvBuf, (ushort)(wBufSize - 1));
            if (iRetVal != 0) return (1);

            byte byByteLen = 0;
            byte byUartDataMode = 0;
            byte byReadFlag = 0;
            ushort wDataAddr = 0;

            // Maps the requested byte count to the same length code as SendDebugCmd; any value
            // other than 1, 2 or 4 is treated as 8.
            switch (m_sParamCfg.m_sFstartOfUart.byDataLen)
            {
                case 1:
                    byByteLen = 0;
                    break;
                case 2:
                    byByteLen = 1;
                    break;
                case 4:
                    byByteLen = 2;
                    break;
                case 8:
                default:
                    byByteLen = 3;
                    break;
            }
            byUartDataMode = m_sParamCfg.m_sFstartOfUart.byUartDataMode;
            byReadFlag = m_sParamCfg.m_sFstartOfUart.byReadFlag;
            wDataAddr = m_sParamCfg.m_sFstartOfUart.wDataAddr;



            byte byFrame0 = 0;
            byte byAddrH = 0;
            byte byAddrL = 0;

            byFrame0 |= (byte)((byByteLen << 4) & 0x70);
            byFrame0 |= (byte)((byUartDataMode << 1) & 0x0E);
            byFrame0 |= (byte)((byReadFlag) & 0x01);

            byAddrH = (byte)(wDataAddr >> 8);
            byAddrL = (byte)wDataAddr;

            if ((byRecvBuf[0] == 'F') && (byRecvBuf[1] == 'T') &&
                (byRecvBuf[2] == byFrame0) && (byRecvBuf[3] == byAddrH) && (byRecvBuf[4] == byAddrL))
            {
                m_byContinueSendFlag = 0;
                OutputDebugString("RecF:"+ m_byContinueSendFlag);
                // After a match, the command ID picks the consumer. 0x103 hands the data bytes
                // (frame length minus 6) to the third eBike page, while 0x101 and 0x102 copy the
                // raw frame into m_byReceBuffer.
                switch (m_wCmdID)
                {
                    case 0x103:
                        SetReadParam(byRecvBuf, wDataAddr, (byRecvBuf.Length - 6));
                        break;
                    case 0x101:
                    case 0x102:
                        ReflashRecvBuf(byRecvBuf, wDataAddr, byRecvBuf.Length);
                        break;
                    default:
                        break;
                }

            }
            else return (1);
            return (iRetVal);
        }
        public void SetReadParam( byte[] byBuf, ushort wAddr, int dataLen)
        {
            // Data starts after the 5-byte header and is followed by a CRC byte, hence the
            // dataLen+6 minimum; a 14-byte frame yields bytes 5-12.
            if ((dataLen <= 0) || (byBuf.Length < (dataLen + 6))) return;
            byte[] data = new byte[dataLen];
            for (int i = 0; i < dataLen; i++)
            {
                data[i] = byBuf[5 + i];
            }

            m_ucEBike3.SetParams(data, wAddr,dataLen);
        }
        public void ReflashRecvBuf( byte[] byBuf, ushort wAddr, int dataLen)
        {
            if ((dataLen <= 0) || (byBuf.Length < dataLen)) return;
            int i = 0;

            for (i = 0; i < dataLen; i++)
            {
                // The whole frame, header included, is copied from index 0, so the data starts at
                // m_byReceBuffer[5].
                m_byReceBuffer[i] = byBuf[i];
            }
            // The debug trace prints eight data bytes, so it needs at least 13 bytes.
            if (byBuf.Length < 13) return;

            string strTemp = string.Format("02addr:0x{0:X4}, data:{1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2}", wAddr, byBuf[5], byBuf[6], byBuf[7], byBuf[8], byBuf[9], byBuf[10], byBuf[11], byBuf[12]);
            OutputDebugString(strTemp);
            strTemp = string.Format("01addr:0x{0:X4}, data:{1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2}", wAddr, m_byReceBuffer[5], m_byReceBuffer[6], m_byReceBuffer[7], m_byReceBuffer[8], m_byReceBuffer[9], m_byReceBuffer[10], m_byReceBuffer[11], m_byReceBuffer[12]);
            OutputDebugString(strTemp);
        }
        #endregion 挂载反馈解析事件
       


        private void UIAction(Action action)
        {
    
            //post Update UI Code
            System.Threading.SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
            System.Threading.SynchronizationContext.Current.Post(_ =>
            {
                action();

            }, null);

        }
        public int SaveLogIfOversize(Queue queueAll, int iCount)
        {
            int iRetVal = 0;
            int i=0;
            // The threshold counts queued frames, not bytes. Frames are written back to back,
            // without separators, into Log\AutoSave_<MMdd_HHmmss>.bin under the program directory.
            // 1 is returned so the caller knows the queue was cleared.
            if (iCount > 100000)
            {
                string now = string.Format("{0:MMdd_HHmmss}",DateTime.Now);

                string filePath = AppDomain.CurrentDomain.BaseDirectory + "Log\\" + "AutoSave_"+now+".bin";
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate);
                BinaryWriter writer = new BinaryWriter(fileStream);

                foreach (var s in queueAll)
                {
                    if (i < 100000)
                    { 
                        byte[] a = (byte[])s;
                        writer.Write(a);
                    }
                 
                }
                writer.Close();
                fileStream.Close();
                queueAll.Clear();
                iRetVal = 1;
            }

            return (iRetVal);
        }

        public void ChangeNullToSpace( byte[] byBuf)
        {
            for (int i = 0; i < byBuf.Length; i++)
            {
                if (byBuf[i] == 0) byBuf[i] = 0x20;
            }
        }

        private void btn_SendData_Click(object sender, RoutedEventArgs e)
        {
        
            Send();
        }

        private void btn_Send_Click(object sender, RoutedEventArgs e)
        {


            Send();
     
        }
        private void Send()
        {

            if (!ComPort.IsOpen)
            {
                MessageBox.Show("Please open port.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Sending blocks a second send thread while one is running. The settings are set to
            // hex mode with whitespace stripping before the thread starts.
            if (Sending)
            { return; }
            _ComSend = new Thread(new ParameterizedThreadStart(ComSend));
            SendSet.SendSetMode = true;
            SendSet.SendSrcSt = false;
            SendSet.SendSetData = txtBox_Send.Text;
            _ComSend.Start(SendSet);
        }

        private void ComSend(object obj)
        {
            lock (this)
            {
                Sending = true;
                byte[] byTotalBuf = null;
                // Reads the SendSet field, which Send fills before starting the thread; lock(this)
                // keeps send threads from overlapping.
                string str = SendSet.SendSetData;
                if (SendSet.SendSetMode == true)
                {
                    //按十六进制发送
                    try
                    {
                        if (SendSet.SendSrcSt == false)
                        {
                            str = str.Replace(" ", "");
                            str = str.Replace("\r", "");
                            str = str.Replace("\n", "");
                        }

                        // An odd digit count gets a 0 inserted before the last digit, so ABC
                        // becomes AB0C and sends 0xAB, 0x0C.
                        if (str.Length % 2 != 0)
                        {
                            string strAssist = str;
                            str = strAssist.Substring(0, strAssist.Length - 1);
                            str += "0";
                            str += strAssist.Substring(strAssist.Length - 1, 1);
                        }
                        List<string> stringList = new List<string>();
                        for (int i = 0; i < str.Length; i += 2)
                        {
                            stringList.Add(str.Substring(i, 2));
                        }
                        byTotalBuf = new byte[stringList.Count];
                        for (int i = 0; i < stringList.Count; i++)
                        {
                            byTotalBuf[i] = (byte)Convert.ToInt32(stringList[i], 16);
                        }

                    }
                    catch
                    {
                        // A bad hex pair shows an error on the UI thread and ends the thread
                        // without sending anything.
                        Action action1 = delegate ()
                         { MessageBox.Show("Please enter the correct hexadecimal data.", "Error", MessageBoxButton.OK, MessageBoxImage.Error); };
                        UIAction(action1);
                        Sending = false;
                        _ComSend.Abort();
                        return;
                    }
                }
                else
                {
                    // Text mode sends the string in the system default code page.
                    byTotalBuf = Encoding.Default.GetBytes(str);
                }
                try
                {

                    // Writes in 1000-byte chunks plus the remainder, so 2500 bytes go out as 1000,
                    // 1000 and 500.
                    int iCnt = byTotalBuf.Length / 1000;

                    for (int i = 0; i < iCnt; i++)
                    {

                        ComPort.Write(byTotalBuf, i * 1000, 1000);
                        Action action1 = delegate ()
                        {
                        };
                        UIAction(action1);
                    }
                    if (byTotalBuf.Length % 1000 != 0)
                    {
                        ComPort.Write(byTotalBuf, iCnt * 1000, byTotalBuf.Length % 1000);
                        Action action1 = delegate ()
                        {
                        };
                        UIAction(action1);
                    }

                }
                catch
                {
                    // A write failure with the port closed is treated as a lost port.
                    Action action = delegate ()
                    {
                        if (!ComPort.IsOpen){ SetComLose(); }
                        else
                        { MessageBox.Show("Unable to send data.", "Error",MessageBoxButton.OK, MessageBoxImage.Error); }
                    };
                    UIAction(action);
                }
                Sending = false;
                _ComSend.Abort();

            }

        }

        private void btn_SendClear_Click(object sender, RoutedEventArgs e)
        {
            txtBox_Send.Clear();
        }

        private void btn_ReceiveClear_Click(object sender, RoutedEventArgs e)
        {
            txtBox_Receive.Clear();
        }



        public int CreateBinFile(string strBinFile)
        {
            int iResult = 0;
            byte[] byBuf = new byte[0x100];
            ushort wCrc = 0;
            byte byIndex = 0;
            if (byIndex == 0)
            {
                // Parameters are refreshed from the two setting pages and the read-parameter page
                // before CaclulateParam fills the 256-byte image.
                m_ucSetting1.ConverUIToParam();
                m_ucSetting2.ConverUIToParam();
                m_ucReadParam.ConverUIToParam();
            }
            CaclulateParam(byBuf);

            // The CRC16 covers only the first 192 bytes and is stored low byte first at 254-255,
            // so 0x1234 is stored as 0x34 then 0x12. The value is also kept in m_wCrc16Val.
            wCrc = crc16(byBuf, 192);
            byBuf[254] = (byte)(wCrc & 0xFF);
            byBuf[255] = (byte)((wCrc & 0xFF00) >> 8);
            m_wCrc16Val = wCrc;
            WriteBuf2Bin(true, byBuf, strBinFile);

            return (iResult);
        }
    }
}
