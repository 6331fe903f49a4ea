using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for Setting1UC.xaml
    /// </summary>
    public partial class Setting1UC : System.Windows.Controls.UserControl
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// The application's main window, looked up once at construction. UpdateParaToUI takes the
        /// shared parameter object from it, every command send goes through it, and the
        /// protection-voltage helpers read the board's maximum voltage from it.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Builds the control in three steps: load the XAML, look up the main window, then run the
        /// alignment pass over the tab grid. The parameter object is not set here, so m_sParamCfg
        /// must be assigned (UpdateParaToUI does this) before any method that reads or writes
        /// parameters runs.
        /// </summary>
        public Setting1UC()
        {
            InitializeComponent();

            // The cast requires Application.Current.MainWindow to be a MainWindow when this
            // control is created. Any other window type makes the cast throw InvalidCastException,
            // and a null main window leaves the field null.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // Has to come after InitializeComponent, because myTabGrid and the controls inside it
            // exist only once the XAML is loaded.
            SetNotEditable(myTabGrid.Children);
        }

        /// <summary>
        /// The parameter set edited here. Every validator, both conversion methods and all Calc
        /// helpers dereference it, so it must be assigned before they run. Writes such as
        /// m_sParamCfg.m_sMotorParamCfg.dRS = x compile only when ParamStructureDef is a reference
        /// type. So once UpdateParaToUI has run, this control and the main window change one shared
        /// object.
        /// </summary>
        public ParamStructureDef m_sParamCfg
        { get; set; }

        //Boolean value to track if motor parameter is sent to MCU flash register        
        bool m_bSendMotorParamFlag = false;
        /// <summary>
        /// Chooses what an out-of-range floating-point entry is replaced with. It starts at 0, so
        /// the validators use their own built-in fallback constants. UpdateUserConfigToUI sets it
        /// to 1, and after that they restore the value already held in m_sParamCfg. Nothing here
        /// sets it back to 0, and LoadDefaultConfig leaves it unchanged. The integer validators
        /// ignore it and always restore the stored value.
        /// </summary>
        byte m_byIsLoadDefault = 0;

        /// <summary>
        /// Scratch double shared by CalcAlignAngle, CalcIQAlign, CalcIQStart, the omega helpers and
        /// the AtoBw helpers. Each of them overwrites it from the start, so its value between calls
        /// carries no meaning.
        /// </summary>
        double m_dTmp = 0;
        /// <summary>
        /// Integer counterpart of m_dTmp: those helpers leave their rounded result here and also
        /// return it.
        /// </summary>
        ushort m_wTmp = 0;

        /// <summary>
        /// Puts the built-in defaults into every box and combo, then copies them into m_sParamCfg
        /// through ConverUIToParam, so the screen and the structure end up holding the same
        /// defaults. m_sParamCfg must already be assigned. It returns true whenever it completes.
        /// </summary>
        public bool LoadDefaultConfig()
        {
            double dTmp = 0;
            ushort wTmp = 0;

            // Empties the five combo lists first, so the Items.Add calls below build each list
            // once even when defaults are loaded repeatedly.
            ClearUIContent();

            dTmp = 0.265;
            // The "0.00000" format keeps five decimals, so 0.265 appears as "0.26500".
            // ConverUIToParam parses it back as 0.265.
            this.txtBox_RS.Text = dTmp.ToString("0.00000");

            dTmp = 0.000162;
            // Default formatting keeps 0.000162 in plain form, "0.000162", because exponent
            // notation only starts for values below 1E-05.
            this.txtBox_LD.Text = dTmp.ToString();

            dTmp = 0.000162;
            // Filled for display only: ConverUIToParam never reads this box and instead copies dLD
            // into dLQ.
            this.txtBox_LQ.Text = dTmp.ToString();

            wTmp = 2;
            // Must stay a non-negative whole number, because ConverUIToParam reads it with
            // UInt16.Parse.
            this.txtBox_N.Text = wTmp.ToString();

            dTmp = 0.4;
            this.txtBox_Ke.Text = dTmp.ToString();
            dTmp = 1;
            // The one-decimal format turns 1 into "1.0".
            this.textBox_VC.Text = dTmp.ToString("0.0");

            wTmp = 20;
            // The three RV values are ushort text. CheckRV1Validation and CheckRV2Validation
            // accept 0–8000 and CheckRV3Validation accepts 0–80, and these defaults fall inside
            // those ranges.
            txtb_RV1.Text = wTmp.ToString();

            wTmp = 0;
            txtb_RV2.Text = wTmp.ToString();

            wTmp = 2;
            txtb_RV3.Text = wTmp.ToString();

            dTmp = 0.01;
            // Shunt and amplifier defaults, 0.01 and 10, feed CalcIQStart together with the ADC
            // reference chosen below.
            this.txtBox_RShunt.Text = dTmp.ToString();

            dTmp = 10;
            this.txtBox_AMP.Text = dTmp.ToString();


            //Set Value 3V/4.5V/5V            
            this.cmbBox_ADCRef.Items.Add(3.0);
            // The items are boxed doubles, not strings. ConverUIToParam unboxes SelectedValue
            // straight to double, and the ADCRef SelectionChanged handler maps positions 0, 1 and
            // 2 back to these same three voltages, so their order matters.
            this.cmbBox_ADCRef.Items.Add(4.5);
            this.cmbBox_ADCRef.Items.Add(5.0);
            // With no SelectedValuePath set, SelectedValue picks the item equal to 4.5, which is
            // position 1.
            cmbBox_ADCRef.SelectedValue = 4.5;

            wTmp = 20;
            // 20 lies inside the 16–40 range that CheckPCFValidation enforces.
            this.txtBox_PCF.Text = wTmp.ToString();

            wTmp = 60000;
            // The base speed is the divisor that CalcNstartValue, CalcOmegaAccMin and
            // CalcOmegaAccEnd use to turn speeds into Q15 fractions.
            this.txtBox_Nbase.Text = wTmp.ToString();

            wTmp = 500;
            // 500 is the lowest start speed CheckNstartValidation accepts.
            this.txtBox_Nstart.Text = wTmp.ToString();

            //Set IPM State Value IPMTest/NormalRun
            this.cmbBox_IPMState.Items.Add("IPMTest");
            // Position matters here: ConverUIToParam stores SelectedIndex as wIpmState, so IPMTest
            // becomes code 0 and NormalRun code 1.
            this.cmbBox_IPMState.Items.Add("NormalRun");
            // Selects NormalRun, which is code 1.
            cmbBox_IPMState.SelectedIndex = 1;


            //Set OutLoopMode Value Disable/Enable
            this.cmbBox_OutLoopMode.Items.Add("Disable");
            // Disable is index 0 and Enable index 1, and that index itself becomes wOutLoopMode.
            this.cmbBox_OutLoopMode.Items.Add("Enable");
            // Defaults the mode to Enable, code 1.
            cmbBox_OutLoopMode.SelectedIndex = 1;


            //Set TailWindMode Value Disable/Enable
            this.cmbBox_TailWindMode.Items.Add("Disable");
            // Same Disable/Enable encoding, stored as wTailWindMode.
            this.cmbBox_TailWindMode.Items.Add("Enable");
            // Tail-wind mode defaults to Disable, code 0.
            cmbBox_TailWindMode.SelectedIndex = 0;



            wTmp = 2;
            // Ramp defaults: 2 is inside the 1–250 range of CheckRampAccValidation, and 100 and
            // 200 are inside the 1–4000 range used by the min and end checks.
            textBox_OmegaRampACC.Text = wTmp.ToString();
            wTmp = 100;
            textBox_OmegaACCMin.Text = wTmp.ToString();
            wTmp = 200;
            textBox_OmegaAccEnd.Text = wTmp.ToString();

            dTmp = 2;
            // Six bandwidth-style doubles, each shown with one decimal, so 2 appears as "2.0".
            textBox_AtoBw.Text = dTmp.ToString("0.0");
            dTmp = 10;
            textBox_AtoBwMax.Text = dTmp.ToString("0.0");
            dTmp = 15;
            textBox_AtoTcMax.Text = dTmp.ToString("0.0");
            dTmp = 25;
            textBox_AtoStepCount.Text = dTmp.ToString("0.0");
            dTmp = 35;
            textBox_AtoBwRun4.Text = dTmp.ToString("0.0");
            dTmp = 45;
            textBox_AtoBwRun5.Text = dTmp.ToString("0.0");

            dTmp = 1.2;
            // Default formatting, so 1.2 appears as "1.2".
            this.textBox_IQStart.Text = dTmp.ToString();

            dTmp = 60;
            // 60 is inside the 1–252 tail-low range, and 135 is inside the 1–250 tail-high range.
            this.textBox_AtoBwTailLow.Text = dTmp.ToString();
            dTmp = 135;
            this.textBox_AtoBwTailHigh.Text = dTmp.ToString();

            wTmp = 0;
            // An angle of 0 makes CalcAlignAngle return 0.
            this.textBox_AlignAngle.Text = wTmp.ToString();

            dTmp = 0;
            // "0.00" shows the zero alignment current as "0.00", and CalcIQAlign then returns 0.
            this.textBox_IQAlign.Text = dTmp.ToString("0.00");

            wTmp = 0;
            this.textBox_AlignTime.Text = wTmp.ToString();

            dTmp = 0.15;
            // The direction limits come in symmetric pairs, ±0.15 and ±0.96, each written with
            // three decimals such as "0.150".
            this.textBox_DOutMax.Text = dTmp.ToString("0.000");
            dTmp = -0.15;
            this.textBox_DOutMin.Text = dTmp.ToString("0.000");
            dTmp = 0.96;
            this.textBox_QOutMax.Text = dTmp.ToString("0.000");
            dTmp = -0.96;
            this.textBox_QOutMin.Text = dTmp.ToString("0.000");


            //Set CWCCW value CW/CCW
            this.cmbBox_CWCCW.Items.Add("CW");
            // CW is index 0 and CCW index 1. That index becomes wCWCCW, which is the byte
            // SendDebugCmdCWCCW sends.
            this.cmbBox_CWCCW.Items.Add("CCW");
            cmbBox_CWCCW.SelectedIndex = 0;

            dTmp = 18;
            // 18 is also the fallback CheckSMOEstiAngCompValidation uses until
            // UpdateUserConfigToUI has run.
            textBox_SMOEstiAngComp.Text = dTmp.ToString();

            //When not loading from file, need to update parameter value from UI to structure             
            ConverUIToParam();

            // Reached only after ConverUIToParam finishes, so a true result means the structure
            // now holds the defaults.
            return true;

        }

        /// <summary>
        /// Copies every box and combo into m_sParamCfg in one pass, with no range checks.
        /// double.Parse and UInt16.Parse throw FormatException or OverflowException on text they
        /// cannot read. Such a throw stops the copy part-way: fields above the failing one are
        /// already updated and the rest keep their old values. It returns true whenever it
        /// finishes.
        /// </summary>
        public bool ConverUIToParam()
        {
            // Parse uses the current culture, the same culture the ToString calls used to fill the
            // boxes, so text written by this control reads back.
            m_sParamCfg.m_sMotorParamCfg.dRS = double.Parse(this.txtBox_RS.Text);

            m_sParamCfg.m_sMotorParamCfg.dLD = double.Parse(this.txtBox_LD.Text);
            // dLQ is always set equal to dLD, and the LQ box's own text is never read.
            m_sParamCfg.m_sMotorParamCfg.dLQ = m_sParamCfg.m_sMotorParamCfg.dLD;

            // UInt16.Parse rejects negatives, decimals and anything above 65535.
            m_sParamCfg.m_sMotorParamCfg.wPole = UInt16.Parse(this.txtBox_N.Text);
            m_sParamCfg.m_sMotorParamCfg.dKe = double.Parse(this.txtBox_Ke.Text);

            m_sParamCfg.m_sMotorParamCfg.wRV1 = UInt16.Parse(this.txtb_RV1.Text);
            m_sParamCfg.m_sMotorParamCfg.wRV2 = UInt16.Parse(this.txtb_RV2.Text);
            m_sParamCfg.m_sMotorParamCfg.wRV3 = UInt16.Parse(this.txtb_RV3.Text);

            m_sParamCfg.m_sBoardParamCfg.dRShunt = double.Parse(this.txtBox_RShunt.Text);
            m_sParamCfg.m_sBoardParamCfg.dAMP = double.Parse(this.txtBox_AMP.Text);

            // Unboxes the selected item directly. With nothing selected, SelectedValue is null and
            // the unboxing throws NullReferenceException, so the ADCRef combo must have a
            // selection.
            m_sParamCfg.m_sBoardParamCfg.dADCRef = (double)cmbBox_ADCRef.SelectedValue;

            m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq = UInt16.Parse(this.txtBox_PCF.Text);
            // Parsed as UInt16, so base-speed text above 65535 throws OverflowException here.
            m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed = UInt16.Parse(this.txtBox_Nbase.Text);
            m_sParamCfg.m_sMotorSpeedCfg.wMinSmo = UInt16.Parse(this.txtBox_Nstart.Text);
            // Each mode combo's SelectedIndex is stored as a code, 0 or 1, following the order in
            // which its items were added.
            m_sParamCfg.m_sMotorSpeedCfg.wIpmState = (ushort)this.cmbBox_IPMState.SelectedIndex;
            m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode = (ushort)this.cmbBox_OutLoopMode.SelectedIndex;
            m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode = (ushort)this.cmbBox_TailWindMode.SelectedIndex;

            m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = double.Parse(this.textBox_DOutMax.Text);
            m_sParamCfg.m_sMotorDirectionCfg.dDOutMin = double.Parse(this.textBox_DOutMin.Text);
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = double.Parse(this.textBox_QOutMax.Text);
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMin = double.Parse(this.textBox_QOutMin.Text);
            m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp = double.Parse(this.textBox_SMOEstiAngComp.Text);
            // The direction code is 0 for CW and 1 for CCW.
            m_sParamCfg.m_sMotorDirectionCfg.wCWCCW = (ushort)this.cmbBox_CWCCW.SelectedIndex;

            m_sParamCfg.m_sMotorStartCfg.wAlignAngle = UInt16.Parse(this.textBox_AlignAngle.Text);
            m_sParamCfg.m_sMotorStartCfg.dIQAlign = double.Parse(this.textBox_IQAlign.Text);
            m_sParamCfg.m_sMotorStartCfg.wAlignTime = UInt16.Parse(this.textBox_AlignTime.Text);

            m_sParamCfg.m_sMotorStartCfg.dIQStart = double.Parse(this.textBox_IQStart.Text);
            m_sParamCfg.m_sMotorStartCfg.dVC = double.Parse(this.textBox_VC.Text);
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC = UInt16.Parse(this.textBox_OmegaRampACC.Text);
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin = UInt16.Parse(this.textBox_OmegaACCMin.Text);
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd = UInt16.Parse(this.textBox_OmegaAccEnd.Text);
            // The boxes map to fields by position rather than by name: AtoBwMax feeds wAtoBwRun1,
            // AtoTcMax feeds wAtoBwRun2 and AtoStepCount feeds wAtoBwRun3. UpdateUserConfigToUI
            // and the three matching validators use the same mapping.
            m_sParamCfg.m_sMotorStartCfg.wAtoBw = double.Parse(this.textBox_AtoBw.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1 = double.Parse(this.textBox_AtoBwMax.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2 = double.Parse(this.textBox_AtoTcMax.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3 = double.Parse(this.textBox_AtoStepCount.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4 = double.Parse(this.textBox_AtoBwRun4.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5 = double.Parse(this.textBox_AtoBwRun5.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow = double.Parse(this.textBox_AtoBwTailLow.Text);
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh = double.Parse(this.textBox_AtoBwTailHigh.Text);

            return true;
        }

        //for project tab to get latest value from project structure
        public int UpdateParaToUI()
        {
            // Only points m_sParamCfg at the main window's object and touches no control, so
            // UpdateUserConfigToUI is the call that shows the new values. It always returns 0.
            m_sParamCfg = mainWindow.m_sParamCfg;                    

            return 0;
        }

        /// <summary>
        /// Writes every field of m_sParamCfg into the boxes and rebuilds the combo lists from it,
        /// the reverse of ConverUIToParam. Combo items are added without clearing first, so the
        /// combos are expected to be empty, as after ClearUIContent. Otherwise each call adds
        /// another copy of the items. It always returns true.
        /// </summary>
        public bool UpdateUserConfigToUI()
        {
            // Switches the floating-point validators from their built-in fallbacks to restoring
            // the stored value.
            m_byIsLoadDefault = 1;

            ushort wTmp = 0;
            double dTmp = 0;

            dTmp = m_sParamCfg.m_sMotorParamCfg.dRS;
            this.txtBox_RS.Text = dTmp.ToString("0.00000");

            dTmp = m_sParamCfg.m_sMotorParamCfg.dLD;
            this.txtBox_LD.Text = dTmp.ToString();

            // Forces dLQ to equal dLD in the structure before showing it, so the LQ box always
            // displays the LD value.
            m_sParamCfg.m_sMotorParamCfg.dLQ = m_sParamCfg.m_sMotorParamCfg.dLD;
            dTmp = m_sParamCfg.m_sMotorParamCfg.dLQ;
            this.txtBox_LQ.Text = dTmp.ToString();

            wTmp = m_sParamCfg.m_sMotorParamCfg.wPole;
            this.txtBox_N.Text = wTmp.ToString();
            dTmp = m_sParamCfg.m_sMotorParamCfg.dKe;
            this.txtBox_Ke.Text = dTmp.ToString();

            dTmp = m_sParamCfg.m_sMotorStartCfg.dVC;
            // VC belongs to the start group but is shown with the motor values; "0.0" turns 1 into
            // "1.0".
            this.textBox_VC.Text = dTmp.ToString("0.0");

            wTmp = m_sParamCfg.m_sMotorParamCfg.wRV1;
            txtb_RV1.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorParamCfg.wRV2;
            txtb_RV2.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorParamCfg.wRV3;
            txtb_RV3.Text = wTmp.ToString();

            dTmp = m_sParamCfg.m_sBoardParamCfg.dRShunt;
            this.txtBox_RShunt.Text = dTmp.ToString();
            dTmp = m_sParamCfg.m_sBoardParamCfg.dAMP;
            // Uses two decimals here, unlike LoadDefaultConfig, so 10 appears as "10.00".
            this.txtBox_AMP.Text = dTmp.ToString("0.00");


            //Set Value 3V/4.5V/5V            
            this.cmbBox_ADCRef.Items.Add(3.0);
            this.cmbBox_ADCRef.Items.Add(4.5);
            this.cmbBox_ADCRef.Items.Add(5.0);
            // Selects the item equal to the stored voltage. A stored value other than 3.0, 4.5 or
            // 5.0 matches no item.
            cmbBox_ADCRef.SelectedValue = m_sParamCfg.m_sBoardParamCfg.dADCRef;

            wTmp = m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
            this.txtBox_PCF.Text = wTmp.ToString();
            // Read into an int, because CheckNbaseValidation assigns an int to wBaseSpeed.
            int wTmp2 = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            this.txtBox_Nbase.Text = wTmp2.ToString();
            wTmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
            this.txtBox_Nstart.Text = wTmp.ToString();

            //Set IPM State Value IPMTest/NormalRun
            this.cmbBox_IPMState.Items.Add("IPMTest");
            this.cmbBox_IPMState.Items.Add("NormalRun");
            // The stored code is used directly as the index: 0 selects IPMTest and 1 selects
            // NormalRun.
            cmbBox_IPMState.SelectedIndex = m_sParamCfg.m_sMotorSpeedCfg.wIpmState;


            //Set OutLoopMode Value Disable/Enable
            this.cmbBox_OutLoopMode.Items.Add("Disable");
            this.cmbBox_OutLoopMode.Items.Add("Enable");
            cmbBox_OutLoopMode.SelectedIndex = m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode;


            //Set TailWindMode Value Disable/Enable
            this.cmbBox_TailWindMode.Items.Add("Disable");
            this.cmbBox_TailWindMode.Items.Add("Enable");
            cmbBox_TailWindMode.SelectedIndex = m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode;

            wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
            textBox_OmegaRampACC.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
            textBox_OmegaACCMin.Text = wTmp.ToString();
            wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
            textBox_OmegaAccEnd.Text = wTmp.ToString();

            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBw;
            // Shown with one decimal, so 8 appears as "8.0". Run1, Run2 and Run3 go back to the
            // AtoBwMax, AtoTcMax and AtoStepCount boxes.
            textBox_AtoBw.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
            textBox_AtoBwMax.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            textBox_AtoTcMax.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
            textBox_AtoStepCount.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
            textBox_AtoBwRun4.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
            textBox_AtoBwRun5.Text = dTmp.ToString("0.0");

            dTmp = m_sParamCfg.m_sMotorStartCfg.dIQStart;
            this.textBox_IQStart.Text = dTmp.ToString();

            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
            // Both tail values get one decimal here, while LoadDefaultConfig writes them with
            // default formatting.
            this.textBox_AtoBwTailLow.Text = dTmp.ToString("0.0");
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
            this.textBox_AtoBwTailHigh.Text = dTmp.ToString("0.0");

            // The ushort angle passes through a double only for display, so 90 still appears as
            // "90".
            dTmp = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
            this.textBox_AlignAngle.Text = dTmp.ToString();

            dTmp = m_sParamCfg.m_sMotorStartCfg.dIQAlign;
            // Two decimals, so 1.2 appears as "1.20".
            this.textBox_IQAlign.Text = dTmp.ToString("0.00");

            wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
            this.textBox_AlignTime.Text = wTmp.ToString();


            dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            // "0.000" pads the limits to three decimals, so -0.15 appears as "-0.150".
            this.textBox_DOutMax.Text = dTmp.ToString("0.000");
            dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
            this.textBox_DOutMin.Text = dTmp.ToString("0.000");
            dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            this.textBox_QOutMax.Text = dTmp.ToString("0.000");
            dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
            this.textBox_QOutMin.Text = dTmp.ToString("0.000");


            //Set CWCCW value CW/CCW
            this.cmbBox_CWCCW.Items.Add("CW");
            this.cmbBox_CWCCW.Items.Add("CCW");
            cmbBox_CWCCW.SelectedIndex = m_sParamCfg.m_sMotorDirectionCfg.wCWCCW;

            dTmp = m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp;
            // One decimal here ("18.0"), whereas LoadDefaultConfig writes the same box as "18".
            this.textBox_SMOEstiAngComp.Text = dTmp.ToString("0.0");

            return true;
        }


        /// <summary>
        /// Empties only the five combo lists and leaves every text box's text alone.
        /// LoadDefaultConfig calls it before adding items; UpdateUserConfigToUI does not. It always
        /// returns true.
        /// </summary>
        public bool ClearUIContent()
        {
            this.cmbBox_ADCRef.Items.Clear();
            this.cmbBox_IPMState.Items.Clear();
            this.cmbBox_OutLoopMode.Items.Clear();
            this.cmbBox_TailWindMode.Items.Clear();
            this.cmbBox_CWCCW.Items.Clear();

            return true;

        }

        /// <summary>
        /// Rounds a non-negative double to the nearest ushort, with halves going up. (x × 10 + 5) /
        /// 10 equals x + 0.5, and the cast then truncates: 2.4 → 2.9 → 2, and 2.5 → 3.0 → 3. Zero,
        /// negative values and NaN all fail the test and return 0. Values of 65535.5 or more do not
        /// fit a ushort, and C# leaves an unchecked conversion of such a double unspecified.
        /// </summary>
        public ushort ConverDouble2Word(double dTmp)
        {
            ushort wTmp = 0;

            if (dTmp > 0)
            {
                wTmp = (ushort)((dTmp * 10 + 5) / 10);
            }

            return wTmp;
        }


        /// <summary>
        /// Uses the same add-0.5-then-truncate step for signed values. Truncation goes toward zero,
        /// so a negative value moves toward zero rather than to the nearest integer: 4915.05 →
        /// 4915.55 → 4915, but -4915.05 → -4914.55 → -4914. Values outside -32768..32767 have no
        /// defined result.
        /// </summary>
        public short ConverDouble2Int16(double dTmp)
        {
            short wTmp = 0;
            wTmp = (short)((dTmp * 10 + 5) / 10);

            return wTmp;
        }

        /// <summary>
        /// Turns a per-unit value into Q15 counts by multiplying by 32767: 1.0 becomes 32767 and
        /// 0.5 becomes 16383.5. There is no clamping, so inputs above 1 leave the Q15 range, and
        /// rounding is left to the caller.
        /// </summary>
        public double Q15(double dVal)
        {
            dVal *= 32767;

            return dVal;
        }

        /// <summary>
        /// dRS × 100, rounded: 0.265 → 26.5 → 27.
        /// </summary>
        public ushort CalcRSValue()
        {
            double dTmp;
            ushort wTmp = 0;
            dTmp = m_sParamCfg.m_sMotorParamCfg.dRS;
            dTmp = dTmp * 100;
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }
        /// <summary>
        /// dLD × 1000, rounded: the default 0.000162 gives 0.162, which rounds to 0.
        /// </summary>
        public ushort CalcLDValue()
        {
            double dTmp = m_sParamCfg.m_sMotorParamCfg.dLD;
            ushort wTmp = 0;
            dTmp = dTmp * 1000;
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }
        /// <summary>
        /// First copies dLD into dLQ in the structure, so the result always equals CalcLDValue's
        /// and any dLQ entered separately is overwritten.
        /// </summary>
        public ushort CalcLQValue()
        {
            m_sParamCfg.m_sMotorParamCfg.dLQ = m_sParamCfg.m_sMotorParamCfg.dLD;
            double dTmp = m_sParamCfg.m_sMotorParamCfg.dLQ;
            ushort wTmp = 0;
            dTmp = dTmp * 1000;
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }

        /// <summary>
        /// Ke × 10, rounded: 0.4 → 4.
        /// </summary>
        public ushort CalcKeValue()
        {
            double dTmp = m_sParamCfg.m_sMotorParamCfg.dKe;
            ushort wTmp = 0;
            dTmp = dTmp * 10;
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }

        /// <summary>
        /// Maps the 0–360 degree alignment angle to the Q15 count of angle / 180. For example, 90 →
        /// 0.5 → 16383.5 → 16384, and 360 → 2.0 → 65534, which still fits a ushort.
        /// </summary>
        public ushort CalcAlignAngle()
        {
            m_dTmp = 0;
            m_wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
            m_dTmp = (double)m_wTmp / 180.0;
            m_dTmp = Q15(m_dTmp);
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Q15 of the alignment current with no other scaling: 1.2 → 39320.4 → 39320.
        /// CheckIQAlignValidation allows up to 100, but anything above about 2.0 no longer fits the
        /// ushort result.
        /// </summary>
        public ushort CalcIQAlign()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.dIQAlign;
            m_dTmp = Q15(m_dTmp);
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Multiplies RShunt, AMP and IQStart, divides by ADCRef, then scales to Q15 and rounds.
        /// With the defaults: 0.01 × 10 × 1.2 = 0.12, divided by 4.5 gives 0.02667, times 32767
        /// gives 873.8, which rounds to 874.
        /// </summary>
        public ushort CalcIQStart()
        {
            m_dTmp = m_sParamCfg.m_sBoardParamCfg.dRShunt;
            m_dTmp *= m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_dTmp *= m_sParamCfg.m_sMotorStartCfg.dIQStart;
            m_dTmp /= m_sParamCfg.m_sBoardParamCfg.dADCRef;
            m_dTmp = Q15(m_dTmp);
            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;

        }

        /// <summary>
        /// VC × 10, rounded: 1.0 → 10.
        /// </summary>
        public ushort CalcVCValue()
        {
            double dTmp = m_sParamCfg.m_sMotorStartCfg.dVC;
            ushort wTmp = 0;
            dTmp = dTmp * 10;
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }

        /// <summary>
        /// The ramp minimum as a Q15 fraction of base speed. The division happens in double, so a
        /// ratio below 1 is kept instead of truncating to 0: 100 / 60000 × 32767 ≈ 54.6 → 55.
        /// </summary>
        public ushort CalcOmegaAccMin()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
            m_dTmp /= m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_dTmp = Q15(m_dTmp);
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Same scaling for the ramp end: 200 / 60000 × 32767 ≈ 109.2 → 109.
        /// </summary>
        public ushort CalcOmegaAccEnd()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
            m_dTmp /= m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_dTmp = Q15(m_dTmp);
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }


        /// <summary>
        /// Only rounds the stored double to a ushort, with no scaling: 10.0 → 10 and 10.6 → 11. The
        /// Run2–Run5 and tail helpers below work the same way.
        /// </summary>
        public ushort CalcAtoBwRun1()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Rounds wAtoBwRun2, the value entered in the AtoTcMax box; its validator allows 1–250.
        /// </summary>
        public ushort CalcAtoBwRun2()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Rounds wAtoBwRun3, entered in the AtoStepCount box and limited to 1–255.
        /// </summary>
        public ushort CalcAtoBwRun3()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Rounds wAtoBwRun4, whose validated range of 0–2000 stays well inside ushort.
        /// </summary>
        public ushort CalcAtoBwRun4()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        /// <summary>
        /// Rounds wAtoBwRun5, also validated to 0–2000.
        /// </summary>
        public ushort CalcAtoBwRun5()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;

        }

        /// <summary>
        /// Rounds the tail-low value, validated to 1–252.
        /// </summary>
        public ushort CalcAtoBwTailLow()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;

        }

        /// <summary>
        /// Rounds the tail-high value, validated to 1–250.
        /// </summary>
        public ushort CalcAtoBwTailHigh()
        {
            m_dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;

        }


        /// <summary>
        /// The start speed as a Q15 fraction of base speed. The ushort is divided by a double, so
        /// the division is fractional. With the defaults, 500 / 60000 × 32767 ≈ 273.06, which
        /// rounds to 273.
        /// </summary>
        public ushort CalcNstartValue()
        {
            double dTmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            ushort wTmp = 0;

            // wTmp is reused: it first carries the start speed as the numerator, then the rounded
            // result.
            wTmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;


            dTmp = wTmp / dTmp;
            dTmp *= 32767;
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        /// <summary>
        /// The same ratio as CalcNstartValue but without rounding, for callers that need the
        /// fractional count; the defaults give about 273.06.
        /// </summary>
        public double CalcNstartValueDbType()
        {
            double dTmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            ushort wTmp = 0;

            wTmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;


            dTmp = wTmp / dTmp;
            dTmp *= 32767;

            return dTmp;
        }


        /// <summary>
        /// The numerator is fixed at 0, so the quotient is 0. When base speed is 0 it is NaN
        /// instead, which ConverDouble2Word also turns into 0. The method therefore returns 0 for
        /// every base speed.
        /// </summary>
        public ushort CalcNloopValue()
        {
            double dTmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            ushort wTmp = 0;

            wTmp = 0;//NLOOP blindended for customer

            dTmp = wTmp / dTmp;
            dTmp *= 32767;
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        /// <summary>
        /// DOutMax × 32767 as a signed Q15 count: 0.15 → 4915.05 → 4915.
        /// </summary>
        public short CalcDOUTMAXValue()
        {
            double dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            dTmp *= 32767;

            short wTmp = ConverDouble2Int16(dTmp);
            return wTmp;
        }
        /// <summary>
        /// Negative limits round toward zero: -0.15 → -4915.05 → -4914.
        /// </summary>
        public short CalcDOUTMINValue()
        {
            double dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
            dTmp *= 32767;
            short wTmp = ConverDouble2Int16(dTmp);
            return wTmp;
        }
        /// <summary>
        /// 0.96 → 31456.32 → 31456.
        /// </summary>
        public short CalcQOUTMAXValue()
        {
            double dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            dTmp *= 32767;
            short wTmp = ConverDouble2Int16(dTmp);
            return wTmp;
        }
        /// <summary>
        /// -0.96 → -31456.32 → -31455.82 → -31455.
        /// </summary>
        public short CalcQOUTMINValue()
        {
            double dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
            dTmp *= 32767;
            short wTmp = ConverDouble2Int16(dTmp);
            return wTmp;
        }

        /// <summary>
        /// The over-voltage threshold as a Q15 fraction of the board's maximum voltage, taken from
        /// the main window: value × 32767 / maximum. For example, a threshold of 30 against a
        /// maximum of 60 gives 16383.5, which rounds to 16384. No control here edits the protection
        /// values; they arrive with m_sParamCfg.
        /// </summary>
        public ushort CalcOverVoltage()
        {
            double dTmp = m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
            ushort wTmp = 0;
            dTmp *= 32767;
            dTmp /= mainWindow.CalcHwBoardVoltMaxActualDbType();
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }

        /// <summary>
        /// Same scaling as CalcOverVoltage, applied to the over-voltage recovery value.
        /// </summary>
        public ushort CalcOverRecoverVol()
        {
            double dTmp = m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
            ushort wTmp = 0;
            dTmp *= 32767;
            dTmp /= mainWindow.CalcHwBoardVoltMaxActualDbType();
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }

        /// <summary>
        /// Same scaling, applied to the under-voltage protection value.
        /// </summary>
        public ushort CalcUnderProtectVol()
        {
            double dTmp = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
            ushort wTmp = 0;
            dTmp *= 32767;
            dTmp /= mainWindow.CalcHwBoardVoltMaxActualDbType();
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;
        }
        /// <summary>
        /// Same scaling, applied to the under-voltage recovery value.
        /// </summary>
        public ushort CalcUnderRecoverVol()
        {
            double dTmp = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
            ushort wTmp = 0;
            dTmp *= 32767;
            dTmp /= mainWindow.CalcHwBoardVoltMaxActualDbType();
            wTmp = ConverDouble2Word(dTmp);
            return wTmp;

        }

        /// <summary>
        /// Inclusive range test for floating-point input. It returns 0 when dMin ≤ dCurrent ≤ dMax;
        /// otherwise it shows a modal message naming both bounds and returns 1. The floating-point
        /// validators rely on the nonzero result to switch to their fallback value.
        /// </summary>
        public int CheckValueValid(double dMin, double dMax, double dCurrent)
        {
            if ((dCurrent < dMin) || (dCurrent > dMax))
            {
                string strInfo = "invalid value, please input floating number between " + dMin + " and " + dMax;
                MessageBox.Show(strInfo);
                return 1;
            }
            return 0;

        }

        /// <summary>
        /// Integer form of the same test: the ushort value is compared against int bounds. A call
        /// passing an int as the third argument does not bind here, because int has no implicit
        /// conversion to ushort; it resolves to the double overload instead.
        /// </summary>
        public int CheckValueValid(int iMin, int iMax, ushort wCurrent)
        {
            if ((wCurrent < iMin) || (wCurrent > iMax))
            {
                string strInfo = "invalid value, please input decimal integer between " + iMin + " and " + iMax;
                MessageBox.Show(strInfo);
                return 1;
            }
            return 0;
        }

        #region Motor parameters Configure

        /// <summary>
        /// Enter validates the box at once, and leaving the box does the same through LostFocus.
        /// The validator rewrites the box with an accepted value, so the second check on unchanged
        /// text passes without another message.
        /// </summary>
        private void txtBox_RS_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckRSValidation();
                if (iChk != 0)
                    return;
            }
        }

        private void txtBox_RS_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRSValidation();
        }

        /// <summary>
        /// Accepts RS values from 0.00001 to 10. Unparseable text leaves dTmp at 0, which the lower
        /// bound rejects. The replacement is 0.313 until UpdateUserConfigToUI has run, and the
        /// stored dRS after that. Returns 0 when accepted and 1 when replaced.
        /// </summary>
        public int CheckRSValidation()
        {
            string retTextValue = this.txtBox_RS.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.00001, 10, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorParamCfg.dRS;
                }
                else
                {
                    dTmp = 0.313;
                }
                
            }

            // Marks the motor parameters as changed when the final value differs from the stored
            // one; for example, typing 0.3 over a stored 0.265 sets the flag. The lock checkbox
            // uses this flag to decide whether to send everything.
            if((dTmp != 0) && (dTmp != m_sParamCfg.m_sMotorParamCfg.dRS))
                m_bSendMotorParamFlag = true;

            // The box is rewritten with default formatting, so "0.26500" becomes "0.265" after any
            // check.
            this.txtBox_RS.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.dRS = dTmp;


            return iChk;
        }

        private void txtBox_LD_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckLDValidation();
                if (iChk != 0)
                    return;
            }
        }

        private void txtBox_LD_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckLDValidation();
        }

        /// <summary>
        /// Accepts LD values from 0.000001 to 0.1, with 0.000509 as the fallback. dLQ is set to the
        /// same value so the pair stays equal in the structure, but the LQ box's text is left
        /// unchanged.
        /// </summary>
        public int CheckLDValidation()
        {
            string retTextValue = this.txtBox_LD.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.000001, 0.1, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorParamCfg.dLD;
                }
                else
                {
                    dTmp = 0.000509;
                }
            }

            if ((dTmp != 0) && (dTmp != m_sParamCfg.m_sMotorParamCfg.dLD))
                m_bSendMotorParamFlag = true;

            this.txtBox_LD.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.dLD = dTmp;
            m_sParamCfg.m_sMotorParamCfg.dLQ = dTmp;

            return iChk;
        }

        private void txtBox_LQ_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckLQValidation();
                if (iChk != 0)
                    return;
            }

        }

        private void txtBox_LQ_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckLQValidation();
        }

        /// <summary>
        /// Mirrors the LD check but reads and writes only dLQ. CalcLQValue, ConverUIToParam and
        /// UpdateUserConfigToUI each copy dLD over dLQ, so a value set here lasts only until one of
        /// them runs.
        /// </summary>
        public int CheckLQValidation()
        {
            string retTextValue = this.txtBox_LQ.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.000001, 0.1, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorParamCfg.dLQ;
                }
                else
                {
                    dTmp = 0.000509;
                }
            }

            if ((dTmp != 0) && (dTmp != m_sParamCfg.m_sMotorParamCfg.dLQ))
                m_bSendMotorParamFlag = true;

            this.txtBox_LQ.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.dLQ = dTmp;

            return iChk;
        }

        private void txtBox_N_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckNValidation();
                if (iChk != 0)
                    return;
            }

        }

        private void txtBox_N_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNValidation();
        }

        /// <summary>
        /// Integer check with three outcomes. Text that is not a ushort, including negatives and
        /// decimals, shows a message, restores the stored value and returns 2. A ushort outside
        /// 1–10 restores the stored value and returns 1. Otherwise it returns 0. The other integer
        /// validators follow the same 0/1/2 pattern.
        /// </summary>
        public int CheckNValidation()
        {
            string retTextValue = this.txtBox_N.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorParamCfg.wPole;
                iChk = 2;
            }
            else
            {

                iChk = CheckValueValid(1, 10, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorParamCfg.wPole;
                }
            }

            // The value only changes when it was accepted, so the motor-parameter flag is set only
            // for a new in-range entry.
            if ((wTmp != 0) && (wTmp != m_sParamCfg.m_sMotorParamCfg.wPole))
                m_bSendMotorParamFlag = true;

            this.txtBox_N.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.wPole = wTmp;

            return iChk;
        }

        private void txtBox_Ke_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckKeValidation();
                if (iChk != 0)
                    return;
            }

        }

        private void txtBox_Ke_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckKeValidation();
        }

        /// <summary>
        /// Accepts Ke values from 0.001 to 10, with 1.374 as the fallback; a changed value also
        /// sets the motor-parameter flag.
        /// </summary>
        public int CheckKeValidation()
        {
            string retTextValue = this.txtBox_Ke.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.001, 10, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorParamCfg.dKe;
                }
                else
                {
                    dTmp = 1.374;
                }
            }

            if ((dTmp != 0) && (dTmp != m_sParamCfg.m_sMotorParamCfg.dKe))
                m_bSendMotorParamFlag = true;

            this.txtBox_Ke.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.dKe = dTmp;

            return iChk;
        }

        #endregion

        #region Hardware Board Configure

        private void txtBox_RShunt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRShuntValidation();
            }
        }

        private void txtBox_RShunt_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRShuntValidation();
        }

        /// <summary>
        /// Accepts shunt values from 0.001 to 1, with 0.1 as the fallback. Board values never set
        /// m_bSendMotorParamFlag.
        /// </summary>
        public int CheckRShuntValidation()
        {
            string retTextValue = this.txtBox_RShunt.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.001, 1, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sBoardParamCfg.dRShunt;
                }
                else
                {
                    dTmp = 0.1;
                }
            }

            this.txtBox_RShunt.Text = dTmp.ToString();
            m_sParamCfg.m_sBoardParamCfg.dRShunt = dTmp;

            return iChk;
        }

        private void txtBox_AMP_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAMPValidation();
            }
        }

        private void txtBox_AMP_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAMPValidation();
        }

        /// <summary>
        /// Accepts amplifier gains from 1 to 30, with 6 as the fallback; no flag is set.
        /// </summary>
        public int CheckAMPValidation()
        {
            string retTextValue = this.txtBox_AMP.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 30, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sBoardParamCfg.dAMP;
                }
                else
                {
                    dTmp = 6;
                }
            }

            this.txtBox_AMP.Text = dTmp.ToString();
            m_sParamCfg.m_sBoardParamCfg.dAMP = dTmp;

            return iChk;
        }

        /// <summary>
        /// Maps the selected position back to the voltage added at that position. Index -1, meaning
        /// nothing is selected, falls through and leaves dADCRef unchanged.
        /// </summary>
        private void cmbBox_ADCRef_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbBox_ADCRef.SelectedIndex)
            {
                case 0:
                    m_sParamCfg.m_sBoardParamCfg.dADCRef = 3.0;
                    break;
                case 1:
                    m_sParamCfg.m_sBoardParamCfg.dADCRef = 4.5;
                    break;
                case 2:
                    m_sParamCfg.m_sBoardParamCfg.dADCRef = 5.0;
                    break;
                default:
                    break;
            }
        }

        #endregion

        /*******Advanced Speed Configure********/

        #region Motor Speed Configure

        private void txtBox_PCF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckPCFValidation();
                if (iChk != 0)
                    return;
            }

        }

        private void txtBox_PCF_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckPCFValidation();
        }

        /// <summary>
        /// Accepts integer values from 16 to 40 and restores the stored wPwmFreq on any failure.
        /// </summary>
        public int CheckPCFValidation()
        {
            string retTextValue = this.txtBox_PCF.Text;
            ushort wTmp = 0;
            int iChk = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
                iChk = 2;
            }
            else
            {

                iChk = CheckValueValid(16, 40, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
                }
            }


            this.txtBox_PCF.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq = wTmp;

            return iChk;
        }

        private void txtBox_Nbase_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckNbaseValidation();
                if (iChk != 0)
                    return;
            }

        }

        private void txtBox_Nbase_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNbaseValidation();
        }

        /// <summary>
        /// Parsed as an int so that values up to 70000 can be entered. For the same reason the
        /// range call resolves to the double overload of CheckValueValid, whose message asks for a
        /// floating number. The accepted int is stored in wBaseSpeed unchanged.
        /// </summary>
        public int CheckNbaseValidation()
        {
            string retTextValue = this.txtBox_Nbase.Text;
            int wTmp = 0;
            bool blParse = int.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(5000, 70000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
                }
            }


            this.txtBox_Nbase.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed = wTmp;

            return iChk;
        }

        private void txtBox_Nstart_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckNstartValidation();
            }

        }

        private void txtBox_Nstart_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckNstartValidation();
        }

        /// <summary>
        /// Start speeds from 500 to 5000 are accepted; this value becomes the numerator in
        /// CalcNstartValue.
        /// </summary>
        public int CheckNstartValidation()
        {
            string retTextValue = this.txtBox_Nstart.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(500, 5000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
                }
            }

            this.txtBox_Nstart.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorSpeedCfg.wMinSmo = wTmp;

            return iChk;
        }



        private void txtb_RV1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRV1Validation();
            }
        }

        private void txtb_RV1_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRV1Validation();
        }

        /// <summary>
        /// Accepts 0–8000. Because the lower bound is 0, only non-numeric or negative text fails
        /// the first stage.
        /// </summary>
        public int CheckRV1Validation()
        {
            string retTextValue = this.txtb_RV1.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorParamCfg.wRV1;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(0, 8000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorParamCfg.wRV1;
                }
            }

            this.txtb_RV1.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.wRV1 = wTmp;

            return iChk;
        }

        private void txtb_RV2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRV2Validation();
            }
        }

        private void txtb_RV2_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRV2Validation();
        }

        /// <summary>
        /// Same 0–8000 check for RV2.
        /// </summary>
        public int CheckRV2Validation()
        {
            string retTextValue = this.txtb_RV2.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorParamCfg.wRV2;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(0, 8000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorParamCfg.wRV2;
                }
            }

            this.txtb_RV2.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.wRV2 = wTmp;

            return iChk;
        }

        private void txtb_RV3_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRV3Validation();
            }
        }

        private void txtb_RV3_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRV3Validation();
        }

        /// <summary>
        /// Tighter 0–80 range for RV3.
        /// </summary>
        public int CheckRV3Validation()
        {
            string retTextValue = this.txtb_RV3.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorParamCfg.wRV3;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(0, 80, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorParamCfg.wRV3;
                }
            }

            this.txtb_RV3.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorParamCfg.wRV3 = wTmp;

            return iChk;
        }

        private void txtBox_RampAcc_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRampAccValidation();
            }
        }

        private void txtBox_RampAcc_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRampAccValidation();
        }

        /// <summary>
        /// Reads textBox_OmegaRampACC, even though the handlers are named RampAcc, and accepts
        /// 1–250.
        /// </summary>
        public int CheckRampAccValidation()
        {
            string retTextValue = this.textBox_OmegaRampACC.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(1, 250, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
                }
            }

            this.textBox_OmegaRampACC.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC = wTmp;

            return iChk;
        }

        private void txtBox_RampMin_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRampMinValidation();
            }
        }

        private void txtBox_RampMin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRampMinValidation();
        }

        /// <summary>
        /// Ramp minimum from textBox_OmegaACCMin, accepted from 1 to 4000.
        /// </summary>
        public int CheckRampMinValidation()
        {
            string retTextValue = this.textBox_OmegaACCMin.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(1, 4000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
                }
            }

            this.textBox_OmegaACCMin.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin = wTmp;

            return iChk;
        }

        private void txtBox_RampEnd_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckRampEndValidation();
            }
        }

        private void txtBox_RampEnd_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRampEndValidation();
        }

        /// <summary>
        /// Ramp end from textBox_OmegaAccEnd, with the same 1–4000 range.
        /// </summary>
        public int CheckRampEndValidation()
        {
            string retTextValue = this.textBox_OmegaAccEnd.Text;
            ushort wTmp = 0;
            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(1, 4000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
                }
            }

            this.textBox_OmegaAccEnd.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd = wTmp;

            return iChk;
        }
        #endregion

        /*****Startup Configure*******/

        #region Startup Configure

        private void txtBox_AtoBw_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwValidation();
            }
        }

        private void txtBox_AtoBw_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwValidation();
        }

        /// <summary>
        /// Accepts 1–240, with 8 as the fallback.
        /// </summary>
        public int CheckAtoBwValidation()
        {
            string retTextValue = this.textBox_AtoBw.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 240, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBw;
                }
                else
                {
                    dTmp = 8;
                }
            }

            this.textBox_AtoBw.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBw = dTmp;

            return iChk;
        }

        private void txtBox_AtoBwMax_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwMaxValidation();
            }
        }

        private void txtBox_AtoBwMax_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwMaxValidation();
        }

        /// <summary>
        /// The AtoBwMax box feeds wAtoBwRun1; it accepts 1–250, with 10 as the fallback.
        /// </summary>
        public int CheckAtoBwMaxValidation()
        {
            string retTextValue = this.textBox_AtoBwMax.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 250, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
                }
                else
                {
                    dTmp = 10;
                }
            }

            this.textBox_AtoBwMax.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1 = dTmp;

            return iChk;
        }

        private void txtBox_AtoTcMax_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoTcMaxValidation();
            }
        }

        private void txtBox_AtoTcMax_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoTcMaxValidation();
        }

        /// <summary>
        /// The AtoTcMax box feeds wAtoBwRun2; it accepts 1–250, with 15 as the fallback.
        /// </summary>
        public int CheckAtoTcMaxValidation()
        {
            string retTextValue = this.textBox_AtoTcMax.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 250, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
                }
                else
                {
                    dTmp = 15;
                }
            }

            this.textBox_AtoTcMax.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2 = dTmp;

            return iChk;
        }

        private void txtBox_AtoStepCnt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoStepCntValidation();
            }
        }

        private void txtBox_AtoStepCnt_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoStepCntValidation();
        }

        /// <summary>
        /// The AtoStepCount box feeds wAtoBwRun3; it accepts 1–255, with 25 as the fallback.
        /// </summary>
        public int CheckAtoStepCntValidation()
        {
            string retTextValue = this.textBox_AtoStepCount.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 255, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
                }
                else
                {
                    dTmp = 25;
                }
            }

            this.textBox_AtoStepCount.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3 = dTmp;

            return iChk;
        }

        private void txtBox_AtoBwRun4_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwRun4Validation();
            }
        }

        private void txtBox_AtoBwRun4_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwRun4Validation();
        }

        /// <summary>
        /// Accepts 0–2000, with 35 as the fallback. Since 0 is allowed, unparseable text, which is
        /// read as 0, is accepted and stored as 0 without a message.
        /// </summary>
        public int CheckAtoBwRun4Validation()
        {
            string retTextValue = this.textBox_AtoBwRun4.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0, 2000, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
                }
                else
                {
                    dTmp = 35;
                }
            }

            this.textBox_AtoBwRun4.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4 = dTmp;

            return iChk;
        }

        private void txtBox_AtoBwRun5_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwRun5Validation();
            }
        }

        private void txtBox_AtoBwRun5_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwRun5Validation();
        }

        /// <summary>
        /// Same 0–2000 range as Run4, with 45 as the fallback; unparseable text likewise becomes 0.
        /// </summary>
        public int CheckAtoBwRun5Validation()
        {
            string retTextValue = this.textBox_AtoBwRun5.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0, 2000, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
                }
                else
                {
                    dTmp = 45;
                }
            }

            this.textBox_AtoBwRun5.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5 = dTmp;

            return iChk;
        }

        private void txtBox_IQStart_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckIQStartValidation();
            }
        }

        private void txtBox_IQStart_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckIQStartValidation();
        }

        /// <summary>
        /// Accepts start currents from 0.01 to 100, with 1.2 as the fallback; the value then feeds
        /// CalcIQStart.
        /// </summary>
        public int CheckIQStartValidation()
        {
            string retTextValue = this.textBox_IQStart.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.01, 100, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.dIQStart;
                }
                else
                {
                    dTmp = 1.2;
                }
            }

            this.textBox_IQStart.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.dIQStart = dTmp;

            return iChk;
        }

        private void txtBox_AtoBwTailLow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwTailLowValidation();
            }
        }

        private void txtBox_AtoBwTailLow_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwTailLowValidation();
        }

        /// <summary>
        /// Accepts 1–252, with 60 as the fallback.
        /// </summary>
        private int CheckAtoBwTailLowValidation()
        {
            string retTextValue = this.textBox_AtoBwTailLow.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 252, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
                }
                else
                {
                    dTmp = 60;
                }
            }

            this.textBox_AtoBwTailLow.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow = dTmp;

            return iChk;
        }

        private void txtBox_AtoBwTailHigh_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAtoBwTailHighValidation();
            }
        }

        private void txtBox_AtoBwTailHigh_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAtoBwTailHighValidation();
        }

        /// <summary>
        /// Accepts 1–250, with 60 as the fallback, which is lower than LoadDefaultConfig's default
        /// of 135.
        /// </summary>
        private int CheckAtoBwTailHighValidation()
        {
            string retTextValue = this.textBox_AtoBwTailHigh.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(1, 250, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
                }
                else
                {
                    dTmp = 60;
                }
            }

            this.textBox_AtoBwTailHigh.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh = dTmp;

            return iChk;
        }

        private void txtBox_AlignAngle_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAlignAngleValidation();
            }
        }

        private void txtBox_AlignAngle_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAlignAngleValidation();
        }

        /// <summary>
        /// Whole degrees from 0 to 360, the span CalcAlignAngle maps onto 0–65534.
        /// </summary>
        private int CheckAlignAngleValidation()
        {
            string retTextValue = this.textBox_AlignAngle.Text;
            ushort wTmp = 0;

            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(0, 360, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
                }
            }

            this.textBox_AlignAngle.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAlignAngle = wTmp;

            return iChk;
        }

        private void txtBox_IQAlign_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckIQAlignValidation();
            }
        }

        private void txtBox_IQAlign_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckIQAlignValidation();
        }

        /// <summary>
        /// Accepts 0–100, with 1.2 as the fallback. Because 0 is in range, unparseable text is
        /// stored as 0.
        /// </summary>
        public int CheckIQAlignValidation()
        {
            string retTextValue = this.textBox_IQAlign.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0, 100, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.dIQAlign;
                }
                else
                {
                    dTmp = 1.2;
                }
            }

            this.textBox_IQAlign.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.dIQAlign = dTmp;

            return iChk;
        }

        private void txtBox_AlignTime_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckAlignTimeValidation();
            }
        }

        private void txtBox_AlignTime_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckAlignTimeValidation();
        }

        /// <summary>
        /// Whole numbers from 0 to 10000.
        /// </summary>
        private int CheckAlignTimeValidation()
        {
            string retTextValue = this.textBox_AlignTime.Text;
            ushort wTmp = 0;

            bool blParse = ushort.TryParse(retTextValue, out wTmp);
            int iChk;
            if (!blParse)
            {
                MessageBox.Show("Please input integer number.");
                wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
                iChk = 2;
            }
            else
            {
                iChk = CheckValueValid(0, 10000, wTmp);
                if (iChk != 0)
                {
                    wTmp = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
                }
            }

            this.textBox_AlignTime.Text = wTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.wAlignTime = wTmp;

            return iChk;
        }

        #endregion

        #region Motor Direction Configure

        /// <summary>
        /// The range check runs first, and only an accepted value goes on to the D/Q magnitude
        /// check, which may replace it.
        /// </summary>
        private void txtBox_DOutMax_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckDOutMaxValidation();
                if (iChk != 0)
                    return;

                CalcDOutValidVal();
            }
        }

        /// <summary>
        /// Same two stages on focus loss: the range check first, then the magnitude check.
        /// </summary>
        private void txtBox_DOutMax_LostFocus(object sender, RoutedEventArgs e)
        {
            int iChk = CheckDOutMaxValidation();
            if (iChk != 0)
                return;
            CalcDOutValidVal();
        }

        /// <summary>
        /// If the D/Q max pair has magnitude above 1, shows a message and replaces DOutMax with
        /// sqrt(1 − QOutMax²), leaving QOutMax untouched. For example, with QOutMax 0.96, 1 −
        /// 0.9216 = 0.0784, so DOutMax becomes 0.280. When QOutMax is within 0–1, as its validator
        /// enforces, the square root is of a non-negative number. Returns the check result, which
        /// is false when a replacement was made.
        /// </summary>
        public bool CalcDOutValidVal()
        {
            bool bChk = CheckDQOutMaxValidation();
            if (!bChk)
            {
                MessageBox.Show("DOutMax or QOutMax invalid.");
                double dTmp = 0;
                double dQOut = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
                double d2 = Math.Pow(dQOut, 2);
                double d3 = 1 - d2;
                double dDValidVal = Math.Sqrt(d3);
                m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = dDValidVal;
                this.textBox_DOutMax.Text = dDValidVal.ToString("0.000");
                

            }

            return bChk;
        }

        /// <summary>
        /// The Q-side counterpart: replaces QOutMax with sqrt(1 − DOutMax²), keeping DOutMax. For
        /// example, DOutMax 0.15 gives 1 − 0.0225 = 0.9775, whose root shows as "0.989".
        /// </summary>
        public bool CalcQOutValidVal()
        {
            bool bChk = CheckDQOutMaxValidation();
            if (!bChk)
            {
                MessageBox.Show("DOutMax or QOutMax invalid.");

                double dDOutMax = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
                double d1 = Math.Pow(dDOutMax, 2);
                double dTmp = 0;
                double d2 = 0;
                d2 = 1 - d1;
                double dQValidVal = Math.Sqrt(d2);
                m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = dQValidVal;
                this.textBox_QOutMax.Text = dQValidVal.ToString("0.000");
            }

            return bChk;
        }

        /// <summary>
        /// Accepts 0–1, with 0.15 as the fallback. The box is written with default formatting,
        /// unlike the other three limits, which use "0.000".
        /// </summary>
        public int CheckDOutMaxValidation()
        {
            string retTextValue = this.textBox_DOutMax.Text;
            double dTmp = 0;
            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0, 1, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
                }
                else
                {
                    dTmp = 0.15;
                }
            }

            this.textBox_DOutMax.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = dTmp;

            return iChk;
        }

        private void txtBox_DOutMin_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckDOutMinValidation();
            }
        }

        private void txtBox_DOutMin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckDOutMinValidation();
        }

        /// <summary>
        /// Accepts -1 to 0, with -0.15 as the fallback. The min limits are not part of the
        /// magnitude check.
        /// </summary>
        public int CheckDOutMinValidation()
        {
            string retTextValue = this.textBox_DOutMin.Text;
            double dTmp = 0;
            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(-1, 0, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
                }
                else
                {
                    dTmp = -0.15;
                }
            }

            this.textBox_DOutMin.Text = dTmp.ToString("0.000");
            m_sParamCfg.m_sMotorDirectionCfg.dDOutMin = dTmp;

            return iChk;
        }

        private void txtBox_QOutMax_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Only an in-range QOutMax reaches the magnitude check.
                int iChk = CheckQOutMaxValidation();
                if (iChk != 0)
                    return;
                //More InForation DOutMax or QOutMax
                CalcQOutValidVal();
            }
        }

        private void txtBox_QOutMax_LostFocus(object sender, RoutedEventArgs e)
        {
            int iChk = CheckQOutMaxValidation();
            if (iChk != 0)
                return; 
            //More InForation DOutMax or QOutMax
            CalcQOutValidVal();
        }

        /// <summary>
        /// Accepts 0–1, with 0.96 as the fallback, and shows the result with three decimals.
        /// </summary>
        public int CheckQOutMaxValidation()
        {
            string retTextValue = this.textBox_QOutMax.Text;
            double dTmp = 0;
            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0, 1, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
                }
                else
                {
                    dTmp = 0.96;
                }
            }

            this.textBox_QOutMax.Text = dTmp.ToString("0.000");
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = dTmp;

            return iChk;
        }

        private void txtBox_QOutMin_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckQOutMinValidation();
            }
        }

        private void txtBox_QOutMin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckQOutMinValidation();
        }

        /// <summary>
        /// Accepts -1 to 0, with -0.96 as the fallback.
        /// </summary>
        public int CheckQOutMinValidation()
        {
            string retTextValue = this.textBox_QOutMin.Text;
            double dTmp = 0;
            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(-1, 0, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
                }
                else
                {
                    dTmp = -0.96;
                }
            }

            this.textBox_QOutMin.Text = dTmp.ToString("0.000");
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMin = dTmp;

            return iChk;
        }




        private void cmbBox_CWCCW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index as the direction code, 0 for CW and 1 for CCW. With no selection
            // the index is -1, which the unchecked cast turns into 65535.
            m_sParamCfg.m_sMotorDirectionCfg.wCWCCW = (ushort)cmbBox_CWCCW.SelectedIndex;
        }

        /// <summary>
        /// Sends the direction code as a two-byte payload under command 0x0600 through
        /// mainWindow.SendDebugCmd and returns that call's result. The low byte goes first.
        /// Shifting a byte right by 8 always gives 0, so the payload is [code, 0]; CCW, for
        /// example, is sent as [1, 0].
        /// </summary>
        public int SendDebugCmdCWCCW()
        {
            int iRet = 0;
            byte[] bCmdData = new byte[2];
            byte LB, HB;

            ushort wCmd = 0x0600;
            bCmdData[0] = (byte)m_sParamCfg.m_sMotorDirectionCfg.wCWCCW;
            LB = (byte)(bCmdData[0]);
            HB = (byte)(bCmdData[0] >> 8);
            bCmdData[0] = LB;
            bCmdData[1] = HB;

            iRet = mainWindow.SendDebugCmd(bCmdData, wCmd, 2, 0);
            return iRet;


        }

        #endregion


        /// <summary>
        /// Checking the box disables the motor, board and speed inputs. If a flagged value changed
        /// since the last uncheck, it also sends all parameters through
        /// mainWindow.SendDebugCmdAllParamPer8B. Unchecking re-enables the inputs and clears the
        /// flag. The VC box is never disabled here, although editing VC also sets the flag.
        /// </summary>
        private void ckBox_DisableMotorParam_Click(object sender, RoutedEventArgs e)
        {
            if (ckBox_DisableMotorParam.IsChecked == true)
            {
                this.txtBox_RS.IsEnabled = false;
                this.txtBox_LD.IsEnabled = false;
                this.txtBox_LQ.IsEnabled = false;
                this.txtBox_N.IsEnabled = false;
                this.txtBox_Ke.IsEnabled = false;

                this.txtb_RV1.IsEnabled = false;
                this.txtb_RV2.IsEnabled = false;
                this.txtb_RV3.IsEnabled = false;
                this.txtBox_RShunt.IsEnabled = false;
                this.txtBox_AMP.IsEnabled = false;
                this.cmbBox_ADCRef.IsEnabled = false;
                this.txtBox_PCF.IsEnabled = false;
                this.txtBox_Nbase.IsEnabled = false;
                this.txtBox_Nstart.IsEnabled = false;

                // The flag stays set after sending and is cleared only on uncheck, so the next
                // check sends again only if a flagged edit happened after that uncheck.
                if (m_bSendMotorParamFlag)
                {
                    mainWindow.SendDebugCmdAllParamPer8B();
                }

            }
            else
            {
                this.txtBox_RS.IsEnabled = true;
                this.txtBox_LD.IsEnabled = true;
                this.txtBox_LQ.IsEnabled = true;
                this.txtBox_N.IsEnabled = true;
                this.txtBox_Ke.IsEnabled = true;

                this.txtb_RV1.IsEnabled = true;
                this.txtb_RV2.IsEnabled = true;
                this.txtb_RV3.IsEnabled = true;
                this.txtBox_RShunt.IsEnabled = true;
                this.txtBox_AMP.IsEnabled = true;
                this.cmbBox_ADCRef.IsEnabled = true;
                this.txtBox_PCF.IsEnabled = true;
                this.txtBox_Nbase.IsEnabled = true;
                this.txtBox_Nstart.IsEnabled = true;

                m_bSendMotorParamFlag = false;//Enable again to make sure can input motor parameter
            }

        }



        /// <summary>
        /// Sends the observer and gain commands in the fixed order shown, stopping at the first
        /// nonzero result so that later commands are not sent. The void return gives the caller no
        /// way to tell which step stopped it.
        /// </summary>
        public void SendDebugCmdMotorParam()
        {
            int iRet = 0;

            iRet = mainWindow.SendDebugCmdObsK1t();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsK2t();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsK2tSmo();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsK2tActu();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsK3t();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsK4t();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsFbase();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsKlpf();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObsEaKs();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKpGain();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKiGain();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKpGainRun();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKiGainRun();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKpGainRun1();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKiGainRun1();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKpGainRun2();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKiGainRun2();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKpGainRun3();
            if (iRet != 0)
                return;

            iRet = mainWindow.SendDebugCmdObswKiGainRun3();
            if (iRet != 0)
                return;
        }



        /// <summary>
        /// Splits a signed Q15 limit into two little-endian bytes: first the low byte, then wVal
        /// &gt;&gt; 8 cast to byte. The shift is arithmetic, so the sign is kept. For example,
        /// -4914 is 0xECCE and is sent as [0xCE, 0xEC], and 4915 is 0x1333, sent as [0x33, 0x13].
        /// The result of mainWindow.SendDebugCmd is returned.
        /// </summary>
        public int SendDebugCmdDOutMax()
        {
            int iRet = 0;
            byte[] bCmdData = new byte[2];
            byte LB, HB;
            ushort wCmd = 0x0648;

            short wVal = 0;

            wVal = CalcDOUTMINValue();
            LB = (byte)(wVal);
            HB = (byte)(wVal >> 8);
            bCmdData[0] = LB;
            bCmdData[1] = HB;

            wCmd = 0x0648;
            iRet = mainWindow.SendDebugCmd(bCmdData, wCmd, 2, 0);
            return iRet;
        }

        /// <summary>
        /// Same two-byte little-endian encoding, sent under command 0x0646.
        /// </summary>
        public int SendDebugCmdDOutMin()
        {
            int iRet = 0;
            byte[] bCmdData = new byte[2];
            byte LB, HB;
            ushort wCmd = 0x0646;

            short wVal = 0;

            wVal = CalcDOUTMAXValue();
            LB = (byte)(wVal);
            HB = (byte)(wVal >> 8);
            bCmdData[0] = LB;
            bCmdData[1] = HB;

            wCmd = 0x0646;
            iRet = mainWindow.SendDebugCmd(bCmdData, wCmd, 2, 0);
            return iRet;
        }

        /// <summary>
        /// Same encoding: 0.96 gives 31456, which is 0x7AE0, sent as [0xE0, 0x7A] under command
        /// 0x064A.
        /// </summary>
        public int SendDebugCmdQOutMax()
        {
            int iRet = 0;
            byte[] bCmdData = new byte[2];
            byte LB, HB;
            ushort wCmd = 0x064A;

            short wVal = 0;

            wVal = CalcQOUTMAXValue();
            LB = (byte)(wVal);
            HB = (byte)(wVal >> 8);
            bCmdData[0] = LB;
            bCmdData[1] = HB;

            wCmd = 0x064A;
            iRet = mainWindow.SendDebugCmd(bCmdData, wCmd, 2, 0);
            return iRet;
        }

        /// <summary>
        /// Same encoding: -0.96 gives -31455, which is 0x8521 in two's complement, sent as [0x21,
        /// 0x85] under command 0x064C.
        /// </summary>
        public int SendDebugCmdQOutMin()
        {
            int iRet = 0;
            byte[] bCmdData = new byte[2];
            byte LB, HB;
            ushort wCmd = 0x064C;

            short wVal = 0;

            wVal = CalcQOUTMINValue();
            LB = (byte)(wVal);
            HB = (byte)(wVal >> 8);
            bCmdData[0] = LB;
            bCmdData[1] = HB;

            wCmd = 0x064C;
            iRet = mainWindow.SendDebugCmd(bCmdData, wCmd, 2, 0);
            return iRet;

        }


        /// <summary>
        /// Walks the element tree under uiControls and centres the text of every TextBox it
        /// reaches. It changes only alignment, not whether a box can be edited. It descends into
        /// nested Grids, into Grids held by GroupBoxes and into StackPanels held by ScrollViewers.
        /// Other containers are not entered, so text boxes inside them keep their alignment. It
        /// always returns 0.
        /// </summary>
        public byte SetNotEditable(System.Windows.Controls.UIElementCollection uiControls)
        {
            foreach (UIElement ui in uiControls)
            {
                if (ui is TextBox)
                {

                    (ui as TextBox).HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                }

                else if(ui is Grid)
                    SetNotEditable((ui as Grid).Children);



                else if (ui is GroupBox)
                {
                    // A GroupBox whose content is not a Grid is skipped along with everything
                    // inside it.
                    if ((ui as GroupBox).Content is Grid)
                    {
                        Grid grid = (ui as GroupBox).Content as Grid;
                        SetNotEditable(grid.Children);
                    }



                }


                else if(ui is ScrollViewer)
                {
                    // Assumes every ScrollViewer it reaches holds a StackPanel. Any other content
                    // makes the as-cast null, and the Children access then throws
                    // NullReferenceException.
                    StackPanel sp = (ui as ScrollViewer).Content as StackPanel;
                    SetNotEditable(sp.Children);
                }

            }
            
            return 0;
        }

        private void txtBox_VC_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int iChk = CheckVcValidation();
                if (iChk != 0)
                    return;
            }
        }

        private void txtBox_VC_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckVcValidation();
        }

        /// <summary>
        /// Accepts 0.1–2, with 1 as the fallback. Like the motor values, a change sets the
        /// motor-parameter flag.
        /// </summary>
        private int CheckVcValidation()
        {
            string retTextValue = this.textBox_VC.Text;
            double dTmp = 0;

            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(0.1, 2, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorStartCfg.dVC;
                }
                else
                {
                    dTmp = 1;
                }
            }

            // The flag is set only when the accepted value differs from the stored dVC.
            if((dTmp != 0) && (dTmp != m_sParamCfg.m_sMotorStartCfg.dVC))
                m_bSendMotorParamFlag = true;

            this.textBox_VC.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorStartCfg.dVC = dTmp;


            return iChk;
        }

        private void cmbBox_IPMState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index as wIpmState: 0 for IPMTest, 1 for NormalRun.
            m_sParamCfg.m_sMotorSpeedCfg.wIpmState = (ushort)cmbBox_IPMState.SelectedIndex;
        }

        private void cmbBox_OutLoopMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index as wOutLoopMode: 0 for Disable, 1 for Enable.
            m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode = (ushort)cmbBox_OutLoopMode.SelectedIndex;
        }

        private void cmbBox_TailWindMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index as wTailWindMode, with the same 0/1 encoding.
            m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode = (ushort)cmbBox_TailWindMode.SelectedIndex;
        }

        private void btn_CheckSqrt_Click(object sender, RoutedEventArgs e)
        {
            // Only reports the magnitude check on the stored D/Q max values and changes nothing.
            bool bChk = CheckDQOutMaxValidation();
            if (!bChk)
                MessageBox.Show("DOutMax or QOutMax invalid.");
            else
                MessageBox.Show("Pass");
        }

        /// <summary>
        /// Passes when sqrt(DOutMax² + QOutMax²) ≤ 1, with exactly 1 counting as a pass. The
        /// defaults give sqrt(0.0225 + 0.9216) = sqrt(0.9441) ≈ 0.972, which passes; 0.5 with 0.96
        /// gives about 1.082, which fails. Only the two max values take part.
        /// </summary>
        public bool CheckDQOutMaxValidation()
        {
            bool bChk = false;
            double dDOutVal = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            double dDVal = Math.Pow(dDOutVal, 2);
            double dQOutGain = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            double dQVal = Math.Pow(dQOutGain, 2);
            double dVal = dDVal + dQVal;
            double dDQVal = Math.Sqrt(dVal);
            if (dDQVal > 1)
                bChk = false;
            else
                bChk = true;

            return bChk;
        }

        
        private void textBox_SMOEstiAngComp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckSMOEstiAngCompValidation();
            }
        }

        private void textBox_SMOEstiAngComp_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSMOEstiAngCompValidation();
        }

        /// <summary>
        /// Accepts -180 to 180, with 18 as the fallback. Because 0 is in range, unparseable text
        /// becomes 0 and is accepted without a message.
        /// </summary>
        public int CheckSMOEstiAngCompValidation()
        {
            string retTextValue = this.textBox_SMOEstiAngComp.Text;
            double dTmp = 0;
            double.TryParse(retTextValue, out dTmp);
            int iChk = CheckValueValid(-180, 180, dTmp);
            if (iChk != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    dTmp = m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp;
                }
                else
                {
                    dTmp = 18;;
                }
            }

            this.textBox_SMOEstiAngComp.Text = dTmp.ToString();
            m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp = dTmp;

            return iChk;
        }
    }
}
