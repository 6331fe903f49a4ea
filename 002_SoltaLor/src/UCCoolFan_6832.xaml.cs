/*
 * Hosts the cool-fan parameter editor. The constructor writes default motor, hardware, start,
 * tail-wind, protection and speed settings into the shared m_csCoolFanParam object, then binds the
 * parameter text boxes to it. It also hooks the WinForms speed-curve grid and a 200 ms timer, and
 * builds an 11-row speed curve. Radio-button Checked handlers turn each choice into a small
 * integer code on the same object, and the two shutdown handlers also redraw the speed curve.
 * UpdateBinFileEvent exposes a delegate list whose add and remove accessors run under a lock.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Data;
using System.IO.Ports;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCCoolFan_6832.xaml
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {
        /// <summary>
        /// The buffer length equals the 512-byte span from START_ADDR to END_ADDR below.
        /// </summary>
        private const int BUF_SIZE = 512;
        /// <summary>
        /// START and END span 0x3C00 to 0x3DFF inclusive, because 0x3C00 + 512 − 1 = 0x3DFF.
        /// </summary>
        private const int START_ADDR_COOLFAN_6832 = 0x3C00;
        private const int END_ADDR_COOLFAN_6832 = START_ADDR_COOLFAN_6832 + 512 - 1;
        /// <summary>
        /// 512 / 128 gives four sectors across that address span.
        /// </summary>
        private const UInt16 SECTOR_SIZE = 128;
        /// <summary>
        /// Assigned once in the constructor from the application's main window.
        /// </summary>
        private MainWindow mainWindow;

        private DataTable dtSpeedCurve;
        private DataTable dtSpeedCurve_CL;
        private double m_dgvCellPreValue = 0.0;
        private UInt16 m_SrcCrcValue = 0;
        private Byte m_OptionType = 0;

        /// <summary>
        /// The single parameter object that the bindings, the radio handlers and the validation
        /// handlers all write to. Replacing the instance would leave the text boxes on the old
        /// object until SetParamBinding is called again.
        /// </summary>
        public CSParamCoolFan_6832 m_csCoolFanParam = new CSParamCoolFan_6832();

        PointCollection m_SpeedCurvePoints = new PointCollection();
        /// <summary>
        /// Its interval and Tick handler are set in the constructor; it is not started there.
        /// </summary>
        DispatcherTimer m_dTimer = new DispatcherTimer();
        /// <summary>
        /// Becomes true only at the end of the constructor, after the defaults, the bindings, the
        /// grid and the curve are in place.
        /// </summary>
        bool m_hasInitialUI = false;

        string m_displayContent1 = null;
        string m_displayContent2 = null;
        string m_displayContent3 = null;
        string m_displayContent4 = null;
        string m_displayContent5 = null;
        private Byte m_row = 0;
        private Byte m_col = 0;
        private Boolean m_IsDataValid = true;
        private HashSet<int> m_duty = new HashSet<int>();
        private Boolean IsOpenUI = true;

        /// <summary>
        /// The order of steps matters. Controls must exist before handlers are hooked, and defaults
        /// must be written before binding so the boxes show them. The grid is built before the
        /// curve is drawn, and column sort modes can only be set once the columns exist.
        /// </summary>
        public UCCoolFan_6832()
        {
            // Must run first so every named control used below has been created.
            InitializeComponent();

            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // dgv_SpeedCurve is a WinForms DataGridView, so its events take System.Windows.Forms
            // delegate types rather than WPF routed handlers.
            dgv_SpeedCurve.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(dgv_SpeedCurve_CellValidating);
            dgv_SpeedCurve.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(dgv_SpeedCurve_CellEndEdit);
            dgv_SpeedCurve.MouseLeave += new EventHandler(dgv_SpeedCurve_MouseLeave);
            dgv_SpeedCurve.CellBeginEdit+=new System.Windows.Forms.DataGridViewCellCancelEventHandler(dgv_SpeedCurve_CellBeginEdit);
            // At 200 ms the Tick handler runs five times a second once the timer is started.
            m_dTimer.Interval = TimeSpan.FromMilliseconds(200);
            m_dTimer.Tick += new EventHandler(m_dTimer_Tick);

            // Writes the defaults into m_csCoolFanParam before any binding is attached.
            this.InitParamValue();
            // Clearing the DataContext first makes the next assignment a real change, so every
            // binding re-reads the fresh defaults even if a data source was already set.
            this.SetParamBinding(null);
            this.SetParamBinding(m_csCoolFanParam);

            // Eleven rows, matching PointNum = 11 set in InitParamValue.
            this.InitSpeedCurveDgv(11);

            this.InitSpeedCurve();

            m_hasInitialUI = true;

            // NotSortable on both columns stops a header click from reordering the curve rows, so
            // they stay in the order they were built.
            dgv_SpeedCurve.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv_SpeedCurve.Columns[1].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Pairs each radio button or combo index with the matching code in m_csCoolFanParam so the
        /// UI and the object agree before binding. Values shown in text boxes are set only on the
        /// object and reach the boxes through SetParamBinding.
        /// </summary>
        private void InitParamValue()
        {
            //运行设置
            rb_SpeedRun_Disable.IsChecked = true;
            m_csCoolFanParam.OverModulationEnable = 0;
            rb_SpeedRun_CW.IsChecked = true;
            m_csCoolFanParam.MotorDirection = 0;
            m_csCoolFanParam.MotorAlignEnable = 0;
            rb_CurLimit_Disable.IsChecked = true;
            m_csCoolFanParam.CurrLimitEnable = 0;
            rb_WattLimit_Disable.IsChecked = true;
            m_csCoolFanParam.WattLimitEnable = 0;
            rb_Protection_Enable1.IsChecked = true;
            m_csCoolFanParam.VoltProcEnable = 1;
            rb_Protection_Enable2.IsChecked = true;
            m_csCoolFanParam.StallProcEnable = 1;
            rb_Protection_Disable3.IsChecked = true;
            m_csCoolFanParam.StallRetryStartEnable = 0;
            rb_SpeedControl_PwmMode.IsChecked = true;
            m_csCoolFanParam.SpeedMode = 0;
            rb_SpeedControl_Disable.IsChecked = true;
            m_csCoolFanParam.PWMInvertEnable = 0;
            rb_SpeedControl_Enable1.IsChecked = true;
            m_csCoolFanParam.MotorShutDownEnable = 1;
            rb_SpeedControl_RDTYPE.IsChecked = true;
            // RDTYPE maps to 2, alongside NOTYPE 0 and FGTYPE 1 in the rotate-signal handlers.
            m_csCoolFanParam.RotateSignalType = 2;

            //电机参数
            m_csCoolFanParam.MotorParam_PolePairs = 2;
            m_csCoolFanParam.MotorParam_RS = 0.6;
            m_csCoolFanParam.MotorParam_LD = 0.0002253;
            m_csCoolFanParam.MotorParam_Ke = 0.1512;

            //硬件参数
            cmb_HW_RSHUNT.SelectedIndex = 2;
            // Combo index 2 is paired with 0.01; the index and the value must be changed together
            // to stay consistent.
            m_csCoolFanParam.HardwareParam_HW_RSHUNT = 0.01;
            m_csCoolFanParam.HardwareParam_RV1 = 5.5;
            m_csCoolFanParam.HardwareParam_RV2 = 1.0;

            m_csCoolFanParam.DriverSignal_PwmFrequency = 25;
            m_csCoolFanParam.DriverSignal_PwmDeadTime = 0.6;
            m_csCoolFanParam.DriverSignal_PwmWindTime = 1.4;

            //启动参数
            m_csCoolFanParam.StartParam_StartDelayTime = 0;
            m_csCoolFanParam.StartParam_MotorOpenAccCnt = 65;
            m_csCoolFanParam.StartParam_MotorOmegaRampAcc = 2;
            m_csCoolFanParam.StartParam_MotorOpenAcc = 720;
            m_csCoolFanParam.StartParam_MotorOmegaAccMin = 1200;
            m_csCoolFanParam.StartParam_MotorOmegaAccEnd = 2800;
            m_csCoolFanParam.StartParam_IQStartCur = 1.3;
            m_csCoolFanParam.StartParam_IQRunCur = 1.3;
            m_csCoolFanParam.StartParam_MotorSpeedSmominRPM = 1300;
            m_csCoolFanParam.StartParam_MotorLoopRPM = 930;

            //SMO运行参数
            m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree = 0;
            m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime = 10;
            m_csCoolFanParam.SpeedRunSet_SOUTMIN = 0.01;
            m_csCoolFanParam.SpeedRunSet_SOUTMAX = 10;

            //对轴参数
            m_csCoolFanParam.Align_AlignTime = 450;
            m_csCoolFanParam.Align_AlignAngle = 15;
            m_csCoolFanParam.Align_AlignDQValue = 6.0;
            m_csCoolFanParam.Align_AlignDQMaxValue = 20;

            //电流限制参数
            m_csCoolFanParam.CurLimit_Threshold = 1.0;

            //功率限制参数
            m_csCoolFanParam.WattLimit_DecValue = 3;
            m_csCoolFanParam.WattLimit_Threshold = 120;

            //顺逆风启动参数
            m_csCoolFanParam.TailWind_TailWindStartSpeed = 1300;
            // 20000 lies under 80 percent of the default max speed of 30000 (that is, 24000), the
            // limit the tail-wind threshold handler enforces.
            m_csCoolFanParam.TailWind_WindHighSpeedThreshold = 20000;
            m_csCoolFanParam.TailWind_TailWindAlignTime = 1800;
            m_csCoolFanParam.TailWind_TailWindDQKP = 5.5;
            m_csCoolFanParam.TailWind_TailWindDQKI = 0.4;
            m_csCoolFanParam.TailWind_TailWindSpeedKp = 0.05;
            m_csCoolFanParam.TailWind_TailWindSpeedKi = 0.015;
            m_csCoolFanParam.TailWind_DQKPTailWind = 1.5;
            m_csCoolFanParam.TailWind_DQKITailWind = 0.18;
            m_csCoolFanParam.TailWind_IQTailWindCCWRunCur = 5;

            //过软件电流值估算值
            m_csCoolFanParam.Protection_OverSoftCurValue = 10;

            //过电流恢复时间
            m_csCoolFanParam.Protection_OverCurRecoverTime = 2000;

            //过压保护参数
            m_csCoolFanParam.Protection_OverProtectVol = 15;
            // The voltage defaults satisfy the chain the voltage handlers check: under-recover 8 ≤
            // 14 − 2, and under-protect 7 ≤ 8 − 0.5.
            m_csCoolFanParam.Protection_OverRecoverVol = 14;

            //欠压保护参数
            m_csCoolFanParam.Protection_UnderRecoverVol = 8;
            m_csCoolFanParam.Protection_UnderProtectVol = 7;

            //堵转恢复时间
            m_csCoolFanParam.Protection_StallRecoverTime = 2000;

            //堵转重启次数
            m_csCoolFanParam.Protection_StallRetryStartCount = 2;

            //DAC值
            m_csCoolFanParam.Protection_DACOverCurValue = 10;

            //堵转计数闭环
            m_csCoolFanParam.Protection_StallCountTailwind = 400;

            //堵转计数开环
            m_csCoolFanParam.Protection_StallCountStatic = 180;

            //速度控制参数
            m_csCoolFanParam.SpeedControl_NoneModeSpeed = 10000;

            m_csCoolFanParam.SpeedControl_PwmDutyTurnON = 0.045;
            m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF = 0.025;
            m_csCoolFanParam.SpeedControl_PwmMinDuty = 5;
            m_csCoolFanParam.SpeedControl_PwmMaxDuty = 99;

            m_csCoolFanParam.SpeedControl_MotorMinSpeed = 2070;
            // The tail-wind high-speed threshold limit is derived from this value, so lowering it
            // tightens that check the next time the threshold is committed.
            m_csCoolFanParam.SpeedControl_MotorMaxSpeed = 30000;

            m_csCoolFanParam.ATO_BW = 20;
            m_csCoolFanParam.ATO_BW_Run = 20;
            m_csCoolFanParam.ATO_BW_Run1 = 30;
            m_csCoolFanParam.ATO_BW_Run2 = 53;
            m_csCoolFanParam.ATO_BW_Run3 = 65;
            m_csCoolFanParam.ATO_BW_Run4 = 45;

            m_csCoolFanParam.FG = 1.0;

            cmb_HW_AMPGAIN.SelectedIndex = 2;
            // Index 2 is paired with gain 2, following the same combo-index and value pairing as
            // the shunt above.
            m_csCoolFanParam.HW_AmpGain = 2;
            cmb_HW_RV_MODE.SelectedIndex = 1;
            m_csCoolFanParam.HW_RVMode = 1;
            cmb_MotorBrakeMode.SelectedIndex = 0;
            m_csCoolFanParam.MotorBrakeMode = 0;
            cmb_CurLimitSource.SelectedIndex = 0;
            m_csCoolFanParam.CurrLimitSource = 0;
            cmb_MotorDiameter.SelectedIndex = 0;
            m_csCoolFanParam.MotorDiameter = 0;
            m_csCoolFanParam.SpeedKP = 0.8;
            m_csCoolFanParam.SpeedKI = 0.015;
            m_csCoolFanParam.Protection_StallSensitivity = 5;
            m_csCoolFanParam.BaseSpeed = 80000;
            m_csCoolFanParam.ATO_BW_Wind = 100;
            m_csCoolFanParam.SPD_BW_Wind = 10;
            m_csCoolFanParam.ATO_CCW_BW = 17;
            m_csCoolFanParam.TailWind_SPD_BW = 150;

            // Matches the 11 rows passed to InitSpeedCurveDgv in the constructor.
            m_csCoolFanParam.PointNum = 11;
        }

        /// <summary>
        /// Points every parameter text box at one data source, and passing null detaches them all.
        /// Radio buttons and combos are not listed here; their state is copied into the object by
        /// the handlers below.
        /// </summary>
        private void SetParamBinding(object dataSource)
        {
            textBox_PolePairs.DataContext = dataSource;
            textBox_RS.DataContext = dataSource;
            textBox_LD.DataContext = dataSource;
            textBox_Ke.DataContext = dataSource;
            textBox_RV1.DataContext = dataSource;
            textBox_RV2.DataContext = dataSource;
            textBox_PWM_FREQUENCY.DataContext = dataSource;
            textBox_PWM_DEADTIME.DataContext = dataSource;
            textBox_MIN_WIND_TIME.DataContext = dataSource;
            textBox_StartDelayTime.DataContext = dataSource;
            textBox_OpenAccCnt.DataContext = dataSource;
            textBox_OmegaRampACC.DataContext = dataSource;
            textBox_OpenACC.DataContext = dataSource;
            textBox_OmegaAccMin.DataContext = dataSource;
            textBox_OmegaAccEnd.DataContext = dataSource;
            textBox_IQStartCurrent.DataContext = dataSource;
            textBox_IQRunCurrent.DataContext = dataSource;
            textBox_Speed_SMOMIN_RPM.DataContext = dataSource;
            textBox_MotorLoopRPM.DataContext = dataSource;
            textBox_SMO_OffsetDegree.DataContext = dataSource;
            textBox_SpeedRefreshTime.DataContext = dataSource;
            textBox_SOUTMIN.DataContext = dataSource;
            textBox_SOUTMAX.DataContext = dataSource;
            textBox_AlignTime.DataContext = dataSource;
            textBox_AlignAngle.DataContext = dataSource;
            textBox_AlignDQValue.DataContext = dataSource;
            textBox_CurrentLimitThreshold.DataContext = dataSource;
            textBox_DecValue.DataContext = dataSource;
            textBox_WattLimitThreshold.DataContext = dataSource;
            textBox_TailWindStartSpeed.DataContext = dataSource;
            textBox_TailWindHighSpeedThreshold.DataContext = dataSource;
            textBox_TailWindAlignTime.DataContext = dataSource;
            textBox_TailWindDQKP.DataContext = dataSource;
            textBox_TailWindDQKI.DataContext = dataSource;
            textBox_TailWindSpeedKP.DataContext = dataSource;
            textBox_TailWindSpeedKI.DataContext = dataSource;
            textBox_DQKP_TailWind.DataContext = dataSource;
            textBox_DQKI_TailWind.DataContext = dataSource;
            textBox_IQTailWindCCWRunCURRENT.DataContext = dataSource;
            textBox_OverSoftCurrentValue.DataContext = dataSource;
            textBox_OverCurrentRecoverTime.DataContext = dataSource;
            textBox_OverProtectVoltage.DataContext = dataSource;
            textBox_OverRecoverVoltage.DataContext = dataSource;
            textBox_UnderRecoverVoltage.DataContext = dataSource;
            textBox_UnderProtectVoltage.DataContext = dataSource;
            textBox_StallRecoverTime.DataContext = dataSource;
            textBox_StallretryStartCount.DataContext = dataSource;
            textBox_DAC_OverCurValue.DataContext = dataSource;
            textBox_StallCountTailwind.DataContext = dataSource;
            textBox_StallCountStatic.DataContext = dataSource;
            textBox_NoneModeSpeed.DataContext = dataSource;
            textBox_MotorMinSpeed.DataContext = dataSource;
            textBox_MotorMaxSpeed.DataContext = dataSource;
            textBox_PointNum.DataContext = dataSource;
            textBox_BW.DataContext = dataSource;
            textBox_BW_Run.DataContext = dataSource;
            textBox_BW_Run1.DataContext = dataSource;
            textBox_BW_Run2.DataContext = dataSource;
            textBox_BW_Run3.DataContext = dataSource;
            textBox_BW_Run4.DataContext = dataSource;
            textBox_FG.DataContext = dataSource;
        }

        /// <summary>
        /// Each radio handler marks its own button and writes the matching code: 0 for a Disable
        /// choice, 1 for an Enable choice.
        /// </summary>
        private void rb_SpeedRun_Disable_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedRun_Disable.IsChecked = true;
            m_csCoolFanParam.OverModulationEnable = 0;
        }

        private void rb_SpeedRun_Enable_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedRun_Enable.IsChecked = true;
            m_csCoolFanParam.OverModulationEnable = 1;
        }
        /// <summary>
        /// Direction is coded 0 for clockwise and 1 for counter-clockwise.
        /// </summary>
        private void rb_SpeedRun_CW_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedRun_CW.IsChecked = true;
            m_csCoolFanParam.MotorDirection = 0;
        }
        private void rb_SpeedRun_CCW_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedRun_CCW.IsChecked = true;
            m_csCoolFanParam.MotorDirection = 1;
        }


        private void rb_CurLimit_Disable_Checked(object sender, RoutedEventArgs e)
        {
            rb_CurLimit_Disable.IsChecked = true;
            m_csCoolFanParam.CurrLimitEnable = 0;
        }

        private void rb_CurLimit_Enable_Checked(object sender, RoutedEventArgs e)
        {
            rb_CurLimit_Enable.IsChecked = true;
            m_csCoolFanParam.CurrLimitEnable = 1;
        }

        private void rb_WattLimit_Disable_Checked(object sender, RoutedEventArgs e)
        {
            rb_WattLimit_Disable.IsChecked = true;
            m_csCoolFanParam.WattLimitEnable = 0;
        }

        private void rb_WattLimit_Enable_Checked(object sender, RoutedEventArgs e)
        {
            rb_WattLimit_Enable.IsChecked = true;
            m_csCoolFanParam.WattLimitEnable = 1;
        }

        private void rb_Protection_Disable1_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Disable1.IsChecked = true;
            m_csCoolFanParam.VoltProcEnable = 0;
        }

        private void rb_Protection_Enable1_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Enable1.IsChecked = true;
            m_csCoolFanParam.VoltProcEnable = 1;
        }

        private void rb_Protection_Disable2_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Disable2.IsChecked = true;
            m_csCoolFanParam.StallProcEnable = 0;
        }

        private void rb_Protection_Enable2_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Enable2.IsChecked = true;
            m_csCoolFanParam.StallProcEnable = 1;
        }

        private void rb_Protection_Disable3_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Disable3.IsChecked = true;
            m_csCoolFanParam.StallRetryStartEnable = 0;
        }

        private void rb_Protection_Enable3_Checked(object sender, RoutedEventArgs e)
        {
            rb_Protection_Enable3.IsChecked = true;
            m_csCoolFanParam.StallRetryStartEnable = 1;
        }
        /// <summary>
        /// The speed mode is coded 0 for PWM and 1 for none-mode; the none-mode speed box applies
        /// to the latter.
        /// </summary>
        private void rb_SpeedControl_PwmMode_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_PwmMode.IsChecked = true;
            m_csCoolFanParam.SpeedMode = 0;
        }
        private void rb_SpeedControl_NoneMode_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_NoneMode.IsChecked = true;
            m_csCoolFanParam.SpeedMode = 1;
        }
        private void rb_SpeedControl_Disable_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_Disable.IsChecked = true;
            m_csCoolFanParam.PWMInvertEnable = 0;
        }

        private void rb_SpeedControl_Enable_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_Enable.IsChecked = true;
            m_csCoolFanParam.PWMInvertEnable = 1;
        }

        /// <summary>
        /// The shutdown setting feeds the speed curve, so UpdateSpeedCurve runs after the field is
        /// written and reads the new value.
        /// </summary>
        private void rb_SpeedControl_Disable1_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_Disable1.IsChecked = true;
            m_csCoolFanParam.MotorShutDownEnable = 0;
            this.UpdateSpeedCurve();
        }

        /// <summary>
        /// Writes 1 and then redraws the curve, in the same order as the Disable1 handler.
        /// </summary>
        private void rb_SpeedControl_Enable1_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_Enable1.IsChecked = true;
            m_csCoolFanParam.MotorShutDownEnable = 1;
            this.UpdateSpeedCurve();
        }



        /// <summary>
        /// The rotate-signal type is coded 0, 1 and 2 by these three handlers.
        /// </summary>
        private void rb_SpeedControl_NOTYPE_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_NOTYPE.IsChecked = true;
            m_csCoolFanParam.RotateSignalType = 0;
        }
        private void rb_SpeedControl_FGTYPE_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_FGTYPE.IsChecked = true;
            m_csCoolFanParam.RotateSignalType = 1;
        }
        private void rb_SpeedControl_RDTYPE_Checked(object sender, RoutedEventArgs e)
        {
            rb_SpeedControl_RDTYPE.IsChecked = true;
            m_csCoolFanParam.RotateSignalType = 2;
        }

		/// <summary>
		/// Custom accessors: each add or remove builds a new delegate with Delegate.Combine or
		/// Delegate.Remove. Because both are Synchronized, each locks the instance, so two
		/// concurrent subscriptions cannot overwrite each other.
		/// </summary>
		public event UCCoolFan_6832.UpdateBinFileDelegate UpdateBinFileEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_UpdateBinFileHandler = (UCCoolFan_6832.UpdateBinFileDelegate)Delegate.Combine(this.m_UpdateBinFileHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_UpdateBinFileHandler = (UCCoolFan_6832.UpdateBinFileDelegate)Delegate.Remove(this.m_UpdateBinFileHandler, value);
			}
		}
        /// <summary>
        /// Null until a handler is added, and null again once the last handler is removed.
        /// </summary>
        private UCCoolFan_6832.UpdateBinFileDelegate m_UpdateBinFileHandler;
    }
}
