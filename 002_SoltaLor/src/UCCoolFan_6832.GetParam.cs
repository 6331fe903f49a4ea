/*
 * Reads the radio buttons, combo boxes, numeric up-downs, text boxes and speed-curve table of this
 * user control into the shared m_csCoolFanParam object, then returns that object. Radio buttons
 * become 0/1 flags, or 0/1/2 for the rotate-signal choice. Combo indices are stored as bytes, and
 * the motor-diameter index also selects a BaseSpeed preset. Each text box is then checked by
 * CheckInputValid in a fixed order and converted; the first refused field shows an error box and
 * returns the object as filled so far. Some bounds depend on values stored moments earlier, so the
 * order of checks matters.
 */
#region<using>
using System;
using System.Net.Sockets;
using Microsoft.Win32;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;



#endregion

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {        
        #region<Functions>

        /// <summary>
        /// Takes no arguments, writes every setting into m_csCoolFanParam and returns that same
        /// object typed as object, so callers must cast it. The object is updated in place, so any
        /// field this call does not reach keeps the value from an earlier call.
        /// </summary>
        public object GetParam()
        {            
            // IsChecked is a nullable bool in WPF, so comparing it with true treats both unchecked
            // and indeterminate as false. Each toggle below stores 0 only when the tested button
            // is checked and 1 in every other state, so a pair with neither button checked yields
            // 1.
            if (this.rb_SpeedRun_Disable.IsChecked == true)
                this.m_csCoolFanParam.OverModulationEnable = 0;
            else
                this.m_csCoolFanParam.OverModulationEnable = 1;

            // Direction is 0 only when the CW button is checked; any other state, including no
            // checked button, gives 1.
            if (this.rb_SpeedRun_CW.IsChecked == true)
                this.m_csCoolFanParam.MotorDirection = 0;
            else
                this.m_csCoolFanParam.MotorDirection = 1;

            // Current limiting is 0 only while its Disable button is checked. The current-limit
            // threshold text box is still validated further down even when this flag is 0, so it
            // must hold an accepted value for the method to finish.
            if (this.rb_CurLimit_Disable.IsChecked == true)
                this.m_csCoolFanParam.CurrLimitEnable = 0;
            else
                this.m_csCoolFanParam.CurrLimitEnable = 1;

            // The watt-limit decrement and threshold text boxes are validated later whatever this
            // flag is, so a bad value there stops the method even with watt limiting disabled.
            if (this.rb_WattLimit_Disable.IsChecked == true)
                this.m_csCoolFanParam.WattLimitEnable = 0;
            else
                this.m_csCoolFanParam.WattLimitEnable = 1;

            // The three protection pairs map one to one: Disable1 drives VoltProcEnable, Disable2
            // drives StallProcEnable and Disable3 drives StallRetryStartEnable. Renaming or
            // swapping these buttons changes which flag each one sets.
            if (this.rb_Protection_Disable1.IsChecked == true)
                this.m_csCoolFanParam.VoltProcEnable = 0;
            else
                this.m_csCoolFanParam.VoltProcEnable = 1;

            if (this.rb_Protection_Disable2.IsChecked == true)
                this.m_csCoolFanParam.StallProcEnable = 0;
            else
                this.m_csCoolFanParam.StallProcEnable = 1;

            if (this.rb_Protection_Disable3.IsChecked == true)
                this.m_csCoolFanParam.StallRetryStartEnable = 0;
            else
                this.m_csCoolFanParam.StallRetryStartEnable = 1;

            // SpeedMode is 0 only for the PWM-mode button; any other state, including no
            // selection, gives 1.
            if (this.rb_SpeedControl_PwmMode.IsChecked == true)
                this.m_csCoolFanParam.SpeedMode = 0;
            else
                this.m_csCoolFanParam.SpeedMode = 1;

            // PWMInvertEnable follows the plain Disable button of the speed-control group. A
            // different button, Disable1, drives MotorShutDownEnable in the next check.
            if (this.rb_SpeedControl_Disable.IsChecked == true)
                this.m_csCoolFanParam.PWMInvertEnable = 0;
            else
                this.m_csCoolFanParam.PWMInvertEnable = 1;

            if (this.rb_SpeedControl_Disable1.IsChecked == true)
                this.m_csCoolFanParam.MotorShutDownEnable = 0;
            else
                this.m_csCoolFanParam.MotorShutDownEnable = 1;

            // This is the only three-way choice: NOTYPE gives 0, FGTYPE gives 1, and anything else
            // gives 2. So 2 is also the result when none of the three buttons is checked.
            if (this.rb_SpeedControl_NOTYPE.IsChecked == true)
                this.m_csCoolFanParam.RotateSignalType = 0;
            else if (this.rb_SpeedControl_FGTYPE.IsChecked == true)
                this.m_csCoolFanParam.RotateSignalType = 1;
            else
                this.m_csCoolFanParam.RotateSignalType = 2;

            // SelectedIndex is -1 when nothing is selected. In the default unchecked context the
            // cast to byte turns that into 255, which falls to the default branch below.
            byte motorDiameter = (byte)this.cmb_MotorDiameter.SelectedIndex;

            // Only BaseSpeed depends on the diameter index. The four bandwidth values get the same
            // constants in every branch, so they are rewritten on each call.
            switch (motorDiameter)
            {
                // Index 0 gives BaseSpeed 80000.
                case 0:
                    {                                                
                        this.m_csCoolFanParam.BaseSpeed = 80000;
                        this.m_csCoolFanParam.ATO_BW_Wind = 100;
                        this.m_csCoolFanParam.SPD_BW_Wind = 10;
                        this.m_csCoolFanParam.ATO_CCW_BW = 17;
                        this.m_csCoolFanParam.TailWind_SPD_BW = 150;
                        break;
                    }
                // Index 1 gives BaseSpeed 60000.
                case 1:
                    {
                        this.m_csCoolFanParam.BaseSpeed = 60000;
                        this.m_csCoolFanParam.ATO_BW_Wind = 100;
                        this.m_csCoolFanParam.SPD_BW_Wind = 10;
                        this.m_csCoolFanParam.ATO_CCW_BW = 17;
                        this.m_csCoolFanParam.TailWind_SPD_BW = 150;
                        break;
                    }
                // Any other index, such as 2 or the 255 produced by an empty selection, gives
                // BaseSpeed 40000.
                default:
                    {
                        this.m_csCoolFanParam.BaseSpeed = 40000;
                        this.m_csCoolFanParam.ATO_BW_Wind = 100;
                        this.m_csCoolFanParam.SPD_BW_Wind = 10;
                        this.m_csCoolFanParam.ATO_CCW_BW = 17;
                        this.m_csCoolFanParam.TailWind_SPD_BW = 150;
                        break;
                    }
            }

            // The raw diameter index is stored next to the BaseSpeed derived from it, so both
            // fields describe the same choice.
            this.m_csCoolFanParam.MotorDiameter = motorDiameter;
            // The remaining combo boxes are stored as their selected index cast to byte. With no
            // selection these also become 255.
            this.m_csCoolFanParam.HW_AmpGain = (byte)this.cmb_HW_AMPGAIN.SelectedIndex;
            this.m_csCoolFanParam.HW_RVMode = (byte)this.cmb_HW_RV_MODE.SelectedIndex;
            this.m_csCoolFanParam.MotorBrakeMode = (byte)this.cmb_MotorBrakeMode.SelectedIndex;
            this.m_csCoolFanParam.CurrLimitSource = (byte)this.cmb_CurLimitSource.SelectedIndex;

            // This method applies no range check to the numeric up-down values; they are cast and
            // stored as read.
            this.m_csCoolFanParam.SpeedKP = (double)this.nud_Speed_KP.Value;
            this.m_csCoolFanParam.SpeedKI = (double)this.nud_Speed_KI.Value;
            this.m_csCoolFanParam.Protection_StallSensitivity = (byte)this.nud_StallSensitivity.Value;
            this.m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF = (double)this.nud_OffPwmDuty.Value;
            this.m_csCoolFanParam.SpeedControl_PwmDutyTurnON = (double)this.nud_OnPwmDuty.Value;

            // One shared message body serves every range failure. The caption of each message box
            // carries the name of the field that failed.
            string tmpErrMsg = string.Format("The value entered is out of range! Please check again.");

            //判断参数正确性
            int ERR = CheckInputValid(this.textBox_PolePairs.Text, 1, 16);
            // This pattern repeats for every text field below. CheckInputValid returning 0 means
            // the text is accepted for the given bounds; any other result shows the error box and
            // returns at once. Checks run top to bottom, so only the first bad field is reported.
            // Fields before it already hold their new values, and fields after it keep what they
            // held before.
            if (ERR == 0)  //正常
            {
                // The bounds 1 to 16 keep any accepted whole number inside a byte. Convert.ToByte
                // parses the text with the current culture.
                this.m_csCoolFanParam.MotorParam_PolePairs = Convert.ToByte(this.textBox_PolePairs.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  PolePairs", MessageBoxButton.OK, MessageBoxImage.Error);
                // The same m_csCoolFanParam object is returned on failure as on success, so the
                // message box is the only sign that validation stopped early.
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_RS.Text, 0.0, 10.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.MotorParam_RS = Convert.ToDouble(this.textBox_RS.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  RS", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // LD and Ke share the bounds 0.0 to 1.0, while RS above allows up to 10.0.
            ERR = CheckInputValid(this.textBox_LD.Text, 0.0, 1.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.MotorParam_LD = Convert.ToDouble(this.textBox_LD.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  LD", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_Ke.Text, 0.0, 1.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.MotorParam_Ke = Convert.ToDouble(this.textBox_Ke.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  Ke", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // RV1 and RV2 share the bounds 1.0 to 100.0 and are checked one after the other, so a
            // bad RV1 hides any problem in RV2 until it is corrected.
            ERR = CheckInputValid(this.textBox_RV1.Text, 1.0, 100.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.HardwareParam_RV1 = Convert.ToDouble(this.textBox_RV1.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  RV1", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }


            ERR = CheckInputValid(this.textBox_RV2.Text, 1.0, 100.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.HardwareParam_RV2 = Convert.ToDouble(this.textBox_RV2.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  RV2", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }


            // Frequency is stored as a byte; the bound of 0 to 50 lies well inside the byte range
            // of 0 to 255.
            ERR = CheckInputValid(this.textBox_PWM_FREQUENCY.Text, 0, 50);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.DriverSignal_PwmFrequency = Convert.ToByte(this.textBox_PWM_FREQUENCY.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  PWM_FREQUENCY", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }


            // Dead time and minimum wind time are fractional, so they are the driver-signal values
            // kept as double.
            ERR = CheckInputValid(this.textBox_PWM_DEADTIME.Text, 0.2, 2.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.DriverSignal_PwmDeadTime = Convert.ToDouble(this.textBox_PWM_DEADTIME.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  PWM_DEADTIME", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Minimum wind time has the bounds 0.7 to 3.0, so a value such as 0.5 is refused here
            // even though dead time accepts it.
            ERR = CheckInputValid(this.textBox_MIN_WIND_TIME.Text, 0.7, 3.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.DriverSignal_PwmWindTime = Convert.ToDouble(this.textBox_MIN_WIND_TIME.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  MIN_WIND_TIME", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Start delay uses the bounds 0 to 5000 and is stored as UInt16, whose maximum of
            // 65535 leaves room above the bound.
            ERR = CheckInputValid(this.textBox_StartDelayTime.Text, 0, 5000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_StartDelayTime = Convert.ToUInt16(this.textBox_StartDelayTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  StartDelayTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The bounds 10 to 100 fit the byte that holds the open acceleration count.
            ERR = CheckInputValid(this.textBox_OpenAccCnt.Text, 10, 100);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorOpenAccCnt = Convert.ToByte(this.textBox_OpenAccCnt.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OpenAccCnt", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Ramp acceleration, bounded 0 to 20, also fits a byte.
            ERR = CheckInputValid(this.textBox_OmegaRampACC.Text, 0, 20);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorOmegaRampAcc = Convert.ToByte(this.textBox_OmegaRampACC.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OmegaRampACC", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }
            // OpenACC, OmegaAccMin and OmegaAccEnd share the bounds 0 to 10000 and go into UInt16
            // fields. Nothing here compares OmegaAccMin with OmegaAccEnd.
            ERR = CheckInputValid(this.textBox_OpenACC.Text, 0, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorOpenAcc = Convert.ToUInt16(this.textBox_OpenACC.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OpenACC", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_OmegaAccMin.Text, 0, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorOmegaAccMin = Convert.ToUInt16(this.textBox_OmegaAccMin.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OmegaAccMin", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_OmegaAccEnd.Text, 0, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorOmegaAccEnd = Convert.ToUInt16(this.textBox_OmegaAccEnd.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OmegaAccEnd", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The start and run q-axis currents share the bounds 0.1 to 5. That is narrower than
            // the 0.1 to 15 used later for the CCW tail-wind current.
            ERR = CheckInputValid(this.textBox_IQStartCurrent.Text, 0.1, 5);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_IQStartCur = Convert.ToDouble(this.textBox_IQStartCurrent.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  IQStartCurrent", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_IQRunCurrent.Text, 0.1, 5);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_IQRunCur = Convert.ToDouble(this.textBox_IQRunCurrent.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  IQRunCurrent", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The SMO minimum speed is bounded 1000 to 10000 and stored as UInt16.
            ERR = CheckInputValid(this.textBox_Speed_SMOMIN_RPM.Text, 1000, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorSpeedSmominRPM = Convert.ToUInt16(this.textBox_Speed_SMOMIN_RPM.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  Speed_SMOMIN_RPM", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // This is the only signed byte field. The bounds -30 to 30 lie within the SByte range
            // of -128 to 127, so Convert.ToSByte keeps negative offsets.
            ERR = CheckInputValid(this.textBox_SMO_OffsetDegree.Text, -30, 30);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree = Convert.ToSByte(this.textBox_SMO_OffsetDegree.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  SMO_OffsetDegree", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Refresh time, bounded 1 to 30, goes into a byte.
            ERR = CheckInputValid(this.textBox_SpeedRefreshTime.Text, 1, 30);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime = Convert.ToByte(this.textBox_SpeedRefreshTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  SpeedRefreshTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // SOUTMIN has a fixed upper bound of 5.0, while SOUTMAX below is capped by
            // GetMaxCurLimit. Nothing here checks that SOUTMIN stays below SOUTMAX.
            ERR = CheckInputValid(this.textBox_SOUTMIN.Text, 0.01, 5.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedRunSet_SOUTMIN = Convert.ToDouble(this.textBox_SOUTMIN.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  SOUTMIN", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // GetMaxCurLimit is called again for each field that uses it: here, and for the
            // current-limit threshold, soft over-current and DAC over-current values. Each check
            // sees the result at that moment.
            ERR = CheckInputValid(this.textBox_SOUTMAX.Text, 0.01, GetMaxCurLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedRunSet_SOUTMAX = Convert.ToDouble(this.textBox_SOUTMAX.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  SOUTMAX", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Align time has the same bounds as the start delay, 0 to 5000, and is stored as
            // UInt16.
            ERR = CheckInputValid(this.textBox_AlignTime.Text, 0, 5000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Align_AlignTime = Convert.ToUInt16(this.textBox_AlignTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  AlignTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The angle bounds -180 to 180 fit Int16, which Convert.ToInt16 needs for the negative
            // half.
            ERR = CheckInputValid(this.textBox_AlignAngle.Text, -180, 180);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Align_AlignAngle = Convert.ToInt16(this.textBox_AlignAngle.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  AlignAngle", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // AlignDQValue allows 0.0 to 100.0 and is kept as a double.
            ERR = CheckInputValid(this.textBox_AlignDQValue.Text, 0.0, 100.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Align_AlignDQValue = Convert.ToDouble(this.textBox_AlignDQValue.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  AlignDQValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The lower bound here is 1 rather than the 0.01 used for SOUTMAX, although both share
            // the GetMaxCurLimit ceiling.
            ERR = CheckInputValid(this.textBox_CurrentLimitThreshold.Text, 1, GetMaxCurLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.CurLimit_Threshold = Convert.ToDouble(this.textBox_CurrentLimitThreshold.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  CurrentLimitThreshold", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The watt-limit decrement, bounded 1 to 10, is stored as a byte.
            ERR = CheckInputValid(this.textBox_DecValue.Text, 1, 10);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.WattLimit_DecValue = Convert.ToByte(this.textBox_DecValue.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  DecValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The watt threshold, bounded 10 to 250, is stored as UInt16.
            ERR = CheckInputValid(this.textBox_WattLimitThreshold.Text, 10, 250);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.WattLimit_Threshold = Convert.ToUInt16(this.textBox_WattLimitThreshold.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  WattLimitThreshold", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Tail-wind start speed uses the same bounds of 1000 to 10000 as the SMO minimum
            // speed.
            ERR = CheckInputValid(this.textBox_TailWindStartSpeed.Text, 1000, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindStartSpeed = Convert.ToUInt16(this.textBox_TailWindStartSpeed.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindStartSpeed", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The upper bound for the tail-wind high-speed threshold is 80 percent of the motor
            // maximum speed. MotorMaxSpeed is only validated and stored further down, so its text
            // box is checked here first. If that text is accepted it is used; otherwise the value
            // already in m_csCoolFanParam, possibly from an earlier call, is used.
            ushort maxThreshold = 0;
            // The product is cast to ushort, which drops any fraction; a stored maximum of 30000
            // gives 24000.
            maxThreshold = (ushort)(0.8 * this.m_csCoolFanParam.SpeedControl_MotorMaxSpeed);
            // The bounds match the later MotorMaxSpeed check, so text accepted here also passes
            // there. For example, text 20000 gives a ceiling of 16000, so a threshold of 17000 is
            // refused.
            if (CheckInputValid(this.textBox_MotorMaxSpeed.Text, 1000, 60000) == 0)
                maxThreshold = (ushort)(0.8 * Convert.ToUInt16(this.textBox_MotorMaxSpeed.Text));
            ERR = CheckInputValid(this.textBox_TailWindHighSpeedThreshold.Text, 1000, maxThreshold);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_WindHighSpeedThreshold = Convert.ToUInt16(this.textBox_TailWindHighSpeedThreshold.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindHighSpeedThreshold", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Tail-wind align time, bounded 1000 to 5000, goes into UInt16.
            ERR = CheckInputValid(this.textBox_TailWindAlignTime.Text, 1000, 5000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindAlignTime = Convert.ToUInt16(this.textBox_TailWindAlignTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindAlignTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The six tail-wind gains alternate between proportional terms bounded 0.0 to 8.0 and
            // integral terms bounded 0.0 to 1.0, with each pair checked KP first, then KI.
            ERR = CheckInputValid(this.textBox_TailWindDQKP.Text, 0.0, 8.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindDQKP = Convert.ToDouble(this.textBox_TailWindDQKP.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindDQKP", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_TailWindDQKI.Text, 0.0, 1.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindDQKI = Convert.ToDouble(this.textBox_TailWindDQKI.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindDQKI", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_TailWindSpeedKP.Text, 0.0, 8.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindSpeedKp = Convert.ToDouble(this.textBox_TailWindSpeedKP.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindSpeedKp", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_TailWindSpeedKI.Text, 0.0, 1.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_TailWindSpeedKi = Convert.ToDouble(this.textBox_TailWindSpeedKI.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  TailWindSpeedKI", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_DQKP_TailWind.Text, 0.0, 8.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_DQKPTailWind = Convert.ToDouble(this.textBox_DQKP_TailWind.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  DQKP_TailWind", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_DQKI_TailWind.Text, 0.0, 1.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_DQKITailWind = Convert.ToDouble(this.textBox_DQKI_TailWind.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  DQKI_TailWind", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The bounds 0.1 to 15 make the CCW tail-wind current the widest current range on this
            // screen.
            ERR = CheckInputValid(this.textBox_IQTailWindCCWRunCURRENT.Text, 0.1, 15);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.TailWind_IQTailWindCCWRunCur = Convert.ToDouble(this.textBox_IQTailWindCCWRunCURRENT.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  IQTailWindCCWRunCURRENT", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_OverSoftCurrentValue.Text, 1, GetMaxCurLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_OverSoftCurValue = Convert.ToDouble(this.textBox_OverSoftCurrentValue.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OverSoftCurrentValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Over-current recovery time and stall recovery time share the bounds 1000 to 10000
            // and are stored as UInt16.
            ERR = CheckInputValid(this.textBox_OverCurrentRecoverTime.Text, 1000, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_OverCurRecoverTime = Convert.ToUInt16(this.textBox_OverCurrentRecoverTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OverCurrentRecoverTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Over-protect voltage starts at 12 and over-recover voltage at 6. Both are capped by
            // GetMaxVolLimit, but they are not compared with each other.
            ERR = CheckInputValid(this.textBox_OverProtectVoltage.Text, 12, GetMaxVolLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_OverProtectVol = Convert.ToDouble(this.textBox_OverProtectVoltage.Text);

            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OverProtectVoltage", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Over-recover must be parsed before the two under-voltage checks, because their upper
            // bounds are computed from it.
            ERR = CheckInputValid(this.textBox_OverRecoverVoltage.Text, 6, GetMaxVolLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_OverRecoverVol = Convert.ToDouble(this.textBox_OverRecoverVoltage.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  OverRecoverVoltage", MessageBoxButton.OK, MessageBoxImage.Error);

                return this.m_csCoolFanParam;
            }

            // Under-recover must be at least 6.5 and at most the Protection_OverRecoverVol stored
            // just above, minus 2. For example, an over-recover of 24 allows under-recover up to
            // 22.
            ERR = CheckInputValid(this.textBox_UnderRecoverVoltage.Text, 6.5, this.m_csCoolFanParam.Protection_OverRecoverVol - 2);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_UnderRecoverVol = Convert.ToDouble(this.textBox_UnderRecoverVoltage.Text);

            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  UnderRecoverVoltage", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Under-protect is capped at the under-recover value stored just above, minus 0.5;
            // with under-recover at 20 the accepted range is 6 to 19.5. Moving these checks ahead
            // of the over-recover and under-recover ones would compare against values left from an
            // earlier call.
            ERR = CheckInputValid(this.textBox_UnderProtectVoltage.Text, 6, this.m_csCoolFanParam.Protection_UnderRecoverVol - 0.5);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_UnderProtectVol = Convert.ToDouble(this.textBox_UnderProtectVoltage.Text);

            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  UnderProtectVoltage", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_StallRecoverTime.Text, 1000, 10000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_StallRecoverTime = Convert.ToUInt16(this.textBox_StallRecoverTime.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  StallRecoverTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }


            // The retry count, bounded 1 to 10, goes into a byte.
            ERR = CheckInputValid(this.textBox_StallretryStartCount.Text, 1, 10);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_StallRetryStartCount = Convert.ToByte(this.textBox_StallretryStartCount.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  StallRetryStartCount", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }



            // This is the last field capped by GetMaxCurLimit; its lower bound is 1.
            ERR = CheckInputValid(this.textBox_DAC_OverCurValue.Text, 1, GetMaxCurLimit());
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_DACOverCurValue = Convert.ToDouble(this.textBox_DAC_OverCurValue.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  DACOverCurValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Speeds in the SpeedControl group use UInt16 with a ceiling of 60000, below the
            // type's maximum of 65535.
            ERR = CheckInputValid(this.textBox_NoneModeSpeed.Text, 500, 60000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedControl_NoneModeSpeed = Convert.ToUInt16(this.textBox_NoneModeSpeed.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  NoneModeSpeed", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Minimum speed allows 500 where maximum speed starts at 1000. The minimum is not
            // compared with the maximum.
            ERR = CheckInputValid(this.textBox_MotorMinSpeed.Text, 500, 60000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedControl_MotorMinSpeed = Convert.ToUInt16(this.textBox_MotorMinSpeed.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  MotorMinSpeed", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // MotorMaxSpeed is stored only now, after it already bounded the tail-wind threshold.
            // On the next call, the fallback in that threshold check reads this stored value.
            ERR = CheckInputValid(this.textBox_MotorMaxSpeed.Text, 1000, 60000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.SpeedControl_MotorMaxSpeed = Convert.ToUInt16(this.textBox_MotorMaxSpeed.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  MotorMaxSpeed", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // BW and the four BW_Run values share the bounds 0 to 200 and go into UInt16 fields.
            // They come from text, unlike the ATO_* values set by the diameter switch.
            ERR = CheckInputValid(this.textBox_BW.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW = Convert.ToUInt16(this.textBox_BW.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_BW_Run.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW_Run = Convert.ToUInt16(this.textBox_BW_Run.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW_Run", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_BW_Run1.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW_Run1 = Convert.ToUInt16(this.textBox_BW_Run1.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW_Run1", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_BW_Run2.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW_Run2 = Convert.ToUInt16(this.textBox_BW_Run2.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW_Run2", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_BW_Run3.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW_Run3 = Convert.ToUInt16(this.textBox_BW_Run3.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW_Run3", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_BW_Run4.Text, 0, 200);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.ATO_BW_Run4 = Convert.ToUInt16(this.textBox_BW_Run4.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  BW_Run4", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // FG is fractional and bounded 0.0 to 10.0.
            ERR = CheckInputValid(this.textBox_FG.Text, 0.0, 10.0);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.FG = Convert.ToDouble(this.textBox_FG.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  FG", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_MotorLoopRPM.Text, 0, 5000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.StartParam_MotorLoopRPM = Convert.ToUInt16(this.textBox_MotorLoopRPM.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  MotorLoopRPM", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // The stall counts for tail-wind and static start share the bounds 0 to 3000.
            ERR = CheckInputValid(this.textBox_StallCountTailwind.Text, 0, 3000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_StallCountTailwind = Convert.ToUInt16(this.textBox_StallCountTailwind.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  StallCountTailwind", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            ERR = CheckInputValid(this.textBox_StallCountStatic.Text, 0, 3000);
            if (ERR == 0)  //正常
            {
                this.m_csCoolFanParam.Protection_StallCountStatic = Convert.ToUInt16(this.textBox_StallCountStatic.Text);
            }
            else
            {
                MessageBox.Show(tmpErrMsg, "ValueOutOfRange  StallCountStatic", MessageBoxButton.OK, MessageBoxImage.Error);
                return this.m_csCoolFanParam;
            }

            // Speed-curve rows map by position to Input1/Output1 through Input25/Output25. A table
            // with fewer rows leaves the later pairs as they were, and no range check is applied
            // to these cells.
            for (int i = 0; i < this.dtSpeedCurve.Rows.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            this.m_csCoolFanParam.Input1 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            // The output goes through double first, so fractional values are
                            // accepted. Convert.ToUInt32 then rounds to the nearest integer with
                            // ties to even: 1500.5 becomes 1500 and 1501.5 becomes 1502. A value
                            // that rounds below zero throws OverflowException.
                            this.m_csCoolFanParam.Output1 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 1:
                        {
                            this.m_csCoolFanParam.Input2 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output2 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 2:
                        {
                            this.m_csCoolFanParam.Input3 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output3 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 3:
                        {
                            this.m_csCoolFanParam.Input4 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output4 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 4:
                        {
                            this.m_csCoolFanParam.Input5 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output5 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 5:
                        {
                            this.m_csCoolFanParam.Input6 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output6 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 6:
                        {
                            this.m_csCoolFanParam.Input7 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output7 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 7:
                        {
                            this.m_csCoolFanParam.Input8 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output8 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 8:
                        {
                            this.m_csCoolFanParam.Input9 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output9 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 9:
                        {
                            this.m_csCoolFanParam.Input10 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output10 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 10:
                        {
                            this.m_csCoolFanParam.Input11 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output11 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 11:
                        {
                            this.m_csCoolFanParam.Input12 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output12 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 12:
                        {
                            this.m_csCoolFanParam.Input13 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output13 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 13:
                        {
                            this.m_csCoolFanParam.Input14 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output14 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 14:
                        {
                            this.m_csCoolFanParam.Input15 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output15 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 15:
                        {
                            this.m_csCoolFanParam.Input16 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output16 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 16:
                        {
                            this.m_csCoolFanParam.Input17 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output17 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 17:
                        {
                            this.m_csCoolFanParam.Input18 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output18 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 18:
                        {
                            this.m_csCoolFanParam.Input19 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output19 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 19:
                        {
                            this.m_csCoolFanParam.Input20 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output20 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 20:
                        {
                            this.m_csCoolFanParam.Input21 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output21 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 21:
                        {
                            this.m_csCoolFanParam.Input22 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output22 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 22:
                        {
                            this.m_csCoolFanParam.Input23 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output23 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 23:
                        {
                            this.m_csCoolFanParam.Input24 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output24 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    case 24:
                        {
                            this.m_csCoolFanParam.Input25 = Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[0]);
                            this.m_csCoolFanParam.Output25 = Convert.ToUInt32(Convert.ToDouble(this.dtSpeedCurve.Rows[i].ItemArray[1]));
                            break;
                        }
                    // Row indexes 25 and above land here and are dropped.
                    default:
                        break;                    

                }                
            }
            // The success path returns the same object as every early return.
            return m_csCoolFanParam;
        }
        #endregion
    }
}
