/*
 * Moves cooling-fan settings between the screen controls and the shared m_csCoolFanParam object of
 * the UCCoolFan_6832 control. UpdateRadioBtn copies stored flags and modes out to radio buttons.
 * Data flows inward through numeric text boxes, each with a Return-key handler and a LostFocus
 * handler that do the same thing. CheckInputValid classifies the text, unparsable or out-of-range
 * text is overwritten with the nearer bound, and the rewritten text is converted to the field's
 * type and stored. Because clamping happens before conversion, integer fields always receive a
 * value inside their bounds.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {

        /// <summary>
        /// Copies each stored flag or mode from m_csCoolFanParam into the matching radio button and
        /// never writes back. Only the button to select is set to true and none is set to false, so
        /// clearing the other option of each pair depends on how the buttons are grouped.
        /// </summary>
        private void UpdateRadioBtn()
        {
            // Each two-way choice treats zero as the first option and any nonzero value as the
            // second, so a stored 2 or 255 selects the same button as 1.
            if (m_csCoolFanParam.OverModulationEnable == 0)
                rb_SpeedRun_Disable.IsChecked = true;
            else
                rb_SpeedRun_Enable.IsChecked = true;

            if (m_csCoolFanParam.MotorDirection == 0)
                rb_SpeedRun_CW.IsChecked = true;
            else
                rb_SpeedRun_CCW.IsChecked = true;

            if (m_csCoolFanParam.CurrLimitEnable == 0)
                rb_CurLimit_Disable.IsChecked = true;
            else
                rb_CurLimit_Enable.IsChecked = true;

            if (m_csCoolFanParam.WattLimitEnable == 0)
                rb_WattLimit_Disable.IsChecked = true;
            else
                rb_WattLimit_Enable.IsChecked = true;

            // The three protection pairs are numbered 1 to 3 and map in order to VoltProcEnable,
            // StallProcEnable and StallRetryStartEnable.
            if (m_csCoolFanParam.VoltProcEnable == 0)
                rb_Protection_Disable1.IsChecked = true;
            else
                rb_Protection_Enable1.IsChecked = true;

            if (m_csCoolFanParam.StallProcEnable == 0)
                rb_Protection_Disable2.IsChecked = true;
            else
                rb_Protection_Enable2.IsChecked = true;

            if (m_csCoolFanParam.StallRetryStartEnable == 0)
                rb_Protection_Disable3.IsChecked = true;
            else
                rb_Protection_Enable3.IsChecked = true;

            // SpeedMode zero selects the PWM-mode button and any nonzero value selects the
            // none-mode button.
            if (m_csCoolFanParam.SpeedMode == 0)
                rb_SpeedControl_PwmMode.IsChecked = true;
            else
                rb_SpeedControl_NoneMode.IsChecked = true;

            // Speed-control buttons with no suffix belong to PWMInvertEnable, and those suffixed 1
            // belong to MotorShutDownEnable.
            if (m_csCoolFanParam.PWMInvertEnable == 0)
                rb_SpeedControl_Disable.IsChecked = true;
            else
                rb_SpeedControl_Enable.IsChecked = true;

            if (m_csCoolFanParam.MotorShutDownEnable == 0)
                rb_SpeedControl_Disable1.IsChecked = true;
            else
                rb_SpeedControl_Enable1.IsChecked = true;

            // RotateSignalType is the only three-way choice: 0 selects NOTYPE, 1 selects FGTYPE,
            // and every other value, such as 2 or 7, falls through to RDTYPE.
            if (m_csCoolFanParam.RotateSignalType == 0)
                rb_SpeedControl_NOTYPE.IsChecked = true;
            else if (m_csCoolFanParam.RotateSignalType == 1)
                rb_SpeedControl_FGTYPE.IsChecked = true;
            else
                rb_SpeedControl_RDTYPE.IsChecked = true;
        }

        /// <summary>
        /// Classifies integer text against an inclusive range. It returns 0 when the value is
        /// within bounds, 1 when the text is unparsable or below the minimum, and 2 when it is
        /// above the maximum. Callers read 1 as reset to minimum and 2 as reset to maximum, so
        /// empty or non-numeric text snaps to the minimum. With bounds 1 and 16, "0" and "abc" give
        /// 1, "17" gives 2, and "16" gives 0.
        /// </summary>
        private int CheckInputValid(string text, int minimum, int maximum)
        {
            int temp = -1;
            try
            {
                // TryParse signals failure by its return value rather than by throwing. It uses
                // the current culture and integer style, so surrounding whitespace and a leading
                // sign are accepted but a decimal point such as "2.5" is not.
                if (!Int32.TryParse(text, out temp))
                {
                    return 1;
                }
            }
            catch
            {
                temp = -1;
            }

            // Both bounds are inclusive, so with 0..50 the texts "0" and "50" both return 0 and
            // are stored unchanged.
            if (temp < minimum)
                return 1;
            else if (temp > maximum)
                return 2;

            // Reaching here means the text parsed and minimum <= value <= maximum held.
            return 0;
        }

        private int CheckInputValid(string text, double minimum, double maximum)
        {
            double temp = -1.0;
            try
            {
                if (!double.TryParse(text, out temp))
                {
                    return 1;
                }
            }
            catch
            {
            }

            // With bounds 0.1 and 5, "0.05" returns 1, "5.5" returns 2, and both "0.1" and "5"
            // return 0.
            if (temp < minimum)
                return 1;
            else if (temp > maximum)
                return 2;

            return 0;
        }
        /// <summary>
        /// The Return key commits the entry without waiting for focus to move, and other keys pass
        /// through untouched so typing is unaffected. The LostFocus handler later runs the same
        /// check again. That is harmless, because text already clamped to a bound validates as 0
        /// and is stored unchanged.
        /// </summary>
        private void textBox_PolePairs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Both bounds are int literals, so the integer check applies and "2.5" returns 1
                // and becomes "1".
                int temp = CheckInputValid((sender as TextBox).Text, 1, 16);
                if (temp != 0)
                {
                    // The text box itself is rewritten to the bound, so the user sees the value
                    // that gets stored; "40" returns 2 and the box then shows "16".
                    if (temp == 1)
                        (sender as TextBox).Text = "1";
                    else
                        (sender as TextBox).Text = "16";
                }

                // Conversion reads the rewritten text, so it receives an integer in 1..16 and
                // cannot overflow the byte; converting raw text such as "300" instead would throw.
                m_csCoolFanParam.MotorParam_PolePairs = Convert.ToByte((sender as TextBox).Text);
            }
        }

        /// <summary>
        /// Mirrors the Return-key path for when the user tabs or clicks away, so a value is
        /// committed even if Return was never pressed. Every text box below follows this same
        /// KeyDown and LostFocus pairing with its own bounds and target field.
        /// </summary>
        private void textBox_PolePairs_LostFocus(object sender, RoutedEventArgs e)
        {
            int temp = CheckInputValid((sender as TextBox).Text, 1, 16);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "1";
                else
                    (sender as TextBox).Text = "16";
            }

            m_csCoolFanParam.MotorParam_PolePairs = Convert.ToByte((sender as TextBox).Text);
        }

        private void textBox_RS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Zero and ten are double literals, so the decimal check applies and an entry such
                // as "3.75" passes unchanged.
                int temp = CheckInputValid((sender as TextBox).Text, 0d, 10d);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "10";
                }

                // A below-range entry such as "-1" has already been replaced by "0" before this
                // conversion runs.
                m_csCoolFanParam.MotorParam_RS = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_RS_LostFocus(object sender, RoutedEventArgs e)
        {
            int temp = CheckInputValid((sender as TextBox).Text, 0d, 10d);
            // Same 0..10 check as the Return path, so RS is stored identically whichever handler
            // fires first.
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "10";
            }

            m_csCoolFanParam.MotorParam_RS = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_LD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // LD and Ke share the range 0..1; "1.2" returns 2 and is replaced by "1", while
                // "0.004" passes as is.
                int temp = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "1";
                }

                m_csCoolFanParam.MotorParam_LD = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_LD_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for LD, using the same 0..1 bounds and reset texts.
            int temp = CheckInputValid((sender as TextBox).Text, 0d, 1d);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "1";
            }

            m_csCoolFanParam.MotorParam_LD = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_Ke_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Ke uses the same 0..1 bounds as LD but is checked and stored on its own; nothing
                // here compares the two.
                int temp = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "1";
                }

                m_csCoolFanParam.MotorParam_Ke = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_Ke_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for Ke with the same 0..1 range.
            int temp = CheckInputValid((sender as TextBox).Text, 0d, 1d);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "1";
            }

            m_csCoolFanParam.MotorParam_Ke = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_RV1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // RV1 and RV2 share bounds 1..100 and are stored into HardwareParam fields rather
                // than MotorParam ones; "0.5" returns 1 and becomes "1".
                int temp = CheckInputValid((sender as TextBox).Text, 1d, 100d);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "1";
                    else
                        (sender as TextBox).Text = "100";
                }

                m_csCoolFanParam.HardwareParam_RV1 = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_RV1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 1..100 check on focus loss, so RV1 is clamped whichever way the edit ends.
            int temp = CheckInputValid((sender as TextBox).Text, 1d, 100d);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "1";
                else
                    (sender as TextBox).Text = "100";
            }

            m_csCoolFanParam.HardwareParam_RV1 = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_RV2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // RV2 repeats the RV1 bounds; each resistor field is validated independently.
                int temp = CheckInputValid((sender as TextBox).Text, 1d, 100d);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "1";
                    else
                        (sender as TextBox).Text = "100";
                }

                m_csCoolFanParam.HardwareParam_RV2 = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_RV2_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for RV2 with the same bounds and reset texts.
            int temp = CheckInputValid((sender as TextBox).Text, 1d, 100d);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "1";
                else
                    (sender as TextBox).Text = "100";
            }

            m_csCoolFanParam.HardwareParam_RV2 = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_PWM_FREQUENCY_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Integer bounds 0..50 apply, so fractional text such as "12.5" fails the integer
                // parse and is reset to "0" rather than rounded.
                int temp = CheckInputValid((sender as TextBox).Text, 0, 50);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "50";
                }

                // The clamped range 0..50 fits in a byte, so this conversion cannot overflow.
                m_csCoolFanParam.DriverSignal_PwmFrequency = Convert.ToByte((sender as TextBox).Text);
            }
        }

        private void textBox_PWM_FREQUENCY_LostFocus(object sender, RoutedEventArgs e)
        {
            int temp = CheckInputValid((sender as TextBox).Text, 0, 50);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "50";
            }

            m_csCoolFanParam.DriverSignal_PwmFrequency = Convert.ToByte((sender as TextBox).Text);
        }

        private void textBox_PWM_DEADTIME_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The mixed bounds (0.2 and the int 2) select the double overload, because 0.2
                // cannot convert to int.
                int temp = CheckInputValid((sender as TextBox).Text, 0.2, 2);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.2";
                    else
                        (sender as TextBox).Text = "2.0";
                }

                // This path writes "2.0" for the upper bound and the focus path writes "2"; both
                // parse to the same double, so the stored value is the same either way.
                m_csCoolFanParam.DriverSignal_PwmDeadTime = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_PWM_DEADTIME_LostFocus(object sender, RoutedEventArgs e)
        {
            int temp = CheckInputValid((sender as TextBox).Text, 0.2, 2);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.2";
                else
                    (sender as TextBox).Text = "2";
            }

            m_csCoolFanParam.DriverSignal_PwmDeadTime = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_MIN_WIND_TIME_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Entries below 0.7, such as "0.5", become "0.7". The int upper bound 3 widens to
                // 3.0 for the double check.
                int temp = CheckInputValid((sender as TextBox).Text, 0.7, 3);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.7";
                    else
                        (sender as TextBox).Text = "3";
                }

                m_csCoolFanParam.DriverSignal_PwmWindTime = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_MIN_WIND_TIME_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 0.7..3 range on focus loss, stored into DriverSignal_PwmWindTime.
            int temp = CheckInputValid((sender as TextBox).Text, 0.7, 3);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.7";
                else
                    (sender as TextBox).Text = "3";
            }

            m_csCoolFanParam.DriverSignal_PwmWindTime = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_StartDelayTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The integer range 0..5000 fits UInt16 (maximum 65535), so ToUInt16 cannot
                // overflow once the text is clamped.
                int temp = CheckInputValid((sender as TextBox).Text, 0, 5000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "5000";
                }

                m_csCoolFanParam.StartParam_StartDelayTime = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_StartDelayTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart with the same 0..5000 range and UInt16 target.
            int temp = CheckInputValid((sender as TextBox).Text, 0, 5000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "5000";
            }

            m_csCoolFanParam.StartParam_StartDelayTime = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_OpenAccCnt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The minimum here is 10, so an empty box or "5" becomes "10" before the byte is
                // stored.
                int temp = CheckInputValid((sender as TextBox).Text, 10, 100);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "10";
                    else
                        (sender as TextBox).Text = "100";
                }

                m_csCoolFanParam.StartParam_MotorOpenAccCnt = Convert.ToByte((sender as TextBox).Text);
            }
        }

        private void textBox_OpenAccCnt_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 10..100 clamp on focus loss; the byte target holds this range.
            int temp = CheckInputValid((sender as TextBox).Text, 10, 100);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "10";
                else
                    (sender as TextBox).Text = "100";
            }

            m_csCoolFanParam.StartParam_MotorOpenAccCnt = Convert.ToByte((sender as TextBox).Text);
        }

        private void textBox_OmegaRampACC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The range 0..20 is checked as integers and stored as a byte, so "20.5" is
                // treated as unparsable and becomes "0".
                int temp = CheckInputValid((sender as TextBox).Text, 0, 20);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "20";
                }

                m_csCoolFanParam.StartParam_MotorOmegaRampAcc = Convert.ToByte((sender as TextBox).Text);
            }
        }

        private void textBox_OmegaRampACC_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart with the same 0..20 range.
            int temp = CheckInputValid((sender as TextBox).Text, 0, 20);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "20";
            }

            m_csCoolFanParam.StartParam_MotorOmegaRampAcc = Convert.ToByte((sender as TextBox).Text);
        }

        private void textBox_OpenACC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // OpenACC, OmegaAccMin and OmegaAccEnd all use 0..10000, are validated as integers
                // and are stored as UInt16.
                int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "10000";
                }

                m_csCoolFanParam.StartParam_MotorOpenAcc = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_OpenACC_LostFocus(object sender, RoutedEventArgs e)
        {
            int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "10000";
            }

            m_csCoolFanParam.StartParam_MotorOpenAcc = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_OmegaAccMin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Each value is checked only against its own range; no handler compares
                // OmegaAccMin with OmegaAccEnd, so their relative order is not enforced here.
                int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "10000";
                }

                m_csCoolFanParam.StartParam_MotorOmegaAccMin = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_OmegaAccMin_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for OmegaAccMin with the same 0..10000 bounds.
            int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "10000";
            }

            m_csCoolFanParam.StartParam_MotorOmegaAccMin = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_OmegaAccEnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // OmegaAccEnd uses the same 0..10000 bounds; "12000" returns 2 and becomes
                // "10000".
                int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "10000";
                }

                m_csCoolFanParam.StartParam_MotorOmegaAccEnd = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_OmegaAccEnd_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for OmegaAccEnd.
            int temp = CheckInputValid((sender as TextBox).Text, 0, 10000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "10000";
            }

            m_csCoolFanParam.StartParam_MotorOmegaAccEnd = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_IQStartCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Start and run currents share 0.1..5; "0" returns 1 and becomes "0.1", and the
                // upper reset text "5.0" converts to 5.
                int temp = CheckInputValid((sender as TextBox).Text, 0.1, 5);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.1";
                    else
                        (sender as TextBox).Text = "5.0";
                }

                m_csCoolFanParam.StartParam_IQStartCur = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_IQStartCurrent_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 0.1..5 clamp on focus loss for the start current.
            int temp = CheckInputValid((sender as TextBox).Text, 0.1, 5);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.1";
                else
                    (sender as TextBox).Text = "5.0";
            }

            m_csCoolFanParam.StartParam_IQStartCur = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_IQRunCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The run current has the same bounds as the start current but is checked
                // independently; nothing here relates the two values.
                int temp = CheckInputValid((sender as TextBox).Text, 0.1, 5);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.1";
                    else
                        (sender as TextBox).Text = "5.0";
                }

                m_csCoolFanParam.StartParam_IQRunCur = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_IQRunCurrent_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for the run current.
            int temp = CheckInputValid((sender as TextBox).Text, 0.1, 5);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.1";
                else
                    (sender as TextBox).Text = "5.0";
            }

            m_csCoolFanParam.StartParam_IQRunCur = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_Speed_SMOMIN_RPM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The lowest accepted value is 1000, so "0" or an empty box becomes "1000"; the
                // range 1000..10000 fits UInt16.
                int temp = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "1000";
                    else
                        (sender as TextBox).Text = "10000";
                }

                m_csCoolFanParam.StartParam_MotorSpeedSmominRPM = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_Speed_SMOMIN_RPM_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 1000..10000 clamp on focus loss.
            int temp = CheckInputValid((sender as TextBox).Text, 1000, 10000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "1000";
                else
                    (sender as TextBox).Text = "10000";
            }

            m_csCoolFanParam.StartParam_MotorSpeedSmominRPM = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_SMO_OffsetDegree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The only signed range here is -30..30 with integer bounds. A leading minus sign
                // is accepted, and "-45" returns 1 and becomes "-30".
                int temp = CheckInputValid((sender as TextBox).Text, -30, 30);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "-30";
                    else
                        (sender as TextBox).Text = "30";
                }

                // SByte holds -128..127, so any clamped offset converts without overflow.
                m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree = Convert.ToSByte((sender as TextBox).Text);
            }
        }

        private void textBox_SMO_OffsetDegree_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart; "31" returns 2 and becomes "30".
            int temp = CheckInputValid((sender as TextBox).Text, -30, 30);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "-30";
                else
                    (sender as TextBox).Text = "30";
            }

            m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree = Convert.ToSByte((sender as TextBox).Text);
        }

        private void textBox_SpeedRefreshTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The range is 1..30, so "0" cannot be stored and is replaced by "1".
                int temp = CheckInputValid((sender as TextBox).Text, 1, 30);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "1";
                    else
                        (sender as TextBox).Text = "30";
                }

                m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime = Convert.ToByte((sender as TextBox).Text);
            }
        }

        private void textBox_SpeedRefreshTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 1..30 clamp on focus loss, stored as a byte.
            int temp = CheckInputValid((sender as TextBox).Text, 1, 30);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "1";
                else
                    (sender as TextBox).Text = "30";
            }

            m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime = Convert.ToByte((sender as TextBox).Text);
        }

        private void textBox_SOUTMIN_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // SOUTMIN uses a fixed range of 0.01..5 and is not compared with SOUTMAX.
                int temp = CheckInputValid((sender as TextBox).Text, 0.01, 5);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.01";
                    else
                        (sender as TextBox).Text = "5";
                }

                m_csCoolFanParam.SpeedRunSet_SOUTMIN = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_SOUTMIN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus-loss counterpart for SOUTMIN.
            int temp = CheckInputValid((sender as TextBox).Text, 0.01, 5);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.01";
                else
                    (sender as TextBox).Text = "5";
            }

            m_csCoolFanParam.SpeedRunSet_SOUTMIN = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_SOUTMAX_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The upper bound is whatever GetMaxCurLimit returns at the moment of validation,
                // not a constant, so the accepted maximum can differ between edits.
                int temp = CheckInputValid((sender as TextBox).Text, 0.01, GetMaxCurLimit());
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0.01";
                    else
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                }

                m_csCoolFanParam.SpeedRunSet_SOUTMAX = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        private void textBox_SOUTMAX_LostFocus(object sender, RoutedEventArgs e)
        {
            // The focus-loss path reads the same dynamic limit, so both handlers agree as long as
            // GetMaxCurLimit returns the same value.
            int temp = CheckInputValid((sender as TextBox).Text, 0.01, GetMaxCurLimit());
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0.01";
                else
                    (sender as TextBox).Text = GetMaxCurLimit().ToString();
            }

            m_csCoolFanParam.SpeedRunSet_SOUTMAX = Convert.ToDouble((sender as TextBox).Text);
        }

        private void textBox_AlignTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // AlignTime uses the same 0..5000 integer range as StartDelayTime and is also
                // stored as UInt16.
                int temp = CheckInputValid((sender as TextBox).Text, 0, 5000);
                if (temp != 0)
                {
                    if (temp == 1)
                        (sender as TextBox).Text = "0";
                    else
                        (sender as TextBox).Text = "5000";
                }

                m_csCoolFanParam.Align_AlignTime = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_AlignTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // This is the final focus-loss handler. Like all the others, it writes only to
            // m_csCoolFanParam and does not refresh any other control after storing.
            int temp = CheckInputValid((sender as TextBox).Text, 0, 5000);
            if (temp != 0)
            {
                if (temp == 1)
                    (sender as TextBox).Text = "0";
                else
                    (sender as TextBox).Text = "5000";
            }

            m_csCoolFanParam.Align_AlignTime = Convert.ToUInt16((sender as TextBox).Text);
        }
    }
}
