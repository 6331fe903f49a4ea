/*
 * Backs a WPF settings panel that edits one motor-controller configuration object: speed-mode PWM
 * limits, speed and current loop gains and ramps, and the voltage, stall, start and phase-loss
 * protection settings. LoadDefaultConfig fills the controls with built-in defaults and copies them
 * into the configuration. UpdateParaToUI points the panel at the main window's configuration, and
 * UpdateUserConfigToUI then shows that configuration in the controls. Each text box is checked
 * when Enter is pressed or focus leaves it, and an accepted value is written straight into the
 * configuration. The Calc methods scale stored engineering values into 16-bit fixed-point words,
 * and two of them feed the debug commands sent through the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Prod_SyteTro
{
    /// <summary>
    /// Setting2UC.xaml 的交互逻辑
    /// </summary>
    public partial class Setting2UC : UserControl
    {
        /// <summary>
        /// Main window of the running application, cast once in the constructor; it is used to
        /// fetch the shared configuration, to send debug commands and to toggle its advanced menu.
        /// </summary>
        MainWindow mainWindow;

        private ParamStructureDef m;
        /// <summary>
        /// Every handler writes through this property into nested members of the object, which only
        /// compiles if the object is a reference type, so after UpdateParaToUI edits here land in
        /// the same object the main window holds. It must be assigned before any parse, validation
        /// or Calc method runs, or those calls dereference null.
        /// </summary>
        public ParamStructureDef m_sParamCfg
        {
            get { return m; }
            set { m = value; }
        }

        /// <summary>
        /// Chooses where a validator falls back to when input is out of range: 1 restores the value
        /// already stored in the configuration, 0 uses a hard-coded default. Only
        /// UpdateUserConfigToUI sets it, to 1, and nothing shown resets it to 0.
        /// </summary>
        private byte m_byIsLoadDefault = 0;

        /// <summary>
        /// Scratch values shared by several Calc methods; each call overwrites them, so they only
        /// hold what the most recent of those calls computed.
        /// </summary>
        private double m_dTmp = 0;
        private UInt16 m_wTmp = 0;

        public Setting2UC()
        {
            InitializeComponent();
            // The cast expects the application's main window to be a MainWindow; any other window
            // type makes the constructor throw.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // Runs after InitializeComponent because the named controls under myTabGrid only exist
            // once the XAML has been loaded.
            SetNotEditable(myTabGrid.Children);

        }

        /*UI control interface Section*/
        // 载入默认配置参数信息                       
        public bool LoadDefaultConfig()
        {
            UInt16 tmpValue = 0;
            double tmpFloatValue = 0;

            // Empties the five combo boxes first so that the Disable and Enable entries added
            // below are not added again on a repeated call.
            ClearUIContent();

            cmbBox_SpeedModeEn.Items.Add("Disable");
            cmbBox_SpeedModeEn.Items.Add("Enable");
            // Setting the index raises the selection handler, which stores 0 as the speed mode and
            // enables only the maximum-speed box of the five speed fields. This list has just two
            // entries, so only indexes 0 and 1 can be picked after this call.
            cmbBox_SpeedModeEn.SelectedIndex = 0;

            tmpFloatValue = 0.04;
            textBox_OnOffDuty.Text = tmpFloatValue.ToString();

            tmpFloatValue = 0.1;
            textBox_MinDuty.Text = tmpFloatValue.ToString();

            tmpFloatValue = 0.98;
            textBox_MaxDuty.Text = tmpFloatValue.ToString();

            tmpValue = 12000;
            textBox_SpeedMax.Text = tmpValue.ToString();

            tmpValue = 1200;
            textBox_SpeedMin.Text = tmpValue.ToString();

            tmpFloatValue = 1;
            // Gains are shown with fixed decimals: Kp with two, Ki with three, so 0.01 is
            // displayed as "0.010".
            textBox_LoopKp.Text = tmpFloatValue.ToString("0.00");

            tmpFloatValue = 0.01;
            textBox_LoopKi.Text = tmpFloatValue.ToString("0.000");

            tmpValue = 60;
            textBox_RampInc.Text = tmpValue.ToString(); ;

            tmpValue = 60;
            textBox_RampDec.Text = tmpValue.ToString(); ;

            tmpValue = 3;
            textBox_SOutMax.Text = tmpValue.ToString();

            tmpFloatValue = 1;
            textBox_DQKp.Text = tmpFloatValue.ToString("0.00"); ;

            tmpFloatValue = 0.01;
            textBox_DQKi.Text = tmpFloatValue.ToString("0.000");

            tmpValue = 2;
            textBox_QOutInc.Text = tmpValue.ToString();

            tmpFloatValue = 2;
            textBox_DOutCurrent.Text = tmpFloatValue.ToString("0.0");

            cmbBox_VolProtectEn.Items.Add("Disable");
            cmbBox_VolProtectEn.Items.Add("Enable");
            cmbBox_VolProtectEn.SelectedIndex = 0;

            tmpFloatValue = 17;
            textBox_OverProtectVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = 10;
            textBox_OverRecoverVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = 5;
            textBox_UnderProtectVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = 8;
            textBox_UnderRecoverVol.Text = tmpFloatValue.ToString("0.0");

            cmbBox_StallProtectEn.Items.Add("Disable");
            cmbBox_StallProtectEn.Items.Add("Enable");
            cmbBox_StallProtectEn.SelectedIndex = 0;

            tmpValue = 500;
            textBox_MaxRPM.Text = tmpValue.ToString();

            tmpValue = 10;
            textBox_FailtEsValue.Text = tmpValue.ToString();

            tmpFloatValue = 1;
            textBox_CurrentValue.Text = tmpFloatValue.ToString("0.00");

            tmpValue = 600;
            textBox_RecoverTime.Text = tmpValue.ToString();

            cmbBox_StartProtectEn.Items.Add("Disable");
            cmbBox_StartProtectEn.Items.Add("Enable");
            cmbBox_StartProtectEn.SelectedIndex = 0;

            tmpValue = 10;
            textBox_StartFailtEsValue.Text = tmpValue.ToString();

            tmpValue = 500;
            textBox_MinRPM.Text = tmpValue.ToString();

            tmpValue = 1000;
            textBox_StartRecoverTime.Text = tmpValue.ToString();

            cmbBox_PhaseLossEn.Items.Add("Disable");
            cmbBox_PhaseLossEn.Items.Add("Enable");
            cmbBox_PhaseLossEn.SelectedIndex = 0;

            tmpFloatValue = 1;
            textBox_PhaseLossCurrentValue.Text = tmpFloatValue.ToString("0.00");

            tmpValue = 10;
            textBox_PhaseLossRevocerTime.Text = tmpValue.ToString();

            // Copies the defaults just written into the controls into the configuration by parsing
            // the text back, so m_sParamCfg must already be assigned. Parse and ToString both use
            // the current culture, so the strings written above round-trip.
            ConverUIToParam();

            return true;
        }

        // 载入当前数据区配置参数信息
        public bool ConverUIToParam()
        {
            // Reads every control into the configuration with no range checks; Double.Parse and
            // ushort.Parse throw FormatException on text that is not a number, and ushort.Parse
            // also throws OverflowException for values outside 0 to 65535. A combo box with no
            // selection has index -1, which the UInt16 cast turns into 65535.
            this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn = (UInt16)cmbBox_SpeedModeEn.SelectedIndex;
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty = Double.Parse(textBox_OnOffDuty.Text);
            this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = ushort.Parse(textBox_SpeedMax.Text);
            this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = ushort.Parse(textBox_SpeedMin.Text);
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty = Double.Parse(textBox_MinDuty.Text);
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty = Double.Parse(textBox_MaxDuty.Text);
            this.m_sParamCfg.m_sMotorRunCfg.dDQKp = Double.Parse(textBox_DQKp.Text);
            this.m_sParamCfg.m_sMotorRunCfg.dDQKi = Double.Parse(textBox_DQKi.Text);
            this.m_sParamCfg.m_sMotorRunCfg.wQOutInc = ushort.Parse(textBox_QOutInc.Text);
            // The text box named DOutCurrent supplies the field named wQOutCurrent; the matching
            // validator reads the same box.
            this.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent = Double.Parse(textBox_DOutCurrent.Text);
            this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = Double.Parse(textBox_LoopKp.Text);
            this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = Double.Parse(textBox_LoopKi.Text);
            this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = ushort.Parse(textBox_RampInc.Text);
            this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = ushort.Parse(textBox_RampDec.Text);
            // The value is parsed as a double even though the default written for it is a whole
            // number.
            this.m_sParamCfg.m_sMotorRunCfg.dSOutMax = Double.Parse(textBox_SOutMax.Text);

            // Protection settings are grouped by enable flag: voltage, then start, then stall,
            // then phase loss. The enable flag is the selected index, 0 for Disable and 1 for
            // Enable.
            this.m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn = (UInt16)cmbBox_VolProtectEn.SelectedIndex;
            this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal = Double.Parse(textBox_OverProtectVol.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal = Double.Parse(textBox_OverRecoverVol.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal = Double.Parse(textBox_UnderProtectVol.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal = Double.Parse(textBox_UnderRecoverVol.Text);

            this.m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn = (UInt16)cmbBox_StartProtectEn.SelectedIndex;
            this.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal = ushort.Parse(textBox_StartFailtEsValue.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM = ushort.Parse(textBox_MinRPM.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime = ushort.Parse(textBox_StartRecoverTime.Text);

            this.m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn = (UInt16)cmbBox_StallProtectEn.SelectedIndex;
            this.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM = ushort.Parse(textBox_MaxRPM.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal = ushort.Parse(textBox_FailtEsValue.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue = Double.Parse(textBox_CurrentValue.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime = ushort.Parse(textBox_RecoverTime.Text);

            this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn = (UInt16)cmbBox_PhaseLossEn.SelectedIndex;
            this.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue = Double.Parse(textBox_PhaseLossCurrentValue.Text);
            this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime = ushort.Parse(textBox_PhaseLossRevocerTime.Text);

            return true;
        }

        public int UpdateParaToUI()
        {
            // Takes the main window's configuration object itself rather than copying its values,
            // so later edits on this panel are seen by the main window and vice versa.
            m_sParamCfg = mainWindow.m_sParamCfg;

            return 0;
        }

        public bool UpdateUserConfigToUI()
        {                       
            // Switches every double validator to restore the stored value instead of a hard-coded
            // default when input is out of range.
            m_byIsLoadDefault = 1;

            UInt16 tmpValue = 0;
            double tmpFloatValue = 0;

            // The three speed-mode names are appended to whatever the list already holds;
            // ClearUIContent is not called first here.
            cmbBox_SpeedModeEn.Items.Add("NoSpeedCur");
            cmbBox_SpeedModeEn.Items.Add("SpeedLinear");
            cmbBox_SpeedModeEn.Items.Add("SpeedMultiCur");
            // The stored mode becomes the selected index, which raises the selection handler; that
            // handler writes the same value back and enables or disables the speed fields and the
            // advanced menu to match the mode.
            cmbBox_SpeedModeEn.SelectedIndex = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn;

            tmpFloatValue = this.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
            textBox_OnOffDuty.Text = tmpFloatValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
            textBox_MinDuty.Text = tmpFloatValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
            textBox_MaxDuty.Text = tmpFloatValue.ToString();

            tmpValue = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
            textBox_SpeedMax.Text = tmpValue.ToString();

            tmpValue = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
            textBox_SpeedMin.Text = tmpValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
            // Fixed-decimal formats round the display: a stored Ki of 0.0104 appears as "0.010",
            // and if ConverUIToParam later parses that text the stored value becomes 0.01.
            textBox_LoopKp.Text = tmpFloatValue.ToString("0.00");

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
            textBox_LoopKi.Text = tmpFloatValue.ToString("0.000");

            tmpValue = this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
            textBox_RampInc.Text = tmpValue.ToString();

            tmpValue = this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
            textBox_RampDec.Text = tmpValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.dSOutMax;
            // Unlike the gains, this value is shown with default formatting, so 3 appears as "3"
            // and 2.5 as "2.5".
            textBox_SOutMax.Text = tmpFloatValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.dDQKp;
            textBox_DQKp.Text = tmpFloatValue.ToString("0.00");

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.dDQKi;
            textBox_DQKi.Text = tmpFloatValue.ToString("0.000");

            tmpValue = this.m_sParamCfg.m_sMotorRunCfg.wQOutInc;
            textBox_QOutInc.Text = tmpValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
            // The current is shown with one decimal, so a stored 2 appears as "2.0".
            textBox_DOutCurrent.Text = tmpFloatValue.ToString("0.0");


            cmbBox_VolProtectEn.Items.Add("Disable");
            cmbBox_VolProtectEn.Items.Add("Enable");
            // Each protection combo box holds Disable at index 0 and Enable at index 1, so a
            // stored flag other than 0 or 1 does not map to an entry.
            cmbBox_VolProtectEn.SelectedIndex = this.m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn;

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
            textBox_OverProtectVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
            textBox_OverRecoverVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
            textBox_UnderProtectVol.Text = tmpFloatValue.ToString("0.0");

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
            textBox_UnderRecoverVol.Text = tmpFloatValue.ToString("0.0");


            cmbBox_StallProtectEn.Items.Add("Disable");
            cmbBox_StallProtectEn.Items.Add("Enable");
            cmbBox_StallProtectEn.SelectedIndex = this.m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn;

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
            textBox_MaxRPM.Text = tmpValue.ToString();

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
            textBox_FailtEsValue.Text = tmpValue.ToString();

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
            textBox_CurrentValue.Text = tmpFloatValue.ToString("0.00");

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
            textBox_RecoverTime.Text = tmpValue.ToString();


            cmbBox_StartProtectEn.Items.Add("Disable");
            cmbBox_StartProtectEn.Items.Add("Enable");
            cmbBox_StartProtectEn.SelectedIndex = this.m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn;

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
            textBox_StartFailtEsValue.Text = tmpValue.ToString();

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
            textBox_MinRPM.Text = tmpValue.ToString();

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
            textBox_StartRecoverTime.Text = tmpValue.ToString();


            cmbBox_PhaseLossEn.Items.Add("Disable");
            cmbBox_PhaseLossEn.Items.Add("Enable");
            cmbBox_PhaseLossEn.SelectedIndex = this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn;

            tmpFloatValue = this.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
            textBox_PhaseLossCurrentValue.Text = tmpFloatValue.ToString("0.00");

            tmpValue = this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
            textBox_PhaseLossRevocerTime.Text = tmpValue.ToString();

            return true;
        }

        public bool ClearUIContent()
        {
            // Only the item lists of the five combo boxes are emptied; text boxes keep their text.
            // Clearing leaves each combo box with no selection, index -1.
            cmbBox_SpeedModeEn.Items.Clear();                    
            cmbBox_VolProtectEn.Items.Clear();
            cmbBox_StallProtectEn.Items.Clear();
            cmbBox_StartProtectEn.Items.Clear();                    
            cmbBox_PhaseLossEn.Items.Clear();
            return true;
        }

        public UInt16 ConverDouble2Word(double dTmp)
        {
            // Rounds a positive double to the nearest whole number, halves going up: (d*10+5)/10
            // equals d+0.5 and the cast drops the fraction. Example: 40.96 becomes 41.46 and then
            // 41; 4096 becomes 4096.5 and then 4096. Zero and negative inputs give 0, and results
            // are only meaningful while the input stays below 65535.5.
            UInt16 Ret = 0;

            if (dTmp > 0)
            {
                Ret = (UInt16)((dTmp * 10 + 5) / 10);// 尽量避免刚好0.5的情况                    
            }

            return Ret;
        }

        public Int16 ConverDouble2Int16(double dTmp)
        {
            // Same d+0.5 step without a sign check, and the cast truncates toward zero, so 2.6
            // gives 3 but -2.6 gives -2.1 and then -2.
            Int16 Ret = 0;
            // 尽量避免刚好0.5的情况
            Ret = (Int16)((dTmp * 10 + 5) / 10);

            return Ret;
        }

        public double Q15(double dVal)
        {
            // Scales a fraction of full scale to a signed 16-bit Q15 value where 1.0 maps to
            // 32767. Example: 0.5 becomes 16383.5.
            dVal = dVal * 32767;
            return dVal;
        }
       
        public UInt16 CalcDQKpValue()
        {
            // Gains use a 4096-per-unit fixed-point scale. Example: a Kp of 1 becomes 4096 and is
            // sent as the word 4096.
            double floatValue = this.m_sParamCfg.m_sMotorRunCfg.dDQKp;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcDQKiValue()
        {
            // Same 4096 scaling as the Kp conversion: the default Ki of 0.01 gives 40.96, which
            // rounds to 41.
            double floatValue = this.m_sParamCfg.m_sMotorRunCfg.dDQKi;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcSpeedLoopKpValue()
        {
            // Speed-loop Kp uses the same 4096-per-unit scale; the default 1 gives 4096.
            double floatValue = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcSpeedLoopKiValue()
        {
            // Speed-loop Ki uses the same scale; the default 0.01 gives 41.
            double floatValue = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcSOutMax()
        {
            // Turns a current in amperes into the Q15 value the ADC would read: current times
            // amplifier gain times shunt resistance gives a voltage, and dividing by the ADC
            // reference makes it a fraction of full scale. Example with gain 10, shunt 0.05 and
            // reference 3.3: 3 A gives 1.5 / 3.3, about 0.4545, then 14894.09 and finally 14894.
            // The reference must be nonzero.
            m_dTmp = this.m_sParamCfg.m_sMotorRunCfg.dSOutMax;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dRShunt;
            m_dTmp /= this.m_sParamCfg.m_sBoardParamCfg.dADCRef;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcStallCurrentVal()
        {
            // Same current-to-Q15 conversion as the maximum speed-loop output, applied to the
            // stall current threshold.
            m_dTmp = this.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dRShunt;
            m_dTmp /= this.m_sParamCfg.m_sBoardParamCfg.dADCRef;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcPhaseLossVal()
        {
            // Same current-to-Q15 conversion, applied to the phase-loss current threshold.
            m_dTmp = this.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_dTmp *= this.m_sParamCfg.m_sBoardParamCfg.dRShunt;
            m_dTmp /= this.m_sParamCfg.m_sBoardParamCfg.dADCRef;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcOnOffPwmDuty()
        {
            // A duty fraction converts directly to Q15: the default 0.04 gives 1310.68 and rounds
            // to 1311.
            m_dTmp = this.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcSpeedMax()
        {
            // Speed is expressed as a fraction of the base speed before Q15 scaling. Example with
            // a base speed of 24000: 12000 gives 0.5, then 16383.5, and rounds to 16384. The base
            // speed must be nonzero, and a speed above it gives a value beyond the Q15 range.
            m_dTmp = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
            m_dTmp /= this.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcSpeedMin()
        {
            // Same base-speed scaling as the maximum speed: with a base speed of 24000 the default
            // 1200 gives 0.05, then 1638.35, and rounds to 1638.
            m_dTmp = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
            m_dTmp /= this.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcMinPwmDuty()
        {
            // The default minimum duty 0.1 gives 3276.7 and rounds to 3277.
            m_dTmp = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcMaxPwmDuty()
        {
            // The default maximum duty 0.98 gives 32111.66 and rounds to 32112.
            m_dTmp = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
            m_dTmp = Q15(m_dTmp);

            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }

        public UInt16 CalcIQAlignValue()
        {
            // Reads the alignment current and the board's shunt, gain and ADC reference to apply
            // the same amperes-to-Q15 formula as the other current conversions, written inline
            // with the 32767 factor.
            double floatValue = this.m_sParamCfg.m_sMotorStartCfg.dIQAlign;
            double fRShunt = this.m_sParamCfg.m_sBoardParamCfg.dRShunt;
            double fAMP = this.m_sParamCfg.m_sBoardParamCfg.dAMP;
            double fADCRef = this.m_sParamCfg.m_sBoardParamCfg.dADCRef;
            UInt16 result = 0;

            floatValue = floatValue * fRShunt * fAMP / fADCRef * 32767;
            result = ConverDouble2Word(floatValue);
            return result;
        }

        public UInt16 CalcDQAlignKpValue()
        {
            double floatValue = 0;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcDQAlignKiValue()
        {
            double floatValue = 0;
            UInt16 wValue = 0;
            floatValue *= 4096;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcMotorOmegaAccMinValue()
        {
            // Acceleration speed is scaled by the base speed read here before Q15 conversion.
            double floatValue = this.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            UInt16 wValue = 0;

            wValue = this.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
            // The UInt16 is divided by a double, so the division is not an integer division.
            // Example: 300 over a base speed of 3000 gives 0.1, then 3276.7, rounding to 3277.
            floatValue = wValue / floatValue;
            floatValue *= 32767;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }

        public UInt16 CalcMotorOmegaAccEndValue()
        {
            // Same base-speed and Q15 scaling as the minimum acceleration value, applied to the
            // end acceleration speed.
            double floatValue = this.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            UInt16 wValue = 0;

            wValue = this.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
            floatValue = wValue / floatValue;
            floatValue *= 32767;
            wValue = ConverDouble2Word(floatValue);
            return wValue;
        }


        public int CheckValueValid(double dMin, double dMax, double dCurrent)
        {
            // Returns 1 when the value lies outside the inclusive range and 0 otherwise, so both
            // bounds are accepted. The message text built here is not shown to the user or
            // returned.
            if (dCurrent < dMin || dCurrent > dMax)
            {
                string strTemp = "invalid value, please input floating number between " + dMin + " and " + dMax;
                return 1;
            }
            return 0;
        }

        public int CheckValueValid(int iMin, int iMax, UInt16 wCurrent)
        {
            // Integer overload, picked by the validators that pass int bounds with a UInt16 value;
            // it uses the same inclusive bounds and the same 1 or 0 result.
            if (wCurrent < iMin || wCurrent > iMax)
            {
                string strTemp = "invalid value, please input decimal integer between " + iMin + " and " + iMax;
                return 1;
            }
            return 0;
        }

        private void txtBox_OnOffDuty_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter validates right away; focus loss validates again, and the second run sees text
            // the first run has already normalized.
            if (e.Key == Key.Return)
            {
                CheckOnOffDutyValidation();
            }
        }

        private void txtBox_OnOffDuty_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box runs the same check as Enter, so a value is validated and stored
            // even when the user never presses Enter.
            CheckOnOffDutyValidation();
        }

        private int CheckOnOffDutyValidation()
        {
            string strTemp = textBox_OnOffDuty.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            // If the text is not a number, TryParse leaves 0. Because 0 is inside this field's
            // range, such text is accepted as 0.
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Valid duty fractions are 0 to 1 inclusive; for example 1.2 is rejected.
            iRet = CheckValueValid(0.0f, 1.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                // Before UpdateUserConfigToUI has run, rejected input falls back to the default
                // 0.04; after it, the value already stored is kept.
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
                }
                else
                {
                    obtainFreOutDiv = 0.04;
                }
            }
            // The text is rewritten with default formatting and the value is stored, so after this
            // step the box and the configuration always agree. The result is 0 if the input was
            // kept and 1 if it was replaced.
            textBox_OnOffDuty.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_MinDuty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckMinDutyValidation();
            }
        }

        private void txtBox_MinDuty_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckMinDutyValidation();
        }

        public int CheckMinDutyValidation()
        {
            // Same double-validation pattern as the on/off duty. Text that is not a number becomes
            // 0, which is below the range here, so it is replaced.
            string strTemp = textBox_MinDuty.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Accepted minimum duty is 0.001 to 0.1 inclusive; 0.2 is rejected and, before user
            // settings are loaded, replaced by 0.1.
            iRet = CheckValueValid(0.001, 0.1, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
                }
                else
                {
                    obtainFreOutDiv = 0.1;
                }
            }
            textBox_MinDuty.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_MaxDuty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckMaxDutyValidation();
            }
        }

        private void txtBox_MaxDuty_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckMaxDutyValidation();
        }

        public int CheckMaxDutyValidation()
        {
            string strTemp = textBox_MaxDuty.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Accepted maximum duty is 0.9 to 1 inclusive. Example: 0.85 is rejected and becomes
            // the stored value or 0.98.
            iRet = CheckValueValid(0.9, 1.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
                }
                else
                {
                    obtainFreOutDiv = 0.98;
                }
            }
            textBox_MaxDuty.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_SpeedMax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckSpeedMaxValidation();
            }
        }

        private void txtBox_SpeedMax_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedMaxValidation();
        }



        private int CheckSpeedMaxValidation()
        {
            string strTemp = textBox_SpeedMax.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            // Integer fields handle bad text separately: a string that is not a whole number from
            // 0 to 65535, such as "-5", "1.5" or "70000", fails to parse.
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                // A parse failure shows a message, restores the stored speed and returns 2, which
                // tells the caller the text was not a number rather than out of range.
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
                iRet = 2;
            }
            else
            {
                // A parsed value above 35000, for example 40000, returns 1 and the stored speed is
                // restored. Integer fields always fall back to the stored value, whatever
                // m_byIsLoadDefault holds.
                iRet = CheckValueValid(0, 35000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
                }
            }

            // Whatever path was taken, the box shows the value that was kept and the configuration
            // holds that same value.
            textBox_SpeedMax.Text = obtainFreOutDiv.ToString();
            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_SpeedMin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckSpeedMinValidation();
            }
        }

        private void txtBox_SpeedMin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpeedMinValidation();
        }

        private int CheckSpeedMinValidation()
        {
            string strTemp = textBox_SpeedMin.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
                iRet = 2;
            }
            else
            {
                // Same integer pattern and 0 to 35000 range as the maximum speed. Nothing here
                // compares the minimum speed with the maximum.
                iRet = CheckValueValid(0, 35000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
                }
            }

            textBox_SpeedMin.Text = obtainFreOutDiv.ToString();
            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_LoopKp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckLoopKpValidation();
            }
        }

        private void txtBox_LoopKp_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckLoopKpValidation();
        }

        private int CheckLoopKpValidation()
        {
            string strTemp = textBox_LoopKp.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Speed-loop Kp accepts 0 to 8 inclusive and falls back to 1 before user settings are
            // loaded. Text that is not a number becomes 0 and is accepted.
            iRet = CheckValueValid(0.0f, 8.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
                }
                else
                {
                    obtainFreOutDiv = 1.0f;
                }
            }
            textBox_LoopKp.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_LoopKi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckLoopKiValidation();
            }
        }

        private void txtBox_LoopKi_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckLoopKiValidation();
        }

        private int CheckLoopKiValidation()
        {
            string strTemp = textBox_LoopKi.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Speed-loop Ki shares the 0 to 8 range; its default fallback is 0.01. The text is
            // rewritten without the three-decimal format used when loading.
            iRet = CheckValueValid(0.0f, 8.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
                }
                else
                {
                    obtainFreOutDiv = 0.010;
                }
            }
            textBox_LoopKi.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_RampInc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRampIncValidation();
            }
        }

        private void txtBox_RampInc_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRampIncValidation();
        }

        private int CheckRampIncValidation()
        {
            string strTemp = textBox_RampInc.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
                iRet = 2;
            }
            else
            {
                // Ramp steps must be whole numbers from 1 to 255, so 0 is rejected and the stored
                // value is restored.
                iRet = CheckValueValid(1, 255, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
                }
            }

            textBox_RampInc.Text = obtainFreOutDiv.ToString();
            m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_RampDec_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRampDecValidation();
            }
        }

        private void txtBox_RampDec_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRampDecValidation();
        }

        private int CheckRampDecValidation()
        {
            string strTemp = textBox_RampDec.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
                iRet = 2;
            }
            else
            {
                // Same 1 to 255 range and restore-on-failure rule as the ramp increase.
                iRet = CheckValueValid(1, 255, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
                }
            }

            textBox_RampDec.Text = obtainFreOutDiv.ToString();
            m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_SOutMax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckSOutMaxValidation();
            }
        }

        private void txtBox_SOutMax_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSOutMaxValidation();
        }

        private int CheckSOutMaxValidation()
        {
            string strTemp = textBox_SOutMax.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // The maximum speed-loop output accepts 0 to 40 inclusive; before user settings are
            // loaded the fallback is 1.
            iRet = CheckValueValid(0.0f, 40.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.dSOutMax;
                }
                else
                {
                    obtainFreOutDiv = 1.0f;
                }
            }
            textBox_SOutMax.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.dSOutMax = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_DQKp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (CheckDQKpValidation() != 0)
                {
                    return;
                }
            }
        }

        private void txtBox_DQKp_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckDQKpValidation();
        }

        public int CheckDQKpValidation()
        {
            string strTemp = textBox_DQKp.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Current-loop Kp accepts 0 to 8 inclusive. This method is public, so other code can
            // trigger the same check and storage before the value is sent.
            iRet = CheckValueValid(0.0f, 8.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.dDQKp;
                }
                else
                {
                    obtainFreOutDiv = 1.0f;
                }
            }
            textBox_DQKp.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.dDQKp = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_DQKi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (CheckDQKiValidation() != 0)
                {
                    return;
                }
            }
        }

        private void txtBox_DQKi_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckDQKiValidation();
        }

        public int CheckDQKiValidation()
        {
            string strTemp = textBox_DQKi.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Current-loop Ki accepts 0 to 1 inclusive, with a fallback of 0.005 before user
            // settings are loaded.
            iRet = CheckValueValid(0.0f, 1.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.dDQKi;
                }
                else
                {
                    obtainFreOutDiv = 0.005;
                }
            }
            textBox_DQKi.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.dDQKi = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_QOutInc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckQOutIncValidation();
            }
        }

        private void txtBox_QOutInc_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckQOutIncValidation();
        }

        private int CheckQOutIncValidation()
        {
            string strTemp = textBox_QOutInc.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorRunCfg.wQOutInc;
                iRet = 2;
            }
            else
            {
                // Same 1 to 255 integer range as the ramp steps.
                iRet = CheckValueValid(1, 255, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.wQOutInc;
                }
            }

            textBox_QOutInc.Text = obtainFreOutDiv.ToString();
            m_sParamCfg.m_sMotorRunCfg.wQOutInc = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_QOutCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckQOutCurrentValidation();
            }
        }

        private void txtBox_QOutCurrent_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckQOutCurrentValidation();
        }

        private int CheckQOutCurrentValidation()
        {
            // Reads the box named DOutCurrent and stores the result in wQOutCurrent.
            string strTemp = textBox_DOutCurrent.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Accepts 1 to 255 inclusive, so text that is not a number, which parses as 0, is
            // rejected and replaced by the stored value or 2.
            iRet = CheckValueValid(1.0f, 255.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
                }
                else
                {
                    obtainFreOutDiv = 2f;
                }
            }
            textBox_DOutCurrent.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_OverProtectVol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckOverProtectVolValidation();
            }
        }

        private void txtBox_OverProtectVol_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckOverProtectVolValidation();
        }

        private int CheckOverProtectVolValidation()
        {
            string strTemp = textBox_OverProtectVol.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // All four voltage thresholds accept 0 to 24 inclusive. Nothing here checks the
            // protect and recover thresholds against each other.
            iRet = CheckValueValid(0f, 24.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
                }
                else
                {
                    obtainFreOutDiv = 17.0f;
                }
            }
            textBox_OverProtectVol.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_OverRecoverVol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckOverRecoverVolValidation();
            }
        }

        private void txtBox_OverRecoverVol_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckOverRecoverVolValidation();
        }

        private int CheckOverRecoverVolValidation()
        {
            string strTemp = textBox_OverRecoverVol.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Over-voltage recovery uses the same 0 to 24 range, with a default fallback of 10.
            iRet = CheckValueValid(0f, 24.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
                }
                else
                {
                    obtainFreOutDiv = 10.0f;
                }
            }
            textBox_OverRecoverVol.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_UnderProtectVol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckUnderProtectVolValidation();
            }
        }

        private void txtBox_UnderProtectVol_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckUnderProtectVolValidation();
        }

        private int CheckUnderProtectVolValidation()
        {
            string strTemp = textBox_UnderProtectVol.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Under-voltage protection uses the same 0 to 24 range, with a default fallback of 5.
            iRet = CheckValueValid(0.0f, 24.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
                }
                else
                {
                    obtainFreOutDiv = 5.0f;
                }
            }
            textBox_UnderProtectVol.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_UnderRecoverVol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckUnderRecoverVolValidation();
            }
        }

        private void txtBox_UnderRecoverVol_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckUnderRecoverVolValidation();
        }

        private int CheckUnderRecoverVolValidation()
        {
            string strTemp = textBox_UnderRecoverVol.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // Under-voltage recovery uses the same 0 to 24 range, with a default fallback of 8.
            iRet = CheckValueValid(0.0f, 24.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
                }
                else
                {
                    obtainFreOutDiv = 8.0f;
                }
            }
            textBox_UnderRecoverVol.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_MaxRPM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckMaxRPMValidation();
            }
        }

        private void txtBox_MaxRPM_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckMaxRPMValidation();
        }

        private int CheckMaxRPMValidation()
        {
            string strTemp = textBox_MaxRPM.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
                iRet = 2;
            }
            else
            {
                // The stall speed limit accepts 200 to 20000; for example 100 parses but is
                // rejected and the stored value is restored.
                iRet = CheckValueValid(200, 20000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
                }
            }
            textBox_MaxRPM.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_FailEsValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckFailtEsValueValidation();
            }
        }

        private void txtBox_FailEsValue_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckFailtEsValueValidation();
        }

        private int CheckFailtEsValueValidation()
        {
            string strTemp = textBox_FailtEsValue.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
                iRet = 2;
            }
            else
            {
                // Accepts 0 to 1000, so 0 is allowed for this field.
                iRet = CheckValueValid(0, 1000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
                }
            }
            textBox_FailtEsValue.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal = obtainFreOutDiv;
            return iRet;

        }

        private void txtBox_CurrentValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckCurrentValueValidation();
            }
        }

        private void txtBox_CurrentValue_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckCurrentValueValidation();
        }

        private int CheckCurrentValueValidation()
        {
            string strTemp = textBox_CurrentValue.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // The lower bound 0.01 excludes 0, so text that is not a number, which parses as 0, is
            // rejected and replaced.
            iRet = CheckValueValid(0.01, 10.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
                }
                else
                {
                    obtainFreOutDiv = 1.0f;
                }
            }
            textBox_CurrentValue.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_RecoverTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRecoverTimeValidation();
            }
        }

        private void txtBox_RecoverTime_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRecoverTimeValidation();
        }

        private int CheckRecoverTimeValidation()
        {
            string strTemp = textBox_RecoverTime.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
                iRet = 2;
            }
            else
            {
                // The stall recovery time accepts 0 to 20000.
                iRet = CheckValueValid(0, 20000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
                }
            }
            textBox_RecoverTime.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_StartFailtEsVal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckStartFailtEsValValidation();
            }
        }

        private void txtBox_StartFailtEsVal_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckStartFailtEsValValidation();
        }

        private int CheckStartFailtEsValValidation()
        {
            string strTemp = textBox_StartFailtEsValue.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
                iRet = 2;
            }
            else
            {
                // Same 0 to 1000 range as the stall counterpart of this setting.
                iRet = CheckValueValid(0, 1000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
                }
            }
            textBox_StartFailtEsValue.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_MinRPM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckMinRPMValidation();
            }
        }

        private void txtBox_MinRPM_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckMinRPMValidation();
        }

        private int CheckMinRPMValidation()
        {
            string strTemp = textBox_MinRPM.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
                iRet = 2;
            }
            else
            {
                // Values 20 to 2000 are accepted here; the result is stored in the field named
                // wStalMinRPM, under the start protection group.
                iRet = CheckValueValid(20, 2000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
                }
            }
            textBox_MinRPM.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_StartRecoverTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckStartRecoverTimeValidation();
            }
        }

        private void txtBox_StartRecoverTime_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckStartRecoverTimeValidation();
        }

        private int CheckStartRecoverTimeValidation()
        {
            string strTemp = textBox_StartRecoverTime.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
                iRet = 2;
            }
            else
            {
                // The start recovery time accepts 0 to 2000, a narrower range than the stall and
                // phase-loss recovery times.
                iRet = CheckValueValid(0, 2000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
                }
            }
            textBox_StartRecoverTime.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_PLCurrentValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckPLCurrentValueValidation();
            }
        }

        private void txtBox_PLCurrentValue_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckPLCurrentValueValidation();
        }

        private int CheckPLCurrentValueValidation()
        {
            string strTemp = textBox_PhaseLossCurrentValue.Text;
            double obtainFreOutDiv = 0.0f;
            int iRet = 0;
            double.TryParse(strTemp, out obtainFreOutDiv);

            // The phase-loss current shares the 0.01 to 10 range and the default fallback of 1
            // with the stall current.
            iRet = CheckValueValid(0.01, 10.0f, obtainFreOutDiv);
            if (iRet != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
                }
                else
                {
                    obtainFreOutDiv = 1.0f;
                }
            }
            textBox_PhaseLossCurrentValue.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue = obtainFreOutDiv;
            return iRet;
        }

        private void txtBox_PLRecoverTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckPLRecoverTimeValidation();
            }
        }

        private void txtBox_PLRecoverTime_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckPLRecoverTimeValidation();
        }

        private int CheckPLRecoverTimeValidation()
        {
            string strTemp = textBox_PhaseLossRevocerTime.Text;
            UInt16 obtainFreOutDiv = 0;
            int iRet = 0;
            bool parseResult = UInt16.TryParse(strTemp, out obtainFreOutDiv);

            if (!parseResult)
            {
                System.Windows.MessageBox.Show("Please input integer number.");
                obtainFreOutDiv = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
                iRet = 2;
            }
            else
            {
                // The phase-loss recovery time accepts 0 to 20000, like the stall recovery time.
                iRet = CheckValueValid(0, 20000, obtainFreOutDiv);
                if (iRet != 0)
                {
                    obtainFreOutDiv = this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
                }
            }
            textBox_PhaseLossRevocerTime.Text = obtainFreOutDiv.ToString();
            this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime = obtainFreOutDiv;
            return iRet;
        }

        public int SendDebugCmdDQKp()
        {
            int iRet = 0;
            UInt16 CmdType = 0x606;
            byte[] CmdContent = new byte[2];
            UInt16 tmpDQKp = 0;
            
            // The gain comes from the configuration, not from the text box, so the current-loop Kp
            // must have been validated and stored before the command is sent.
            tmpDQKp = CalcDQKpValue();
            // The word is split high byte first: the default 4096 (0x1000) gives the bytes 0x10
            // and 0x00.
            CmdContent[0] = (byte)(tmpDQKp >> 8 & 0xff);
            CmdContent[1] = (byte)(tmpDQKp);

            // The main window sends the two bytes with the command type above and the fixed
            // arguments 0x02 and 0, and its return code is passed back to the caller unchanged.
            iRet = mainWindow.SendDebugCmd(CmdContent, CmdType, 0x02, 0);

            return iRet;
        }

        public int SendDebugCmdDQKi()
        {
            int iRet = 0;
            UInt16 CmdType = 0x608;
            byte[] CmdContent = new byte[2];
            UInt16 tmpDQKi = 0;
            
            // Same high-byte-first packing as the Kp command: the default Ki word 41 (0x0029)
            // gives the bytes 0x00 and 0x29.
            tmpDQKi = CalcDQKiValue();
            CmdContent[0] = (byte)(tmpDQKi >> 8 & 0xff);
            CmdContent[1] = (byte)(tmpDQKi);
            iRet = mainWindow.SendDebugCmd(CmdContent, CmdType, 0x02, 0);

            return iRet;
        }

        public byte SetNotEditable(UIElementCollection uiControls)
        {
            // Walks the visual containers recursively and centers the text in every TextBox it
            // finds; it does not change whether a box can be edited. Only Grid children, a
            // GroupBox whose content is a Grid, and a ScrollViewer whose content is a StackPanel
            // are searched, and any other container is skipped. It always returns 0.
            foreach (UIElement ele in uiControls)
            {
                if (ele is TextBox)
                {
                    (ele as TextBox).HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                }
                else if (ele is Grid)
                {
                    SetNotEditable((ele as Grid).Children);
                }
                else if (ele is GroupBox)
                {
                    if ((ele as GroupBox).Content is Grid)
                    {
                        Grid gTemp = (ele as GroupBox).Content as Grid;
                        SetNotEditable(gTemp.Children);
                    }
                }
                else if (ele is ScrollViewer)
                {
                    // The ScrollViewer's content is assumed to be a StackPanel and is used without
                    // a null check.
                    StackPanel spTmp = (ele as ScrollViewer).Content as StackPanel;
                    SetNotEditable(spTmp.Children);
                }
            }

            return 0;
        }

        private int InitSpeedPwmMode(bool bShow)
        {
            // Turns the five speed-mode PWM boxes on or off together; callers then turn individual
            // boxes back on as the mode needs.
            textBox_OnOffDuty.IsEnabled = bShow;
            textBox_MinDuty.IsEnabled = bShow;
            textBox_MaxDuty.IsEnabled = bShow;
            textBox_SpeedMax.IsEnabled = bShow;
            textBox_SpeedMin.IsEnabled = bShow;
            return 0;
        }

        private void cmbBox_SpeedModeEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection is stored as the speed mode first, so the switch acts on the stored
            // value. An empty list gives index -1, which casts to 65535, matches no case and
            // changes no control.
            this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn = (UInt16)cmbBox_SpeedModeEn.SelectedIndex;

            switch (this.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn)
            {
                // Mode 0 leaves only the maximum-speed box editable and greys out and disables the
                // main window's advanced menu.
                case 0:
                    InitSpeedPwmMode(false);
                    textBox_SpeedMax.IsEnabled = true;
                    mainWindow.MenuAdvanced.IsEnabled = false;
                    mainWindow.MenuAdvanced.Foreground = Brushes.LightGray;
                    break;
                // Mode 1 enables all five speed boxes and keeps the advanced menu disabled.
                case 1:
                    InitSpeedPwmMode(true);
                    mainWindow.MenuAdvanced.IsEnabled = false;
                    mainWindow.MenuAdvanced.Foreground = Brushes.LightGray;
                    break;
                // Mode 2 disables all five speed boxes and enables the advanced menu, shown in
                // black.
                case 2:
                    InitSpeedPwmMode(false);
                    mainWindow.MenuAdvanced.IsEnabled = true;
                    mainWindow.MenuAdvanced.Foreground = Brushes.Black;
                    break;
            }
        }

        private void cmbBox_VolProtectEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each protection switch stores its selected index directly: 0 for Disable, 1 for
            // Enable, and 65535 when the list is empty.
            this.m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn = (UInt16)cmbBox_VolProtectEn.SelectedIndex;
        }

        private void cmbBox_StallProtectEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn = (UInt16)cmbBox_StallProtectEn.SelectedIndex;
        }

        private void cmbBox_StartProtectEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn = (UInt16)cmbBox_StartProtectEn.SelectedIndex;
        }

        private void cmbBox_PhaseLossEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn = (UInt16)cmbBox_PhaseLossEn.SelectedIndex;
        }
    }
}
