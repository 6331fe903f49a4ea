/*
 * Extends the main window with the serial command layer. Each sender builds a frame and records
 * the reply it expects in m_wCmdID and m_sParamCfg.m_sFstartOfUart. SendDebugCmdRealMT then writes
 * the frame and polls m_byContinueSendFlag, which a receive-side checker clears when a matching
 * reply arrives. CRC8 and CRC16 helpers sign outgoing frames and verify replies. Chip-type
 * accessors map the combo box text to E_FTMCU_CHIP_TYPE, and the observer-gain methods pass fields
 * of m_sParamCfg to RenvaZo.Formula. Button handlers pick the eBike path or the path for other
 * chips by chip type.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace Prod_SyteTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑: 串口链路、校验、芯片类型、观测器参数计算
    /// </summary>
    public partial class MainWindow : Window
    {
        //读参数基地址为0x700的芯片(其余为0x160)
        public enum CHIP_TYPE
        {
            FT6821 = 1,
            FT6851 = 3
        }

        /// <summary>
        /// Set while ComSend runs; Send will not start another send thread until it is cleared.
        /// </summary>
        private bool Sending = false;              //发送/烧录线程忙
        private System.Action x;
        /// <summary>
        /// Set just before each special command is sent. ShowRecvData then routes the next
        /// displayed frame to the special-command window and clears the flag.
        /// </summary>
        private bool m_bShowSpecCmdRecv = false;   //下一帧接收数据显示到特殊命令窗口
        private RenvaZo.Formula m_formula = new RenvaZo.Formula();

        //读参数返回值交给ReadParam页显示
        public class Data12Va
        {
            public EBIKE_DATA17 un;
            public MainWindow eb;
            public short i16Data;

            /// <summary>
            /// Runs on the UI thread via UIAction because it writes to the ReadParam control; eb
            /// must be set before the action is posted.
            /// </summary>
            public void SetEditBox()
            {
                eb.m_ucReadParam.SetParam(un.wDataAddr, i16Data);
            }
        }

        #region 校验
        //CRC8(多项式0x07, 初值0): 模式0计算并写入byBuf[wLen], 模式1校验byBuf[wLen]
        public byte crc8(byte byMode, byte[] byBuf, ushort wLen)
        {
            // Both modes compute over bytes 0..wLen-1, so byBuf needs at least wLen+1 bytes. Mode
            // 0 also keeps the CRC in m_byCrc8Val. Any mode other than 0 is handled like mode 1.
            byte byCrc = crc8(byBuf, 0, wLen);
            if (byMode == 0)
            {
                m_byCrc8Val = byCrc;
                byBuf[wLen] = byCrc;
                return byCrc;
            }
            // Callers compare this result with 0 and treat anything else as a bad frame.
            return (byBuf[wLen] == byCrc) ? SMBUS_PEC_SUCCESS : SMBUS_PEC_ERROR;
        }

        public byte crc8(byte[] byBuf, int iStart, int iLen)
        {
            byte byCrc = 0;
            for (int i = iStart; i < iStart + iLen; i++)
            {
                byCrc ^= byBuf[i];
                for (int j = 0; j < 8; j++)
                    byCrc = (byte)(((byCrc & 0x80) != 0) ? ((byCrc << 1) ^ 0x07) : (byCrc << 1));
            }
            return byCrc;
        }

        //CRC16-CCITT(初值CRC_SEED, 多项式POLY16)
        public ushort crc16(byte[] byBuf, int iLen)
        {
            ushort wCrc = CRC_SEED;
            for (int i = 0; i < iLen; i++)
            {
                // Each byte enters the top half of the 16-bit register and is shifted out MSB
                // first, so the result depends on CRC_SEED as well as on the data. CheckCRC
                // compares it with the last two bytes of a reply, high byte first.
                wCrc ^= (ushort)(byBuf[i] << 8);
                for (int j = 0; j < 8; j++)
                    wCrc = (ushort)(((wCrc & 0x8000) != 0) ? ((wCrc << 1) ^ POLY16) : (wCrc << 1));
            }
            return wCrc;
        }
        #endregion

        #region 串口链路
        //发送一帧并等待接收解析清除m_byContinueSendFlag; bCheckRecv为false时超时不算失败
        public int SendDebugCmdRealMT(byte[] byCmdBuf, ushort wLen, bool bCheckRecv, int iRetryTimes, int iTimeOut)
        {
            // Each attempt arms m_byContinueSendFlag before writing, so a reply checker on the
            // serial receive thread can clear it. The loop polls every 5 ms, so 300 ms allows
            // about 60 polls. A closed port returns 1 at once, and an iRetryTimes of 0 returns 1
            // without sending.
            for (int i = 0; i < iRetryTimes; i++)
            {
                if (!ComPort.IsOpen) return 1;
                m_byContinueSendFlag = 1;
                ComPort.Write(byCmdBuf, 0, wLen);
                for (int t = 0; (m_byContinueSendFlag != 0) && (t < iTimeOut); t += 5)
                    Thread.Sleep(5);
                // With bCheckRecv false, the first attempt returns 0 after the wait even if
                // nothing answered.
                if ((m_byContinueSendFlag == 0) || !bCheckRecv) return 0;
            }
            return 1;
        }

        public int SendDebugCmdReal(byte[] byCmdBuf, ushort wLen, bool bCheckRecv, int iRetryTimes)
        {
            return SendDebugCmdRealMT(byCmdBuf, wLen, bCheckRecv, iRetryTimes, 300);
        }

        public int SendDebugCmdRealMT2(byte[] byCmdBuf, int iLen, bool bCheckRecv, int iRetryTimes)
        {
            return SendDebugCmdRealMT(byCmdBuf, (ushort)iLen, bCheckRecv, iRetryTimes, 300);
        }

        //调试帧: 'F' 'T' 帧头(长度码<<4|XRAM<<1|读写) 地址低 地址高 数据 crc8
        public int SendDebugCmd(byte[] byData, ushort wAddr, ushort wLen, int iRwFlag)
        {
            // Bytes 0-1 are the header, byte 2 the control byte, bytes 3-4 the address (low byte
            // first), then wLen data bytes with the CRC8 at index wLen+5, so the array is wLen+6
            // long.
            byte[] byCmd = new byte[wLen + 6];
            byCmd[0] = FRAME_HEAD1;
            byCmd[1] = FRAME_HEAD2;
            // The length code is wLen>>1, except that 8 maps to 3, giving 1->0, 2->1, 4->2 and
            // 8->3. A 2-byte read, for example, packs 1 into bits 4-6, the XRAM mode into bits 1-3
            // and 1 into bit 0.
            byCmd[2] = (byte)((((wLen == 8) ? 3 : (wLen >> 1)) << 4) | ((byte)E_UARTDATAMODE.eUartDataMode_AREA_XRAM << 1) | (iRwFlag & 0x01));
            byCmd[3] = (byte)wAddr;
            byCmd[4] = (byte)(wAddr >> 8);
            Array.Copy(byData, 0, byCmd, 5, wLen);
            crc8(0, byCmd, (ushort)(wLen + 5));
            // Recording the request lets CheckIfRecvDebugCmdSignal and CheckIfRecvReadParamBack
            // rebuild the expected header and address. Clearing m_wCmdID keeps the download and
            // eBike reply checkers, and the length wait in ComReceive, from acting on the reply.
            m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)wLen;
            m_sParamCfg.m_sFstartOfUart.byUartDataMode = (byte)E_UARTDATAMODE.eUartDataMode_AREA_XRAM;
            m_sParamCfg.m_sFstartOfUart.byReadFlag = (byte)(iRwFlag & 0x01);
            m_sParamCfg.m_sFstartOfUart.wDataAddr = wAddr;
            m_wCmdID = 0;
            return SendDebugCmdReal(byCmd, (ushort)byCmd.Length, true, 3);
        }

        public int SendCmdToHandShakeBootloader(byte byRetryTimes)
        {
            return SendCmdToHandShakeBootloaderMT(byRetryTimes);
        }

        //以下bIsMT: 由烧录线程调用
        //设置波特率, 成功后串口切换到m_i32BaudRateTmp
        public int SendCmdToResetBaudRate(ushort wDiv, bool bIsMT)
        {
            m_wCmdID = 0x10;
            // The new rate is applied to the local port only after the reply is accepted, because
            // that reply still arrives at the old rate. m_i32BaudRateTmp must already hold the
            // target rate.
            byte[] byCmd = GetDownloadCmd(4, wDiv);
            int i32Ret = SendDebugCmdRealMT(byCmd, (ushort)byCmd.Length, true, 3, 300);
            if (i32Ret == 0)
                ComPort.BaudRate = m_i32BaudRateTmp;
            return i32Ret;
        }

        //烧录前握手(Pre_prog_signal), 参数为写通道
        public int SendCmdToHandShakeBeforeWrite(bool bIsMT)
        {
            m_wCmdID = (ushort)ParamStructureDef.E_BT_CMD_INDEX.e_PRE_PROG_SIGNAL;
            // m_byWriteChannel, set through SetWriteChannel, is sent as the command argument.
            byte[] byCmd = GetDownloadCmd(5, m_byWriteChannel);
            return SendDebugCmdRealMT(byCmd, (ushort)byCmd.Length, true, 3, 300);
        }

        //发送特殊命令窗口里的命令, 应答显示在该窗口
        public int SendDownloadSpecCmd(bool bIsMT)
        {
            int i32Ret = 0;
            if (m_SpecialCmdWindow != null)
                Dispatcher.Invoke(new System.Action(delegate () { m_SpecCmdList = m_SpecialCmdWindow.GetCmdList(); m_SpecCmdEnFlag = (byte)m_SpecialCmdWindow.GetSpecCmdEn(); }));
            if (m_SpecCmdEnFlag == 0) return 0;
            m_wCmdID = (ushort)ParamStructureDef.E_BT_CMD_INDEX.e_SEC_ERASE_EN;
            // Results are ORed, so one failed command makes the return nonzero while the remaining
            // commands are still sent.
            foreach (byte[] byCmd in m_SpecCmdList)
            {
                m_bShowSpecCmdRecv = (m_SpecialCmdWindow != null);
                i32Ret |= SendDebugCmdRealMT(byCmd, (ushort)byCmd.Length, true, 3, 300);
            }
            return i32Ret;
        }

        //读MCU主程序区CRC16 (指定扇区范围时带STAS/ENDS)
        public int SendCmdToReadMcuCrc16()
        {
            m_wCmdID = (ushort)ParamStructureDef.E_BT_CMD_INDEX.e_READ_MAIN_BLOCK_CRC16;
            // An m_byENDS of 127 selects the plain request; any other value selects the variant
            // that carries the sector range. Each attempt waits 1000 ms instead of the usual 300
            // ms.
            byte[] byCmd = GetDownloadCmd((m_byENDS == 127) ? 2 : 7, 0);
            return SendDebugCmdRealMT(byCmd, (ushort)byCmd.Length, true, 3, 1000);
        }

        //退出Bootloader(无应答)
        public int SendExitBootloaderCmd(bool bIsMT)
        {
            m_wCmdID = (ushort)ParamStructureDef.E_BT_CMD_INDEX.e_EXIT_BT;
            byte[] byCmd = GetDownloadCmd(3, 0);
            // No reply is expected: one attempt with bCheckRecv false returns 0 whenever the port
            // is open. It waits 100 ms unless a checker clears the flag sooner.
            int i32Ret = SendDebugCmdRealMT(byCmd, (ushort)byCmd.Length, false, 1, 100);
            // Only a UI-thread caller updates the status bar, because SetStatusBar touches WPF
            // controls.
            if (!bIsMT) SetStatusBar((i32Ret == 0) ? "Exit Bootloader." : "Exit Bootloader failed.", (i32Ret == 0) ? Brushes.LightGreen : Brushes.Red);
            return i32Ret;
        }

        //接收数据显示
        private void ShowRecvData(byte[] byRecv)
        {
            // BitConverter yields 01-A0-FF; replacing the dashes gives 01 A0 FF.
            string strRecv = BitConverter.ToString(byRecv).Replace("-", " ");
            txtBox_Receive.AppendText(strRecv + "\r\n");
            if (m_bShowSpecCmdRecv)
            {
                m_SpecialCmdWindow.SetRecvCmdText(strRecv);
                m_bShowSpecCmdRecv = false;
            }
        }
        #endregion

        #region 状态栏
        public void SetStatusBar(string strStatus, Brush brush)
        {
            label_status.Content = strStatus;
            label_status.Foreground = brush;
        }

        private void StopWriteErrow1()
        {
            SetStatusBar("Write failed: the file size does not match the chip.", Brushes.Red);
        }

        private void StopWriteErrow2()
        {
            SetStatusBar(string.Format("Write failed at 0x{0:X4}.", m_wFlashAddr), Brushes.Red);
        }

        private void WriteErrorDetail()
        {
            SetStatusBar(string.Format("Verify failed. Mcu crc:0x{0:X4}", m_wTgtMainBlockCrc16), Brushes.Red);
        }
        #endregion

        #region 控件接口
        //cmbBox_ChipType的选项 <-> E_FTMCU_CHIP_TYPE
        public byte GetChipType()
        {
            // The selected item's text gets the eFTMcu_CHIP_ prefix and is parsed by name. A null
            // selection, or an item with no matching enum member, makes Enum.Parse throw.
            return (byte)(ParamStructureDef.E_FTMCU_CHIP_TYPE)Enum.Parse(typeof(ParamStructureDef.E_FTMCU_CHIP_TYPE), "eFTMcu_CHIP_" + cmbBox_ChipType.SelectedItem);
        }

        public void SetChipType(byte byChipType)
        {
            // The inverse of GetChipType: it strips the prefix from the enum name so the result
            // matches a combo item. An undefined value yields its number as text.
            cmbBox_ChipType.SelectedItem = ((ParamStructureDef.E_FTMCU_CHIP_TYPE)byChipType).ToString().Replace("eFTMcu_CHIP_", "");
        }

        //32K: FU6813/FU6815, 6K: FU5821, 其余16K
        public byte GetFileType()
        {
            // Chip codes 3 and 6 map to the 32K file type and 21 maps to 6K; every other code,
            // including unknown ones, falls through to 16K.
            byte byChipType = GetChipType();
            if ((byChipType == 3) || (byChipType == 6)) return (byte)E_FILE_TYPE.e_NORMAL_32K;
            if (byChipType == 21) return (byte)E_FILE_TYPE.e_NORMAL_6K;
            return (byte)E_FILE_TYPE.e_NORMAL_16K;
        }

        public ushort GetChipCrc()
        {
            return m_wTgtMainBlockCrc16;
        }

        public byte[] GetSendBuffer()
        {
            return SendSet.bySendBuffer;
        }

        public void SetWriteChannel(byte byChannel)
        {
            m_byWriteChannel = byChannel;
        }

        public void btnGetChipIdClick()
        {
            // Only a successful handshake updates the chip ID on the write page; m_dwChipID is
            // filled by CheckIfRecvBootloaderVer.
            if (SendCmdToHandShakeBootloader(10) == 0)
                m_ucWrite.SetChipID(m_dwChipID);
        }

        public void btnHandShakeClick()
        {
            if (SendCmdToHandShakeBootloader(10) == 0)
            {
                m_ucWrite.SetChipID(m_dwChipID);
                SetStatusBar("HandShake Success.", Brushes.LightGreen);
            }
            else SetStatusBar("HandShake Failed.", Brushes.Red);
        }

        public void SetReadParam(int iIndex, byte byFlag)
        {
            m_byReadParamBuf[iIndex] = byFlag;
        }

        public void EnableSendSetBox(bool bEnable)
        {
            grid_SendSet.IsEnabled = bEnable;
        }

        //启动参数(RenvaZo BootLoader): -C<芯片> "-F<bin文件>" -Control1
        public void InitParams()
        {
            // Arguments are handled in the order given; unrecognised ones are ignored.
            foreach (string strArg in ((App)Application.Current).strList)
            {
                if (strArg == "-Control1")
                    m_ucWrite.UpdateControlsState();
                else if (strArg.StartsWith("-C"))
                {
                    // mySN is written back after InitTabCtrl and UpdateParaToUI, so the chip
                    // switch leaves it unchanged.
                    string strSN = Properties.Settings.Default.mySN;    //MT默认配置会把SN置为0001
                    cmbBox_ChipType.SelectedItem = strArg.Substring(2);
                    InitTabCtrl(GetChipType());
                    m_sParamCfg.m_sMotorParamCfg.byChipType = GetChipType();
                    if (m_ucReadParam != null) m_ucReadParam.UpdateParaToUI();  //读参数基地址随芯片
                    Properties.Settings.Default.mySN = strSN;
                }
                else if (strArg.StartsWith("-F"))
                {
                    m_ucWrite.SetCodeFile(strArg.Substring(2));
                    myTopTalCtrl.SelectedIndex = 1;
                }
            }
        }
        #endregion

        #region 观测器参数 (RenvaZo.Formula)
        //HW_BOARD_VOLT_MAX_Actual = HW_ADC_REF*(RV1+RV2+RV3_Actual)/RV3_Actual
        public double CalcHwBoardVoltMaxActualDbType()
        {
            // Divides by wRV3 in double arithmetic: dADCRef 5.0 with RV1 100, RV2 100 and RV3 10
            // gives 5.0*210/10 = 105. A zero wRV3 yields infinity or NaN rather than an exception.
            return m_sParamCfg.m_sBoardParamCfg.dADCRef * (m_sParamCfg.m_sMotorParamCfg.wRV1 + m_sParamCfg.m_sMotorParamCfg.wRV2 + m_sParamCfg.m_sMotorParamCfg.wRV3) / m_sParamCfg.m_sMotorParamCfg.wRV3;
        }

        public UInt16 CalcObsKlpfValue()
        {
            return m_formula.CalcObsKlpf(m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed, m_sParamCfg.m_sMotorParamCfg.wPole, m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq);
        }

        public UInt16 CalcObsEaKsValue()
        {
            return m_formula.CalcObsEaKs(m_sParamCfg.m_sMotorSpeedCfg.wMinSmo, m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed, m_sParamCfg.m_sMotorParamCfg.wPole, m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq);
        }

        public UInt16 CalcObsK1tValue()
        {
            return (UInt16)m_formula.CalcObsK1t(m_sParamCfg.m_sMotorParamCfg.dLD, m_sParamCfg.m_sMotorParamCfg.dRS, m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq);
        }

        public UInt16 CalcObsK2tValue()
        {
            ParamStructureDef p = m_sParamCfg;
            return (UInt16)m_formula.CalcObsK2t(p.m_sMotorSpeedCfg.wPwmFreq, p.m_sMotorParamCfg.dLD, p.m_sMotorParamCfg.dRS, p.m_sBoardParamCfg.dADCRef, p.m_sMotorParamCfg.wRV1, p.m_sMotorParamCfg.wRV2, p.m_sMotorParamCfg.wRV3, p.m_sMotorStartCfg.dVC, p.m_sBoardParamCfg.dAMP, p.m_sBoardParamCfg.dRShunt);
        }

        public UInt16 CalcObsK2tSmoValue()
        {
            ParamStructureDef p = m_sParamCfg;
            return (UInt16)m_formula.CalcObsK2tSmo(p.m_sMotorSpeedCfg.wPwmFreq, p.m_sMotorParamCfg.dLD, p.m_sMotorParamCfg.dRS, p.m_sBoardParamCfg.dADCRef, p.m_sMotorParamCfg.wRV1, p.m_sMotorParamCfg.wRV2, p.m_sMotorParamCfg.wRV3, p.m_sMotorStartCfg.dVC, p.m_sBoardParamCfg.dAMP, p.m_sBoardParamCfg.dRShunt);
        }

        public UInt16 CalcObsK2tActualValue()
        {
            ParamStructureDef p = m_sParamCfg;
            return (UInt16)m_formula.CalcObsK2tAct(p.m_sMotorSpeedCfg.wPwmFreq, p.m_sMotorParamCfg.dLD, p.m_sMotorParamCfg.dRS, p.m_sBoardParamCfg.dADCRef, p.m_sMotorParamCfg.wRV1, p.m_sMotorParamCfg.wRV2, p.m_sMotorParamCfg.wRV3, p.m_sBoardParamCfg.dAMP, p.m_sBoardParamCfg.dRShunt);
        }

        public UInt16 CalcObsK3tValue()
        {
            ParamStructureDef p = m_sParamCfg;
            return (UInt16)m_formula.CalcObsK3t(p.m_sMotorSpeedCfg.wPwmFreq, p.m_sMotorParamCfg.dLD, p.m_sMotorParamCfg.dRS, p.m_sMotorSpeedCfg.wBaseSpeed, p.m_sMotorParamCfg.dKe, p.m_sBoardParamCfg.dADCRef, p.m_sBoardParamCfg.dAMP, p.m_sBoardParamCfg.dRShunt);
        }

        public Int16 CalcObsK4tValue()
        {
            ParamStructureDef p = m_sParamCfg;
            return m_formula.CalcObsK4t(p.m_sMotorParamCfg.dLD, p.m_sMotorParamCfg.dLQ, p.m_sMotorSpeedCfg.wPwmFreq, p.m_sMotorSpeedCfg.wBaseSpeed, p.m_sMotorParamCfg.wPole, p.m_sMotorParamCfg.dRS);
        }

        //MAX_BEMF_VOLTAGE = MOTOR_SPEED_BASE*Ke/1000 (CalcObsK3t中的反电势项)
        public UInt16 CalcMaxBemfVoltageValue()
        {
            // A base speed of 3000 with Ke 10.0 gives 30.0 before ConverDouble2Word converts it.
            return ConverDouble2Word(m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed * m_sParamCfg.m_sMotorParamCfg.dKe / 1000.0);
        }

        //MAX_OMEG_RAD_SEC = 2*PI*BASE_FREQ (CalcObsK4t中的角速度项)
        public UInt16 CalcMaxOmegaRadSecValue()
        {
            // Uses 3.1415926 for pi; a base frequency of 100 gives about 628.3 before conversion.
            return ConverDouble2Word(2 * 3.1415926 * CalcBaseFreqValueDbType());
        }

        private UInt16 CalcObswKpGain(double dAtoBw)
        {
            // Kp depends only on bandwidth, base speed and pole count; Ki below also uses the PWM
            // frequency.
            return m_formula.CalcObswKpGain(dAtoBw, m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed, m_sParamCfg.m_sMotorParamCfg.wPole);
        }

        private UInt16 CalcObswKiGain(double dAtoBw)
        {
            return m_formula.CalcObswKiGain(dAtoBw, m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq, m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed, m_sParamCfg.m_sMotorParamCfg.wPole);
        }

        /// <summary>
        /// Each public pair applies the same Kp/Ki formulas to a different bandwidth field of
        /// m_sMotorStartCfg: the startup value, run stages 1-5, and the low and high tail values.
        /// </summary>
        public UInt16 CalcObswKpGainValue() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBw); }
        public UInt16 CalcObswKiGainValue() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBw); }
        public UInt16 CalcObswKpGainRun1Value() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1); }
        public UInt16 CalcObswKiGainRun1Value() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1); }
        public UInt16 CalcObswKpGainRun2Value() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2); }
        public UInt16 CalcObswKiGainRun2Value() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2); }
        public UInt16 CalcObswKpGainRun3Value() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3); }
        public UInt16 CalcObswKiGainRun3Value() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3); }
        public UInt16 CalcObswKpGainRun4Value() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4); }
        public UInt16 CalcObswKiGainRun4Value() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4); }
        public UInt16 CalcObswKpGainRun5Value() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5); }
        public UInt16 CalcObswKiGainRun5Value() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5); }
        public UInt16 CalcObswKpGainTailLow() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow); }
        public UInt16 CalcObswKiGainTailLow() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow); }
        public UInt16 CalcObswKpGainTailHigh() { return CalcObswKpGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh); }
        public UInt16 CalcObswKiGainTailHigh() { return CalcObswKiGain(m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh); }
        #endregion

        #region 按键事件
        private void MenuSpecialCmd_Click(object sender, RoutedEventArgs e)
        {
            if (m_SpecialCmdWindow == null)
            {
                m_SpecialCmdWindow = new WindowSpecialCmd();
                m_SpecialCmdWindow.SetSpecCmdEn(m_SpecCmdEnFlag);
                // Closing is cancelled and the window hidden, so the single instance keeps its
                // command list and enable flag for SendDownloadSpecCmd.
                m_SpecialCmdWindow.Closing += delegate (object s, System.ComponentModel.CancelEventArgs a) { a.Cancel = true; m_SpecialCmdWindow.Hide(); };
            }
            m_SpecialCmdWindow.Show();
        }

        //烧录时切换到115200
        private void ckBox_ResetBaudRate_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // m_bySetBaudRate becomes 1 only when the box is checked; an indeterminate (null)
            // state counts as 0.
            m_bySetBaudRate = (byte)((ckBox_ResetBaudRate.IsChecked == true) ? 1 : 0);
        }

        private bool IsEBikeChip()
        {
            byte byChipType = GetChipType();
            return (byChipType == (byte)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK1) || (byChipType == (byte)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK2);
        }

        //eBike: 读回参数
        private void btn_OnlyRead_Click(object sender, RoutedEventArgs e)
        {
            if (IsEBikeChip()) SendEBikeReadBackCmd();
        }

        //eBike: 写参数(XRAM或Flash)后运行; MT: 发送转向后启动
        private void btn_SendCWCCW_Click(object sender, RoutedEventArgs e)
        {
            int iRet = 0;
            if (IsEBikeChip())
            {
                // The parameters from both eBike pages are packed into one EBIKE_BUF_SIZE buffer,
                // and the checkbox picks Flash or XRAM. Only on success is the buffer saved to
                // Debug_FUEBK.bin and the run command sent.
                byte[] byEBikeBuf = new byte[EBIKE_BUF_SIZE];
                m_ucEBike.GetParams();
                m_ucEBike2.GetParams();
                ConvertParamsToBuf(byEBikeBuf);
                iRet = (ckBox_WriteToFlash.IsChecked == true) ? SendEBikeWFlashCmd(byEBikeBuf) : SendEBikeWXramCmd(byEBikeBuf);
                if (iRet == 0)
                {
                    WriteBuf2Bin(true, byEBikeBuf, AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\Debug_FUEBK.bin");
                    iRet = SendEBikeRunCmd();
                }
            }
            else
            {
                // Other chips send the direction setting first and start the motor only if that
                // succeeded; start sends 0 here and btn_StopMotor_Click sends 1.
                iRet = m_ucSetting1.SendDebugCmdCWCCW();
                if (iRet == 0) iRet = SendDebugCmdStartStop(0);
            }
            if (iRet == 0) SetStatusBar("Send success.", Brushes.LightGreen);
            else SetStatusBar("Send failed.", Brushes.Red);
        }

        private void btn_StopMotor_Click(object sender, RoutedEventArgs e)
        {
            int iRet = IsEBikeChip() ? SendEBikeStopCmd() : SendDebugCmdStartStop(1);
            if (iRet == 0) SetStatusBar("Stop.", Brushes.LightGreen);
            else SetStatusBar("Stop failed.", Brushes.Red);
        }

        //生成头文件(MT) 或 把eBike参数写入bin文件
        private void btn_GenHFile_Click(object sender, RoutedEventArgs e)
        {
            bool bIsEBike = IsEBikeChip();
            // In eBike mode the dialog gets the packed buffer with offset 0 and length
            // EBIKE_DATA_SIZE. For other chips, both setting pages are converted into m_sParamCfg
            // before SetMotorConfigParam is called.
            GenHFileDlg dlg = new GenHFileDlg() { Owner = this };
            if (bIsEBike)
            {
                byte[] byEBikeBuf = new byte[EBIKE_BUF_SIZE];
                m_ucEBike.GetParams();
                m_ucEBike2.GetParams();
                ConvertParamsToBuf(byEBikeBuf);
                dlg.SetEBikeFlag(true);
                dlg.SetEBikeBuf(byEBikeBuf);
                dlg.SetFileOffsetLen(0, EBIKE_DATA_SIZE);
            }
            else
            {
                m_ucSetting1.ConverUIToParam();
                m_ucSetting2.ConverUIToParam();
            }
            dlg.SetMotorConfigParam();
            if (dlg.ShowDialog() != true) return;
            // Only the non-eBike path writes the header file here, from m_byReadEfuseArr; the
            // eBike path reports success once the dialog returns true.
            if (!bIsEBike && !dlg.WriteArrayToTxt(m_byReadEfuseArr, dlg.GetHeaderFilePath()))
                SetStatusBar("Generate header file failed.", Brushes.Red);
            else SetStatusBar("Generate file success.", Brushes.LightGreen);
        }
        #endregion
    }
}
