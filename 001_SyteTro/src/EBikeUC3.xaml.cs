/*
 * Shows the live status of an e-bike motor controller and drives its polling. A click on the read
 * button flips a flag and starts or stops a 250 ms DispatcherTimer. It then hands command ID
 * 0x0103 and the flag to the main window and sends a loop-read command through it. SetParams takes
 * a byte buffer and packs it, by register offset, into the status fields of m_sParamCfg. On each
 * tick, UpdateCtrlStatus turns those fields into text boxes and coloured indicator ellipses, so
 * the screen shows whatever SetParams last stored. UpdateParamsToUI reloads m_sParamCfg from the
 * main window.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;

namespace Prod_SyteTro
{
    /// <summary>
    /// EBikeUC3.xaml 的交互逻辑
    /// </summary>
    public partial class EBikeUC3 : UserControl
    {
        //---------------------------------------------------------------------------
        //变量
        //---------------------------------------------------------------------------
        private ParamStructureDef m_sParamCfgData;


        /// <summary>
        /// Equals the count of register offsets, 0 to 15, that SetParams decodes.
        /// </summary>
        private const
        UInt16 READ_PARAM_LEN = 16; //发送读取命令时命令本体的长度(不计命令数据域)

        private MainWindow mainWindow;
        /// <summary>
        /// Created in the constructor but started only by a read-button click that turns polling
        /// on; each tick repaints from m_sParamCfg.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Flipped by the read button, and also settable from outside through SetLoopReadFlag,
        /// which neither starts nor stops the timer.
        /// </summary>
        private bool m_bLoopReadFlag = false; //当前轮询标志， false-结束   True-开始


        public ParamStructureDef m_sParamCfg
        {
            get { return m_sParamCfgData; }
            set { m_sParamCfgData = value; }
        }

        public EBikeUC3()
        {
            InitializeComponent();
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow; command sends and UpdateParamsToUI both go through this reference.
            mainWindow = (Prod_SyteTro.MainWindow)Application.Current.MainWindow;
            timer = new DispatcherTimer();
            // Four repaints per second once started; the timer is not started here.
            timer.Interval = TimeSpan.FromMilliseconds(250.0);
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Always returns 0 after taking m_sParamCfg from the main window; it does not touch the UI
        /// itself, which changes only on the next tick or UpdateCtrlStatus call.
        /// </summary>
        public int UpdateParamsToUI()
        {
            //FT68xx
            m_sParamCfg = mainWindow.m_sParamCfg;

            return 0;
        }

        private void timer_Tick(Object sender, EventArgs e)
        {
            UpdateCtrlStatus();
        }


        /// <summary>
        /// Always returns true. It only reads m_sParamCfg, so while polling runs, a value written
        /// by SetParams reaches the screen at most one tick later.
        /// </summary>
        public Boolean UpdateCtrlStatus()
        {
            // The RPM below is cast to float before dividing by byPolePairs, so the quotient keeps
            // its fraction: 3000 with 4 pole pairs shows 750.0. A zero pole-pair count yields
            // infinity or NaN text rather than an exception.
            double dbTmp = 0.0;

            //转速
            dbTmp = (float)m_sParamCfg.m_sEBikeRegStatusCfg.i16RPM / m_sParamCfg.m_sEBikeCfg.byPolePairs;
            textBox_RPM.Text = dbTmp.ToString("F1");

            //父母线电压
            dbTmp = m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseVol / (double)32767 * m_sParamCfg.m_sEBikeCfg.dRV * 5;
            // dbTmp now holds the raw bus reading scaled as raw / 32767 × dRV × 5, where 32767 is
            // the largest Int16 value; e.g. raw 16384 with dRV 10 gives about 25.0. The raw value
            // is also written to the debug output.
            CommonFunc.OutputDebugString("baseVol:" + m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseVol.ToString());
            textBox_BaseVol.Text = dbTmp.ToString("F1");

            //父母线电流
            textBox_BaseCur.Text = m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseCur.ToString();

            //相电流
            textBox_PhaseCur.Text = m_sParamCfg.m_sEBikeRegStatusCfg.i16PhaseCur.ToString();

            //Q电压
            textBox_QVol.Text = m_sParamCfg.m_sEBikeRegStatusCfg.i16QVol.ToString();

            //DVol
            textBox_DVol.Text = m_sParamCfg.m_sEBikeRegStatusCfg.i16DVol.ToString();

            //回路状态
            FillLoopStatus(m_sParamCfg.m_sEBikeRegStatusCfg.byLoopStatus);

            //状态机
            FillStatusMachine(m_sParamCfg.m_sEBikeRegStatusCfg.byStatusMachine);

            //故障源
            FillFualtSource(m_sParamCfg.m_sEBikeRegStatusCfg.wFaultSource);
            return true;
        }

        /// <summary>
        /// Grays all four loop lamps, then lights exactly one yellow. Values 0, 1 and 0x10 have
        /// their own lamps, while 2 and every other value share the Other lamp; e.g. 0x11 lights
        /// Other.
        /// </summary>
        private void FillLoopStatus(byte byVal)
        {
            FillLoopStatusGray();
            switch (byVal)
            {
                case 0:
                    elps_LoopSta_OpenL.Fill = Brushes.Yellow;
                    break;
                case 1:
                    elps_LoopSta_SpeedL.Fill = Brushes.Yellow;
                    break;
                case 0x10:
                    elps_LoopSta_CurL.Fill = Brushes.Yellow;
                    break;
                case 2:
                default:
                    elps_LoopSta_Other.Fill = Brushes.Yellow;
                    break;

            }
        }
        /// <summary>
        /// Resets every loop lamp so the previous tick's choice does not stay lit.
        /// </summary>
        private void FillLoopStatusGray()
        {
            elps_LoopSta_OpenL.Fill = Brushes.LightGray;
            elps_LoopSta_SpeedL.Fill = Brushes.LightGray;
            elps_LoopSta_CurL.Fill = Brushes.LightGray;
            elps_LoopSta_Other.Fill = Brushes.LightGray;
        }

        /// <summary>
        /// Grays all six lamps, then lights one: values 4 through 8 map to Run, Stop, Brake, Lock
        /// and Fault in that order, and anything else (0 to 3, or 9 and up) lights Other.
        /// </summary>
        private void FillStatusMachine(byte byVal)
        {
            FillStatusMachineGray();
            switch (byVal)
            {
                case 4: //run
                    elps_StaMachine_Run.Fill = Brushes.Yellow;
                    break;
                case 5://停止 stop
                    elps_StaMachine_Stop.Fill = Brushes.Yellow;
                    break;
                case 6:
                    elps_StaMachine_Brake.Fill = Brushes.Yellow;
                    break;
                case 7: //锁定
                    elps_StaMachine_Lock.Fill = Brushes.Yellow;
                    break;
                case 8: //故障 fault
                    elps_StaMachine_Fault.Fill = Brushes.Yellow;
                    break;
                default:
                    elps_StaMachine_Other.Fill = Brushes.Yellow;
                    break;
            }
        }
        private void FillStatusMachineGray()
        {
            elps_StaMachine_Run.Fill = Brushes.LightGray;
            elps_StaMachine_Stop.Fill = Brushes.LightGray;
            elps_StaMachine_Brake.Fill = Brushes.LightGray;
            elps_StaMachine_Lock.Fill = Brushes.LightGray;
            elps_StaMachine_Fault.Fill = Brushes.LightGray;
            elps_StaMachine_Other.Fill = Brushes.LightGray;
        }

        /// <summary>
        /// Unlike the other indicators, several lamps can be lit here at once. Each of the top
        /// twelve bits lights its own lamp red, the low four bits share the Other lamp, and only a
        /// zero word lights None yellow. For 0x8201, HOC, OVol and Other turn red.
        /// </summary>
        private void FillFualtSource(UInt16 wVal)
        {
            FillFualtSourceGray();
            if ((wVal & 0x8000) == 0x8000)
                elps_FaultSrc_HOC.Fill = Brushes.Red;
            if ((wVal & 0x4000) == 0x4000)
                elps_FaultSrc_SOC.Fill = Brushes.Red;
            if ((wVal & 0x2000) == 0x2000)
                elps_FaultSrc_HallFail.Fill = Brushes.Red;
            if ((wVal & 0x1000) == 0x1000)
                elps_FaultSrc_HallLoss.Fill = Brushes.Red;
            if ((wVal & 0x0800) == 0x0800)
                elps_FaultSrc_PhaseLoss.Fill = Brushes.Red;
            if ((wVal & 0x0400) == 0x0400)
                elps_FaultSrc_MotorStall.Fill = Brushes.Red;
            if ((wVal & 0x0200) == 0x0200)
                elps_FaultSrc_OVol.Fill = Brushes.Red;
            if ((wVal & 0x0100) == 0x0100)
                elps_FaultSrc_UVol.Fill = Brushes.Red;
            if ((wVal & 0x0080) == 0x0080)
                elps_FaultSrc_SpeedTLoss.Fill = Brushes.Red;
            if ((wVal & 0x0040) == 0x0040)
                elps_FaultSrc_BrakeTLoss.Fill = Brushes.Red;
            if ((wVal & 0x0020) == 0x0020)
                elps_FaultSrc_HallSelfLearnFail.Fill = Brushes.Red;
            if ((wVal & 0x0010) == 0x0010)
                elps_FaultSrc_COMMFail.Fill = Brushes.Red;
            if (((wVal & 0x0008) == 0x0008) || ((wVal & 0x0004) == 0x0004) || ((wVal & 0x0002) == 0x0002) || ((wVal & 0x0001) == 0x0001))
                elps_FaultSrc_Other.Fill = Brushes.Red;

           if (wVal == 0x00)
               elps_FaultSrc_None.Fill = Brushes.Yellow;
        }
        /// <summary>
        /// Clears all fourteen fault lamps first, since the bit tests below only ever turn lamps
        /// on.
        /// </summary>
        private void FillFualtSourceGray()
        {
            elps_FaultSrc_HOC.Fill = Brushes.LightGray;
            elps_FaultSrc_SOC.Fill = Brushes.LightGray;
            elps_FaultSrc_HallFail.Fill = Brushes.LightGray;
            elps_FaultSrc_HallLoss.Fill = Brushes.LightGray;
            elps_FaultSrc_PhaseLoss.Fill = Brushes.LightGray;
            elps_FaultSrc_MotorStall.Fill = Brushes.LightGray;
            elps_FaultSrc_OVol.Fill = Brushes.LightGray;
            elps_FaultSrc_UVol.Fill = Brushes.LightGray;
            elps_FaultSrc_SpeedTLoss.Fill = Brushes.LightGray;
            elps_FaultSrc_BrakeTLoss.Fill = Brushes.LightGray;
            elps_FaultSrc_HallSelfLearnFail.Fill = Brushes.LightGray;
            elps_FaultSrc_COMMFail.Fill = Brushes.LightGray;
            elps_FaultSrc_Other.Fill = Brushes.LightGray;
            elps_FaultSrc_None.Fill = Brushes.LightGray ;
        }

        /// <summary>
        /// Each click flips polling, and the timer runs only while the flag is true. On stop as
        /// well as on start, command ID 0x0103 and the new flag are handed to the main window
        /// before the send is issued.
        /// </summary>
        private void btn_LoopRead_Click(object sender, RoutedEventArgs e)
        {
            Byte[] dataBuffer = new byte[READ_PARAM_LEN];
            Boolean bResult = false;

            m_bLoopReadFlag = !m_bLoopReadFlag;
            if (m_bLoopReadFlag)
                timer.Start();
            else
                timer.Stop();

            UInt16 wCmdID = 0x0103;
            mainWindow.SetCmdID(wCmdID);
            mainWindow.SetLoopReadFlag(m_bLoopReadFlag);


            btnLoopReadClick();
        }

        //*************************************************************************************
        //发送读取参数命令(启动和停止时调用),但是其他界面读取也会调用
        //*************************************************************************************
        public void btnLoopReadClick()
        {
            Byte[] byRetBuf = new byte[1];

            // The one-byte buffer is passed to the main window's loop-read send; nothing here
            // reads it afterward.
            mainWindow.SendDebugCmdLoopReadMT(byRetBuf);
        }

        /// <summary>
        /// Only records the flag and, when it is false, resets the button text; the timer is
        /// neither started nor stopped here.
        /// </summary>
        public void SetLoopReadFlag(bool bLoopReadFlag)
        {
            m_bLoopReadFlag = bLoopReadFlag;
            if (!bLoopReadFlag)
                btn_LoopRead.Content = "StartRead";

        }

        /// <summary>
        /// Sets text, tooltip and focusability from the current flag, taking keyboard focus only
        /// while reading; the background is set to black in both states.
        /// </summary>
        public void SetLoopReadColor()
        {
            if (m_bLoopReadFlag)
            {
                btn_LoopRead.Content = "Reading...";
                btn_LoopRead.ToolTip = "Click to stop reading";
                btn_LoopRead.Focusable = true;
                btn_LoopRead.Focus();
                btn_LoopRead.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            }
            else
            {
                btn_LoopRead.Content = "StartRead";
                btn_LoopRead.ToolTip = "Click to start reading";
                btn_LoopRead.Focusable = false;
                btn_LoopRead.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            }
        }

        /// <summary>
        /// Writes dataLen bytes of byBuf into the status fields, using i + wAddr as the register
        /// offset. Each 16-bit field is big-endian: its even offset stores the high byte and
        /// replaces the whole field, and the odd offset ORs in the low byte. So a high byte must
        /// arrive before its low byte, in the same call or an earlier one. Offsets above 15 are
        /// skipped, and a dataLen beyond byBuf's length throws IndexOutOfRangeException.
        /// </summary>
        public void SetParams(Byte[] byBuf, UInt16 wAddr, int dataLen)
        {
            int i = 0;
            for (i = 0; i < dataLen; i++)
            {
                switch (i + wAddr)
                {
                    case 0:
                        // For wAddr 0 with bytes 0x0B, 0xB8 this gives 0x0B00, then 0x0BB8 = 3000.
                        // A high byte of 0x80 or more wraps to a negative Int16 unless overflow
                        // checking is enabled.
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16RPM = (Int16)(byBuf[i] << 8);
                        break;
                    case 1:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16RPM |= byBuf[i];
                        break;

                    case 2:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseVol = (Int16)(byBuf[i] << 8);
                        break;
                    case 3:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseVol |= byBuf[i];
                        break;

                    case 4:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseCur = (Int16)(byBuf[i] << 8);
                        break;
                    case 5:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16BaseCur |= byBuf[i];
                        break;

                    case 6:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16PhaseCur = (Int16)(byBuf[i] << 8);
                        break;
                    case 7:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16PhaseCur |= byBuf[i];
                        break;

                    case 8:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16QVol = (Int16)(byBuf[i] << 8);
                        break;
                    case 9:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16QVol |= byBuf[i];
                        break;

                    case 10:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16DVol = (Int16)(byBuf[i] << 8);
                        break;
                    case 11:
                        m_sParamCfg.m_sEBikeRegStatusCfg.i16DVol |= byBuf[i];
                        break;

                    case 12:
                        // Offsets 12 and 13 are single bytes copied as they are.
                        m_sParamCfg.m_sEBikeRegStatusCfg.byLoopStatus = byBuf[i];
                        break;
                    case 13:
                        m_sParamCfg.m_sEBikeRegStatusCfg.byStatusMachine = byBuf[i];
                        break;
                    case 14:
                        // The fault word at offsets 14 and 15 is unsigned, so a high byte of 0x80
                        // or more stays positive and feeds FillFualtSource's bit tests directly.
                        m_sParamCfg.m_sEBikeRegStatusCfg.wFaultSource = (UInt16)(byBuf[i] << 8);
                        break;
                    case 15:
                        m_sParamCfg.m_sEBikeRegStatusCfg.wFaultSource |= byBuf[i];
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
