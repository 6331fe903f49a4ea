/*
 * Drives a WPF panel that shows live motor status registers and edits a few control parameters,
 * all held in the shared m_sParamCfg that UpdateParaToUI takes from MainWindow. Read values arrive
 * through SetParam, which matches each register address against a chip-dependent base set by
 * SetBasicReadAddr, stores the value and refreshes its text box. UpdateCtrlStatus then turns the
 * stored state and fault source into a status label and coloured indicators. A button toggles loop
 * reading: it tells MainWindow which values to poll and starts a 50 ms timer that keeps redrawing
 * the status display. Most edited fields are checked on Enter or when they lose focus; accepted
 * values go into m_sParamCfg and, on Enter, are sent through MainWindow debug commands, while
 * rejected ones keep the stored value or a built-in default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Prod_SyteTro
{
    public partial class Setting3UC : UserControl
    {
        /// <summary>
        /// The numbering matches the state codes read into wMcState and the names given by
        /// GetMotorStatusByIndex; UpdateCtrlStatus compares against MS_RUN (5) and MS_FAULT (7) to
        /// colour the status light.
        /// </summary>
        public enum MOTOR_STATE { 
            MS_IDLE = 0,//IDLE
            MS_INITIAL = 1,//INIT
            MS_CHARGE = 2,//CHARGE
            MS_TAILWIND = 3,//TailWind
            MS_START = 4,//START
            MS_RUN = 5,//RUN
            MS_STOP = 6,//STOP
            MS_FAULT = 7,//FAULT
            MS_WAIT = 8,//WAIT
        };
        /// <summary>
        /// Holds both the shared configuration and the register snapshot. UpdateParaToUI replaces
        /// it with MainWindow's instance, and every read, validation and send method here works on
        /// whatever it refers to at that moment.
        /// </summary>
        public ParamStructureDef m_sParamCfg { get; set; }
        /// <summary>
        /// Becomes 0x01 once UpdateUserConfigToUI has shown a configuration. Until then, the Kp and
        /// Ki checks fall back to the fixed defaults 1.0 and 0.01 instead of the stored values.
        /// </summary>
        byte m_byIsLoadDefault = 0x00;
        MainWindow mainWindow;

        public Setting3UC()
        {
            InitializeComponent();
            // The panel expects the application's main window to be a MainWindow, and the cast
            // throws InvalidCastException otherwise; all commands and the configuration come
            // through this reference.
            mainWindow = (MainWindow)Application.Current.MainWindow;
            // Centres the content of every TextBox that can be reached from the tab grid.
            SetNotEditable(myTabGrid.Children);

            // The 50 ms timer only redraws the status display from m_sParamCfg; the loop-read
            // button starts and stops it.
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(50);
            timer.Tick += new EventHandler(timer_Tick);

        }

        public void SliderTicksVal(double dMaxVal)
        {
        }

        /// <summary>
        /// Resets the status view to zeros with a 0xff state, then parses the text back into the
        /// snapshot so the struct matches the screen; always returns true.
        /// </summary>
        public bool LoadDefaultConfig()
        {
            //function: init label and textbox
            UInt16 wTmp = 0;
            double dTmp = 0.0;

            // Runs first so the state becomes 0xff and the indicators are redrawn before the text
            // boxes are reset.
            ClearUIContent();

            /// page for end user
            /// group box for control MIC without PG
            wTmp = 0;
            textBox_ActualPower.Text = wTmp.ToString();
            wTmp = 0;
            textBox_ActualSpeed.Text = wTmp.ToString();
            wTmp = 0;
            textBox_FocUD.Text = wTmp.ToString();
            textBox_FocUDPercent.Text = wTmp.ToString();
            wTmp = 0;
            textBox_FocUQ.Text = wTmp.ToString();
            textBox_FocUQPercent.Text = wTmp.ToString();
            wTmp = 0;
            textBox_msEsValue.Text = wTmp.ToString();
            // 0xff lies outside the MOTOR_STATE range, so the state box shows 255, which no state
            // name matches.
            wTmp = 0xff;
            textBox_msState.Text = wTmp.ToString();            
            wTmp = 0;
            textBox_FaultCode.Text = wTmp.ToString();

            // Parsing the freshly written text stores zeros and the 0xff state in the register
            // snapshot.
            ConverUIToParam();

            return true;
        }

        /// <summary>
        /// UInt16.Parse and Int16.Parse throw FormatException or OverflowException on non-numeric
        /// or out-of-range text, e.g. "-1" in an unsigned box. Only FocUD and FocUQ are parsed as
        /// signed. The percent boxes are display-only and are not read back.
        /// </summary>
        public bool ConverUIToParam()
        {
            /// page for user control panel
            /// group box for control MIC without PG
            m_sParamCfg.m_sMotorRegStatusCfg.wActualPower = UInt16.Parse(textBox_ActualPower.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed = UInt16.Parse(textBox_ActualSpeed.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wFocUD = Int16.Parse(textBox_FocUD.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ = Int16.Parse(textBox_FocUQ.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue = UInt16.Parse(textBox_msEsValue.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wMcState = UInt16.Parse(textBox_msState.Text);
            m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource = UInt16.Parse(textBox_FaultCode.Text);

            return true;
        }

        public int UpdateParaToUI()
        {
            /// page for user control panel
            /// update parameter to ui
            m_sParamCfg = mainWindow.m_sParamCfg;
            SetBasicReadAddr(m_sParamCfg.m_sMotorParamCfg.byChipType);

            return 0;
        }

        /// <summary>
        /// Copies the status snapshot into the text boxes, adds the D and Q percentages, then
        /// refreshes the state and fault indicators; always returns true.
        /// </summary>
        public bool UpdateUserConfigToUI()
        {
            //function: update label and textbox
            double dTmp = 0.0;
            UInt16 wTmp = 0;
            Int16 i16Tmp = 0;

            // From here on, the Kp and Ki validations fall back to the stored values rather than
            // the built-in defaults.
            m_byIsLoadDefault = 0x01;

            /// page for user control panel
            /// group box for control MIC without PG
            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wActualPower;
            textBox_ActualPower.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed;
            textBox_ActualSpeed.Text = wTmp.ToString();
            i16Tmp = m_sParamCfg.m_sMotorRegStatusCfg.wFocUD;
            textBox_FocUD.Text = i16Tmp.ToString();
            i16Tmp = m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ;
            textBox_FocUQ.Text = i16Tmp.ToString();

            // Shows the magnitude as a percent of the Q15 limit (the limit fraction times 32767).
            // Example: wFocUD -16384 with dDOutMax 0.5 gives 16384 / 0.5 = 32768, then /32767 ≈
            // 1.00003, then ×100 → "100.00".
            wTmp = (UInt16)Math.Abs(m_sParamCfg.m_sMotorRegStatusCfg.wFocUD);
            dTmp = wTmp / m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            dTmp /= 32767;
            dTmp *= 100;
            textBox_FocUDPercent.Text = dTmp.ToString("0.00");

            wTmp = (UInt16)Math.Abs(m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ);
            // Same scaling as FocUD, but against the Q-axis limit dQOutMax.
            dTmp = wTmp / m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            dTmp /= 32767;
            dTmp *= 100;
            textBox_FocUQPercent.Text = dTmp.ToString("0.00");

            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue;
            textBox_msEsValue.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wMcState;
            textBox_msState.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource;
            textBox_FaultCode.Text = wTmp.ToString();
            // Redraws the state label and indicators from the values just copied.
            UpdateCtrlStatus();

            return true;
        }

        public bool ClearUIContent()
        {
            // 0xff matches no MOTOR_STATE, so UpdateCtrlStatus shows the fallback name "IDLE" and
            // a gray status light.
            m_sParamCfg.m_sMotorRegStatusCfg.wMcState = 0xff;
            UpdateCtrlStatus();

            return true;
        }

        /// <summary>
        /// Rounds positive values half up: (d*10+5)/10 equals d+0.5, and the cast truncates.
        /// Example: 2.4 → 2.9 → 2, and 2.5 → 3.0 → 3. Zero and negative inputs return 0.
        /// </summary>
        public UInt16 ConverDouble2Word(double dTmp) 
        {
            UInt16 wTmp = 0;

            if (dTmp > 0)
            {
                wTmp = (UInt16)((dTmp * 10 + 5) / 10);
            }

            return wTmp;
        }

        /// <summary>
        /// Uses the same add-0.5-then-truncate rounding as ConverDouble2Word, but without the
        /// positive check, so it can return signed results.
        /// </summary>
        public Int16 ConverDouble2Int16(double dTmp)
        {
            Int16 wTmp = 0;

            wTmp = (Int16)((dTmp * 10 + 5) / 10);

            return wTmp;
        }

        /// <summary>
        /// Converts a fraction to Q15 scale by multiplying by 32767, e.g. 0.5 → 16383.5; it neither
        /// rounds nor clamps.
        /// </summary>
        public double Q15(double dVal)
        {
            dVal *= 32767;

            return dVal;
        }

        public UInt16 CalcSpeedLoopStartKpValue() 
        {
            double dTmp = 0.0;
            UInt16 wTmp = 0;

            dTmp *= 4096;
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        public UInt16 CalcSpeedLoopStartKiValue()
        {
            double dTmp = 0.0;
            UInt16 wTmp = 0;

            dTmp *= 4096;
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        /// <summary>
        /// Ramp values are sent unscaled, exactly as CheckSpeedRampIncValidation stored them.
        /// </summary>
        public UInt16 CalcSpeedRampIncValue()
        {
            UInt16 wTmp = 0;

            wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;

            return wTmp;
        }

        public UInt16 CalcSpeedRampDecValue()
        {
            UInt16 wTmp = 0;

            wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;

            return wTmp;
        }

        /// <summary>
        /// Expresses the maximum speed as a rounded Q15 fraction of the base speed. Example:
        /// wSpeedMax 3000 with wBaseSpeed 6000 gives 0.5 × 32767 = 16383.5, which rounds to 16384.
        /// </summary>
        public UInt16 CalcNmaxValue()
        {
            double dBaseSpeed = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            UInt16 wTmp = 0;

            wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
            dBaseSpeed = (double)wTmp / dBaseSpeed;
            dBaseSpeed *= 0x7fff;
            wTmp = ConverDouble2Word(dBaseSpeed);

            return wTmp;
        }

        /// <summary>
        /// Same Q15 scaling for the minimum speed, e.g. 1200 of base 6000 → 0.2 × 32767 = 6553.4 →
        /// 6553.
        /// </summary>
        public UInt16 CalcNminValue()
        {
            double dBaseSpeed = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            UInt16 wTmp = 0;

            wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
            dBaseSpeed = (double)wTmp / dBaseSpeed;
            dBaseSpeed *= 0x7fff;
            wTmp = ConverDouble2Word(dBaseSpeed);

            return wTmp;
        }

        /// <summary>
        /// Bounds are inclusive: returns 1 when the value lies outside [dMin, dMax] and 0
        /// otherwise. Callers treat any non-zero result as a rejection.
        /// </summary>
        public int CheckValueValid(double dMin, double dMax, 
            double dCurrent)
        {
            if (dCurrent < dMin || dCurrent > dMax)
            {
                string strTmp = "invalid value, please input floating number between " +
                    dMin.ToString() + " and " + dMax.ToString(); 
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Same inclusive check for whole numbers; e.g. bounds 10 and 1000 accept both 10 and 1000
        /// but reject 9.
        /// </summary>
        public int CheckValueValid(int iMin, int iMax,
            UInt16 wCurrent)
        {
            if (wCurrent < iMin || wCurrent > iMax)
            {
                string strTmp = "invalid value, please input decimal integer between " +
                    iMin.ToString() + " and " + iMax.ToString();
                return 1;
            }

            return 0;
        }

        #region /// txtBox Event handler

        /// <summary>
        /// Enter validates and, only when the check returns 0, pushes the D-axis maximum to the
        /// device. Leaving the box validates without sending.
        /// </summary>
        private void txtBox_DOUTMAX_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckDOUTMAXValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdDOutMax();
            }
        }

        private void txtBox_DOUTMAX_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckDOUTMAXValidation();
        }

        /// <summary>
        /// Return codes: 0 means accepted and stored, 1 means outside [0, 1], 2 means not a number.
        /// On 1 or 2, the stored dDOUTMAX is written back unchanged.
        /// </summary>
        public int CheckDOUTMAXValidation()
        {
            string strTmp = "";
            double dTmp = 0.0;

            // TryParse uses the current culture and leaves dTmp at 0 on failure; the bound check
            // runs only when parsing succeeded.
            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(0.0, 1.0, dTmp) : 2;
            if (iRet != 0)
            {
                dTmp = m_sParamCfg.m_sOtherCfg.dDOUTMAX;
            } 

            m_sParamCfg.m_sOtherCfg.dDOUTMAX = dTmp;

            return iRet;
        }

        /// <summary>
        /// Same Enter-then-send pattern for the D-axis minimum.
        /// </summary>
        private void txtBox_DOUTMIN_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckDOUTMINValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdDOutMin();
            }
        }

        private void txtBox_DOUTMIN_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckDOUTMINValidation();
        }

        /// <summary>
        /// Accepts [-1, 1], so unlike the maximum this limit may be negative; rejected input keeps
        /// dDOUTMIN.
        /// </summary>
        public int CheckDOUTMINValidation()
        {
            string strTmp = "";
            double dTmp = 0.0;

            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(-1.0, 1.0, dTmp) : 2;
            if (iRet != 0)
            {
                dTmp = m_sParamCfg.m_sOtherCfg.dDOUTMIN;
            } 

            m_sParamCfg.m_sOtherCfg.dDOUTMIN = dTmp;

            return iRet;
        }

        /// <summary>
        /// Same Enter-then-send pattern for the Q-axis maximum.
        /// </summary>
        private void txtBox_QOUTMAX_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckQOUTMAXValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdQOutMax();
            }
        }

        private void txtBox_QOUTMAX_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckQOUTMAXValidation();
        }

        /// <summary>
        /// Accepts [0, 1] and uses the same 0/1/2 codes; rejected input keeps dQOUTMAX.
        /// </summary>
        public int CheckQOUTMAXValidation()
        {
            string strTmp = null;
            double dTmp = 0.0;

            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(0.0, 1.0, dTmp) : 2;
            if (iRet != 0)
            {
                dTmp = m_sParamCfg.m_sOtherCfg.dQOUTMAX;
            } 

            m_sParamCfg.m_sOtherCfg.dQOUTMAX = dTmp;

            return iRet;
        }

        private void txtBox_QOUTMIN_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckQOUTMINValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdQOutMmin();
            }
        }

        private void txtBox_QOUTMIN_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckQOUTMINValidation();
        }

        /// <summary>
        /// Accepts [-1, 1]; rejected input keeps dQOUTMIN.
        /// </summary>
        public int CheckQOUTMINValidation()
        {
            string strTmp = "";
            double dTmp = 0.0;

            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(-1.0, 1.0, dTmp) : 2;
            if (iRet != 0)
            {
                dTmp = m_sParamCfg.m_sOtherCfg.dQOUTMIN;
            } 

            m_sParamCfg.m_sOtherCfg.dQOUTMIN = dTmp;

            return iRet;
        }

        /// <summary>
        /// The Kp change is sent as part of the all-parameters command, not through
        /// SendDebugCmdSpeedLoopStartKp.
        /// </summary>
        private void txtBox_SpeedLoopStartKp_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckSpeedLoopStartKpValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_SpeedLoopStartKp_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedLoopStartKpValidation();
        }

        /// <summary>
        /// Accepts [0, 8]. On rejection, the fallback depends on m_byIsLoadDefault: the stored Kp
        /// once a configuration has been shown, otherwise 1.0.
        /// </summary>
        public int CheckSpeedLoopStartKpValidation()
        {
            string strTmp = "";
            double dTmp = 0.0;

            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(0.0, 8.0, dTmp) : 2;
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 0x01)
                {
                    dTmp = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
                }
                else
                {
                    dTmp = 1.0;
                }
            } 

            m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = dTmp;

            return iRet;
        }

        /// <summary>
        /// Writes the 16-bit value to device address 1550 low byte first, e.g. 0x1234 → {0x34,
        /// 0x12}. The ramp and speed senders below use the opposite byte order.
        /// </summary>
        public int SendDebugCmdSpeedLoopStartKp()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1550;
            int iDataLength = 2;

            wTmp = CalcSpeedLoopStartKpValue();
            chDataTmp[0] = (byte)(wTmp);
            chDataTmp[1] = (byte)((wTmp >> 8) & 0xFF);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        private void txtBox_SpeedLoopStartKi_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckSpeedLoopStartKiValidation();
                if (iRet != 0) return;

                /// send debug cmd
                mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_SpeedLoopStartKi_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedLoopStartKiValidation();
        }

        /// <summary>
        /// Same [0, 8] range as Kp; before a configuration has been shown, the fallback is 0.01.
        /// </summary>
        public int CheckSpeedLoopStartKiValidation()
        {
            string strTmp = "";
            double dTmp = 0.0;

            bool bRet = double.TryParse(strTmp, out dTmp);

            //set bound value
            int iRet = bRet ? CheckValueValid(0.0, 8.0, dTmp) : 2;
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 0x01)
                {
                    dTmp = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
                }
                else
                {
                    dTmp = 0.01;
                }
            } 

            m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = dTmp;

            return iRet;
        }

        /// <summary>
        /// Same low-byte-first layout as the Kp sender, at address 1552.
        /// </summary>
        public int SendDebugCmdSpeedLoopStartKi()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1552;
            int iDataLength = 2;

            wTmp = CalcSpeedLoopStartKiValue();
            chDataTmp[0] = (byte)(wTmp);
            chDataTmp[1] = (byte)((wTmp >> 8) & 0xFF);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        private void txtBox_SpeedRampInc_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckSpeedRampIncValidation();
                if (iRet != 0) return;

                iRet = mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_SpeedRampInc_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedRampIncValidation();
        }

        /// <summary>
        /// Non-numeric input shows a message box and returns 2; an integer outside [10, 1000]
        /// returns 1. In both cases the stored ramp is written back, so a rejected entry leaves the
        /// configuration unchanged.
        /// </summary>
        public int CheckSpeedRampIncValidation()
        {
            string strTmp = "";
            UInt16 wTmp = 0;
            int iRet = 0;

            bool bRet = UInt16.TryParse(strTmp, out wTmp);
            if (!bRet)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
                iRet = 2;
            }
            else
            {
                //set bound value
                iRet = CheckValueValid(10, 1000, wTmp);
                if (iRet != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
                } 
            }

            m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = wTmp;

            return iRet;
        }

        /// <summary>
        /// Address 1546, high byte first: 0x1234 → {0x12, 0x34}.
        /// </summary>
        public int SendDebugCmdSpeedRampInc()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1546;
            int iDataLength = 2;

            wTmp = CalcSpeedRampIncValue();
            chDataTmp[0] = (byte)((wTmp >> 8) & 0xFF);
            chDataTmp[1] = (byte)(wTmp);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        private void txtBox_SpeedRampDec_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckSpeedRampDecValidation();
                if (iRet != 0) return;

                mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_SpeedRampDec_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedRampDecValidation();
        }

        /// <summary>
        /// Same rules for the deceleration ramp, with the range [10, 1000].
        /// </summary>
        public int CheckSpeedRampDecValidation()
        {
            string strTmp = "";
            UInt16 wTmp = 0;
            int iRet = 0;

            bool bRet = UInt16.TryParse(strTmp, out wTmp);
            if (!bRet)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
                iRet = 2;
            }
            else
            {
                //set bound value
                iRet = CheckValueValid(10, 1000, wTmp);
                if (iRet != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
                } 
            }

            m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = wTmp;

            return iRet;
        }

        /// <summary>
        /// Address 1548, high byte first, sending the stored value unscaled.
        /// </summary>
        public int SendDebugCmdSpeedRampDec()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1548;
            int iDataLength = 2;

            wTmp = CalcSpeedRampDecValue();
            chDataTmp[0] = (byte)((wTmp >> 8) & 0xFF);
            chDataTmp[1] = (byte)(wTmp);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        private void txtBox_Nmax_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckNmaxValidation();
                if (iRet != 0) return;

                mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_Nmax_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNmaxValidation();
        }

        /// <summary>
        /// The upper bound is the configured base speed, so the accepted range is [2500,
        /// wBaseSpeed]. If the base speed is below 2500, every entry is rejected and wSpeedMax
        /// stays as it was.
        /// </summary>
        public int CheckNmaxValidation()
        {
            string strTmp = "";
            UInt16 wTmp = 0;
            int iRet = 0;

            bool bRet = UInt16.TryParse(strTmp, out wTmp);
            if (!bRet)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
                iRet = 2;
            }
            else
            {
                //set bound value
                iRet = CheckValueValid(2500, m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed, wTmp);
                if (iRet != 0)
                {
                    wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
                } 
            }

            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = wTmp;

            return iRet;
        }

        /// <summary>
        /// Sends the Q15 maximum from CalcNmaxValue at address 1538, high byte first; e.g. 16384
        /// (0x4000) → {0x40, 0x00}.
        /// </summary>
        public int SendDebugCmdNmax()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1538;
            int iDataLength = 2;

            wTmp = CalcNmaxValue();
            chDataTmp[0] = (byte)((wTmp >> 8) & 0xFF);
            chDataTmp[1] = (byte)(wTmp);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        private void txtBox_Nmin_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckNminValidation();
                if (iRet != 0) return;

                mainWindow.SendDebugCmdAllParamPer8B();
            }
        }

        private void txtBox_Nmin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNminValidation();
        }

        /// <summary>
        /// Accepts [500, 5000] regardless of the base speed; rejected input keeps wSpeedMin.
        /// </summary>
        public int CheckNminValidation()
        {
            string strTmp = "";
            UInt16 wTmp = 0;
            int iRet = 0;

            bool bRet = UInt16.TryParse(strTmp, out wTmp);
            if (!bRet)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
                iRet = 2;
            }
            else
            {
                //set bound value
                iRet = CheckValueValid(500, 5000, wTmp);
                if (iRet != 0)
                {
                    wTmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
                } 
            }

            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = wTmp;

            return iRet;
        }

        /// <summary>
        /// Sends the Q15 minimum from CalcNminValue at address 1540, high byte first.
        /// </summary>
        public int SendDebugCmdNmin()
        {
            int iRet = 0;
            byte[] chDataTmp = new byte[2];
            UInt16 wTmp = 0;
            UInt16 wDataAddr = 1540;
            int iDataLength = 2;

            wTmp = CalcNminValue();
            chDataTmp[0] = (byte)((wTmp >> 8) & 0xFF);
            chDataTmp[1] = (byte)(wTmp);

            iRet = mainWindow.SendDebugCmd(chDataTmp, wDataAddr, (UInt16)iDataLength, 0);

            return iRet;
        }

        /// <summary>
        /// No command is sent after this field is validated.
        /// </summary>
        private void txtBox_Nloop_KeyDown(object sender, KeyEventArgs e)
        {
            int iRet = 0;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                iRet = CheckNloopValidation();
            }
        }

        private void txtBox_Nloop_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNloopValidation();
        }

        /// <summary>
        /// Accepts [200, 2000] but writes nothing to m_sParamCfg; callers receive only the 0/1/2
        /// code.
        /// </summary>
        public int CheckNloopValidation()
        {

            string strTmp = "";
            UInt16 wTmp = 0;
            int iRet = 0;

            bool bRet = UInt16.TryParse(strTmp, out wTmp);
            if (!bRet)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = 0;
                iRet = 2;
            }
            else
            {
                //set bound value
                iRet = CheckValueValid(200, 2000, wTmp);
                if (iRet != 0)
                {
                    wTmp = 0;
                }
            }

            return iRet;
        }

        /// <summary>
        /// Walks the tree recursively into Grids, GroupBoxes whose content is a Grid, and
        /// ScrollViewers whose content is taken as a StackPanel, centring each TextBox. Other
        /// element types, including other panels, are passed over without recursion. Returns 0.
        /// </summary>
        public byte SetNotEditable(UIElementCollection uiControls)
        {
            foreach (UIElement eachControl in uiControls)
            {
                if (eachControl is TextBox)
                {
                    TextBox txtTmp = eachControl as TextBox;
                    txtTmp.HorizontalContentAlignment = HorizontalAlignment.Center;
                }
                else if (eachControl is Grid)
                {
                    SetNotEditable((eachControl as Grid).Children);
                }
                else if (eachControl is GroupBox)
                {
                    GroupBox gpTmp = eachControl as GroupBox;
                    if ((eachControl as GroupBox).Content is Grid)
                    {
                        Grid gridTmp;
                        gridTmp = (eachControl as GroupBox).Content as Grid;

                        SetNotEditable(gridTmp.Children);
                    }
                }
                else if (eachControl is ScrollViewer)
                {
                    StackPanel pl = (eachControl as ScrollViewer).Content as StackPanel;

                    SetNotEditable(pl.Children);

                }
            }
            return 0;
        }

        #endregion /// txtBox Event handler

        #region /// para reading event handler

        /// <summary>
        /// Base register address for status reads; it stays 0x0700 until SetBasicReadAddr runs.
        /// </summary>
        private UInt16 m_wBasicReadAddr = 0x0700;

        /// <summary>
        /// FT6821 and FT6851 read from 0x0700, and any other chip type uses 0x0160. SetParam
        /// decodes each read address relative to this base.
        /// </summary>
        public void SetBasicReadAddr(byte byChipType)
        {
            if (byChipType == (byte)MainWindow.CHIP_TYPE.FT6821 ||
                byChipType == (byte)MainWindow.CHIP_TYPE.FT6851)
            {
                m_wBasicReadAddr = 0x0700;
            }
            else
            {
                m_wBasicReadAddr = 0x0160;
            }
        }

        /// <summary>
        /// Decodes one read value by its offset from the base: +0 power, +2 speed, +4 FocUD, +6
        /// FocUQ, +8 Es, +10 state, +12 fault source; any other address is ignored. Example: with
        /// base 0x0160, address 0x016A stores the state. Unsigned fields get the Int16 bit pattern,
        /// so -1 is stored as 65535 while the box shows "-1".
        /// </summary>
        public void SetParam(UInt16 wDataAddr, Int16 i16Data)
        {
            if (wDataAddr == m_wBasicReadAddr)
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wActualPower = (UInt16)i16Data;
                textBox_ActualPower.Text = i16Data.ToString();
            }
            else if (wDataAddr == (m_wBasicReadAddr+2))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed = (UInt16)i16Data;
                // The speed box shows the value converted to the base-speed scale, while the
                // struct keeps the raw Q15 reading.
                textBox_ActualSpeed.Text = ShowActualSpdVal(i16Data).ToString();
            }
            else if (wDataAddr == (m_wBasicReadAddr + 4))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wFocUD = i16Data;
                textBox_FocUD.Text = i16Data.ToString();

                // Same percent-of-limit display as in UpdateUserConfigToUI, using the D-axis
                // limit.
                int iTmp = Math.Abs(i16Data);
                double dTmp = iTmp / m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
                dTmp /= 32767;
                dTmp *= 100;
                textBox_FocUDPercent.Text = dTmp.ToString("0.00");
            }
            else if (wDataAddr == (m_wBasicReadAddr + 6))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ = (Int16)i16Data;
                textBox_FocUQ.Text = i16Data.ToString();

                // Same percent display for the Q axis, against dQOutMax.
                int iTmp = Math.Abs(i16Data);
                double dTmp = iTmp / m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
                dTmp /= 32767;
                dTmp *= 100;
                textBox_FocUQPercent.Text = dTmp.ToString("0.00");
            }
            else if (wDataAddr == (m_wBasicReadAddr + 8))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue = (UInt16)i16Data;
                textBox_msEsValue.Text = i16Data.ToString();
            }
            else if (wDataAddr == (m_wBasicReadAddr + 10))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wMcState = (UInt16)i16Data;
                textBox_msState.Text = i16Data.ToString();
            }
            else if (wDataAddr == (m_wBasicReadAddr + 12))
            {
                m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource = (UInt16)i16Data;
                textBox_FaultCode.Text = i16Data.ToString();
            }
        }

        /// <summary>
        /// Converts a Q15 speed to the base-speed scale as raw / 32767 × base. Example: 16384 with
        /// base 6000 → ≈3000.09 → 3000.
        /// </summary>
        public Int16 ShowActualSpdVal(Int16 i16ActualSpd)
        {
            Int16 i16Tmp = 0;
            double dTmp = i16ActualSpd;
            double dBaseSpd = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;

            dTmp = dTmp / 32767.0 * dBaseSpd;
            i16Tmp = ConverDouble2Int16(dTmp);

            return i16Tmp;
        }

        /// <summary>
        /// Turns all eight fault indicators gray so that at most the current fault code stays lit.
        /// </summary>
        private void InitStautsDisplay() 
        {
            ellipse_NoSource.Fill = Brushes.LightGray;
            ellipse_SoftOVCurrent.Fill = Brushes.LightGray;
            ellipse_HardOVCurrent.Fill = Brushes.LightGray;
            ellipse_UnderVoltage.Fill = Brushes.LightGray;
            ellipse_OverVoltage.Fill = Brushes.LightGray;
            ellipse_LossPhase.Fill = Brushes.LightGray;
            ellipse_Stall.Fill = Brushes.LightGray;
            ellipse_Start.Fill = Brushes.LightGray;
        }

        /// <summary>
        /// Lights at most one indicator red: codes 0, 1, 2, 4, 8, 10, 12 and 18 each select one
        /// ellipse, and any other code leaves all eight gray.
        /// </summary>
        private bool GetFaultStringByIndex(System.Text.StringBuilder strBuildTmp, byte byIndex)
        {
            string strTemp = strBuildTmp.ToString();
            int iLen = 0;
            byte byStatus = 0xff;


            InitStautsDisplay();

            byStatus = byIndex;
            switch (byStatus)
            {
                case 0:
                    strTemp = "NoSource";
                    ellipse_NoSource.Fill = Brushes.Red;
                    break;
                case 1:
                    strTemp = "SoftOVC";
                    ellipse_SoftOVCurrent.Fill = Brushes.Red;
                    break;
                case 2:
                    strTemp = "HardOVC";
                    ellipse_HardOVCurrent.Fill = Brushes.Red;
                    break;
                case 4:
                    strTemp = "UVol";
                    ellipse_UnderVoltage.Fill = Brushes.Red;
                    break;
                case 8:
                    strTemp = "OVol";
                    ellipse_OverVoltage.Fill = Brushes.Red;
                    break;
                case 10:
                    strTemp = "LossPhase";
                    ellipse_LossPhase.Fill = Brushes.Red;
                    break;
                case 12:
                    strTemp = "Stall";
                    ellipse_Stall.Fill = Brushes.Red;
                    break;
                case 18:
                    strTemp = "Start";
                    ellipse_Start.Fill = Brushes.Red;
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Replaces the builder's contents with the state name. Indexes 0–8 follow MOTOR_STATE, and
        /// anything else, including 0xff, yields "IDLE".
        /// </summary>
        private bool GetMotorStatusByIndex(System.Text.StringBuilder strBuildTmp, byte byIndex)
        {
            string strTemp = strBuildTmp.ToString();
            string strName = strBuildTmp.ToString();

            switch (byIndex)
            {
                case 0:
                    strName = "IDLE";
                    break;
                case 1:
                    strName = "Init";
                    break;
                case 2:
                    strName = "Charge";
                    break;
                case 3:
                    strName = "TailWind";
                    break;
                case 4:
                    strName = "Start";
                    break;
                case 5:
                    strName = "Run";
                    break;
                case 6:
                    strName = "Stop";
                    break;
                case 7:
                    strName = "Fault";
                    break;
                case 8:
                    strName = "Wait";
                    break;
                default:
                    strName = "IDLE";
                    break;
            }

            int iLen = strTemp.Length;
            if (iLen > 0)
                strBuildTmp.Remove(0, iLen); // 删除原有内容

            strBuildTmp.Append(strName);

            return true;
        }

        /// <summary>
        /// Redraws the state and fault displays from the snapshot; called after loads and resets
        /// and on every timer tick. Always returns true.
        /// </summary>
        public bool UpdateCtrlStatus() 
        {
            UInt16 wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wMcState;
            textBox_msState.Text = wTmp.ToString();

            System.Text.StringBuilder m_strStatus = new System.Text.StringBuilder();
            m_strStatus.Capacity = 30;
            // The state is cut to its low byte, e.g. 0x0105 reads as 5 (Run).
            GetMotorStatusByIndex(m_strStatus, (byte)wTmp);
            label_status.Content = m_strStatus.ToString();

            // Status light: yellow-green for Run, red for Fault (set below), gray otherwise.
            if (wTmp == (UInt16)MOTOR_STATE.MS_RUN)
                ellipse_status.Fill = Brushes.YellowGreen;
            else
                ellipse_status.Fill = Brushes.LightGray;


            wTmp = m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource;
            textBox_FaultCode.Text = wTmp.ToString();

            // Fault indicators are redrawn in both branches, so the fault source lights its
            // indicator even when the state is not Fault, and a source of 0 lights NoSource. The
            // source is cast to byte, e.g. 0x0104 selects code 4.
            if (m_sParamCfg.m_sMotorRegStatusCfg.wMcState == (UInt16)MOTOR_STATE.MS_FAULT)
            {
                ellipse_status.Fill = Brushes.Red;

                StringBuilder sbTmp = new StringBuilder();
                sbTmp.Capacity = 30;
                GetFaultStringByIndex(sbTmp, (byte)wTmp);
                    textBox_FaultCode.Text = wTmp.ToString();
                }
                else{
                StringBuilder sbTmp = new StringBuilder();
                sbTmp.Capacity = 30;
                GetFaultStringByIndex(sbTmp, (byte)wTmp);
                    textBox_FaultCode.Text = wTmp.ToString();
                }


            return true;
        }

        #endregion /// para reading event handler

        #region /// loop reading mt

        /// <summary>
        /// Each click toggles polling: it starts or stops the redraw timer, marks read slots 0–6
        /// with 0x01, passes the new flag to MainWindow and sends the loop-read command. The marks
        /// and the command go out both when starting and when stopping.
        /// </summary>
        private void btn_LoopRead_Click(object sender, RoutedEventArgs e)
        {
            m_bLoopReadFlag = !m_bLoopReadFlag;

            if (m_bLoopReadFlag) timer.Start();
            else timer.Stop();
            mainWindow.SetReadParam(0, 0x01);
            mainWindow.SetReadParam(1, 0x01);
            mainWindow.SetReadParam(2, 0x01);
            mainWindow.SetReadParam(3, 0x01);
            mainWindow.SetReadParam(4, 0x01);
            mainWindow.SetReadParam(5, 0x01);
            mainWindow.SetReadParam(6, 0x01);            
            mainWindow.SetLoopReadFlag(m_bLoopReadFlag);
            btnLoopReadClick();
        }

        /// <summary>
        /// Sends a new four-byte buffer with the loop-read command; nothing here fills it.
        /// </summary>
        public void btnLoopReadClick()
        {
            byte[] byDataArray = new byte[4];

            mainWindow.SendDebugCmdLoopReadMT(byDataArray);
        }

        /// <summary>
        /// Flipped by the button and overwritten by SetLoopReadFlag; it decides whether the next
        /// click starts or stops the timer.
        /// </summary>
        bool m_bLoopReadFlag = false;
        
        /// <summary>
        /// Lets MainWindow set the loop-read state from outside; only a false value changes the
        /// caption.
        /// </summary>
        public void SetLoopReadFlag(bool bLoopReadFlag) 
        {
            m_bLoopReadFlag = bLoopReadFlag;
            if (m_bLoopReadFlag == false) btn_LoopRead.Content = "StartRead";
        }

        /// <summary>
        /// The caption, tooltip and focusability follow the flag; the background is black in both
        /// states.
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

        System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// Only redraws from m_sParamCfg; the values themselves arrive through SetParam.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateCtrlStatus();
        }

        #endregion /// loop reading mt
        private void textBox_FocUDPercent_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

    }
}
