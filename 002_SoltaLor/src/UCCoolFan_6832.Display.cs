/*
 * Implements the part of the cooling-fan control panel that loads a parameter object into the UI,
 * polls device registers for fault and debug readouts, and keeps edited values inside their
 * allowed ranges. SetParam is the entry point for new data: it rebinds the controls, then rebuilds
 * the speed-curve table from the object's eleven Input/Output pairs. DisplayValue reads a block of
 * registers through Read, lights the fault lamp for the first word, and caches the next ten words
 * as five hex strings for the Var checkboxes to show or hide. Tooltip, key and focus handlers
 * clamp text entries and write them back into the shared m_csCoolFanParam. The two SetCodeFile
 * overloads build a 16 KB binary file name from the hardware combo boxes, then check that file and
 * show its CRC.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Media;
using System.IO;
using System.Windows.Input;
using System.Runtime.InteropServices;
using Forms = System.Windows.Forms;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCCoolFan_6832.xaml
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {
        #region 成员方法

        /// <summary>
        ///数据进来并刷新UI显示
        /// </summary>
        /// <param name="obj"></param>
        public void SetParam(object obj)
        {
            try
            {
                // A plain 'as' cast yields null for any other type, so every later step depends on
                // the caller passing a CSParamCoolFan_6832.
                m_csCoolFanParam = obj as CSParamCoolFan_6832;

                SetParamBinding(null); //不清空，直接绑定会出错

                SetParamBinding(m_csCoolFanParam);

                UpdateNumericUpDown();

                UpdateRadioBtn();

                UpdateComboBox();

                UpdateTextBox();

                //委讬置速度表格
                DataTable dt = new DataTable();
                // i walks the rows and j holds how many rows the rebuilt table gets.
                int i = 0, j = 0;

                // The row count comes from the current dtSpeedCurve, so the rebuilt curve keeps
                // the same number of points as before.
                j = dtSpeedCurve.Rows.Count;
                // Clone copies only the column schema of the backup table and no rows; the backup
                // is then emptied because it is replaced below.
                dt = dtSpeedCurve_CL.Clone();
                dtSpeedCurve_CL.Clear();

                //获取表格内的数据
                for (i = 0; i < j; i++)
                {
                    // Column 0 holds the curve input and column 1 the output. Row index i maps to
                    // the pair numbered i + 1, so row 0 takes Input1/Output1 and row 10 takes
                    // Input11/Output11.
                    DataRow dr = dt.NewRow();
                    // Only indexes 0 to 10 have a case. Any further row is added with both cells
                    // left unset. If the cast above gave null, the first case throws and the catch
                    // only logs it.
                    switch (i)
                    {
                        case 0:
                            dr[0] = m_csCoolFanParam.Input1;
                            dr[1] = m_csCoolFanParam.Output1;
                            break;
                        case 1:
                            dr[0] = m_csCoolFanParam.Input2;
                            dr[1] = m_csCoolFanParam.Output2;
                            break;
                        case 2:
                            dr[0] = m_csCoolFanParam.Input3;
                            dr[1] = m_csCoolFanParam.Output3;
                            break;
                        case 3:
                            dr[0] = m_csCoolFanParam.Input4;
                            dr[1] = m_csCoolFanParam.Output4;
                            break;
                        case 4:
                            dr[0] = m_csCoolFanParam.Input5;
                            dr[1] = m_csCoolFanParam.Output5;
                            break;
                        case 5:
                            dr[0] = m_csCoolFanParam.Input6;
                            dr[1] = m_csCoolFanParam.Output6;
                            break;
                        case 6:
                            dr[0] = m_csCoolFanParam.Input7;
                            dr[1] = m_csCoolFanParam.Output7;
                            break;
                        case 7:
                            dr[0] = m_csCoolFanParam.Input8;
                            dr[1] = m_csCoolFanParam.Output8;
                            break;
                        case 8:
                            dr[0] = m_csCoolFanParam.Input9;
                            dr[1] = m_csCoolFanParam.Output9;
                            break;
                        case 9:
                            dr[0] = m_csCoolFanParam.Input10;
                            dr[1] = m_csCoolFanParam.Output10;
                            break;
                        case 10:
                            dr[0] = m_csCoolFanParam.Input11;
                            dr[1] = m_csCoolFanParam.Output11;
                            break;
                    }
                    dt.Rows.Add(dr);
                }

                // The working table and its backup are separate copies, so edits to dtSpeedCurve
                // do not change dtSpeedCurve_CL.
                dtSpeedCurve = dt.Copy();
                dtSpeedCurve_CL = dtSpeedCurve.Copy();//备份一个原始数据
                UpdateSpeedCurveDgv();//将表格内容绑到datagridview上
            }
            catch (System.Exception ex)
            {
                // Failures are only logged. The UI can be left partly updated, and no error
                // reaches the caller.
                LOG.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Reads len consecutive registers starting at startAddr and returns 0 on success or 1 as
        /// soon as any read fails. Word 0 is the fault code and words 1 to 10 fill the five display
        /// pairs, so len must be at least 11 or the indexing below throws.
        /// </summary>
        public int DisplayValue(uint startAddr, int len)
        {
            int ret = 0;

            int[] data = new int[len];

            for (uint i = 0; i < len; i++)
            {
                //读取
                data[i] = Read(startAddr + i);
                // Read returns -1 only on failure, because a successful value is cast to ushort
                // and is never negative. On the first failure the method returns early and leaves
                // the lamps and display text untouched.
                if (data[i] == -1)
                {
                    return 1;
                }
            }

            ClearFaultStatus();
            // UpdateFaultStatus clears all the lamps again itself before it lights the one that
            // matches data[0].
            UpdateFaultStatus(data[0]);

            ClearDisplayContent();
            // Each display string pairs two words, each with at least two hex digits. For example,
            // words 0x1A and 0x3 give "0x1A 0x03", while a word of 0x1234 prints all four digits.
            m_displayContent1 = "0x" + data[1].ToString("X2") + " " + "0x" + data[2].ToString("X2");
            m_displayContent2 = "0x" + data[3].ToString("X2") + " " + "0x" + data[4].ToString("X2");
            m_displayContent3 = "0x" + data[5].ToString("X2") + " " + "0x" + data[6].ToString("X2");
            m_displayContent4 = "0x" + data[7].ToString("X2") + " " + "0x" + data[8].ToString("X2");
            m_displayContent5 = "0x" + data[9].ToString("X2") + " " + "0x" + data[10].ToString("X2");

            // The strings are cached even when a box is unchecked, so the Checked handlers can
            // show the latest reading without reading the device again.
            if (chk_Var1.IsChecked == true)
            {
                txtBlock_Var1.Content = m_displayContent1;
            }
            if (chk_Var2.IsChecked == true)
            {
                txtBlock_Var2.Content = m_displayContent2;
            }
            if (chk_Var3.IsChecked == true)
            {
                txtBlock_Var3.Content = m_displayContent3;
            }
            if (chk_Var4.IsChecked == true)
            {
                txtBlock_Var4.Content = m_displayContent4;
            }
            if (chk_Var5.IsChecked == true)
            {
                txtBlock_Var5.Content = m_displayContent5;
            }

            return ret;
        }

        /// <summary>
        /// 读一个地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private int Read(uint address)
        {
            int ret = 0;
            int result = 0xffff;

            DllWriterAPI.S_PreRegStruct Buf_RD = new DllWriterAPI.S_PreRegStruct();
            // The buffer arrays hold 100 entries, but byRegisterNum = 1 means only index 0 is used
            // here.
            Buf_RD.dwRegAddr = new uint[100];
            Buf_RD.dwRegVal = new uint[100];

            byte mask = 5;
            byte busType = 0;
            int deviceType = 0xfd28;

            Buf_RD.byRegisterNum = 1;
            Buf_RD.dwRegAddr[0] = address;

            // The buffer is passed by ref, so the DLL writes the register value back into
            // dwRegVal[0].
            ret = DllWriterAPI.DLL_GPL32DownloadWriteData(ref Buf_RD, mask, busType, deviceType);

            if (ret != 0)
            {
                MessageBox.Show("Read Fail!");
                return -1;
            }
            else
            {
                // The ushort cast keeps only the low 16 bits, giving 0 to 65535, so a valid
                // reading can never collide with the -1 failure value.
                result = (ushort)(Buf_RD.dwRegVal[0]);//读写SPIDLL为什么是int，因为返回值有错误信息的定义。
            }

            return result;
        }

        /// <summary>
        /// 输入值超范围显示提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            string tag_str = tb.Tag.ToString();

            char display_flag = tag_str[0];
            int i = 1;
            // Scans for the first '~'. If there is none, i ends at the string length and the
            // high-bound Substring below throws.
            for (; i < tag_str.Length; i++)
            {
                if (tag_str[i] == '~')
                {
                    break;
                }
            }
            string tag_str_low = tag_str.Substring(1, i - 1);
            string tag_str_high = tag_str.Substring(i + 1, tag_str.Length - i - 1);
            if (display_flag == 'D')  //float型
            {
                double float_tag_low = 0;
                double float_tag_high = 0;
                // Worked example: Tag "D0.5~3.3" stops at i = 4, takes low = Substring(1, 3) =
                // "0.5" and high = Substring(5, 3) = "3.3". A bound that fails to parse stays 0.
                double.TryParse(tag_str.Substring(1, i - 1), out float_tag_low);
                double.TryParse(tag_str.Substring(i + 1, tag_str.Length - i - 1), out float_tag_high);
                string tip_string = string.Format("Please input value between {0} and {1}.", float_tag_low, float_tag_high);
                tb.ToolTip = tip_string;
            }
            else   //int型
            {
                int tag_low = 0;
                int tag_high = 0;

                // With an int flag, a bound such as "1.5" fails int.TryParse and shows as 0 in the
                // tooltip.
                int.TryParse(tag_str.Substring(1, i - 1), out tag_low);
                int.TryParse(tag_str.Substring(i + 1, tag_str.Length - i - 1), out tag_high);

                string tip_string = string.Format("Please input value between {0} and {1}.", tag_low, tag_high);

                tb.ToolTip = tip_string;
            }
        }

        /// <summary>
        ///SoutMax:0.01~MaxCurLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_SOUTMAX_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 0.01;
            // The upper bound is computed from GetMaxCurLimit each time the pointer enters, so the
            // hint follows the current hardware settings.
            double high = GetMaxCurLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// CurrentLimitThreshold:1~MaxCurLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_CurrentLimitThreshold_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 1;
            double high = GetMaxCurLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        ///  TailWindHighSpeedThreshold（Max Speed）:1000~0.8*motor_max_speed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_TailWindHighSpeedThreshold_MouseEnter(object sender, MouseEventArgs e)
        {
            ushort Max = 0;

            // The bound is 80% of the motor's max speed, truncated by the ushort cast. For
            // example, 5000 gives 4000 and 3333 gives 2666.
            Max = (ushort)(0.8 * m_csCoolFanParam.SpeedControl_MotorMaxSpeed);

            TextBox tb = sender as TextBox;

            int low = 1000;
            int high = Max;

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;

        }

        /// <summary>
        ///OverSoftCurrentValue:1~MaxCurLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_OverSoftCurrentValue_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 1;
            double high = GetMaxCurLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// OverProtectVoltage:12.0~MaxVolLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_OverProtectVoltage_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 12;
            double high = GetMaxVolLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// OverRecoverVoltage:6.0~MaxVolLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_OverRecoverVoltage_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 6;
            double high = GetMaxVolLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// UnderRecoverVoltage Range:6.5~OverRecoverVoltage-2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_UnderRecoverVoltage_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 6.5;
            // The upper bound depends on the current over-recover voltage. For example, 16.0 gives
            // a range of 6.5 to 14.
            double high = m_csCoolFanParam.Protection_OverRecoverVol - 2;

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// UnderProtectVoltage:6.0~UnderRecoverVoltage-0.5
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_UnderProtectVoltage_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 6;
            // The upper bound depends on the current under-recover voltage. For example, 8.0 gives
            // a range of 6 to 7.5.
            double high = m_csCoolFanParam.Protection_UnderRecoverVol - 0.5;

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        ///过流保护值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_DAC_OverCurValue_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;

            double low = 1;
            double high = GetMaxCurLimit();

            string tip_string = string.Format("Please input value between {0} and {1}.", low, high);

            tb.ToolTip = tip_string;
        }

        /// <summary>
        /// 当改变里面的值时调用（第一个）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nud_OffPwmDuty_ValueChanged(object sender, EventArgs e)
        {
            // Events raised before SetParam has supplied a parameter object are ignored.
            if (m_csCoolFanParam == null) return;

            float oldCt = (float)(sender as Forms.NumericUpDown).Value;

            // Example: with on = 80 and stored off = 20, entering 90 puts the control back to 20.
            // Setting Value to a different number raises ValueChanged again, and that nested call
            // saves 20 and redraws before this call resumes.
            if (oldCt > m_csCoolFanParam.SpeedControl_PwmDutyTurnON)
            {
                (sender as Forms.NumericUpDown).Value = (decimal)(double)m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF;
            }

            m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF = (float)(sender as Forms.NumericUpDown).Value;

            // The message box is reached only when the saved off duty is zero, the UI has finished
            // its first setup, and the off duty still exceeds the on duty.
            if (m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF == 0.0)
            {
                if (m_hasInitialUI == true)
                {
                    if (m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF > m_csCoolFanParam.SpeedControl_PwmDutyTurnON)
                    {
                        MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            // The curve is redrawn after every change, including one that was put back.
            UpdateSpeedCurve();
        }

        /// <summary>
        /// 当改变里面的值时调用（第二个）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nud_OnPwmDuty_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null) return;

            float oldCt = (float)(sender as Forms.NumericUpDown).Value;

            // Example: with off = 20 and stored on = 80, entering 10 puts the control back to 80.
            if (oldCt < m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF)
            {
                (sender as Forms.NumericUpDown).Value = (decimal)(double)m_csCoolFanParam.SpeedControl_PwmDutyTurnON;
            }

            m_csCoolFanParam.SpeedControl_PwmDutyTurnON = (float)(sender as Forms.NumericUpDown).Value;

            if (m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF == 0.0)
            {
                if (m_hasInitialUI == true)
                {
                    if (m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF > m_csCoolFanParam.SpeedControl_PwmDutyTurnON)
                    {
                        MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            UpdateSpeedCurve();
        }

        /// <summary>
        /// The members keep their default order, so NO_FAULT = 0, HOCP = 1, SOCP = 2, LVP = 3, OVP
        /// = 4 and STALL1 to STALL4 = 5 to 8. These are the numeric codes compared with the
        /// device's fault word.
        /// </summary>
        private enum MotorFault
        {
            NO_FAULT, HOCP, SOCP, LVP, OVP, STALL1, STALL2, STALL3, STALL4
        }

        /// <summary>
        /// 判断故障 进入故障模式
        /// </summary>
        /// <param name="nFaultStatus"></param>
        private void UpdateFaultStatus(int nFaultStatus)
        {
            // Clearing first ensures a lamp from an earlier poll does not stay red when the fault
            // changes.
            ClearFaultStatus();
            if (nFaultStatus == (int)MotorFault.NO_FAULT)
            {
                
            }
            else if (nFaultStatus == (int)MotorFault.HOCP)
            {
                elps_Fault_HOCP.Fill = Brushes.Red;
            }
            else if (nFaultStatus == (int)MotorFault.SOCP)
            {
                elps_Fault_SOCP.Fill = Brushes.Red;
            }
            else if (nFaultStatus == (int)MotorFault.LVP)
            {
                elps_Fault_LVP.Fill = Brushes.Red;
            }
            else if (nFaultStatus == (int)MotorFault.OVP)
            {
                elps_Fault_OVP.Fill = Brushes.Red;
            }
            else if (nFaultStatus == (int)MotorFault.STALL1)
            {
                elps_Fault_Stall.Fill = Brushes.Red;
                label_StallDisplay.Content = "Stall1";
            }
            else if (nFaultStatus == (int)MotorFault.STALL2)
            {
                elps_Fault_Stall.Fill = Brushes.Red;
                label_StallDisplay.Content = "Stall2";
            }
            else if (nFaultStatus == (int)MotorFault.STALL3)
            {
                elps_Fault_Stall.Fill = Brushes.Red;
                label_StallDisplay.Content = "Stall3";
            }
            else if (nFaultStatus == (int)MotorFault.STALL4)
            {
                elps_Fault_Stall.Fill = Brushes.Red;
                label_StallDisplay.Content = "Stall4";
            }
            else
            {
                elps_Fault_Other.Fill = Brushes.Red;
            }
        }

        /// <summary>
        /// Resets every lamp to grey and the stall label to its plain text. It is the idle state
        /// that UpdateFaultStatus builds on.
        /// </summary>
        private void ClearFaultStatus()
        {
            elps_Fault_HOCP.Fill = Brushes.LightGray;
            elps_Fault_SOCP.Fill = Brushes.LightGray;
            elps_Fault_LVP.Fill = Brushes.LightGray;
            elps_Fault_OVP.Fill = Brushes.LightGray;
            elps_Fault_Stall.Fill = Brushes.LightGray;
            elps_Fault_Other.Fill = Brushes.LightGray;

            label_StallDisplay.Content = "Stall";
        }

        /// <summary>
        /// Clears the cached strings as well as the labels, so a checkbox toggled after a clear
        /// shows nothing until the next successful DisplayValue.
        /// </summary>
        private void ClearDisplayContent()
        {
            m_displayContent1 = null;
            m_displayContent2 = null;
            m_displayContent3 = null;
            m_displayContent4 = null;
            m_displayContent5 = null;

            txtBlock_Var1.Content = null;
            txtBlock_Var2.Content = null;
            txtBlock_Var3.Content = null;
            txtBlock_Var4.Content = null;
            txtBlock_Var5.Content = null;
        }

        /// <summary>
        /// Shows the last cached reading at once when the box is ticked. The Unchecked handler only
        /// blanks the label and keeps the cache.
        /// </summary>
        private void chk_Var1_Checked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var1.Content = m_displayContent1;
        }

        private void chk_Var1_Unchecked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var1.Content = null;
        }

        private void chk_Var2_Checked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var2.Content = m_displayContent2;
        }

        private void chk_Var2_Unchecked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var2.Content = null;
        }

        private void chk_Var3_Checked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var3.Content = m_displayContent3;
        }

        private void chk_Var3_Unchecked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var3.Content = null;
        }

        private void chk_Var4_Checked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var4.Content = m_displayContent4;
        }

        private void chk_Var4_Unchecked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var4.Content = null;
        }

        private void chk_Var5_Checked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var5.Content = m_displayContent5;
        }

        private void chk_Var5_Unchecked(object sender, RoutedEventArgs e)
        {
            txtBlock_Var5.Content = null;
        }

        /// <summary>
        /// Commits the BW value only when Enter is pressed. A CheckInputValid result of 1 replaces
        /// the text with the lower bound 0, any other nonzero result replaces it with 200, and the
        /// text is then stored as a ushort.
        /// </summary>
        private void textBox_BW_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        /// <summary>
        /// Same clamp-and-store as the Enter handler, but it runs on every focus loss, so a value
        /// typed without pressing Enter is still saved.
        /// </summary>
        private void textBox_BW_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW = Convert.ToUInt16((sender as TextBox).Text);
        }

        /// <summary>
        /// Uses the same 0 to 200 clamp as the BW box but writes ATO_BW_Run. The Run1 to Run4
        /// handlers below repeat this pattern, each for its own field.
        /// </summary>
        private void textBox_BW_Run_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW_Run = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_BW_Run_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW_Run = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_BW_Run1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW_Run1 = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_BW_Run1_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW_Run1 = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_BW_Run2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW_Run2 = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_BW_Run2_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW_Run2 = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_BW_Run3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW_Run3 = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_BW_Run3_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW_Run3 = Convert.ToUInt16((sender as TextBox).Text);
        }

        private void textBox_BW_Run4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 200);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "200";
                    }
                }

                m_csCoolFanParam.ATO_BW_Run4 = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_BW_Run4_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 200);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "200";
                }
            }

            m_csCoolFanParam.ATO_BW_Run4 = Convert.ToUInt16((sender as TextBox).Text);
        }

        /// <summary>
        /// Builds the code-file name from the diameter, shunt and gain selections, then lets the
        /// string overload check the file. It returns the name on success and an empty string
        /// otherwise.
        /// </summary>
        public string SetCodeFile()
        {
            string ret = "";
            string filename = "CoolingFanCode_6832_";

            // Every chain below sends any index not listed, including -1 for no selection, to its
            // last option.
            if (cmb_MotorDiameter.SelectedIndex == 0)
            {
                filename = filename + "D4";
            }
            else if (cmb_MotorDiameter.SelectedIndex == 1)
            {
                filename = filename + "D6";
            }
            else
            {
                filename = filename + "D8";
            }

            if (cmb_HW_RSHUNT.SelectedIndex == 0)
            {
                filename = filename + "R005";
            }
            else if (cmb_HW_RSHUNT.SelectedIndex == 1)
            {
                filename = filename + "R002";
            }
            else if (cmb_HW_RSHUNT.SelectedIndex == 2)
            {
                filename = filename + "R001";
            }
            else
            {
                filename = filename + "R00125";
            }

            if (cmb_HW_AMPGAIN.SelectedIndex == 0)
            {
                filename = filename + "Gain2";
            }
            else if (cmb_HW_AMPGAIN.SelectedIndex == 1)
            {
                filename = filename + "Gain4";
            }
            else if (cmb_HW_AMPGAIN.SelectedIndex == 2)
            {
                filename = filename + "Gain8";
            }
            else
            {
                filename = filename + "Gain16";
            }

            // Example: diameter index 1, shunt index 2 and gain index 0 give
            // "CoolingFanCode_6832_D6R001Gain2.bin".
            filename = filename + ".bin";

            int retStatus = SetCodeFile(filename);
            if (retStatus == 0)
            {
                ret = filename;
            }

            return ret;
        }

        /// <summary>
        /// Looks for fileName under the UserCode folder next to the application. It returns 0 after
        /// checking the file size and showing its CRC, or 1 after showing a message box.
        /// </summary>
        public int SetCodeFile(string fileName)
        {
            int ret = 0;

            // BaseDirectory ends with a path separator, so plain concatenation forms a valid path.
            string path = AppDomain.CurrentDomain.BaseDirectory + "UserCode\\" + fileName;

            if (System.IO.File.Exists(path))
            {
                long size = CommonFunc.GetFileSize(path);
                // Only files of exactly 16384 bytes are accepted. Any other size stops here before
                // the CRC and the displayed path change.
                if (size != (16 * 1024))
                {
                    System.Windows.MessageBox.Show("The file size is not 16 KB. Please choose a new file.", "File Size Unmatch", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return 1;
                }

                // The CRC covers the whole file from offset 0. It is kept in m_SrcCrcValue and
                // shown as four hex digits, for example 0x00AF.
                ushort Crc = CommonFunc.crc16_file(path, 0, (int)(new FileInfo(path).Length));

                m_SrcCrcValue = Crc;

                textBox_CodeFile.Text = path;
                label_SrcCrc.Content = "Bin__CRC: 0x" + Crc.ToString("X4");
            }
            else
            {
                //取最后一个'_'之后的部分作为标题
                int index = fileName.Length - 1;
                for (; index >= 0; index--)
                {
                    if (fileName[index] == '_')
                    {
                        break;
                    }
                }
                // The caption is the text between the last '_' and a four-character extension.
                // "CoolingFanCode_6832_D6R001Gain2.bin" gives "D6R001Gain2". With no '_', index is
                // -1 and the caption is the whole name minus its last four characters.
                string caption = fileName.Substring(index + 1, fileName.Length - 1 - index - 4);

                System.Windows.MessageBox.Show("File is not exist!", caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Stores the new shunt value first, then calls the optional handler, so a handler that
        /// rebuilds the bin file sees the updated parameter.
        /// </summary>
        private void cmb_HW_RSHUNT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetcmbHWRSHUNTValue();

            if (m_UpdateBinFileHandler != null)
            {
                m_UpdateBinFileHandler();
            }
        }

        private void GetcmbHWRSHUNTValue()
        {
            // Index to shunt value: 0 is 0.05, 1 is 0.02, 2 is 0.01 and 3 is 0.0125. Any other
            // index, such as -1, leaves the stored value unchanged.
            switch (cmb_HW_RSHUNT.SelectedIndex)
            {
                case 0:
                    m_csCoolFanParam.HardwareParam_HW_RSHUNT = 0.05;
                    break;
                case 1:
                    m_csCoolFanParam.HardwareParam_HW_RSHUNT = 0.02;
                    break;
                case 2:
                    m_csCoolFanParam.HardwareParam_HW_RSHUNT = 0.01;
                    break;
                case 3:
                    m_csCoolFanParam.HardwareParam_HW_RSHUNT = 0.0125;
                    break;
            }
        }

        /// <summary>
        /// Reverse of GetcmbHWRSHUNTValue. The value is compared as invariant-culture text so a
        /// comma decimal separator cannot break the match, and any value other than the three
        /// listed selects index 3.
        /// </summary>
        private void SetcmbHWRSHUNTValue()
        {
            string value = m_csCoolFanParam.HardwareParam_HW_RSHUNT.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (value == "0.05")
                cmb_HW_RSHUNT.SelectedIndex = 0;
            else if (value == "0.02")
                cmb_HW_RSHUNT.SelectedIndex = 1;
            else if (value == "0.01")
                cmb_HW_RSHUNT.SelectedIndex = 2;
            else
                cmb_HW_RSHUNT.SelectedIndex = 3;
        }

        /// <summary>
        /// The FG entry is clamped to 0 to 10 as a double and stored only when Enter is pressed. A
        /// result of 1 writes "0" and any other nonzero result writes "10".
        /// </summary>
        private void textBox_FG_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0.00, 10.00);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "10";
                    }
                }

                m_csCoolFanParam.FG = Convert.ToDouble((sender as TextBox).Text);
            }
        }

        /// <summary>
        /// Focus-loss version of the FG handler, so a typed value is saved even without Enter.
        /// </summary>
        private void textBox_FG_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0.00, 10.00);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "10";
                }
            }

            m_csCoolFanParam.FG = Convert.ToDouble((sender as TextBox).Text);
        }

        /// <summary>
        /// The motor loop RPM is clamped to 0 to 5000 and stored as a ushort on Enter. The
        /// LostFocus handler below applies the same rule.
        /// </summary>
        private void textBox_MotorLoopRPM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 5000);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "5000";
                    }
                }

                m_csCoolFanParam.StartParam_MotorLoopRPM = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_MotorLoopRPM_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 5000);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "5000";
                }
            }

            m_csCoolFanParam.StartParam_MotorLoopRPM = Convert.ToUInt16((sender as TextBox).Text);
        }

        /// <summary>
        /// The tailwind stall count is clamped to 0 to 3000 and stored as a ushort on Enter. The
        /// LostFocus handler below repeats this so that leaving the box also commits it.
        /// </summary>
        private void textBox_StallCountTailwind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int result = CheckInputValid((sender as TextBox).Text, 0, 3000);
                if (result != 0)
                {
                    if (result == 1)
                    {
                        (sender as TextBox).Text = "0";
                    }
                    else
                    {
                        (sender as TextBox).Text = "3000";
                    }
                }

                m_csCoolFanParam.Protection_StallCountTailwind = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_StallCountTailwind_LostFocus(object sender, RoutedEventArgs e)
        {
            int result = CheckInputValid((sender as TextBox).Text, 0, 3000);
            if (result != 0)
            {
                if (result == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "3000";
                }
            }

            m_csCoolFanParam.Protection_StallCountTailwind = Convert.ToUInt16((sender as TextBox).Text);
        }


        #endregion
    }
}
