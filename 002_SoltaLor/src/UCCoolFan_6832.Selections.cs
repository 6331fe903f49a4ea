/*
 * Keeps a cooling-fan parameter object, m_csCoolFanParam, in step with this control's text boxes,
 * combo boxes and numeric up-downs, in both directions. User edits go through the event handlers
 * into the parameter object: speed fields are clamped to fixed ranges, and the minimum and maximum
 * speeds also redraw the speed curve. Stored values go back to the screen through UpdateTextBox,
 * UpdateComboBox and UpdateNumericUpDown. The IsOpenUI flag is shared state that lets the first
 * resistor-mode selection after loading keep the loaded divider values. Helpers map combo indexes
 * to gain and source codes, derive current and voltage limits, and GetData fills a byte buffer
 * through CalcParams.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {
        /// <summary>
        /// Checks the none-mode speed when the box loses focus, using the range 500 to 60000.
        /// Unlike the minimum and maximum speed handlers, it does not call UpdateSpeedCurve.
        /// </summary>
        private void textBox_NoneModeSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            int res = CheckInputValid((sender as TextBox).Text.ToString(), 500, 60000);
            // A result of 0 keeps the typed text. A result of 1 replaces it with the lower bound,
            // and any other nonzero result replaces it with the upper bound, so the later
            // conversion always gets a number in range.
            if (res != 0)
            {
                if (res == 1)
                {
                    (sender as TextBox).Text = "500";
                }
                else
                {
                    (sender as TextBox).Text = "60000";
                }
            }
            // Both bounds fit in a ushort, whose maximum is 65535, so a clamped value of "60000"
            // converts without overflow.
            m_csCoolFanParam.SpeedControl_NoneModeSpeed = Convert.ToUInt16((sender as TextBox).Text);
        }

        /// <summary>
        /// Only the Return key commits the value. Other keys leave the typed text as it is until
        /// the LostFocus handler below runs the same check.
        /// </summary>
        private void textBox_MotorMinSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                int res = CheckInputValid((sender as TextBox).Text, 500, 60000);
                if (res != 0)
                {
                    if (res == 1)
                    {
                        (sender as TextBox).Text = "500";
                    }
                    else
                    {
                        (sender as TextBox).Text = "60000";
                    }
                }
                m_csCoolFanParam.SpeedControl_MotorMinSpeed = Convert.ToUInt16((sender as TextBox).Text);
                // The curve is redrawn only after the parameter object holds the new minimum, so
                // it uses the value that was just clamped.
                UpdateSpeedCurve();
            }
        }

        /// <summary>
        /// Does the same as the Return-key path, so leaving the box also commits and redraws.
        /// Pressing Return and then moving focus runs the check twice on text that is already in
        /// range.
        /// </summary>
        private void textBox_MotorMinSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            int res = CheckInputValid((sender as TextBox).Text, 500, 60000);
            if (res != 0)
            {
                if (res == 1)
                {
                    (sender as TextBox).Text = "500";
                }
                else
                {
                    (sender as TextBox).Text = "60000";
                }
            }
            m_csCoolFanParam.SpeedControl_MotorMinSpeed = Convert.ToUInt16((sender as TextBox).Text);
            UpdateSpeedCurve();
        }

        private void textBox_MotorMaxSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The maximum speed has a higher floor than the minimum: 1000 instead of 500. The
                // ceiling is the same 60000.
                int res = CheckInputValid((sender as TextBox).Text, 1000, 60000);
                if (res != 0)
                {
                    if (res == 1)
                    {
                        (sender as TextBox).Text = "1000";
                    }
                    else
                    {
                        (sender as TextBox).Text = "60000";
                    }
                }
                m_csCoolFanParam.SpeedControl_MotorMaxSpeed = Convert.ToUInt16((sender as TextBox).Text);
                UpdateSpeedCurve();
            }
        }

        /// <summary>
        /// Focus-leave twin of the maximum-speed Return handler, with the same 1000 to 60000 clamp
        /// and a curve redraw.
        /// </summary>
        private void textBox_MotorMaxSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            int res = CheckInputValid((sender as TextBox).Text, 1000, 60000);
            if (res != 0)
            {
                if (res == 1)
                {
                    (sender as TextBox).Text = "1000";
                }
                else
                {
                    (sender as TextBox).Text = "60000";
                }
            }
            m_csCoolFanParam.SpeedControl_MotorMaxSpeed = Convert.ToUInt16((sender as TextBox).Text);
            UpdateSpeedCurve();
        }

        /// <summary>
        /// Copies every text-box-backed parameter from m_csCoolFanParam into its box using the
        /// default ToString format. It does not run the range checks the edit handlers use.
        /// </summary>
        private void UpdateTextBox()
        {
            this.textBox_PolePairs.Text = m_csCoolFanParam.MotorParam_PolePairs.ToString();
            this.textBox_RS.Text = m_csCoolFanParam.MotorParam_RS.ToString();
            this.textBox_LD.Text = m_csCoolFanParam.MotorParam_LD.ToString();
            this.textBox_Ke.Text = m_csCoolFanParam.MotorParam_Ke.ToString();
            this.textBox_RV1.Text = m_csCoolFanParam.HardwareParam_RV1.ToString();
            this.textBox_RV2.Text = m_csCoolFanParam.HardwareParam_RV2.ToString();
            this.textBox_PWM_FREQUENCY.Text = m_csCoolFanParam.DriverSignal_PwmFrequency.ToString();
            this.textBox_PWM_DEADTIME.Text = m_csCoolFanParam.DriverSignal_PwmDeadTime.ToString();
            this.textBox_MIN_WIND_TIME.Text = m_csCoolFanParam.DriverSignal_PwmWindTime.ToString();
            this.textBox_StartDelayTime.Text = m_csCoolFanParam.StartParam_StartDelayTime.ToString();
            this.textBox_OpenAccCnt.Text = m_csCoolFanParam.StartParam_MotorOpenAccCnt.ToString();
            this.textBox_OmegaRampACC.Text = m_csCoolFanParam.StartParam_MotorOmegaRampAcc.ToString();
            this.textBox_OpenACC.Text = m_csCoolFanParam.StartParam_MotorOpenAcc.ToString();
            this.textBox_OmegaAccMin.Text = m_csCoolFanParam.StartParam_MotorOmegaAccMin.ToString();
            this.textBox_OmegaAccEnd.Text = m_csCoolFanParam.StartParam_MotorOmegaAccEnd.ToString();
            this.textBox_IQStartCurrent.Text = m_csCoolFanParam.StartParam_IQStartCur.ToString();
            this.textBox_IQRunCurrent.Text = m_csCoolFanParam.StartParam_IQRunCur.ToString();
            this.textBox_Speed_SMOMIN_RPM.Text = m_csCoolFanParam.StartParam_MotorSpeedSmominRPM.ToString();
            this.textBox_SMO_OffsetDegree.Text = m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree.ToString();
            this.textBox_SpeedRefreshTime.Text = m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime.ToString();
            this.textBox_SOUTMIN.Text = m_csCoolFanParam.SpeedRunSet_SOUTMIN.ToString();
            this.textBox_SOUTMAX.Text = m_csCoolFanParam.SpeedRunSet_SOUTMAX.ToString();
            this.textBox_AlignTime.Text = m_csCoolFanParam.Align_AlignTime.ToString();
            this.textBox_AlignAngle.Text = m_csCoolFanParam.Align_AlignAngle.ToString();
            this.textBox_AlignDQValue.Text = m_csCoolFanParam.Align_AlignDQValue.ToString();
            this.textBox_CurrentLimitThreshold.Text = m_csCoolFanParam.CurLimit_Threshold.ToString();
            this.textBox_DecValue.Text = m_csCoolFanParam.WattLimit_DecValue.ToString();
            this.textBox_WattLimitThreshold.Text = m_csCoolFanParam.WattLimit_Threshold.ToString();
            this.textBox_TailWindStartSpeed.Text = m_csCoolFanParam.TailWind_TailWindStartSpeed.ToString();
            this.textBox_TailWindHighSpeedThreshold.Text = m_csCoolFanParam.TailWind_WindHighSpeedThreshold.ToString();
            this.textBox_TailWindAlignTime.Text = m_csCoolFanParam.TailWind_TailWindAlignTime.ToString();
            this.textBox_TailWindDQKP.Text = m_csCoolFanParam.TailWind_TailWindDQKP.ToString();
            this.textBox_TailWindDQKI.Text = m_csCoolFanParam.TailWind_TailWindDQKI.ToString();
            this.textBox_TailWindSpeedKP.Text = m_csCoolFanParam.TailWind_TailWindSpeedKp.ToString();
            this.textBox_TailWindSpeedKI.Text = m_csCoolFanParam.TailWind_TailWindSpeedKi.ToString();
            this.textBox_DQKP_TailWind.Text = m_csCoolFanParam.TailWind_DQKPTailWind.ToString();
            this.textBox_DQKI_TailWind.Text = m_csCoolFanParam.TailWind_DQKITailWind.ToString();
            this.textBox_IQTailWindCCWRunCURRENT.Text = m_csCoolFanParam.TailWind_IQTailWindCCWRunCur.ToString();
            this.textBox_OverSoftCurrentValue.Text = m_csCoolFanParam.Protection_OverSoftCurValue.ToString();
            this.textBox_OverCurrentRecoverTime.Text = m_csCoolFanParam.Protection_OverCurRecoverTime.ToString();
            this.textBox_OverProtectVoltage.Text = m_csCoolFanParam.Protection_OverProtectVol.ToString();
            this.textBox_OverRecoverVoltage.Text = m_csCoolFanParam.Protection_OverRecoverVol.ToString();
            this.textBox_UnderRecoverVoltage.Text = m_csCoolFanParam.Protection_UnderRecoverVol.ToString();
            this.textBox_UnderProtectVoltage.Text = m_csCoolFanParam.Protection_UnderProtectVol.ToString();
            this.textBox_StallRecoverTime.Text = m_csCoolFanParam.Protection_StallRecoverTime.ToString();
            this.textBox_StallretryStartCount.Text = m_csCoolFanParam.Protection_StallRetryStartCount.ToString();
            this.textBox_DAC_OverCurValue.Text = m_csCoolFanParam.Protection_DACOverCurValue.ToString();
            this.textBox_NoneModeSpeed.Text = m_csCoolFanParam.SpeedControl_NoneModeSpeed.ToString();
            this.textBox_MotorMinSpeed.Text = m_csCoolFanParam.SpeedControl_MotorMinSpeed.ToString();
            this.textBox_MotorMaxSpeed.Text = m_csCoolFanParam.SpeedControl_MotorMaxSpeed.ToString();
            // The point count is always shown as the fixed text "11"; it is not read from the
            // parameter object.
            this.textBox_PointNum.Text = "11";
            this.textBox_BW.Text = m_csCoolFanParam.ATO_BW.ToString();
            this.textBox_BW_Run.Text = m_csCoolFanParam.ATO_BW_Run.ToString();
            this.textBox_BW_Run1.Text = m_csCoolFanParam.ATO_BW_Run1.ToString();
            this.textBox_BW_Run2.Text = m_csCoolFanParam.ATO_BW_Run2.ToString();
            this.textBox_BW_Run3.Text = m_csCoolFanParam.ATO_BW_Run3.ToString();
            this.textBox_BW_Run4.Text = m_csCoolFanParam.ATO_BW_Run4.ToString();
            this.textBox_FG.Text = m_csCoolFanParam.FG.ToString();
            this.textBox_MotorLoopRPM.Text = m_csCoolFanParam.StartParam_MotorLoopRPM.ToString();
            this.textBox_StallCountTailwind.Text = m_csCoolFanParam.Protection_StallCountTailwind.ToString();
            this.textBox_StallCountStatic.Text = m_csCoolFanParam.Protection_StallCountStatic.ToString();
        }

        private void cmb_MotorDiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1 (no selection) casts to 255. It takes the else branch and is
            // stored as 255 in MotorDiameter.
            byte tempIndex = (byte)cmb_MotorDiameter.SelectedIndex;
            if (tempIndex == 0)
            {
                // Only BaseSpeed differs between the branches: 80000, 60000 or 40000. The four
                // bandwidth values are the same in every branch.
                m_csCoolFanParam.BaseSpeed = 80000;
                m_csCoolFanParam.ATO_BW_Wind = 100;
                m_csCoolFanParam.SPD_BW_Wind = 10;
                m_csCoolFanParam.ATO_CCW_BW = 17;
                m_csCoolFanParam.TailWind_SPD_BW = 150;
            }
            else if (tempIndex == 1)
            {
                m_csCoolFanParam.BaseSpeed = 60000;
                m_csCoolFanParam.ATO_BW_Wind = 100;
                m_csCoolFanParam.SPD_BW_Wind = 10;
                m_csCoolFanParam.ATO_CCW_BW = 17;
                m_csCoolFanParam.TailWind_SPD_BW = 150;
            }
            else
            {
                m_csCoolFanParam.BaseSpeed = 40000;
                m_csCoolFanParam.ATO_BW_Wind = 100;
                m_csCoolFanParam.SPD_BW_Wind = 10;
                m_csCoolFanParam.ATO_CCW_BW = 17;
                m_csCoolFanParam.TailWind_SPD_BW = 150;
            }
            m_csCoolFanParam.MotorDiameter = tempIndex;
            // The delegate is optional, so a null check guards the call. It runs after
            // MotorDiameter is stored, so any listener sees the new index.
            if (null != m_UpdateBinFileHandler)
                m_UpdateBinFileHandler();
        }

        private void cmb_HW_AMPGAIN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_csCoolFanParam.HW_AmpGain = (byte)cmb_HW_AMPGAIN.SelectedIndex;
            if (null != m_UpdateBinFileHandler)
                m_UpdateBinFileHandler();
        }

        /// <summary>
        /// Each mode writes both the text boxes and the parameter object, so the screen and the
        /// stored divider values stay equal. Only mode 0 leaves the boxes editable.
        /// </summary>
        private void cmb_HW_RV_MODE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_csCoolFanParam.HW_RVMode = (byte)cmb_HW_RV_MODE.SelectedIndex;
            if (cmb_HW_RV_MODE.SelectedIndex == 0)
            {
                // When the control has just been loaded, mode 0 shows the stored RV1 and RV2
                // instead of overwriting them with defaults. The flag is cleared here, so later
                // switches to mode 0 reset the values to 11 and 1.
                if (IsOpenUI)
                {
                    textBox_RV1.Text = m_csCoolFanParam.HardwareParam_RV1.ToString();
                    textBox_RV2.Text = m_csCoolFanParam.HardwareParam_RV2.ToString();
                    IsOpenUI = false;
                }
                else
                {
                    textBox_RV1.Text = "11";
                    textBox_RV2.Text = "1";
                    m_csCoolFanParam.HardwareParam_RV1 = 11.0;
                    m_csCoolFanParam.HardwareParam_RV2 = 1.0;
                }
                textBox_RV1.IsEnabled = true;
                textBox_RV2.IsEnabled = true;
            }
            else if (cmb_HW_RV_MODE.SelectedIndex == 1)
            {
                // Mode 1 fixes the divider at 5.5 and 1. Mode 0's defaults and the fallback branch
                // use 11 and 1; with these, GetMaxVolLimit yields 32.5 and 60 respectively.
                textBox_RV1.Text = "5.5";
                textBox_RV2.Text = "1";
                m_csCoolFanParam.HardwareParam_RV1 = 5.5;
                m_csCoolFanParam.HardwareParam_RV2 = 1.0;
                textBox_RV1.IsEnabled = false;
                textBox_RV2.IsEnabled = false;
            }
            else
            {
                textBox_RV1.Text = "11";
                textBox_RV2.Text = "1";
                m_csCoolFanParam.HardwareParam_RV1 = 11.0;
                m_csCoolFanParam.HardwareParam_RV2 = 1.0;
                textBox_RV1.IsEnabled = false;
                textBox_RV2.IsEnabled = false;
            }
        }

        private void cmb_MotorBrakeMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_csCoolFanParam.MotorBrakeMode = (byte)cmb_MotorBrakeMode.SelectedIndex;
        }

        private void cmb_CurLimitSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_csCoolFanParam.CurrLimitSource = (byte)cmb_CurLimitSource.SelectedIndex;
        }

        /// <summary>
        /// In WPF, setting SelectedIndex to a different value raises SelectionChanged. Loading can
        /// therefore rerun the handlers above: the diameter handler rewrites BaseSpeed and calls
        /// the bin-file delegate, and the RV mode handler depends on IsOpenUI.
        /// </summary>
        private void UpdateComboBox()
        {
            cmb_MotorDiameter.SelectedIndex = m_csCoolFanParam.MotorDiameter;
            cmb_HW_AMPGAIN.SelectedIndex = m_csCoolFanParam.HW_AmpGain;
            cmb_HW_RV_MODE.SelectedIndex = m_csCoolFanParam.HW_RVMode;
            cmb_MotorBrakeMode.SelectedIndex = m_csCoolFanParam.MotorBrakeMode;
            cmb_CurLimitSource.SelectedIndex = m_csCoolFanParam.CurrLimitSource;
            // Runs after the other combo boxes are set from the parameter object.
            SetcmbHWRSHUNTValue();
        }

        private void nud_Speed_KP_ValueChanged(object sender, EventArgs e)
        {
            // The control's decimal Value is converted to double for storage. UpdateNumericUpDown
            // converts the other way.
            m_csCoolFanParam.SpeedKP = (double)nud_Speed_KP.Value;
        }

        private void nud_Speed_KI_ValueChanged(object sender, EventArgs e)
        {
            m_csCoolFanParam.SpeedKI = (double)nud_Speed_KI.Value;
        }

        private void nud_StallSensitivity_ValueChanged(object sender, EventArgs e)
        {
            // The explicit decimal-to-byte conversion drops any fractional part and throws
            // OverflowException outside 0 to 255.
            m_csCoolFanParam.Protection_StallSensitivity = (byte)nud_StallSensitivity.Value;
        }

        /// <summary>
        /// Setting each Value can raise the matching ValueChanged handler, which writes the same
        /// value back into the parameter object.
        /// </summary>
        private void UpdateNumericUpDown()
        {
            nud_Speed_KP.Value = (decimal)m_csCoolFanParam.SpeedKP;
            nud_Speed_KI.Value = (decimal)m_csCoolFanParam.SpeedKI;
            nud_StallSensitivity.Value = (decimal)m_csCoolFanParam.Protection_StallSensitivity;
            this.nud_OffPwmDuty.Value = (decimal)m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF;
            this.nud_OnPwmDuty.Value = (decimal)m_csCoolFanParam.SpeedControl_PwmDutyTurnON;
        }

        /// <summary>
        /// Maps the amplifier-gain combo index to a gain factor: 0→2, 1→4, 2→8, 3→16. Any other
        /// index, including 255 from an empty selection, gives 0.
        /// </summary>
        private byte GetCurHWAmp(byte HW_AMPGAIN_index)
        {
            byte curHWAmp = 0;
            switch (HW_AMPGAIN_index)
            {
                case 0:
                    curHWAmp = 2;
                    break;
                case 1:
                    curHWAmp = 4;
                    break;
                case 2:
                    curHWAmp = 8;
                    break;
                case 3:
                    curHWAmp = 16;
                    break;
                default:
                    break;
            }
            return curHWAmp;
        }

        /// <summary>
        /// Maps the current-limit-source index to a code: 0→1, 1→3, 2→13. Any other index gives 0.
        /// </summary>
        private byte GetCurLimitSource(byte CurLimitSource_index)
        {
            byte curLimitSource = 0;
            switch (CurLimitSource_index)
            {
                case 0:
                    curLimitSource = 1;
                    break;
                case 1:
                    curLimitSource = 3;
                    break;
                case 2:
                    curLimitSource = 13;
                    break;
                default:
                    break;
            }
            return curLimitSource;
        }

        /// <summary>
        /// Reads the gain from the combo box's current index, not from the stored HW_AmpGain, so
        /// the two can differ while the combo box is changing.
        /// </summary>
        private double GetMaxCurLimit()
        {
            double maxCurLimit = 0.0;
            double curHWAmp = GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex);
            double HW_RSHUNT = m_csCoolFanParam.HardwareParam_HW_RSHUNT;
            // Divides 2.5 by the gain and then by the shunt resistance. For example, gain index 1
            // (factor 4) with a shunt of 0.05 gives 2.5 / 4 / 0.05 = 12.5. A gain of 0 gives
            // infinity, which Math.Round returns unchanged.
            maxCurLimit = Math.Round(2.5 / curHWAmp / HW_RSHUNT, 2);
            return maxCurLimit;
        }

        private double GetMaxVolLimit()
        {
            double maxVolLimit = 0.0;
            // Scales 5 by the divider ratio (RV1 + RV2) / RV2. With RV1 = 11 and RV2 = 1 this is 5
            // × 12 / 1 = 60; with RV1 = 5.5 it is 32.5.
            maxVolLimit = Math.Round(5 * (m_csCoolFanParam.HardwareParam_RV1 + m_csCoolFanParam.HardwareParam_RV2) / m_csCoolFanParam.HardwareParam_RV2, 2);
            return maxVolLimit;
        }

        /// <summary>
        /// 比例/百分比 = data * 1 / 100
        /// </summary>
        private double GetPercentData(double data)
        {
            // The double overload keeps three decimals, for example 57.5 → 0.575. The integer
            // overloads below keep two.
            return Math.Round(data * 1 / 100, 3);
        }

        private double GetPercentData(byte data)
        {
            // Multiplying by 1.0 makes the division floating-point, so 75 gives 0.75 rather than
            // the integer result 0.
            return Math.Round(data * 1.0 / 100, 2);
        }

        private double GetPercentData(ushort data)
        {
            // Same as the byte overload, with the wider ushort range; for example 1234 → 12.34.
            return Math.Round(data * 1.0 / 100, 2);
        }
        /// <summary>
        /// 获取直流无感参数
        /// </summary>
        public byte[] GetData()
        {
            // Each call allocates a new BUF_SIZE buffer, so callers can keep or change the
            // returned array without touching later results.
            byte[] ParamCold = new byte[BUF_SIZE];

            // CalcParams is given the whole buffer, from offset 0 to its full length.
            CalcParams(ParamCold, 0, ParamCold.Length);
            return ParamCold;
        }
    }
}
