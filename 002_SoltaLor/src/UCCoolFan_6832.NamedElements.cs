/*
 * Builds, in code, the named WPF controls and hosted Windows Forms controls that this partial
 * UserControl reaches through its internal fields, and attaches each control's event handlers.
 * InitializeNamedElements is the only place these fields are assigned. It works through them in
 * declaration order, calling small factory helpers that create a control, set its Name and
 * subscribe the handlers passed in. Parameter text boxes get per-field KeyDown and LostFocus
 * handlers, plus a mouse-enter handler that is usually the shared textBox_MouseEnter. No control
 * is put into a parent or visual tree here, so the fields are usable only after
 * InitializeNamedElements runs and other code attaches them to a layout.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Shapes;

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {
        /// <summary>
        /// Every field from here to btn_Verify stays null until InitializeNamedElements assigns it.
        /// Being internal, the fields can be read by other types in the same assembly, and any
        /// access before that call sees null.
        /// </summary>
        internal TextBox textBox_RS;
        internal TextBox textBox_LD;
        internal TextBox textBox_Ke;
        /// <summary>
        /// Combo boxes report changes only through SelectionChanged, which WPF raises when code
        /// sets SelectedIndex or SelectedItem as well as when the user picks, so preselecting an
        /// item after wiring runs the handler.
        /// </summary>
        internal ComboBox cmb_MotorDiameter;
        internal TextBox textBox_PolePairs;
        internal ComboBox cmb_HW_RSHUNT;
        internal TextBox textBox_RV1;
        internal TextBox textBox_RV2;
        internal ComboBox cmb_HW_AMPGAIN;
        internal ComboBox cmb_HW_RV_MODE;
        internal TextBox textBox_PWM_FREQUENCY;
        internal TextBox textBox_AlignTime;
        internal TextBox textBox_AlignAngle;
        internal TextBox textBox_AlignDQValue;
        internal TextBox textBox_TailWindStartSpeed;
        internal TextBox textBox_TailWindHighSpeedThreshold;
        internal TextBox textBox_TailWindAlignTime;
        /// <summary>
        /// textBox_TailWindDQKP and textBox_DQKP_TailWind, like the KI pair below them, are
        /// separate boxes with separate KeyDown and LostFocus handlers; nothing in this file links
        /// their values.
        /// </summary>
        internal TextBox textBox_TailWindDQKP;
        internal TextBox textBox_DQKP_TailWind;
        internal TextBox textBox_TailWindDQKI;
        internal TextBox textBox_DQKI_TailWind;
        internal TextBox textBox_TailWindSpeedKP;
        internal TextBox textBox_TailWindSpeedKI;
        internal TextBox textBox_IQTailWindCCWRunCURRENT;
        internal TextBox textBox_PWM_DEADTIME;
        internal TextBox textBox_MIN_WIND_TIME;
        internal TextBox textBox_StartDelayTime;
        internal TextBox textBox_OpenAccCnt;
        internal TextBox textBox_OpenACC;
        internal TextBox textBox_OmegaRampACC;
        internal TextBox textBox_OmegaAccMin;
        internal TextBox textBox_OmegaAccEnd;
        internal TextBox textBox_IQStartCurrent;
        internal TextBox textBox_IQRunCurrent;
        internal TextBox textBox_Speed_SMOMIN_RPM;
        internal TextBox textBox_MotorLoopRPM;
        internal TextBox textBox_SMO_OffsetDegree;
        /// <summary>
        /// Radio buttons subscribe only Checked, so a change of choice shows up through the button
        /// that becomes checked, never through the one that is cleared.
        /// </summary>
        internal RadioButton rb_SpeedRun_Disable;
        internal RadioButton rb_SpeedRun_Enable;
        internal TextBox textBox_SpeedRefreshTime;
        internal RadioButton rb_SpeedRun_CW;
        internal RadioButton rb_SpeedRun_CCW;
        /// <summary>
        /// Each host_* field holds the WindowsFormsHost that wraps the NumericUpDown declared after
        /// it; the host is the WPF element for layout, while the value and the ValueChanged handler
        /// live on the inner control.
        /// </summary>
        internal WindowsFormsHost host_Speed_KP;
        internal System.Windows.Forms.NumericUpDown nud_Speed_KP;
        internal WindowsFormsHost host_Speed_KI;
        internal System.Windows.Forms.NumericUpDown nud_Speed_KI;
        internal TextBox textBox_SOUTMIN;
        internal TextBox textBox_SOUTMAX;
        internal RadioButton rb_SpeedControl_NOTYPE;
        internal RadioButton rb_SpeedControl_FGTYPE;
        internal RadioButton rb_SpeedControl_RDTYPE;
        internal TextBox textBox_FG;
        internal ComboBox cmb_MotorBrakeMode;
        internal TextBox textBox_BW;
        internal TextBox textBox_BW_Run;
        internal TextBox textBox_BW_Run1;
        internal TextBox textBox_BW_Run2;
        internal TextBox textBox_BW_Run3;
        internal TextBox textBox_BW_Run4;
        internal RadioButton rb_CurLimit_Disable;
        internal RadioButton rb_CurLimit_Enable;
        internal ComboBox cmb_CurLimitSource;
        internal TextBox textBox_CurrentLimitThreshold;
        internal GroupBox GroupBox_WattLimit;
        internal RadioButton rb_WattLimit_Disable;
        internal RadioButton rb_WattLimit_Enable;
        internal TextBox textBox_DecValue;
        internal TextBox textBox_WattLimitThreshold;
        internal TextBox textBox_OverSoftCurrentValue;
        internal TextBox textBox_DAC_OverCurValue;
        internal TextBox textBox_OverCurrentRecoverTime;
        internal RadioButton rb_Protection_Disable1;
        internal RadioButton rb_Protection_Enable1;
        internal TextBox textBox_OverProtectVoltage;
        internal TextBox textBox_OverRecoverVoltage;
        internal TextBox textBox_UnderProtectVoltage;
        internal TextBox textBox_UnderRecoverVoltage;
        internal RadioButton rb_Protection_Disable2;
        internal RadioButton rb_Protection_Enable2;
        /// <summary>
        /// host_KP wraps nud_StallSensitivity, so the host's name and the hosted control's name do
        /// not share a stem.
        /// </summary>
        internal WindowsFormsHost host_KP;
        internal System.Windows.Forms.NumericUpDown nud_StallSensitivity;
        internal TextBox textBox_StallRecoverTime;
        internal RadioButton rb_Protection_Disable3;
        internal RadioButton rb_Protection_Enable3;
        internal TextBox textBox_StallretryStartCount;
        internal TextBox textBox_StallCountTailwind;
        internal TextBox textBox_StallCountStatic;
        internal TabItem tabItem_SpeedCurve;
        /// <summary>
        /// A Windows Forms grid stored directly, with no WindowsFormsHost created for it in this
        /// file.
        /// </summary>
        internal System.Windows.Forms.DataGridView dgv_SpeedCurve;
        internal RadioButton rb_SpeedControl_Disable;
        internal RadioButton rb_SpeedControl_Enable;
        internal RadioButton rb_SpeedControl_Disable1;
        internal RadioButton rb_SpeedControl_Enable1;
        internal RadioButton rb_SpeedControl_PwmMode;
        internal RadioButton rb_SpeedControl_NoneMode;
        internal TextBox textBox_MotorMinSpeed;
        internal TextBox textBox_MotorMaxSpeed;
        internal Grid grid_Curve;
        internal ContentControl cc_SpeedCurve;
        internal Label lb_Input;
        internal Label lb_Output;
        internal TextBox tb_CurSpeed;
        /// <summary>
        /// These two up-downs, unlike the speed-gain and stall-sensitivity ones, get no
        /// WindowsFormsHost here.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown nud_OffPwmDuty;
        internal System.Windows.Forms.NumericUpDown nud_OnPwmDuty;
        internal TextBox textBox_NoneModeSpeed;
        internal TextBox textBox_PointNum;
        internal Button btn_ResetSpeedCurve;
        internal Button btn_RefreshSpeedCurve;
        /// <summary>
        /// Each chk_VarN is followed by the Label txtBlock_VarN; despite the prefix these fields
        /// are Labels, not TextBlocks.
        /// </summary>
        internal CheckBox chk_Var1;
        internal Label txtBlock_Var1;
        internal CheckBox chk_Var2;
        internal Label txtBlock_Var2;
        internal CheckBox chk_Var3;
        internal Label txtBlock_Var3;
        internal CheckBox chk_Var4;
        internal Label txtBlock_Var4;
        internal CheckBox chk_Var5;
        internal Label txtBlock_Var5;
        /// <summary>
        /// The fault ellipses and label_StallDisplay receive no handlers and are created with no
        /// Fill, Stroke or size, so they stay invisible until styled elsewhere.
        /// </summary>
        internal Ellipse elps_Fault_HOCP;
        internal Ellipse elps_Fault_SOCP;
        internal Ellipse elps_Fault_LVP;
        internal Ellipse elps_Fault_OVP;
        internal Ellipse elps_Fault_Stall;
        internal Label label_StallDisplay;
        internal Ellipse elps_Fault_Other;
        /// <summary>
        /// textBox_CodeFile, like tb_CurSpeed and the three count boxes, is a plain TextBox with no
        /// handlers, not one built by CreateParamTextBox.
        /// </summary>
        internal TextBox textBox_CodeFile;
        internal Label label_SrcCrc;
        internal Button btn_Open;
        internal Ellipse ellipse_Verify;
        internal TextBlock textBlock_TargetCrc;
        internal CheckBox checkBox_EnableWritingMode;
        internal Button btn_WriteEfuse;
        internal TextBox textBox_TotalCnt;
        internal TextBox textBox_PassedCnt;
        internal TextBox textBox_FailedCnt;
        internal Button btn_Verify;

        /// <summary>
        /// Creates a text box with the given Name and attaches its commit handlers. keyDown and
        /// lostFocus are always subscribed. mouseEnter is optional: textBox_DecValue,
        /// textBox_WattLimitThreshold and textBox_PointNum pass null, and every other caller passes
        /// a handler. Setting Name in code does not register the box in a WPF name scope, so
        /// FindName will not find it unless it is registered separately.
        /// </summary>
        private TextBox CreateParamTextBox(string name, KeyEventHandler keyDown, RoutedEventHandler lostFocus, MouseEventHandler mouseEnter)
        {
            TextBox textBox = new TextBox { Name = name };
            textBox.KeyDown += keyDown;
            textBox.LostFocus += lostFocus;
            // Skipping the subscription on null leaves the box with no hover handler at all,
            // rather than subscribing a null delegate.
            if (mouseEnter != null)
            {
                textBox.MouseEnter += mouseEnter;
            }
            return textBox;
        }

        /// <summary>
        /// GroupName is left unset, so WPF groups radio buttons by their shared parent panel; which
        /// buttons exclude each other therefore depends on where they are placed later.
        /// </summary>
        private RadioButton CreateRadioButton(string name, RoutedEventHandler checkedHandler)
        {
            RadioButton radioButton = new RadioButton { Name = name };
            radioButton.Checked += checkedHandler;
            return radioButton;
        }

        /// <summary>
        /// The handler is wired before any items exist, so filling Items does not fire it, but the
        /// first selection made afterward in code does.
        /// </summary>
        private ComboBox CreateComboBox(string name, SelectionChangedEventHandler selectionChanged)
        {
            ComboBox comboBox = new ComboBox { Name = name };
            comboBox.SelectionChanged += selectionChanged;
            return comboBox;
        }

        /// <summary>
        /// Both transitions are wired, so the two handlers together follow the full on/off state.
        /// IsThreeState stays false by default, so a click never reaches the indeterminate state.
        /// </summary>
        private CheckBox CreateCheckBox(string name, RoutedEventHandler checkedHandler, RoutedEventHandler uncheckedHandler)
        {
            CheckBox checkBox = new CheckBox { Name = name };
            checkBox.Checked += checkedHandler;
            checkBox.Unchecked += uncheckedHandler;
            return checkBox;
        }

        /// <summary>
        /// One Click handler per button; Click is raised both for a mouse release over the button
        /// and for keyboard activation.
        /// </summary>
        private Button CreateButton(string name, RoutedEventHandler click)
        {
            Button button = new Button { Name = name };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Unlike the WPF helpers, this takes no name and leaves the control unnamed, with the
        /// Windows Forms defaults of Minimum 0, Maximum 100, no decimal places and Value 0.
        /// ValueChanged fires for programmatic changes too. If Value is 80 and code lowers Maximum
        /// to 50, Value is clamped to 50 and the handler runs. Setting Value outside
        /// Minimum..Maximum throws ArgumentOutOfRangeException, so set the range before the value.
        /// </summary>
        private System.Windows.Forms.NumericUpDown CreateNumericUpDown(EventHandler valueChanged)
        {
            System.Windows.Forms.NumericUpDown numericUpDown = new System.Windows.Forms.NumericUpDown();
            numericUpDown.ValueChanged += valueChanged;
            return numericUpDown;
        }

        /// <summary>
        /// Creates every named element in field-declaration order and subscribes its handlers
        /// before the control has any content or parent, so filling text, items or checks later
        /// will run those handlers. Calling it again replaces every field with a fresh, unparented
        /// control; controls already placed in a layout keep their old handlers but can no longer
        /// be reached through these fields.
        /// </summary>
        private void InitializeNamedElements()
        {
            // The motor and hardware parameter boxes that follow share the same pattern: a
            // per-field KeyDown and LostFocus pair and the shared textBox_MouseEnter.
            textBox_RS = CreateParamTextBox("textBox_RS", textBox_RS_KeyDown, textBox_RS_LostFocus, textBox_MouseEnter);
            textBox_LD = CreateParamTextBox("textBox_LD", textBox_LD_KeyDown, textBox_LD_LostFocus, textBox_MouseEnter);
            textBox_Ke = CreateParamTextBox("textBox_Ke", textBox_Ke_KeyDown, textBox_Ke_LostFocus, textBox_MouseEnter);
            cmb_MotorDiameter = CreateComboBox("cmb_MotorDiameter", cmb_MotorDiameter_SelectionChanged);
            textBox_PolePairs = CreateParamTextBox("textBox_PolePairs", textBox_PolePairs_KeyDown, textBox_PolePairs_LostFocus, textBox_MouseEnter);
            cmb_HW_RSHUNT = CreateComboBox("cmb_HW_RSHUNT", cmb_HW_RSHUNT_SelectionChanged);
            textBox_RV1 = CreateParamTextBox("textBox_RV1", textBox_RV1_KeyDown, textBox_RV1_LostFocus, textBox_MouseEnter);
            textBox_RV2 = CreateParamTextBox("textBox_RV2", textBox_RV2_KeyDown, textBox_RV2_LostFocus, textBox_MouseEnter);
            cmb_HW_AMPGAIN = CreateComboBox("cmb_HW_AMPGAIN", cmb_HW_AMPGAIN_SelectionChanged);
            cmb_HW_RV_MODE = CreateComboBox("cmb_HW_RV_MODE", cmb_HW_RV_MODE_SelectionChanged);
            textBox_PWM_FREQUENCY = CreateParamTextBox("textBox_PWM_FREQUENCY", textBox_PWM_FREQUENCY_KeyDown, textBox_PWM_FREQUENCY_LostFocus, textBox_MouseEnter);
            textBox_AlignTime = CreateParamTextBox("textBox_AlignTime", textBox_AlignTime_KeyDown, textBox_AlignTime_LostFocus, textBox_MouseEnter);
            textBox_AlignAngle = CreateParamTextBox("textBox_AlignAngle", textBox_AlignAngle_KeyDown, textBox_AlignAngle_LostFocus, textBox_MouseEnter);
            textBox_AlignDQValue = CreateParamTextBox("textBox_AlignDQValue", textBox_AlignDQValue_KeyDown, textBox_AlignDQValue_LostFocus, textBox_MouseEnter);
            textBox_TailWindStartSpeed = CreateParamTextBox("textBox_TailWindStartSpeed", textBox_TailWindStartSpeed_KeyDown, textBox_TailWindStartSpeed_LostFocus, textBox_MouseEnter);
            // Nine boxes, this one, SOUTMAX, CurrentLimitThreshold, OverSoftCurrentValue,
            // DAC_OverCurValue and the four voltage boxes, get their own mouse-enter handler in
            // place of the shared textBox_MouseEnter.
            textBox_TailWindHighSpeedThreshold = CreateParamTextBox("textBox_TailWindHighSpeedThreshold", textBox_TailWindHighSpeedThreshold_KeyDown, textBox_TailWindHighSpeedThreshold_LostFocus, textBox_TailWindHighSpeedThreshold_MouseEnter);
            textBox_TailWindAlignTime = CreateParamTextBox("textBox_TailWindAlignTime", textBox_TailWindAlignTime_KeyDown, textBox_TailWindAlignTime_LostFocus, textBox_MouseEnter);
            textBox_TailWindDQKP = CreateParamTextBox("textBox_TailWindDQKP", textBox_TailWindDQKP_KeyDown, textBox_TailWindDQKP_LostFocus, textBox_MouseEnter);
            textBox_DQKP_TailWind = CreateParamTextBox("textBox_DQKP_TailWind", textBox_DQKP_TailWind_KeyDown, textBox_DQKP_TailWind_LostFocus, textBox_MouseEnter);
            textBox_TailWindDQKI = CreateParamTextBox("textBox_TailWindDQKI", textBox_TailWindDQKI_KeyDown, textBox_TailWindDQKI_LostFocus, textBox_MouseEnter);
            textBox_DQKI_TailWind = CreateParamTextBox("textBox_DQKI_TailWind", textBox_DQKI_TailWind_KeyDown, textBox_DQKI_TailWind_LostFocus, textBox_MouseEnter);
            textBox_TailWindSpeedKP = CreateParamTextBox("textBox_TailWindSpeedKP", textBox_TailWindSpeedKP_KeyDown, textBox_TailWindSpeedKP_LostFocus, textBox_MouseEnter);
            textBox_TailWindSpeedKI = CreateParamTextBox("textBox_TailWindSpeedKI", textBox_TailWindSpeedKI_KeyDown, textBox_TailWindSpeedKI_LostFocus, textBox_MouseEnter);
            textBox_IQTailWindCCWRunCURRENT = CreateParamTextBox("textBox_IQTailWindCCWRunCURRENT", textBox_IQTailWindCCWRunCURRENT_KeyDown, textBox_IQTailWindCCWRunCURRENT_LostFocus, textBox_MouseEnter);
            textBox_PWM_DEADTIME = CreateParamTextBox("textBox_PWM_DEADTIME", textBox_PWM_DEADTIME_KeyDown, textBox_PWM_DEADTIME_LostFocus, textBox_MouseEnter);
            textBox_MIN_WIND_TIME = CreateParamTextBox("textBox_MIN_WIND_TIME", textBox_MIN_WIND_TIME_KeyDown, textBox_MIN_WIND_TIME_LostFocus, textBox_MouseEnter);
            textBox_StartDelayTime = CreateParamTextBox("textBox_StartDelayTime", textBox_StartDelayTime_KeyDown, textBox_StartDelayTime_LostFocus, textBox_MouseEnter);
            textBox_OpenAccCnt = CreateParamTextBox("textBox_OpenAccCnt", textBox_OpenAccCnt_KeyDown, textBox_OpenAccCnt_LostFocus, textBox_MouseEnter);
            textBox_OpenACC = CreateParamTextBox("textBox_OpenACC", textBox_OpenACC_KeyDown, textBox_OpenACC_LostFocus, textBox_MouseEnter);
            textBox_OmegaRampACC = CreateParamTextBox("textBox_OmegaRampACC", textBox_OmegaRampACC_KeyDown, textBox_OmegaRampACC_LostFocus, textBox_MouseEnter);
            textBox_OmegaAccMin = CreateParamTextBox("textBox_OmegaAccMin", textBox_OmegaAccMin_KeyDown, textBox_OmegaAccMin_LostFocus, textBox_MouseEnter);
            textBox_OmegaAccEnd = CreateParamTextBox("textBox_OmegaAccEnd", textBox_OmegaAccEnd_KeyDown, textBox_OmegaAccEnd_LostFocus, textBox_MouseEnter);
            textBox_IQStartCurrent = CreateParamTextBox("textBox_IQStartCurrent", textBox_IQStartCurrent_KeyDown, textBox_IQStartCurrent_LostFocus, textBox_MouseEnter);
            textBox_IQRunCurrent = CreateParamTextBox("textBox_IQRunCurrent", textBox_IQRunCurrent_KeyDown, textBox_IQRunCurrent_LostFocus, textBox_MouseEnter);
            textBox_Speed_SMOMIN_RPM = CreateParamTextBox("textBox_Speed_SMOMIN_RPM", textBox_Speed_SMOMIN_RPM_KeyDown, textBox_Speed_SMOMIN_RPM_LostFocus, textBox_MouseEnter);
            textBox_MotorLoopRPM = CreateParamTextBox("textBox_MotorLoopRPM", textBox_MotorLoopRPM_KeyDown, textBox_MotorLoopRPM_LostFocus, textBox_MouseEnter);
            textBox_SMO_OffsetDegree = CreateParamTextBox("textBox_SMO_OffsetDegree", textBox_SMO_OffsetDegree_KeyDown, textBox_SMO_OffsetDegree_LostFocus, textBox_MouseEnter);
            rb_SpeedRun_Disable = CreateRadioButton("rb_SpeedRun_Disable", rb_SpeedRun_Disable_Checked);
            rb_SpeedRun_Enable = CreateRadioButton("rb_SpeedRun_Enable", rb_SpeedRun_Enable_Checked);
            textBox_SpeedRefreshTime = CreateParamTextBox("textBox_SpeedRefreshTime", textBox_SpeedRefreshTime_KeyDown, textBox_SpeedRefreshTime_LostFocus, textBox_MouseEnter);
            rb_SpeedRun_CW = CreateRadioButton("rb_SpeedRun_CW", rb_SpeedRun_CW_Checked);
            rb_SpeedRun_CCW = CreateRadioButton("rb_SpeedRun_CCW", rb_SpeedRun_CCW_Checked);
            // The host is created first and the up-down's ValueChanged is wired before it becomes
            // the host's Child, so the handler is already in place once the host is shown.
            host_Speed_KP = new WindowsFormsHost { Name = "host_Speed_KP" };
            nud_Speed_KP = CreateNumericUpDown(nud_Speed_KP_ValueChanged);
            // After this assignment the host owns the Windows Forms control; the host, not
            // nud_Speed_KP, is what goes into WPF layout.
            host_Speed_KP.Child = nud_Speed_KP;
            host_Speed_KI = new WindowsFormsHost { Name = "host_Speed_KI" };
            nud_Speed_KI = CreateNumericUpDown(nud_Speed_KI_ValueChanged);
            host_Speed_KI.Child = nud_Speed_KI;
            textBox_SOUTMIN = CreateParamTextBox("textBox_SOUTMIN", textBox_SOUTMIN_KeyDown, textBox_SOUTMIN_LostFocus, textBox_MouseEnter);
            textBox_SOUTMAX = CreateParamTextBox("textBox_SOUTMAX", textBox_SOUTMAX_KeyDown, textBox_SOUTMAX_LostFocus, textBox_SOUTMAX_MouseEnter);
            rb_SpeedControl_NOTYPE = CreateRadioButton("rb_SpeedControl_NOTYPE", rb_SpeedControl_NOTYPE_Checked);
            rb_SpeedControl_FGTYPE = CreateRadioButton("rb_SpeedControl_FGTYPE", rb_SpeedControl_FGTYPE_Checked);
            rb_SpeedControl_RDTYPE = CreateRadioButton("rb_SpeedControl_RDTYPE", rb_SpeedControl_RDTYPE_Checked);
            textBox_FG = CreateParamTextBox("textBox_FG", textBox_FG_KeyDown, textBox_FG_LostFocus, textBox_MouseEnter);
            cmb_MotorBrakeMode = CreateComboBox("cmb_MotorBrakeMode", cmb_MotorBrakeMode_SelectionChanged);
            textBox_BW = CreateParamTextBox("textBox_BW", textBox_BW_KeyDown, textBox_BW_LostFocus, textBox_MouseEnter);
            textBox_BW_Run = CreateParamTextBox("textBox_BW_Run", textBox_BW_Run_KeyDown, textBox_BW_Run_LostFocus, textBox_MouseEnter);
            textBox_BW_Run1 = CreateParamTextBox("textBox_BW_Run1", textBox_BW_Run1_KeyDown, textBox_BW_Run1_LostFocus, textBox_MouseEnter);
            textBox_BW_Run2 = CreateParamTextBox("textBox_BW_Run2", textBox_BW_Run2_KeyDown, textBox_BW_Run2_LostFocus, textBox_MouseEnter);
            textBox_BW_Run3 = CreateParamTextBox("textBox_BW_Run3", textBox_BW_Run3_KeyDown, textBox_BW_Run3_LostFocus, textBox_MouseEnter);
            textBox_BW_Run4 = CreateParamTextBox("textBox_BW_Run4", textBox_BW_Run4_KeyDown, textBox_BW_Run4_LostFocus, textBox_MouseEnter);
            rb_CurLimit_Disable = CreateRadioButton("rb_CurLimit_Disable", rb_CurLimit_Disable_Checked);
            rb_CurLimit_Enable = CreateRadioButton("rb_CurLimit_Enable", rb_CurLimit_Enable_Checked);
            cmb_CurLimitSource = CreateComboBox("cmb_CurLimitSource", cmb_CurLimitSource_SelectionChanged);
            textBox_CurrentLimitThreshold = CreateParamTextBox("textBox_CurrentLimitThreshold", textBox_CurrentLimitThreshold_KeyDown, textBox_CurrentLimitThreshold_LostFocus, textBox_CurrentLimitThreshold_MouseEnter);
            // The group box is only created and named; it has no handler of its own.
            GroupBox_WattLimit = new GroupBox { Name = "GroupBox_WattLimit" };
            rb_WattLimit_Disable = CreateRadioButton("rb_WattLimit_Disable", rb_WattLimit_Disable_Checked);
            rb_WattLimit_Enable = CreateRadioButton("rb_WattLimit_Enable", rb_WattLimit_Enable_Checked);
            // This box and the next pass null for mouseEnter, so they get no hover handler.
            textBox_DecValue = CreateParamTextBox("textBox_DecValue", textBox_DecValue_KeyDown, textBox_DecValue_LostFocus, null);
            textBox_WattLimitThreshold = CreateParamTextBox("textBox_WattLimitThreshold", textBox_WattLimitThreshold_KeyDown, textBox_WattLimitThreshold_LostFocus, null);
            textBox_OverSoftCurrentValue = CreateParamTextBox("textBox_OverSoftCurrentValue", textBox_OverSoftCurrentValue_KeyDown, textBox_OverSoftCurrentValue_LostFocus, textBox_OverSoftCurrentValue_MouseEnter);
            textBox_DAC_OverCurValue = CreateParamTextBox("textBox_DAC_OverCurValue", textBox_DAC_OverCurValue_KeyDown, textBox_DAC_OverCurValue_LostFocus, textBox_DAC_OverCurValue_MouseEnter);
            textBox_OverCurrentRecoverTime = CreateParamTextBox("textBox_OverCurrentRecoverTime", textBox_OverCurrentRecoverTime_KeyDown, textBox_OverCurrentRecoverTime_LostFocus, textBox_MouseEnter);
            rb_Protection_Disable1 = CreateRadioButton("rb_Protection_Disable1", rb_Protection_Disable1_Checked);
            rb_Protection_Enable1 = CreateRadioButton("rb_Protection_Enable1", rb_Protection_Enable1_Checked);
            textBox_OverProtectVoltage = CreateParamTextBox("textBox_OverProtectVoltage", textBox_OverProtectVoltage_KeyDown, textBox_OverProtectVoltage_LostFocus, textBox_OverProtectVoltage_MouseEnter);
            textBox_OverRecoverVoltage = CreateParamTextBox("textBox_OverRecoverVoltage", textBox_OverRecoverVoltage_KeyDown, textBox_OverRecoverVoltage_LostFocus, textBox_OverRecoverVoltage_MouseEnter);
            textBox_UnderProtectVoltage = CreateParamTextBox("textBox_UnderProtectVoltage", textBox_UnderProtectVoltage_KeyDown, textBox_UnderProtectVoltage_LostFocus, textBox_UnderProtectVoltage_MouseEnter);
            textBox_UnderRecoverVoltage = CreateParamTextBox("textBox_UnderRecoverVoltage", textBox_UnderRecoverVoltage_KeyDown, textBox_UnderRecoverVoltage_LostFocus, textBox_UnderRecoverVoltage_MouseEnter);
            rb_Protection_Disable2 = CreateRadioButton("rb_Protection_Disable2", rb_Protection_Disable2_Checked);
            rb_Protection_Enable2 = CreateRadioButton("rb_Protection_Enable2", rb_Protection_Enable2_Checked);
            // Same host-then-child order as the speed-gain up-downs, with ValueChanged wired
            // before hosting.
            host_KP = new WindowsFormsHost { Name = "host_KP" };
            nud_StallSensitivity = CreateNumericUpDown(nud_StallSensitivity_ValueChanged);
            host_KP.Child = nud_StallSensitivity;
            textBox_StallRecoverTime = CreateParamTextBox("textBox_StallRecoverTime", textBox_StallRecoverTime_KeyDown, textBox_StallRecoverTime_LostFocus, textBox_MouseEnter);
            rb_Protection_Disable3 = CreateRadioButton("rb_Protection_Disable3", rb_Protection_Disable3_Checked);
            rb_Protection_Enable3 = CreateRadioButton("rb_Protection_Enable3", rb_Protection_Enable3_Checked);
            textBox_StallretryStartCount = CreateParamTextBox("textBox_StallretryStartCount", textBox_StallretryStartCount_KeyDown, textBox_StallretryStartCount_LostFocus, textBox_MouseEnter);
            textBox_StallCountTailwind = CreateParamTextBox("textBox_StallCountTailwind", textBox_StallCountTailwind_KeyDown, textBox_StallCountTailwind_LostFocus, textBox_MouseEnter);
            textBox_StallCountStatic = CreateParamTextBox("textBox_StallCountStatic", textBox_StallCountStatic_KeyDown, textBox_StallCountStatic_LostFocus, textBox_MouseEnter);
            tabItem_SpeedCurve = new TabItem { Name = "tabItem_SpeedCurve" };
            // RowStateChanged is the only event wired on the grid, and it is raised once for each
            // row whose state changes, so one selection change can run the handler several times.
            dgv_SpeedCurve = new System.Windows.Forms.DataGridView();
            dgv_SpeedCurve.RowStateChanged += dgv_SpeedCurve_RowStateChanged;
            rb_SpeedControl_Disable = CreateRadioButton("rb_SpeedControl_Disable", rb_SpeedControl_Disable_Checked);
            rb_SpeedControl_Enable = CreateRadioButton("rb_SpeedControl_Enable", rb_SpeedControl_Enable_Checked);
            rb_SpeedControl_Disable1 = CreateRadioButton("rb_SpeedControl_Disable1", rb_SpeedControl_Disable1_Checked);
            rb_SpeedControl_Enable1 = CreateRadioButton("rb_SpeedControl_Enable1", rb_SpeedControl_Enable1_Checked);
            rb_SpeedControl_PwmMode = CreateRadioButton("rb_SpeedControl_PwmMode", rb_SpeedControl_PwmMode_Checked);
            rb_SpeedControl_NoneMode = CreateRadioButton("rb_SpeedControl_NoneMode", rb_SpeedControl_NoneMode_Checked);
            textBox_MotorMinSpeed = CreateParamTextBox("textBox_MotorMinSpeed", textBox_MotorMinSpeed_KeyDown, textBox_MotorMinSpeed_LostFocus, textBox_MouseEnter);
            textBox_MotorMaxSpeed = CreateParamTextBox("textBox_MotorMaxSpeed", textBox_MotorMaxSpeed_KeyDown, textBox_MotorMaxSpeed_LostFocus, textBox_MouseEnter);
            // With no Background set, an empty Grid is not hit-testable, so MouseMove reaches it
            // only over hit-testable children or after a background is assigned elsewhere.
            grid_Curve = new Grid { Name = "grid_Curve" };
            grid_Curve.MouseMove += grid_Curve_MouseMove;
            cc_SpeedCurve = new ContentControl { Name = "cc_SpeedCurve" };
            lb_Input = new Label { Name = "lb_Input" };
            lb_Output = new Label { Name = "lb_Output" };
            // tb_CurSpeed is a plain TextBox with no handlers, unlike the parameter boxes.
            tb_CurSpeed = new TextBox { Name = "tb_CurSpeed" };
            // Created without hosts; their ValueChanged handlers are live as soon as code
            // elsewhere sets a Value.
            nud_OffPwmDuty = CreateNumericUpDown(nud_OffPwmDuty_ValueChanged);
            nud_OnPwmDuty = CreateNumericUpDown(nud_OnPwmDuty_ValueChanged);
            textBox_NoneModeSpeed = CreateParamTextBox("textBox_NoneModeSpeed", textBox_NoneModeSpeed_KeyDown, textBox_NoneModeSpeed_LostFocus, textBox_MouseEnter);
            // textBox_PointNum passes null for mouseEnter, so it is the third box with no hover
            // handler.
            textBox_PointNum = CreateParamTextBox("textBox_PointNum", textBox_PointNum_KeyDown, textBox_PointNum_LostFocus, null);
            btn_ResetSpeedCurve = CreateButton("btn_ResetSpeedCurve", btn_ResetSpeedCurve_Click);
            btn_RefreshSpeedCurve = CreateButton("btn_RefreshSpeedCurve", btn_RefreshSpeedCurve_Click);
            // Each check box subscribes both Checked and Unchecked, so its handlers see both
            // directions of a toggle; the Label after it gets no handler.
            chk_Var1 = CreateCheckBox("chk_Var1", chk_Var1_Checked, chk_Var1_Unchecked);
            txtBlock_Var1 = new Label { Name = "txtBlock_Var1" };
            chk_Var2 = CreateCheckBox("chk_Var2", chk_Var2_Checked, chk_Var2_Unchecked);
            txtBlock_Var2 = new Label { Name = "txtBlock_Var2" };
            chk_Var3 = CreateCheckBox("chk_Var3", chk_Var3_Checked, chk_Var3_Unchecked);
            txtBlock_Var3 = new Label { Name = "txtBlock_Var3" };
            chk_Var4 = CreateCheckBox("chk_Var4", chk_Var4_Checked, chk_Var4_Unchecked);
            txtBlock_Var4 = new Label { Name = "txtBlock_Var4" };
            chk_Var5 = CreateCheckBox("chk_Var5", chk_Var5_Checked, chk_Var5_Unchecked);
            txtBlock_Var5 = new Label { Name = "txtBlock_Var5" };
            // These indicators carry no events; any color or visibility has to come from code or
            // styles elsewhere.
            elps_Fault_HOCP = new Ellipse { Name = "elps_Fault_HOCP" };
            elps_Fault_SOCP = new Ellipse { Name = "elps_Fault_SOCP" };
            elps_Fault_LVP = new Ellipse { Name = "elps_Fault_LVP" };
            elps_Fault_OVP = new Ellipse { Name = "elps_Fault_OVP" };
            elps_Fault_Stall = new Ellipse { Name = "elps_Fault_Stall" };
            label_StallDisplay = new Label { Name = "label_StallDisplay" };
            elps_Fault_Other = new Ellipse { Name = "elps_Fault_Other" };
            // The file-path box and source CRC label are plain controls with no handlers; only
            // btn_Open reacts to input in this group.
            textBox_CodeFile = new TextBox { Name = "textBox_CodeFile" };
            label_SrcCrc = new Label { Name = "label_SrcCrc" };
            btn_Open = CreateButton("btn_Open", btn_Open_Click);
            ellipse_Verify = new Ellipse { Name = "ellipse_Verify" };
            textBlock_TargetCrc = new TextBlock { Name = "textBlock_TargetCrc" };
            // Both transitions are wired, so the handlers see writing mode both switched on and
            // switched off.
            checkBox_EnableWritingMode = CreateCheckBox("checkBox_EnableWritingMode", checkBox_EnableWritingMode_Checked, checkBox_EnableWritingMode_Unchecked);
            // btn_WriteEfuse gets a single Click handler, wired like the other buttons through
            // CreateButton.
            btn_WriteEfuse = CreateButton("btn_WriteEfuse", btn_WriteEfuse_Click);
            // The three count boxes are plain TextBoxes with no handlers, unlike the parameter
            // boxes.
            textBox_TotalCnt = new TextBox { Name = "textBox_TotalCnt" };
            textBox_PassedCnt = new TextBox { Name = "textBox_PassedCnt" };
            textBox_FailedCnt = new TextBox { Name = "textBox_FailedCnt" };
            // The last element created; after this line every field declared above holds a new,
            // unparented control.
            btn_Verify = CreateButton("btn_Verify", btn_Verify_Click);
        }
    }
}
