/*
 * Binds an e-bike settings panel to the m_sEBikeCfg section of a parameter structure. Each group
 * of WPF radio buttons maps to a small numeric code, and each WinForms NumericUpDown maps to a
 * numeric field. SetParams takes the structure from the main window, and UpdateParamsToUI pushes
 * its values into the controls. UpdateUIToParams, or the per-control Click and ValueChanged
 * handlers, write edits back, and GetParams then assigns m_sEBikeCfg onto the main window's
 * structure. The write-back handlers do nothing while m_sParamCfg is null, so SetParams must run
 * before edits are recorded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using Prod_SyteTro;

namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for EBikeUC2.xaml
    /// </summary>
    public partial class EBikeUC2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Cached in the constructor; GetParams and SetParams exchange the parameter structure
        /// through it.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Set to each NumericUpDown just before UpdateParamsToUI assigns its Value, so the catch
        /// block there knows which box failed; afterwards it keeps pointing at the last box
        /// assigned.
        /// </summary>
        public object m_obCtrl = null;

        /// <summary>
        /// The parameter set this panel edits. SetParams fills it, and every Click and ValueChanged
        /// handler below returns early while it is null.
        /// </summary>
        public ParamStructureDef m_sParamCfg
        {
            set;
            get;
        }

        public EBikeUC2()
        {
            InitializeComponent();
            // The cast throws InvalidCastException if the application's main window is of another
            // type.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
        }

        /// <summary>
        /// Checks option 0 in every group. Each Checked handler then disables the matching number
        /// box; for example, rb_Boost_N disables both boost boxes.
        /// </summary>
        private void InitRadioButton()
        {
            rb_Back_N.IsChecked = true;
            rb_Brake_PowerOff.IsChecked = true;
            rb_Cruise_N.IsChecked = true;
            rb_Boost_N.IsChecked = true;
            rb_Stall_N.IsChecked = true;
            rb_AlarmSpeed_N.IsChecked = true;
            rb_FlyProtectM_N.IsChecked = true;
        }

        /// <summary>
        /// UI控件的值更新到参数结构体中的
        /// </summary>
        public void UpdateUIToParams()
        {
            // Back
            if (rb_Back_N.IsChecked.Value == true)
            {
                // Codes follow the order of the buttons in a group, starting at 0. If no button in
                // a group is checked, the field keeps its previous value.
                m_sParamCfg.m_sEBikeCfg.byBackMode = 0;
            }
            else if (rb_Back_Stop.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBackMode = 1;
            }
            else if (rb_Back_Run.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBackMode = 2;
            }
            // Converting decimal to byte drops the fraction (12.7 becomes 12) and throws
            // OverflowException outside 0 to 255, so the box's range has to fit the field.
            m_sParamCfg.m_sEBikeCfg.byBackSpeed = (byte)nud_BackSpeed.Value;

            // Brake
            if (rb_Brake_PowerOff.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBrakeMode = 0;
            }
            else if (rb_Brake_ABS.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBrakeMode = 1;
            }
            // The same truncation applies, with the short range of -32768 to 32767.
            m_sParamCfg.m_sEBikeCfg.i16ABSPower = (short)nud_ABSPower.Value;

            // Cruise
            if (rb_Cruise_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 0;
            }
            else if (rb_Cruise_Auto.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 1;
            }
            else if (rb_Cruise_Key.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 2;
            }
            // Time values stay decimal, so fractions are kept as entered.
            m_sParamCfg.m_sEBikeCfg.dcCruiseTime = nud_CruiseTime.Value;

            // Boost
            if (rb_Boost_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 0;
            }
            else if (rb_Boost_CW.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 1;
            }
            else if (rb_Boost_CCW.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 2;
            }
            m_sParamCfg.m_sEBikeCfg.byBoostPower = (byte)nud_BoostPower.Value;
            // Both boost boxes are written whatever the mode, even while they are disabled.
            m_sParamCfg.m_sEBikeCfg.byBoostTrigSense = (byte)nud_BoostTrigSense.Value;

            // Stall
            if (rb_Stall_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 0;
            }
            else if (rb_Stall_Shutdown.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 1;
            }
            else if (rb_Stall_PowerOff.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 2;
            }
            m_sParamCfg.m_sEBikeCfg.dcStallDetectTime = nud_StallDetectTime.Value;

            // AlarmSpeed
            if (rb_AlarmSpeed_N.IsChecked.Value == true)
            {
                // The six alarm speed codes run from 0 for the N button to 5 for fastest.
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 0;
            }
            else if (rb_AlarmSpeed_Slowest.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 1;
            }
            else if (rb_AlarmSpeed_Slower.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 2;
            }
            else if (rb_AlarmSpeed_Normal.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 3;
            }
            else if (rb_AlarmSpeed_faster.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 4;
            }
            else if (rb_AlarmSpeed_fastest.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 5;
            }
            m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit = (byte)nud_AlarmCurrLimit.Value;

            // FlyProtectMode
            if (rb_FlyProtectM_N.IsChecked.Value == true)
            {
                // This group has no number box, so only the mode code is written.
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 0;
            }
            else if (rb_FlyProtectM_PowerOn.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 1;
            }
            else if (rb_FlyProtectM_Run.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 2;
            }
            else if (rb_FlyProtectM_PaR.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 3;
            }
        }

        /// <summary>
        /// 参数更新到UI
        /// </summary>
        public void UpdateParamsToUI()
        {
            // Each radio button is set to whether the stored code equals its index. A code outside
            // the group's range, for example byBackMode 3, leaves every button in that group
            // unchecked. Setting IsChecked to true raises Checked, so each box's enabled state
            // follows the loaded mode.
            try
            {
                // Back
                rb_Back_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBackMode == 0);
                rb_Back_Stop.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBackMode == 1);
                rb_Back_Run.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBackMode == 2);
                // NumericUpDown throws ArgumentOutOfRangeException when Value is outside
                // Minimum..Maximum. Recording the box first lets the catch block mark the one that
                // failed.
                m_obCtrl = nud_BackSpeed;
                // Assigning Value raises ValueChanged when the value changes, which writes the
                // same number back into m_sParamCfg.
                nud_BackSpeed.Value = m_sParamCfg.m_sEBikeCfg.byBackSpeed;

                // Brake
                rb_Brake_PowerOff.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBrakeMode == 0);
                rb_Brake_ABS.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBrakeMode == 1);
                m_obCtrl = nud_ABSPower;
                // i16ABSPower may be negative, so this box's Minimum decides whether a stored
                // negative value loads.
                nud_ABSPower.Value = m_sParamCfg.m_sEBikeCfg.i16ABSPower;

                // Cruise
                rb_Cruise_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byCruiseMode == 0);
                rb_Cruise_Auto.IsChecked = (m_sParamCfg.m_sEBikeCfg.byCruiseMode == 1);
                rb_Cruise_Key.IsChecked = (m_sParamCfg.m_sEBikeCfg.byCruiseMode == 2);
                m_obCtrl = nud_CruiseTime;
                nud_CruiseTime.Value = m_sParamCfg.m_sEBikeCfg.dcCruiseTime;

                // Boost
                rb_Boost_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBoostMode == 0);
                rb_Boost_CW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBoostMode == 1);
                rb_Boost_CCW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byBoostMode == 2);
                m_obCtrl = nud_BoostPower;
                nud_BoostPower.Value = m_sParamCfg.m_sEBikeCfg.byBoostPower;
                m_obCtrl = nud_BoostTrigSense;
                // Boost power and trigger sense are tracked separately, so either one can be the
                // box highlighted on failure.
                nud_BoostTrigSense.Value = m_sParamCfg.m_sEBikeCfg.byBoostTrigSense;

                // Stall
                rb_Stall_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byStallProtectMode == 0);
                rb_Stall_Shutdown.IsChecked = (m_sParamCfg.m_sEBikeCfg.byStallProtectMode == 1);
                rb_Stall_PowerOff.IsChecked = (m_sParamCfg.m_sEBikeCfg.byStallProtectMode == 2);
                m_obCtrl = nud_StallDetectTime;
                nud_StallDetectTime.Value = m_sParamCfg.m_sEBikeCfg.dcStallDetectTime;

                // AlarmSpeed
                rb_AlarmSpeed_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 0);
                rb_AlarmSpeed_Slowest.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 1);
                rb_AlarmSpeed_Slower.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 2);
                rb_AlarmSpeed_Normal.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 3);
                rb_AlarmSpeed_faster.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 4);
                rb_AlarmSpeed_fastest.IsChecked = (m_sParamCfg.m_sEBikeCfg.byAlarmSpeed == 5);
                m_obCtrl = nud_AlarmCurrLimit;
                nud_AlarmCurrLimit.Value = m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit;

                // FlyProtectMode
                rb_FlyProtectM_N.IsChecked = (m_sParamCfg.m_sEBikeCfg.byFlyProtectMode == 0);
                rb_FlyProtectM_PowerOn.IsChecked = (m_sParamCfg.m_sEBikeCfg.byFlyProtectMode == 1);
                rb_FlyProtectM_Run.IsChecked = (m_sParamCfg.m_sEBikeCfg.byFlyProtectMode == 2);
                rb_FlyProtectM_PaR.IsChecked = (m_sParamCfg.m_sEBikeCfg.byFlyProtectMode == 3);
            }
            catch (Exception ex)
            {
                // The first failing assignment ends the whole update, so every control after it
                // keeps its previous state. The failing box is then shown in red and set to its
                // Minimum.
                LOG.Write(ex.ToString());
                System.Windows.MessageBox.Show("Update EBike setting2 parameters failed." + ex.ToString());
                (m_obCtrl as NumericUpDown).ForeColor = System.Drawing.Color.Red;
                (m_obCtrl as NumericUpDown).Value = (m_obCtrl as NumericUpDown).Minimum;
            }
        }

        public void ClearErrorHighLight()
        {
            // Passes every child of myGrid1, together with black, to CommonFunc.SetForeColor. The
            // catch in UpdateParamsToUI is where a box is turned red.
            CommonFunc.SetForeColor(myGrid1.Children, System.Drawing.Color.Black);
        }

        /// <summary>
        /// Sets each number box to its own Minimum; the fly-protect group has none. Each assignment
        /// that changes a value raises that box's ValueChanged.
        /// </summary>
        public void SetAllNudValueMin()
        {
            // Back
            nud_BackSpeed.Value = nud_BackSpeed.Minimum;

            // Brake
            nud_ABSPower.Value = nud_ABSPower.Minimum;

            // Cruise
            nud_CruiseTime.Value = nud_CruiseTime.Minimum;

            // Boost
            nud_BoostPower.Value = nud_BoostPower.Minimum;
            nud_BoostTrigSense.Value = nud_BoostTrigSense.Minimum;

            // Stall
            nud_StallDetectTime.Value = nud_StallDetectTime.Minimum;

            // AlarmSpeed
            nud_AlarmCurrLimit.Value = nud_AlarmCurrLimit.Minimum;

        }

        public void GetParams()
        {
            // Only the e-bike section is assigned to the main window's structure; its other
            // sections are not touched here.
            mainWindow.m_sParamCfg.m_sEBikeCfg = m_sParamCfg.m_sEBikeCfg;
        }

        public void SetParams()
        {
            // Takes the whole structure from the main window. Call this before UpdateParamsToUI or
            // UpdateUIToParams, since both read m_sParamCfg.
            m_sParamCfg = mainWindow.m_sParamCfg;
        }

        private void rb_Back_N_Checked(object sender, RoutedEventArgs e)
        {
            // Option 0 of a group disables that group's box, and the group's other options enable
            // it again. The same pattern holds for brake, cruise, boost, stall and alarm speed.
            nud_BackSpeed.Enabled = false;
        }

        private void rb_Back_Stop_Checked(object sender, RoutedEventArgs e)
        {
            nud_BackSpeed.Enabled = true;
        }

        private void rb_Back_Run_Checked(object sender, RoutedEventArgs e)
        {
            nud_BackSpeed.Enabled = true;
        }

        private void rb_Brake_PowerOff_Checked(object sender, RoutedEventArgs e)
        {
            nud_ABSPower.Enabled = false;
        }

        private void rb_Brake_ABS_Checked(object sender, RoutedEventArgs e)
        {
            nud_ABSPower.Enabled = true;
        }

        private void rb_Cruise_N_Checked(object sender, RoutedEventArgs e)
        {
            nud_CruiseTime.Enabled = false;
        }

        private void rb_Cruise_Auto_Checked(object sender, RoutedEventArgs e)
        {
            nud_CruiseTime.Enabled = true;
        }

        private void rb_Cruise_Key_Checked(object sender, RoutedEventArgs e)
        {
            nud_CruiseTime.Enabled = true;
        }

        private void rb_Boost_N_Checked(object sender, RoutedEventArgs e)
        {
            // Boost mode 0 disables both boost boxes at once; CW and CCW enable both.
            nud_BoostPower.Enabled = false;
            nud_BoostTrigSense.Enabled = false;
        }

        private void rb_Boost_CW_Checked(object sender, RoutedEventArgs e)
        {
            nud_BoostPower.Enabled = true;
            nud_BoostTrigSense.Enabled = true;
        }

        private void rb_Boost_CCW_Checked(object sender, RoutedEventArgs e)
        {
            nud_BoostPower.Enabled = true;
            nud_BoostTrigSense.Enabled = true;
        }

        private void rb_Stall_N_Checked(object sender, RoutedEventArgs e)
        {
            nud_StallDetectTime.Enabled = false;
        }

        private void rb_Stall_Shutdown_Checked(object sender, RoutedEventArgs e)
        {
            nud_StallDetectTime.Enabled = true;
        }

        private void rb_Stall_PowerOff_Checked(object sender, RoutedEventArgs e)
        {
            nud_StallDetectTime.Enabled = true;
        }

        private void rb_AlarmSpeed_N_Checked(object sender, RoutedEventArgs e)
        {
            // Each of the five non-zero alarm speeds enables the current-limit box; only N
            // disables it.
            nud_AlarmCurrLimit.Enabled = false;
        }

        private void rb_AlarmSpeed_Slowest_Checked(object sender, RoutedEventArgs e)
        {
            nud_AlarmCurrLimit.Enabled = true;
        }

        private void rb_AlarmSpeed_Slower_Checked(object sender, RoutedEventArgs e)
        {
            nud_AlarmCurrLimit.Enabled = true;
        }

        private void rb_AlarmSpeed_Normal_Checked(object sender, RoutedEventArgs e)
        {
            nud_AlarmCurrLimit.Enabled = true;
        }

        private void rb_AlarmSpeed_faster_Checked(object sender, RoutedEventArgs e)
        {
            nud_AlarmCurrLimit.Enabled = true;
        }

        private void rb_AlarmSpeed_fastest_Checked(object sender, RoutedEventArgs e)
        {
            nud_AlarmCurrLimit.Enabled = true;
        }

        private void rb_BackMode_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised by user clicks but not when IsChecked is set in code, so
            // UpdateParamsToUI never passes through here. The mode is stored at once instead of
            // waiting for UpdateUIToParams.
            if (m_sParamCfg == null) return;

            if (rb_Back_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBackMode = 0;
            }
            else if (rb_Back_Stop.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBackMode = 1;
            }
            else if (rb_Back_Run.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBackMode = 2;
            }
        }

        private void nud_BackSpeed_ValueChanged(object sender, EventArgs e)
        {
            // ValueChanged also fires when code assigns Value, as in UpdateParamsToUI or
            // SetAllNudValueMin. The byte conversion truncates fractions as in UpdateUIToParams.
            if (m_sParamCfg == null) return;

            m_sParamCfg.m_sEBikeCfg.byBackSpeed = (byte)nud_BackSpeed.Value;
        }

        private void rb_BrakeMode_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            if (rb_Brake_PowerOff.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBrakeMode = 0;
            }
            else if (rb_Brake_ABS.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBrakeMode = 1;
            }
        }

        private void nud_ABSPower_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            // Same rule as in UpdateUIToParams: the value is truncated to short and throws outside
            // its range.
            m_sParamCfg.m_sEBikeCfg.i16ABSPower = (short)nud_ABSPower.Value;
        }

        private void rb_CruiseMode_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            if (rb_Cruise_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 0;
            }
            else if (rb_Cruise_Auto.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 1;
            }
            else if (rb_Cruise_Key.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = 2;
            }
        }

        private void nud_CruiseTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            // Stored as decimal without conversion, so no truncation happens here.
            m_sParamCfg.m_sEBikeCfg.dcCruiseTime = nud_CruiseTime.Value;
        }

        private void rb_BoostMode_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            if (rb_Boost_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 0;
            }
            else if (rb_Boost_CW.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 1;
            }
            else if (rb_Boost_CCW.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byBoostMode = 2;
            }
        }

        private void nud_BoostPower_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            // Truncated to byte; for example, 7.9 is stored as 7.
            m_sParamCfg.m_sEBikeCfg.byBoostPower = (byte)nud_BoostPower.Value;
        }

        private void nud_BoostTrigSense_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            m_sParamCfg.m_sEBikeCfg.byBoostTrigSense = (byte)nud_BoostTrigSense.Value;
        }

        private void rb_StallMode_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            if (rb_Stall_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 0;
            }
            else if (rb_Stall_Shutdown.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 1;
            }
            else if (rb_Stall_PowerOff.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = 2;
            }
        }

        private void nud_StallDetectTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            // Stored as decimal, like the cruise time.
            m_sParamCfg.m_sEBikeCfg.dcStallDetectTime = nud_StallDetectTime.Value;
        }

        private void rb_AlarmSpeed_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            // The same 0 to 5 order as in UpdateUIToParams. If no alarm button is checked, the old
            // code remains.
            if (rb_AlarmSpeed_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 0;
            }
            else if (rb_AlarmSpeed_Slowest.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 1;
            }
            else if (rb_AlarmSpeed_Slower.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 2;
            }
            else if (rb_AlarmSpeed_Normal.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 3;
            }
            else if (rb_AlarmSpeed_faster.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 4;
            }
            else if (rb_AlarmSpeed_fastest.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = 5;
            }
        }

        private void nud_AlarmCurrLimit_ValueChanged(object sender, EventArgs e)
        {
            if (m_sParamCfg == null) return;

            // The current limit is written even when alarm speed is 0 and the box is disabled.
            m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit = (byte)nud_AlarmCurrLimit.Value;
        }

        private void rb_FlyProtectMode_Click(object sender, RoutedEventArgs e)
        {
            if (m_sParamCfg == null) return;

            if (rb_FlyProtectM_N.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 0;
            }
            else if (rb_FlyProtectM_PowerOn.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 1;
            }
            else if (rb_FlyProtectM_Run.IsChecked.Value == true)
            {
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 2;
            }
            else if (rb_FlyProtectM_PaR.IsChecked.Value == true)
            {
                // Code 3 is the highest fly-protect code. UpdateParamsToUI checks none of these
                // four buttons for any larger value.
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = 3;
            }
        }

        private void nud_TextChanged(object sender, EventArgs e)
        {
            // Parses the typed text with the current culture and assigns it to Value. Empty or
            // non-numeric text, or a number outside Minimum..Maximum (where the Value setter
            // throws), falls back to Minimum. For example, with Minimum 0, typing "abc" gives 0.
            UpDownBase txt = sender as UpDownBase;
            try
            {
                (sender as NumericUpDown).Value = decimal.Parse(txt.Text);
            }
            catch
            {
                (sender as NumericUpDown).Value = (sender as NumericUpDown).Minimum;
            }
        }
    }
}
