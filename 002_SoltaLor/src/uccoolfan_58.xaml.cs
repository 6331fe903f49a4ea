/*
 * Lets a user edit the parameters of a cooling-fan motor controller, pack them into a 256-byte
 * block, and write that block at offset 0x1680 of a copy of a base binary. It can also read such a
 * block from a file and load it back into the controls. The model m_csCoolFanParam is filled by
 * control events and by GetParam, packed by CalcParams, and replaced by SetParam after a readback.
 * The speed curve lives in two DataTables, one for open loop and one for closed loop, and
 * dtSpeedCurve is the working copy shown in the grid and chart. Writing and verifying are handed
 * to the main window and polled by a 200 ms timer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Data;
using System.Runtime.InteropServices;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCCoolFan_58.xaml
    /// </summary>
    public partial class UCCoolFan_58 : UserControl
    {
        /// <summary>
        /// The range 0x1680 to 0x177F is 0x100 bytes, which equals BUF_SIZE. ReadbackAndDisplay and
        /// btn_Generate_Click repeat 0x1680 as a literal, so changing this constant does not move
        /// the offset those methods use.
        /// </summary>
        private const ushort START_ADDR_COOLFAN_58 = 0x1680;
        private const ushort END_ADDR_COOLFAN_58 = 0x177F;
        private const ushort SECTOR_SIZE = 128;
        private const int PWM_Q = 32767;
        private const int SLOPE_Q = 1024;
        /// <summary>
        /// Size of the parameter block. CalcParams fills bytes 0 to 173 and byte 255 of a fresh
        /// array, so bytes 174 to 254 stay zero in every generated block.
        /// </summary>
        private const int BUF_SIZE = 256;

        /// <summary>
        /// Working speed-curve table bound to dgv_SpeedCurve. It is a separate copy, not the same
        /// object as either per-mode table, so edits reach those tables only through the explicit
        /// Copy calls in CellEndEdit, SetParam and the SignalOut handler.
        /// </summary>
        private DataTable dtSpeedCurve;
        /// <summary>
        /// Open-loop curve. Column 1 holds output duty in percent, and the table is kept while the
        /// user is in closed-loop mode so each mode keeps its own curve.
        /// </summary>
        private DataTable dtSpeedCurve_OL;
        /// <summary>
        /// Closed-loop curve. Column 1 holds target speed in rpm, and CellValidating allows 0 to
        /// 65535 there instead of 0 to 100.
        /// </summary>
        private DataTable dtSpeedCurve_CL;
        /// <summary>
        /// Set to 1 by a write and to 2 by a verify. m_dTimer_Tick uses it to decide whether to
        /// read the download status and update the counters, or to read the CRC and operation
        /// status.
        /// </summary>
        private byte m_OptionType;
        /// <summary>
        /// Cell value taken when editing starts and rounded to a whole number. CellEndEdit writes
        /// it back when the new text is not a plain integer.
        /// </summary>
        private double m_dgvCellPreValue;
        /// <summary>
        /// An "AllParams" element whose VoltageProtect node keeps the last protection choice for
        /// each rated voltage, in the value_12V and value_48V attributes.
        /// rb_RatedVoltage12V_Checked reads it back to restore the 12 V choice.
        /// </summary>
        private System.Xml.XmlElement m_paramTmpNodes;

        /// <summary>
        /// Taken from the application's main window in the constructor. It carries out download and
        /// verify and reports busy state, status and target CRC to the timer handler.
        /// </summary>
        private MainWindow mainWindow { get; set; }

        /// <summary>
        /// Updated by every CalcParams call with the SPEED constant packed at bytes 130 to 133.
        /// </summary>
        private ulong SPEED_K = 0;
        private ulong PWMDDR_K = 0;
        private byte FG_K = 0;
        /// <summary>
        /// The one model that the WPF controls bind to through DataContext. SetParam swaps in a new
        /// instance and rebinds, so keep no reference to the old object across a readback.
        /// </summary>
        public CSCoolFan_58 m_csCoolFanParam = new CSCoolFan_58();
        /// <summary>
        /// Chart points rebuilt by InitSpeedCurvePoints. Besides drawing, GetPointY(Point) reads
        /// them to show the value under the mouse, so the readout follows the shaped curve and not
        /// the raw table.
        /// </summary>
        private PointCollection m_SpeedCurvePoints = new PointCollection();
        /// <summary>
        /// Starts after a write or verify click and stops itself on the first tick where the main
        /// window is no longer busy, so each operation updates the result once.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_dTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Stays false while the constructor loads default values, so the OffPwmDuty/OnPwmDuty
        /// order warnings do not pop up during construction. It turns true as the constructor's
        /// last step.
        /// </summary>
        private bool m_hasInitialUI = false;
        private System.Xml.XmlDocument m_paramTmpXmlDoc = new System.Xml.XmlDocument();

        public UCCoolFan_58()
        {
            // Created before InitializeComponent so that the voltage-protection handlers, which
            // write attributes under this element, find it whenever they run.
            m_paramTmpNodes = m_paramTmpXmlDoc.CreateElement("AllParams");
            this.InitializeComponent();

            // An explicit cast, so this throws InvalidCastException if the application's main
            // window is any other type.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            
            // dgv_SpeedCurve is a WinForms DataGridView hosted in WPF, so its handlers are
            // attached here with WinForms delegate types and not in XAML.
            dgv_SpeedCurve.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_SpeedCurve_CellValidating);
            dgv_SpeedCurve.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_SpeedCurve_CellEndEdit);
            dgv_SpeedCurve.MouseLeave += new System.EventHandler(this.dgv_SpeedCurve_MouseLeave);
            dgv_SpeedCurve.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_SpeedCurve_CellBeginEdit);

            // Poll period for the busy check in m_dTimer_Tick. The timer only starts after
            // btn_WriteEfuse_Click or btn_Verify_Click.
            m_dTimer.Interval = TimeSpan.FromMilliseconds(200);
            m_dTimer.Tick += new EventHandler(m_dTimer_Tick);
           
            // The order matters. Defaults go into the model first, then controls bind to it, then
            // both default curve tables are built with open loop active, and only then is the
            // chart drawn from the computed points.
            InitParamValue();
            SetParamBinding();
            InitSpeedCurveDgv(true);
            InitSpeedCurve();
            // A width of 0 hides the lead-angle tab header. The tab item and its handlers stay in
            // place.
            tabItem_LeadAngleCurve.Width = 0;
            // From here on, duty changes may show the OffPwmDuty/OnPwmDuty warning.
            m_hasInitialUI = true;
        }

        /// <summary>
        /// Keeps the FAKE_FG column, index 2, read-only in row 0, which has no FakeFG value, and in
        /// every row while SignalOut is 2, where cmbBox_SignalOut_SelectionChanged forces the
        /// column to 1.
        /// </summary>
        private void dgv_SpeedCurve_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                if (e.RowIndex == 0)
                {
                    e.Cancel = true;
                }
                else
                {
                    if (m_csCoolFanParam.SignalOut == 2)
                       e.Cancel = true;
                }

            }
            string result = (sender as System.Windows.Forms.DataGridView)[e.ColumnIndex, e.RowIndex].Value.ToString();
            if(result != "")
            {
                // Rounded to zero decimals, so "37.6" is stored as 38. This is the value
                // CellEndEdit restores after a non-integer entry.
                m_dgvCellPreValue = System.Math.Round(Convert.ToDouble(result), 0);
            }
        }

        //Initial CoolFan Parameters for downloading
        void InitParamValue()
        {
            // Sets only the fields listed here. Every other model field keeps whatever
            // CSCoolFan_58 starts with until GetParam or a control event writes it.
            m_csCoolFanParam.OperationVoltage = 0;
            m_csCoolFanParam.DeadTime = 2;
            m_csCoolFanParam.PolePair = 2;
            m_csCoolFanParam.TimeStartPwmRamp = 20;
            m_csCoolFanParam.TimeRunPwmRamp = 20;

            m_csCoolFanParam.BlockAngle1 = 5;
            m_csCoolFanParam.FallAngle1 = 0;
            m_csCoolFanParam.RiseAngle1 = 0;
            m_csCoolFanParam.LeadAngleMin = -5;
            m_csCoolFanParam.LeadAngleMax = -20;
            m_csCoolFanParam.LeadAngleDutyMin = 0.2f;
            m_csCoolFanParam.LeadAngleDutyMax = 0.8f;
            m_csCoolFanParam.ParamValidEn = 1;

            m_csCoolFanParam.HallMode = 0;
            m_csCoolFanParam.SpeedRegulation = 0;
            m_csCoolFanParam.SpeedDirection = 0;
            m_csCoolFanParam.Rotation = 1;
            // SignalOut is a one-hot byte. The value 1 is bit 0, which UpdateComboBoxSelected maps
            // to combo index 0.
            m_csCoolFanParam.SignalOut = 1;

            m_csCoolFanParam.ControlMode = 0;

            m_csCoolFanParam.EnCurLimit = 0;
            m_csCoolFanParam.CurrentLimitValue = 2;
            m_csCoolFanParam.EnableOverCurrent = 0;
          
            m_csCoolFanParam.VoltageProtect = 0;

            m_csCoolFanParam.HallEdge = 0;

            // Overrides the 0.8f assigned above, so LeadAngleDutyMax starts at 35.
            m_csCoolFanParam.LeadAngleDutyMax = 35;

            m_csCoolFanParam.TgtSpeed = 0;
        }

        /// <summary>
        /// Points every bound WPF control at the same source, so the XAML bindings of sliders, text
        /// boxes, radio buttons and the speed readout all resolve against one model.
        /// </summary>
        private void SetParamBinding(object dataSource)
        {
            sl_DeadTime.DataContext = dataSource;

            sl_PolePair.DataContext = dataSource;

            sl_TimeStartPWMRamp.DataContext = dataSource;
            sl_TimeRunPWMRamp.DataContext = dataSource;

            sl_CurrentLimitValue.DataContext = dataSource;
            sl_OverCurrentValue.DataContext = dataSource;

            sl_BlockAngle1.DataContext = dataSource;

            sl_FallAngle1.DataContext = dataSource;
            sl_RiseAngle1.DataContext = dataSource;

            sl_LeadAngleMin.DataContext = dataSource;
            sl_LeadAngleMax.DataContext = dataSource;
            sl_LeadAngleDutyMin.DataContext = dataSource;
            sl_LeadAngleDutyMax.DataContext = dataSource;
            textBox_DutyCycleTH.DataContext = dataSource;
            textBox_DutyCycleLimit.DataContext = dataSource;

            rb_HallIC.DataContext = dataSource;
            rb_HallElement.DataContext = dataSource;

            rb_RatedVoltage12V.DataContext = dataSource;
            rb_RatedVoltage48V.DataContext = dataSource;

            rb_OpenLoop.DataContext = dataSource;
            rb_CloseLoop.DataContext = dataSource;

            rb_CurLimitDisable.DataContext = dataSource;
            rb_CurLimitEnable.DataContext = dataSource;

            rb_EnOverCurrent0.DataContext = dataSource;
            rb_EnOverCurrent1.DataContext = dataSource;
            
            textBox_OverProtectVal.DataContext = dataSource;
            textBox_OverRecoverVal.DataContext = dataSource;
            textBox_UnderVoltageVal.DataContext = dataSource;
            textBox_UnderRecoverVal.DataContext = dataSource;

            textBox_BrakeTime.DataContext = dataSource;
            textBox_LowAlarmSpeedRD.DataContext = dataSource;
            textBox_AlarmSpeedTime.DataContext = dataSource;

            cb_ParamValidEn.DataContext = dataSource;

            tb_CurSpeed.DataContext = dataSource;
        }

        private void SetParamBinding()
        {
            // Setting null first means each DataContext really changes when the model is set
            // again. Without that step, passing the same instance would leave the bindings showing
            // stale values.
            SetParamBinding(null);
            SetParamBinding(m_csCoolFanParam);
        }

        #region Data Calculate
        /// <summary>
        /// Builds the whole 256-byte image in a local buffer from the model after GetParam has
        /// pulled in the grid and numeric controls. It then copies the range starting at index for
        /// Length bytes into pbyTgtBuf. Multi-byte values are big-endian, so 0x1234 becomes 0x12
        /// then 0x34. The method returns 1 for a rejected range and 0 otherwise.
        /// </summary>
        private int CalcParams(byte[] pbyTgtBuf, int index, int Length)
        {
            Byte[] Buf = new Byte[BUF_SIZE];
            Formula_58 formula = new Formula_58();
            // Rejects a negative start, a non-positive length and a start past the block. The copy
            // loop below also stops at the end of either array.
            if (index < 0 || Length <= 0 || index >= Buf.Length || index + Length - 1 > Buf.Length)
            {
                return 1;
            }
            //Read all parameters from UI
            GetParam();

            // Single-byte fields are copied as they are. GetParam has already run, so curve rows
            // and numeric-control values are current in the model.
            Buf[0] = m_csCoolFanParam.OperationVoltage;
            Buf[1] = formula.CalcDeadTime(m_csCoolFanParam.DeadTime);
            Buf[2] = m_csCoolFanParam.HallMode;
            Buf[3] = m_csCoolFanParam.ControlMode;
            Buf[4] = m_csCoolFanParam.TimeStartPwmRamp;
            Buf[5] = m_csCoolFanParam.TimeRunPwmRamp;
            Buf[6] = m_csCoolFanParam.PolePair;

            Buf[7] = m_csCoolFanParam.RDReverseEn;
            Buf[8] = m_csCoolFanParam.SignalOut;
            Buf[9] = m_csCoolFanParam.EnCurLimit;
            Buf[10] = m_csCoolFanParam.CurrentLimitValue;
            Buf[11] = m_csCoolFanParam.EnableOverCurrent;
            Buf[12] = m_csCoolFanParam.OverCurrentValue;

            Buf[13] = formula.CalcBlockAngle(m_csCoolFanParam.BlockAngle1);

            Buf[14] = m_csCoolFanParam.VoltageProtect;

            // The byte cast keeps the low 8 bits, so a negative angle is stored as two's
            // complement. ShowbackOnUI reads it back through sbyte.
            Buf[15] = (byte)formula.CalcLeadAngle(m_csCoolFanParam.LeadAngleMax);
            Buf[16] = (byte)formula.CalcFallAngle(m_csCoolFanParam.FallAngle1);

            // When AdvancedFunc is nonzero the rise-angle byte is written as 0.
            // rb_AdvancedFunc1_Checked hides the rise-angle controls in that mode.
            if(m_csCoolFanParam.AdvancedFunc == 0)
            {
                Buf[17] = (byte)formula.CalcRiseAngle(m_csCoolFanParam.RiseAngle1);
            }
            else
            {
                Buf[17] = 0;
            }

            // The 16-bit register form of PwmFreq is stored at 18 to 19 and reused later for the
            // PWMDDR constant.
            UInt16 temp = formula.CalcPwmFreq(m_csCoolFanParam.PwmFreq);
            float temp_F = formula.CalcPwmFreq_F(m_csCoolFanParam.PwmFreq);
            Buf[18] = (byte)(temp >> 8);
            Buf[19] = (byte)temp;

            // Each Q15_w value is computed twice, once for the high byte and once for the low
            // byte, so both bytes come from the same conversion.
            Buf[20] = (byte)(formula.Q15_w(m_csCoolFanParam.OffPwmDuty) >> 8);
            Buf[21] = (byte)formula.Q15_w(m_csCoolFanParam.OffPwmDuty);
            Buf[22] = (byte)(formula.Q15_w(m_csCoolFanParam.OnPwmDuty) >> 8);
            Buf[23] = (byte)formula.Q15_w(m_csCoolFanParam.OnPwmDuty);

            Buf[24] = (byte)(formula.Q15_w(m_csCoolFanParam.StartMotorDutyCycle) >> 8);
            Buf[25] = (byte)formula.Q15_w(m_csCoolFanParam.StartMotorDutyCycle);
            Buf[26] = (byte)(m_csCoolFanParam.TimeStartToRun >> 8);
            Buf[27] = (byte)(m_csCoolFanParam.TimeStartToRun);
            Buf[28] = (byte)(formula.Q15_w(m_csCoolFanParam.StartDutyLimit) >> 8);
            Buf[29] = (byte)formula.Q15_w(m_csCoolFanParam.StartDutyLimit);

            Buf[30] = (byte)(formula.Q15_w(m_csCoolFanParam.IncDeltaSpd) >> 8);
            Buf[31] = (byte)formula.Q15_w(m_csCoolFanParam.IncDeltaSpd);
            Buf[32] = (byte)(formula.Q15_w(m_csCoolFanParam.DecDeltaSpd) >> 8);
            Buf[33] = (byte)formula.Q15_w(m_csCoolFanParam.DecDeltaSpd);

            // SpeedBase is stored raw. It is also the scale for minimum speed, alarm speed, curve
            // outputs and the SPEED constant, so changing it changes all of those encoded values.
            UInt16 SpdBase = m_csCoolFanParam.SpeedBase;
            Buf[34] = (byte)(SpdBase >> 8);
            Buf[35] = (byte)(SpdBase);

            Buf[36] = (byte)(formula.Qn_w(m_csCoolFanParam.KP, 16) >> 8);
            Buf[37] = (byte)formula.Qn_w(m_csCoolFanParam.KP, 16);
            Buf[38] = (byte)(formula.Qn_w(m_csCoolFanParam.KI, 16) >> 8);
            Buf[39] = (byte)formula.Qn_w(m_csCoolFanParam.KI, 16);
            Buf[40] = (byte)(formula.Q15_w(m_csCoolFanParam.UKMax) >> 8);
            Buf[41] = (byte)formula.Q15_w(m_csCoolFanParam.UKMax);
            Buf[42] = (byte)(formula.Q15_w(m_csCoolFanParam.UKMin) >> 8);
            Buf[43] = (byte)formula.Q15_w(m_csCoolFanParam.UKMin);

            Buf[44] = (byte)(m_csCoolFanParam.TimeLockDetect >> 8);
            Buf[45] = (byte)m_csCoolFanParam.TimeLockDetect;
            Buf[46] = (byte)(m_csCoolFanParam.TimeRestartMotor >> 8);
            Buf[47] = (byte)m_csCoolFanParam.TimeRestartMotor;
            Buf[48] = (byte)(m_csCoolFanParam.TimeOverCurrentRec >> 8);
            Buf[49] = (byte)m_csCoolFanParam.TimeOverCurrentRec;

            // Minimum speed depends on both pole pairs and SpeedBase. ShowbackOnUI needs the same
            // two values to decode it.
            UInt16 MinSpeed = formula.CalcMinSpeedRPM(m_csCoolFanParam.MinSpeedRPM, m_csCoolFanParam.PolePair, SpdBase);
            Buf[50] = (byte)(MinSpeed >> 8);
            Buf[51] = (byte)MinSpeed;

            Buf[52] = (byte)(m_csCoolFanParam.BrakeTime >> 8);
            Buf[53] = (byte)m_csCoolFanParam.BrakeTime;
            UInt16 LowAlarmSpeedRD = formula.CalcLowAlarmSpeedRD(m_csCoolFanParam.LowAlarmSpeedRD, SpdBase);
            Buf[54] = (byte)(LowAlarmSpeedRD >> 8);
            Buf[55] = (byte)formula.CalcLowAlarmSpeedRD(m_csCoolFanParam.LowAlarmSpeedRD, SpdBase);

            // RS goes to bytes 56 to 57. ShowbackOnUI decodes it early, before the fields that
            // follow byte 8.
            UInt16 tempValue = formula.CalcRS(m_csCoolFanParam.RS);
            Buf[56] = (byte)(tempValue >> 8);
            Buf[57] = (byte)(tempValue);

            // The slope is computed from the lead-angle duty and angle limits. Only its low 16
            // bits are packed, and ShowbackOnUI does not decode these two bytes.
            Int32 slopeD = formula.CalcLeadAngleSlopeD(m_csCoolFanParam.LeadAngleDutyMax, m_csCoolFanParam.LeadAngleDutyMin, m_csCoolFanParam.LeadAngleMax, m_csCoolFanParam.LeadAngleMin);
            Buf[58] = (byte)(slopeD >> 8);
            Buf[59] = (byte)(slopeD);

            Int32 begin;
            Int32 offset;
            Int32 slopeQ;
            // The mode comes from the radio button, not from ControlMode. rb_OpenLoop_Checked and
            // rb_CloseLoop_Checked keep the two in step.
            bool openLoop = rb_OpenLoop.IsChecked.Value;
            // Each of the 11 curve points takes 6 bytes: begin from the input, offset from the
            // output, and slope to the next point. Point n starts at 60 + 6 × (n − 1), so point 3
            // uses bytes 72 to 77.
            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input1);
            Buf[60] = (byte)(begin >> 8);
            Buf[61] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output1, SpdBase);
            Buf[62] = (byte)(offset >> 8);
            Buf[63] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input1, m_csCoolFanParam.Input2, m_csCoolFanParam.Output1, m_csCoolFanParam.Output2, SpdBase);
            Buf[64] = (byte)(slopeQ >> 8);
            Buf[65] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input2);
            Buf[66] = (byte)(begin >> 8);
            Buf[67] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output2, SpdBase);
            Buf[68] = (byte)(offset >> 8);
            Buf[69] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input2, m_csCoolFanParam.Input3, m_csCoolFanParam.Output2, m_csCoolFanParam.Output3, SpdBase);
            Buf[70] = (byte)(slopeQ >> 8);
            Buf[71] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input3);
            Buf[72] = (byte)(begin >> 8);
            Buf[73] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output3, SpdBase);
            Buf[74] = (byte)(offset >> 8);
            Buf[75] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input3, m_csCoolFanParam.Input4, m_csCoolFanParam.Output3, m_csCoolFanParam.Output4, SpdBase);
            Buf[76] = (byte)(slopeQ >> 8);
            Buf[77] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input4);
            Buf[78] = (byte)(begin >> 8);
            Buf[79] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output4, SpdBase);
            Buf[80] = (byte)(offset >> 8);
            Buf[81] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input4, m_csCoolFanParam.Input5, m_csCoolFanParam.Output4, m_csCoolFanParam.Output5, SpdBase);
            Buf[82] = (byte)(slopeQ >> 8);
            Buf[83] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input5);
            Buf[84] = (byte)(begin >> 8);
            Buf[85] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output5, SpdBase);
            Buf[86] = (byte)(offset >> 8);
            Buf[87] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input5, m_csCoolFanParam.Input6, m_csCoolFanParam.Output5, m_csCoolFanParam.Output6, SpdBase);
            Buf[88] = (byte)(slopeQ >> 8);
            Buf[89] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input6);
            Buf[90] = (byte)(begin >> 8);
            Buf[91] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output6, SpdBase);
            Buf[92] = (byte)(offset >> 8);
            Buf[93] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input6, m_csCoolFanParam.Input7, m_csCoolFanParam.Output6, m_csCoolFanParam.Output7, SpdBase);
            Buf[94] = (byte)(slopeQ >> 8);
            Buf[95] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input7);
            Buf[96] = (byte)(begin >> 8);
            Buf[97] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output7, SpdBase);
            Buf[98] = (byte)(offset >> 8);
            Buf[99] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input7, m_csCoolFanParam.Input8, m_csCoolFanParam.Output7, m_csCoolFanParam.Output8, SpdBase);
            Buf[100] = (byte)(slopeQ >> 8);
            Buf[101] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input8);
            Buf[102] = (byte)(begin >> 8);
            Buf[103] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output8, SpdBase);
            Buf[104] = (byte)(offset >> 8);
            Buf[105] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input8, m_csCoolFanParam.Input9, m_csCoolFanParam.Output8, m_csCoolFanParam.Output9, SpdBase);
            Buf[106] = (byte)(slopeQ >> 8);
            Buf[107] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input9);
            Buf[108] = (byte)(begin >> 8);
            Buf[109] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output9, SpdBase);
            Buf[110] = (byte)(offset >> 8);
            Buf[111] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input9, m_csCoolFanParam.Input10, m_csCoolFanParam.Output9, m_csCoolFanParam.Output10, SpdBase);
            Buf[112] = (byte)(slopeQ >> 8);
            Buf[113] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input10);
            Buf[114] = (byte)(begin >> 8);
            Buf[115] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output10, SpdBase);
            Buf[116] = (byte)(offset >> 8);
            Buf[117] = (byte)offset;
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input10, m_csCoolFanParam.Input11, m_csCoolFanParam.Output10, m_csCoolFanParam.Output11, SpdBase);
            Buf[118] = (byte)(slopeQ >> 8);
            Buf[119] = (byte)slopeQ;

            begin = formula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input11);
            Buf[120] = (byte)(begin >> 8);
            Buf[121] = (byte)begin;
            offset = formula.GetSpeedCurveOffsetVal(openLoop, m_csCoolFanParam.Output11, SpdBase);
            Buf[122] = (byte)(offset >> 8);
            Buf[123] = (byte)offset;
            // The last point has no next point, so 0 is passed for the following input and output
            // when its slope is computed.
            slopeQ = formula.GetSpeedCurveSlopeQVal(openLoop, m_csCoolFanParam.Input11, 0, m_csCoolFanParam.Output11, 0, SpdBase);
            Buf[124] = (byte)(slopeQ >> 8);
            Buf[125] = (byte)slopeQ;

            // The PWM constant is derived from the register frequency and stored as a big-endian
            // 32-bit value at 126 to 129.
            UInt32 PWMDDR = formula.CalcPWMDDR_K(temp);
            Buf[126] = (byte)(PWMDDR >> 24);
            Buf[127] = (byte)(PWMDDR >> 16);
            Buf[128] = (byte)(PWMDDR >> 8);
            Buf[129] = (byte)(PWMDDR);
            // The SPEED constant is derived from pole pairs and SpeedBase, stored at 130 to 133,
            // and also kept in SPEED_K.
            UInt32 SPEED = formula.CalcSPEED_K(m_csCoolFanParam.PolePair, SpdBase);
            Buf[130] = (byte)(SPEED >> 24);
            Buf[131] = (byte)(SPEED >> 16);
            Buf[132] = (byte)(SPEED >> 8);
            Buf[133] = (byte)(SPEED);
            SPEED_K = SPEED;

            Buf[134] = m_csCoolFanParam.SpeedRegulation;
            Buf[135] = m_csCoolFanParam.SpeedDirection;
            Buf[136] = m_csCoolFanParam.Rotation;

            // Ten FakeFG values, one for each curve row from row 1 on. Row 0 has none, which
            // matches GetParam.
            Buf[137] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG1) >> 8);
            Buf[138] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG1));
            Buf[139] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG2) >> 8);
            Buf[140] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG2));
            Buf[141] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG3) >> 8);
            Buf[142] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG3));
            Buf[143] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG4) >> 8);
            Buf[144] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG4));
            Buf[145] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG5) >> 8);
            Buf[146] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG5));
            Buf[147] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG6) >> 8);
            Buf[148] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG6));
            Buf[149] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG7) >> 8);
            Buf[150] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG7));
            Buf[151] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG8) >> 8);
            Buf[152] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG8));
            Buf[153] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG9) >> 8);
            Buf[154] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG9));
            Buf[155] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG10) >> 8);
            Buf[156] = (byte)(formula.CalcFakeFG(m_csCoolFanParam.FakeFG10));

            Buf[157] = (byte)(m_csCoolFanParam.AlarmSpeedTime >> 8);
            Buf[158] = (byte)m_csCoolFanParam.AlarmSpeedTime;

            // The four voltage thresholds share one conversion and are packed in the order
            // over-protect, over-recover, under-protect, under-recover.
            UInt16 overProtectVoltage = formula.CalcVoltageProtectVal(m_csCoolFanParam.OverProtectVoltage);
            UInt16 overRecoverVoltage = formula.CalcVoltageProtectVal(m_csCoolFanParam.OverRecoverVoltage);
            UInt16 underProtectVoltage = formula.CalcVoltageProtectVal(m_csCoolFanParam.UnderProtectVoltage);
            UInt16 underRecoverVoltage = formula.CalcVoltageProtectVal(m_csCoolFanParam.UnderRecoverVoltage);
            Buf[159] = (byte)(overProtectVoltage >> 8);
            Buf[160] = (byte)overProtectVoltage;
            Buf[161] = (byte)(overRecoverVoltage >> 8);
            Buf[162] = (byte)overRecoverVoltage;
            Buf[163] = (byte)(underProtectVoltage >> 8);
            Buf[164] = (byte)underProtectVoltage;
            Buf[165] = (byte)(underRecoverVoltage >> 8);
            Buf[166] = (byte)underRecoverVoltage;

            Buf[167] = (byte)(formula.Q15_w(m_csCoolFanParam.DutyCycleTH) >> 8);
            Buf[168] = (byte)formula.Q15_w(m_csCoolFanParam.DutyCycleTH);
            Buf[169] = (byte)(formula.Q15_w(m_csCoolFanParam.DutyCycleLimit) >> 8);
            Buf[170] = (byte)formula.Q15_w(m_csCoolFanParam.DutyCycleLimit);

            // AdvancedFunc is 16 bits, while PwmOffMode right after it is one byte.
            Buf[171] = (byte)(m_csCoolFanParam.AdvancedFunc >> 8);
            Buf[172] = (byte)m_csCoolFanParam.AdvancedFunc;
            Buf[173] = m_csCoolFanParam.PwmOffMode;

            // The last byte of the block. Everything between 174 and 254 is left zero.
            Buf[255] = m_csCoolFanParam.ParamValidEn;

            // Copies up to Length bytes but stops at the end of either array. The 255-byte buffer
            // in btn_Test_Click therefore receives bytes 0 to 254 only.
            for(int i = index; i < index + Length; ++i)
            {
                if(i >= Buf.Length || i >= pbyTgtBuf.Length)
                {
                    break;
                }
                pbyTgtBuf[i] = Buf[i];
            }

            // Returns 0 even when the target array was too short for the full range.
            return 0;
        }
        #endregion

        #region 读回显示参数
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        /// <summary>
        /// Lets the user pick a .bin file, asks CommonFunc.ReadFromFile for BUF_SIZE bytes at
        /// 0x1680 (where btn_Generate_Click places the block), and loads the result into the UI
        /// unless every byte is zero.
        /// </summary>
        public void ReadbackAndDisplay()
        {
            Microsoft.Win32.OpenFileDialog OFD = new Microsoft.Win32.OpenFileDialog();
            OFD.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "UserCode";
            OFD.Filter = "BIN File(*.bin)|*.bin";
            if(OFD.ShowDialog() != true)
            { return; }

            byte[] buffer = CommonFunc.ReadFromFile(OFD.FileName, 0x1680, BUF_SIZE);
            // The shift by 0 leaves each byte as it is, so this is a plain sum. At most 256 × 255
            // = 65280, it cannot overflow an int, and it is zero only when every byte is zero.
            int cmpVal = buffer.Sum(x => (x << 0));
            if(cmpVal == 0)
            {
                MessageBox.Show(@"Current program does not support to show back. It may be encrypted.", @"Showback failed");
                return;
            }

            // ShowbackOnUI returns the RV it sets to 0, so the success box is shown whenever it
            // returns without throwing.
            int rc = ShowbackOnUI(buffer);
            if (rc == 0)
                MessageBox.Show(@"Showback succeeded.", @"Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show(@"Showback failed!", @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        /// <summary>
        /// Decodes the block at the same offsets CalcParams writes, with the high byte first, into
        /// a fresh model, then hands that model to SetParam. Derived values such as the slope bytes
        /// are not read back.
        /// </summary>
        private int ShowbackOnUI(byte[] bottomData)
        {
            int RV = 0;

            Formula_58 formula = new Formula_58();
            CSCoolFan_58 newCoolFan = new CSCoolFan_58();
            newCoolFan.OperationVoltage = bottomData[0];
            newCoolFan.DeadTime = (byte)formula.ReverseCalcDeadTime(bottomData[1]);
            newCoolFan.HallMode = bottomData[2];
            newCoolFan.ControlMode = bottomData[3];
            newCoolFan.TimeStartPwmRamp = bottomData[4];
            newCoolFan.TimeRunPwmRamp = bottomData[5];
            newCoolFan.PolePair = bottomData[6];
            // Kept for decoding minimum speed, which needs the pole pairs encoded alongside it.
            var polePair = newCoolFan.PolePair;
            newCoolFan.RDReverseEn = bottomData[7];
            newCoolFan.SignalOut = bottomData[8];
            float RS = formula.ReverseCalcRS((ushort)((bottomData[56] << 8) | bottomData[57]));
            newCoolFan.RS = RS;
            newCoolFan.EnCurLimit = bottomData[9];
            newCoolFan.CurrentLimitValue = bottomData[10];
            newCoolFan.EnableOverCurrent = bottomData[11];
            newCoolFan.OverCurrentValue = bottomData[12];
            // The sbyte cast restores the sign that CalcParams stored as two's complement.
            newCoolFan.BlockAngle1 = (int)formula.ReverseCalcBlockAngle((sbyte)bottomData[13]);
            newCoolFan.VoltageProtect = bottomData[14];
            newCoolFan.LeadAngleMax = (int)formula.ReverseCalcLeadAngle((sbyte)bottomData[15]);
            // Only LeadAngleMax is stored in the block, so the other lead-angle limits are reset
            // to fixed values here.
            newCoolFan.LeadAngleMin = -5;
            newCoolFan.LeadAngleDutyMin = 0.2f;
            newCoolFan.LeadAngleDutyMax = 0.8f;
            newCoolFan.FallAngle1 = (int)formula.ReverseCalcFallAngle((sbyte)bottomData[16]);
            newCoolFan.RiseAngle1 = (int)formula.ReverseCalcRiseAngle((sbyte)bottomData[17]);

            UInt16 temp = (UInt16)((bottomData[18] << 8) | (bottomData[19]));
            newCoolFan.PwmFreq = (UInt16)formula.ReverseCalcPwmFreq(temp);
            temp = (UInt16)((bottomData[20] << 8) | (bottomData[21]));
            float tempF = formula.ReverseQ15(temp);
            // Decoded duties are rounded to three decimals so that the small error left by the
            // 16-bit fixed point does not show as long fractions.
            newCoolFan.OffPwmDuty = (float)Math.Round(tempF, 3);
            temp = (UInt16)((bottomData[22] << 8) | (bottomData[23]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.OnPwmDuty = (float)Math.Round(tempF, 3);
            temp = (UInt16)((bottomData[24] << 8) | (bottomData[25]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.StartMotorDutyCycle = (float)Math.Round(tempF, 3);
            newCoolFan.TimeStartToRun = (UInt16)((bottomData[26] << 8) | (bottomData[27]));
            temp = (UInt16)((bottomData[28] << 8) | (bottomData[29]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.StartDutyLimit = (float)Math.Round(tempF, 3);

            temp = (UInt16)((bottomData[30] << 8) | (bottomData[31]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.IncDeltaSpd = (float)Math.Round(tempF, 3);
            temp = (UInt16)((bottomData[32] << 8) | (bottomData[33]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.DecDeltaSpd = (float)Math.Round(tempF, 3);

            // Decoded before minimum speed, alarm speed and curve outputs, because each of those
            // is scaled by it.
            UInt16 SpdBase = (UInt16)((bottomData[34] << 8) | bottomData[35]);
            newCoolFan.SpeedBase = SpdBase;
            temp = (UInt16)((bottomData[36] << 8) | (bottomData[37]));
            tempF = formula.ReverseQn(temp, 16);
            newCoolFan.KP = (float)Math.Round(tempF, 3);
            temp = (UInt16)((bottomData[38] << 8) | (bottomData[39]));
            tempF = formula.ReverseQn(temp, 16);
            newCoolFan.KI = (float)Math.Round(tempF, 3);

            temp = (UInt16)((bottomData[40] << 8) | (bottomData[41]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.UKMax = (float)Math.Round(tempF, 3);
            temp = (UInt16)((bottomData[42] << 8) | (bottomData[43]));
            tempF = formula.ReverseQ15(temp);
            newCoolFan.UKMin = (float)Math.Round(tempF, 3);

            newCoolFan.TimeLockDetect = (UInt16)((bottomData[44] << 8) | (bottomData[45]));
            newCoolFan.TimeRestartMotor = (UInt16)((bottomData[46] << 8) | (bottomData[47]));
            newCoolFan.TimeOverCurrentRec = (UInt16)((bottomData[48] << 8) | (bottomData[49]));
            temp = (UInt16)((bottomData[50] << 8) | (bottomData[51]));
            newCoolFan.MinSpeedRPM = formula.ReverseCalcMinSpeedRPM(temp, polePair, SpdBase);
            temp = (UInt16)((bottomData[52] << 8) | (bottomData[53]));
            newCoolFan.BrakeTime = temp;
            temp = (UInt16)((bottomData[54] << 8) | (bottomData[55]));
            newCoolFan.LowAlarmSpeedRD = formula.ReverseCalcLowAlarmSpeedRD(temp, SpdBase);

            // ControlMode from the block decides whether curve outputs decode as percent or rpm.
            // CalcParams chose the encoding from the open-loop radio button at the time, and the
            // two agree when they were in step.
            byte ControlMode = newCoolFan.ControlMode;
            temp = (UInt16)((bottomData[60] << 8) | (bottomData[61]));
            // Curve points are read with the same 6-byte stride as written, skipping each slope.
            // FakeFG n sits at 137 + 2 × (n − 1) and is decoded alongside point n + 1.
            newCoolFan.Input1 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[62] << 8) | (bottomData[63]));
            newCoolFan.Output1 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);

            temp = (UInt16)((bottomData[66] << 8) | (bottomData[67]));
            newCoolFan.Input2 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[68] << 8) | (bottomData[69]));
            newCoolFan.Output2 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[137] << 8) | (bottomData[138]));
            newCoolFan.FakeFG1 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[72] << 8) | (bottomData[73]));
            newCoolFan.Input3 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[74] << 8) | (bottomData[75]));
            newCoolFan.Output3 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[139] << 8) | (bottomData[140]));
            newCoolFan.FakeFG2 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[78] << 8) | (bottomData[79]));
            newCoolFan.Input4 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[80] << 8) | (bottomData[81]));
            newCoolFan.Output4 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[141] << 8) | (bottomData[142]));
            newCoolFan.FakeFG3 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[84] << 8) | (bottomData[85]));
            newCoolFan.Input5 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[86] << 8) | (bottomData[87]));
            newCoolFan.Output5 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[143] << 8) | (bottomData[144]));
            newCoolFan.FakeFG4 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[90] << 8) | (bottomData[91]));
            newCoolFan.Input6 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[92] << 8) | (bottomData[93]));
            newCoolFan.Output6 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[145] << 8) | (bottomData[146]));
            newCoolFan.FakeFG5 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[96] << 8) | (bottomData[97]));
            newCoolFan.Input7 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[98] << 8) | (bottomData[99]));
            newCoolFan.Output7 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[147] << 8) | (bottomData[148]));
            newCoolFan.FakeFG6 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[102] << 8) | (bottomData[103]));
            newCoolFan.Input8 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[104] << 8) | (bottomData[105]));
            newCoolFan.Output8 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[149] << 8) | (bottomData[150]));
            newCoolFan.FakeFG7 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[108] << 8) | (bottomData[109]));
            newCoolFan.Input9 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[110] << 8) | (bottomData[111]));
            newCoolFan.Output9 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[151] << 8) | (bottomData[152]));
            newCoolFan.FakeFG8 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[114] << 8) | (bottomData[115]));
            newCoolFan.Input10 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[116] << 8) | (bottomData[117]));
            newCoolFan.Output10 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[153] << 8) | (bottomData[154]));
            newCoolFan.FakeFG9 = formula.ReverseCalcFakeFG(temp);

            temp = (UInt16)((bottomData[120] << 8) | (bottomData[121]));
            newCoolFan.Input11 = formula.ReverseCalcSpeedCurveInput(temp);
            temp = (UInt16)((bottomData[122] << 8) | (bottomData[123]));
            newCoolFan.Output11 = (UInt16)formula.ReverseCalcSpeedCurveOutput(temp, ControlMode, SpdBase);
            temp = (UInt16)((bottomData[155] << 8) | (bottomData[156]));
            newCoolFan.FakeFG10 = formula.ReverseCalcFakeFG(temp);


            // Single-byte mode fields at 134 to 136 go straight into the model, as CalcParams
            // wrote them.
            newCoolFan.SpeedRegulation = bottomData[134];
            newCoolFan.SpeedDirection = bottomData[135];
            newCoolFan.Rotation = bottomData[136];

            newCoolFan.AlarmSpeedTime = (UInt16)((bottomData[157] << 8) | (bottomData[158]));

            UInt16 OverProtectVoltage = (UInt16)((bottomData[159] << 8) | (bottomData[160]));
            UInt16 OverRecoverVoltage = (UInt16)((bottomData[161] << 8) | (bottomData[162]));
            UInt16 UnderProtectVoltage = (UInt16)((bottomData[163] << 8) | (bottomData[164]));
            UInt16 UnderRecoverVoltage = (UInt16)((bottomData[165] << 8) | (bottomData[166]));
            newCoolFan.OverProtectVoltage = formula.ReverseCalcVoltageProtectVal(OverProtectVoltage);
            newCoolFan.OverRecoverVoltage = formula.ReverseCalcVoltageProtectVal(OverRecoverVoltage);
            newCoolFan.UnderProtectVoltage = formula.ReverseCalcVoltageProtectVal(UnderProtectVoltage);
            newCoolFan.UnderRecoverVoltage = formula.ReverseCalcVoltageProtectVal(UnderRecoverVoltage);

            UInt16 DutyCycleTH = (UInt16)((bottomData[167] << 8) | (bottomData[168]));
            UInt16 DutyCycleLimit = (UInt16)((bottomData[169] << 8) | (bottomData[170]));
            newCoolFan.DutyCycleTH = (float)formula.ReverseQ15(DutyCycleTH, (byte)2);
            newCoolFan.DutyCycleLimit = (float)formula.ReverseQ15(DutyCycleLimit, (byte)2);

            // AdvancedFunc is read as 16 bits, matching the two bytes written at 171 to 172.
            newCoolFan.AdvancedFunc = (UInt16)((bottomData[171] << 8) | (bottomData[172]));
            newCoolFan.PwmOffMode = bottomData[173];
            // The valid-enable flag sits in the last byte of the block, apart from the rest.
            newCoolFan.ParamValidEn = bottomData[255];

            //Fill parameters to UI
            SetParam(newCoolFan);
            return RV;
        }

        #endregion
        #region 获取、设置CoolFan的参数

        /// <summary>
        /// Refuses to pack when PwmOffMode is 0 and OffPwmDuty exceeds OnPwmDuty, and returns null
        /// in that case, so callers must check for null. Otherwise it returns the full 256-byte
        /// block. The range 0 to 256 always passes CalcParams' check.
        /// </summary>
        public Byte[] GetData()
        {
            Byte[] buf = new Byte[BUF_SIZE];
            if (m_csCoolFanParam.PwmOffMode == 0 && (m_csCoolFanParam.OffPwmDuty > m_csCoolFanParam.OnPwmDuty))
            {
                MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            CalcParams(buf, 0, buf.Length);

            return buf;
        }

        /// <summary>
        /// Pulls the current UI state into the model. Curve row i sets Input(i+1) and Output(i+1),
        /// and rows 1 to 10 also set FakeFG i. The WinForms numeric controls are read next, and RS
        /// last. The model itself is returned.
        /// </summary>
        public object GetParam()
        {
            // Rows past index 10 are ignored by the switch. With fewer than 11 rows, the later
            // points keep their old model values.
            int i = 0, speedCurveRows = dtSpeedCurve.Rows.Count;
            for(i = 0; i < speedCurveRows; ++i)
            {
                switch(i)
                {
                    case 0:
                        m_csCoolFanParam.Input1 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output1 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]); 
                    break;
                    case 1:
                        m_csCoolFanParam.Input2 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output2 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG1 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                    break;
                    case 2:
                        m_csCoolFanParam.Input3 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]); 
                        m_csCoolFanParam.Output3 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG2 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                    break;
                    case 3:
                        m_csCoolFanParam.Input4 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output4 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG3 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                    break;
                    case 4:
                        m_csCoolFanParam.Input5 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output5 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG4 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 5:
                        m_csCoolFanParam.Input6 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output6 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG5 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 6:
                        m_csCoolFanParam.Input7 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output7 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG6 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 7:
                        m_csCoolFanParam.Input8 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output8 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG7 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 8:
                        m_csCoolFanParam.Input9 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output9 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG8 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 9:
                        m_csCoolFanParam.Input10 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output10 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG9 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                    case 10:
                        m_csCoolFanParam.Input11 = Convert.ToByte(dtSpeedCurve.Rows[i].ItemArray[0]);
                        m_csCoolFanParam.Output11 = Convert.ToUInt16(dtSpeedCurve.Rows[i].ItemArray[1]);
                        m_csCoolFanParam.FakeFG10 = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[2]);
                        break;
                }
            }

            // The WinForms NumericUpDown values are decimals, so each one is cast explicitly to
            // the model's type.
            m_csCoolFanParam.OffPwmDuty = (float)(float)nud_OffPwmDuty.Value;
            m_csCoolFanParam.OnPwmDuty = (float)(float)nud_OnPwmDuty.Value;
            m_csCoolFanParam.StartMotorDutyCycle = (float)(float)nud_StartDuty.Value;
            m_csCoolFanParam.TimeStartToRun = (UInt16)nud_TimeStartToRun.Value;
            m_csCoolFanParam.StartDutyLimit = (float)(float)nud_StartDutyLimit.Value;
            m_csCoolFanParam.PwmFreq = (UInt16)nud_PwmFreq.Value;
            m_csCoolFanParam.SpeedBase = (UInt16)nud_SpeedBase.Value;
            m_csCoolFanParam.KP = (float)(float)nud_KP.Value;
            m_csCoolFanParam.KI = (float)(float)nud_KI.Value;
            m_csCoolFanParam.UKMax = (float)(float)nud_UKMax.Value;
            m_csCoolFanParam.UKMin = (float)(float)nud_UKMin.Value;
            m_csCoolFanParam.IncDeltaSpd = (float)(float)nud_IncDeltaSpd.Value;
            m_csCoolFanParam.DecDeltaSpd = (float)(float)nud_DecDeltaSpd.Value;
            
            m_csCoolFanParam.TimeOverCurrentRec = (UInt16)nud_TimeOverCurrentRec.Value;
            m_csCoolFanParam.MinSpeedRPM = (UInt16)nud_MinSpeedRPM.Value;

            m_csCoolFanParam.TimeLockDetect = (UInt16)nud_TimeLockDetect.Value;
            m_csCoolFanParam.TimeRestartMotor = (UInt16)nud_TimeRestartMotor.Value;
            // Parses the RS text box again, so an RS typed without pressing Enter or leaving the
            // box still gets into the model before packing.
            RSLostFocus();

            return m_csCoolFanParam;
        }

        /// <summary>
        /// Replaces the model, rebinds the WPF controls, pushes values into the WinForms numeric
        /// controls and radio buttons, then rebuilds the curve table for the model's ControlMode.
        /// Any exception is logged and the UI may be left partly updated.
        /// </summary>
        public void SetParam(object obj)
        {
            try
            {
                // The as-cast gives null for any other type. The calls that follow then throw, and
                // the catch below logs the exception.
                m_csCoolFanParam = obj as CSCoolFan_58;

                SetParamBinding();

                // The WinForms numeric controls are not data-bound, so their values are set
                // explicitly. Each assignment raises ValueChanged, which writes the same value
                // back into the model.
                UpdateNudCtrlValue();

                // Setting IsChecked raises each button's Checked handler, which stores the value
                // again and enables or disables dependent controls. The open/closed-loop handlers
                // also swap dtSpeedCurve.
                UpdateRadioBtn();

                UpdateComboBoxSelected();

                DataTable _dt;
                DataRow _dr;
                //根据控制方式更新剩余的控制参数 
                int rowIndex = 0, rowCount = dtSpeedCurve.Rows.Count;
                // Clone copies only the schema of the table for the model's mode, and Clear then
                // empties the stored table before it is refilled below.
                if (m_csCoolFanParam.ControlMode == 0)
                {
                    _dt = dtSpeedCurve_OL.Clone();
                    dtSpeedCurve_OL.Clear();
                }
                else
                {
                    _dt = dtSpeedCurve_CL.Clone();
                    dtSpeedCurve_CL.Clear();
                }
                // One row per row of the previous working table. Row 0 gets no FAKE_FG value, so
                // that cell stays empty as in the default tables.
                for (rowIndex = 0; rowIndex < rowCount; ++rowIndex)
                {
                    _dr = _dt.NewRow();
                    switch (rowIndex)
                    {
                        case 0:
                            _dr[0] = m_csCoolFanParam.Input1;
                            _dr[1] = m_csCoolFanParam.Output1;
                            break;
                        case 1:
                            _dr[0] = m_csCoolFanParam.Input2;
                            _dr[1] = m_csCoolFanParam.Output2;
                            _dr[2] = m_csCoolFanParam.FakeFG1;
                            break;
                        case 2:
                            _dr[0] = m_csCoolFanParam.Input3;
                            _dr[1] = m_csCoolFanParam.Output3;
                            _dr[2] = m_csCoolFanParam.FakeFG2;
                            break;
                        case 3:
                            _dr[0] = m_csCoolFanParam.Input4;
                            _dr[1] = m_csCoolFanParam.Output4;
                            _dr[2] = m_csCoolFanParam.FakeFG3;
                            break;
                        case 4:
                            _dr[0] = m_csCoolFanParam.Input5;
                            _dr[1] = m_csCoolFanParam.Output5;
                            _dr[2] = m_csCoolFanParam.FakeFG4;
                            break;
                        case 5:
                            _dr[0] = m_csCoolFanParam.Input6;
                            _dr[1] = m_csCoolFanParam.Output6;
                            _dr[2] = m_csCoolFanParam.FakeFG5;
                            break;
                        case 6:
                            _dr[0] = m_csCoolFanParam.Input7;
                            _dr[1] = m_csCoolFanParam.Output7;
                            _dr[2] = m_csCoolFanParam.FakeFG6;
                            break;
                        case 7:
                            _dr[0] = m_csCoolFanParam.Input8;
                            _dr[1] = m_csCoolFanParam.Output8;
                            _dr[2] = m_csCoolFanParam.FakeFG7;
                            break;
                        case 8:
                            _dr[0] = m_csCoolFanParam.Input9;
                            _dr[1] = m_csCoolFanParam.Output9;
                            _dr[2] = m_csCoolFanParam.FakeFG8;
                            break;
                        case 9:
                            _dr[0] = m_csCoolFanParam.Input10;
                            _dr[1] = m_csCoolFanParam.Output10;
                            _dr[2] = m_csCoolFanParam.FakeFG9;
                            break;
                        case 10:
                            _dr[0] = m_csCoolFanParam.Input11;
                            _dr[1] = m_csCoolFanParam.Output11;
                            _dr[2] = m_csCoolFanParam.FakeFG10;
                            break;
                    }
                    _dt.Rows.Add(_dr);
                }

                // The rebuilt table becomes the working copy, and a separate copy is stored as the
                // table for its mode. Editing one later does not change the other.
                dtSpeedCurve = _dt.Copy();
                if (m_csCoolFanParam.ControlMode == 0)
                    dtSpeedCurve_OL = dtSpeedCurve.Copy();
                else
                    dtSpeedCurve_CL = dtSpeedCurve.Copy();
                // Rebinds the grid to the new working table and redraws the chart.
                UpdateSpeedCurveDgv();
            }
            catch(Exception exp)
            {
                LOG.Write(exp.ToString());
            }
        }

        /// <summary>
        /// Turns a two-element reading into a speed for tb_CurSpeed. The signed value is treated as
        /// a fraction of 32767 of SpeedBase. For example, 16384 with SpeedBase 3000 gives 16384 /
        /// 32767 × 3000 ≈ 1500.05, which rounds to 1500. A reading of 0 shows 0.
        /// </summary>
        public void SetDisplayVal(short[] pBuf)
        {
            // The & 0xFF keeps only the low byte of pBuf[1], so a sign-extended negative element
            // cannot overwrite the high byte taken from pBuf[0].
            short readVal = (short)((pBuf[0] << 8) | (pBuf[1] & 0xFF));
            UInt16 temp = 0;
            if (readVal != 0)
            {
                UInt16 speedBase = m_csCoolFanParam.SpeedBase;
                float tempVal = (float)readVal;
                temp = (UInt16)Math.Round(tempVal / 32767 * speedBase, 0);
            }
            m_csCoolFanParam.TgtSpeed = temp;
        }
        //设置控件的显示值
        private void UpdateNudCtrlValue()
        {
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside the
            // control's Minimum and Maximum. That can happen with a decoded file, and SetParam's
            // catch then logs it and stops the update.
            nud_PwmFreq.Value = m_csCoolFanParam.PwmFreq;
            nud_SpeedBase.Value = m_csCoolFanParam.SpeedBase;
            nud_KP.Value = (decimal)m_csCoolFanParam.KP;
            nud_KI.Value = (decimal)m_csCoolFanParam.KI;
            nud_UKMax.Value = (decimal)m_csCoolFanParam.UKMax;
            nud_UKMin.Value = (decimal)m_csCoolFanParam.UKMin;
            nud_OffPwmDuty.Value = (decimal)m_csCoolFanParam.OffPwmDuty;
            nud_OnPwmDuty.Value = (decimal)m_csCoolFanParam.OnPwmDuty;
            nud_StartDuty.Value = (decimal)m_csCoolFanParam.StartMotorDutyCycle;
            nud_TimeStartToRun.Value = m_csCoolFanParam.TimeStartToRun;
            nud_StartDutyLimit.Value = (decimal)m_csCoolFanParam.StartDutyLimit;
            nud_IncDeltaSpd.Value = (decimal)m_csCoolFanParam.IncDeltaSpd;
            nud_DecDeltaSpd.Value = (decimal)m_csCoolFanParam.DecDeltaSpd;

            nud_TimeStartToRun.Value = m_csCoolFanParam.TimeStartToRun;
            nud_TimeLockDetect.Value = m_csCoolFanParam.TimeLockDetect;
            nud_TimeRestartMotor.Value = m_csCoolFanParam.TimeRestartMotor;
            nud_MinSpeedRPM.Value = m_csCoolFanParam.MinSpeedRPM;
            nud_TimeOverCurrentRec.Value = m_csCoolFanParam.TimeOverCurrentRec;
            // Writing the text raises txtBox_LeadAngleCycleCnt_TextChanged, which parses it back
            // into the model.
            txtBox_LeadAngleCycleCnt.Text = m_csCoolFanParam.LeadAngleCycleCnt.ToString();

            // RS is shown as text. The two current labels are then recomputed because both divide
            // by RS.
            textBox_RS.Text = m_csCoolFanParam.RS.ToString();
            ShowCurrentLimitValue();
            ShowOverCurrentValue();
        }

        /// <summary>
        /// Each byte field maps 0 to the first button of its pair and any nonzero value to the
        /// second. Nonzero values other than 1 are normalised to 1 once the second button's handler
        /// runs.
        /// </summary>
        private void UpdateRadioBtn()
        {
            //Operation Voltage
            if (m_csCoolFanParam.OperationVoltage == 0)
                rb_RatedVoltage12V.IsChecked = true;
            else
                rb_RatedVoltage48V.IsChecked = true;
            //Control Mode
            if (m_csCoolFanParam.ControlMode == 0)
                rb_OpenLoop.IsChecked = true;
            else
                rb_CloseLoop.IsChecked = true;
            //Hall Mode
            if (m_csCoolFanParam.HallMode == 0)
                rb_HallIC.IsChecked = true;
            else
                rb_HallElement.IsChecked = true;
            //电流限制
            if (m_csCoolFanParam.EnCurLimit == 0)
                rb_CurLimitDisable.IsChecked = true;
            else
                rb_CurLimitEnable.IsChecked = true;
            //过流保护
            if (m_csCoolFanParam.EnableOverCurrent == 0)
                rb_EnOverCurrent0.IsChecked = true;
            else
                rb_EnOverCurrent1.IsChecked = true;
            //转速调节范围
            if (m_csCoolFanParam.SpeedRegulation == 0)
                rb_SpeedRegul0.IsChecked = true;
            else
                rb_SpeedRegul1.IsChecked = true;
            //方向选择
            if (m_csCoolFanParam.SpeedDirection == 0)
                rb_SpeedDirect0.IsChecked = true;
            else
                rb_SpeedDirect1.IsChecked = true;
            //选择转动方向
            if (m_csCoolFanParam.Rotation == 0)
                rb_Rotation0.IsChecked = true;
            else
                rb_Rotation1.IsChecked = true;

            if (m_csCoolFanParam.RDReverseEn == 0)
                rb_RD_ReverseEn0.IsChecked = true;
            else
                rb_RD_ReverseEn1.IsChecked = true;

            if (m_csCoolFanParam.VoltageProtect == 0)
                rb_VoltageProtect0.IsChecked = true;
            else
                rb_VoltageProtect1.IsChecked = true;

            if(m_csCoolFanParam.AdvancedFunc == 0)
                rb_AdvancedFunc0.IsChecked = true;
            else
                rb_AdvancedFunc1.IsChecked = true;

            // Checking either PwmOffMode button redraws the speed curve, because the mode changes
            // how the off/on duty steps are drawn.
            if (m_csCoolFanParam.PwmOffMode == 0)
                rb_PwmOffMode0.IsChecked = true;
            else
                rb_PwmOffMode1.IsChecked = true;
        }

        /// <summary>
        /// SignalOut is treated as one-hot. Index i is chosen when shifting right by i leaves
        /// exactly 1, which is the highest set bit. For example, 4 gives index 2, and 6 also gives
        /// index 2. SelectionChanged then rewrites SignalOut as 1 &lt;&lt; index.
        /// </summary>
        private void UpdateComboBoxSelected()
        {
            for(int i = 0; i < 8; ++i)
            {
                if((m_csCoolFanParam.SignalOut >> i) == 0x01)
                    cmbBox_SignalOut.SelectedIndex = i;
            }
            // If no bit matched and nothing was selected before, the combo falls back to the first
            // entry.
            if (cmbBox_SignalOut.SelectedIndex < 0)
                cmbBox_SignalOut.SelectedIndex = 0;
        }
        #endregion

        #region 界面上的一些控件事件
        /// <summary>
        /// The WinForms ValueChanged handlers all skip work while the model is null and otherwise
        /// copy the control's decimal value into the model.
        /// </summary>
        private void nud_PwmFreq_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.PwmFreq = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }
    
        
        private void nud_FGMult_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.FGMult = (byte)(sender as System.Windows.Forms.NumericUpDown).Value;

        }

        private void nud_FGDivision_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.FGDivision = (byte)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        //SpeedBase
        private void nud_SpeedBase_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.SpeedBase = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        //Kp
        private void nud_KP_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.KP = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }
        //Ki
        private void nud_KI_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.KI = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        //Max
        private void nud_UKMax_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.UKMax = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_UKMin_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.UKMin = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_StartMotorDutyCycle_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.StartMotorDutyCycle = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_IncDeltaSpd_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.IncDeltaSpd = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_DecDeltaSpd_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.DecDeltaSpd = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_TimeStartToRun_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.TimeStartToRun = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_TimeLockDetect_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.TimeLockDetect = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_TimeRestartMotor_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.TimeRestartMotor = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }


        //控制方式 选择事件
        private void rb_OpenLoop_Checked(object sender, RoutedEventArgs e)
        {
            // Selects open loop, makes a copy of the open-loop table the working curve, and
            // redraws. The null checks skip the swap until InitSpeedCurveDgv has built all three
            // tables.
            m_csCoolFanParam.ControlMode = 0;
            if(dtSpeedCurve != null && dtSpeedCurve_OL != null && dtSpeedCurve_CL != null)
            {
                dtSpeedCurve = dtSpeedCurve_OL.Copy();
                UpdateSpeedCurveDgv();
            }

            // The KP, KI and UK limit inputs are greyed out in open loop. CalcParams still packs
            // their values.
            host_KP.IsEnabled = false;
            host_KI.IsEnabled = false;
            host_UKMax.IsEnabled = false;
            host_UKMin.IsEnabled = false;
        }

        private void rb_CloseLoop_Checked(object sender, RoutedEventArgs e)
        {
            // Same as the open-loop handler but with the closed-loop table, whose outputs are rpm.
            m_csCoolFanParam.ControlMode = 1;
            if (dtSpeedCurve != null && dtSpeedCurve_OL != null && dtSpeedCurve_CL != null)
            {
                dtSpeedCurve = dtSpeedCurve_CL.Copy();
                UpdateSpeedCurveDgv();
            }

            host_KP.IsEnabled = true;
            host_KI.IsEnabled = true;
            host_UKMax.IsEnabled = true;
            host_UKMin.IsEnabled = true;
        }

        /// <summary>
        /// SelectionChanged is a bubbling routed event, so changes in selectors inside the tab
        /// content, such as cmbBox_SignalOut, also reach this handler and end the grid edit.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 如果DataGridView正在编辑则退出编辑模式以保证把最近的输入写入dtSpeedCurve
            dgv_SpeedCurve.EndEdit();
        }
        #endregion
        #region 参数输入
        /// <summary>
        /// Checks the typed text before the grid commits it. Column 0 allows 0 to 100. Column 1
        /// allows 0 to 100 in open loop and 0 to 65535 in closed loop. Column 2 allows 0 to 4. A
        /// failure cancels the commit, which keeps the cell in edit mode, and shows the message.
        /// </summary>
        private void dgv_SpeedCurve_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
        {
            string strNewVal = e.FormattedValue.ToString();
            string strToleranceInfo = "";
            double dNewVal = 0;
            int iFlag = 0;
            //flag 1:Convert error, 2:out of range
            System.Windows.Forms.DataGridView dgv = sender as System.Windows.Forms.DataGridView;
            bool openloop = rb_OpenLoop.IsChecked.Value;
            
            // Row and column are shown 1-based, so RowIndex 0 and ColumnIndex 1 appear as "Row[1],
            // Column[2]".
            strToleranceInfo = string.Format("Value:{0:s}.\r\n\r\nPosition: Row[{1:d}], Column[{2:d}].\r\n\r\n", e.FormattedValue.ToString(), e.RowIndex + 1, e.ColumnIndex + 1);
            //cancel prompt infomation
            dgv.Rows[e.RowIndex].ErrorText = "";
            try
            {
                dNewVal = Convert.ToDouble(strNewVal);
                switch(e.ColumnIndex)
                {
                    case 0:
                        if (dNewVal < 0 || dNewVal > 100)
                        {
                            strToleranceInfo += "The input value range is between 0 and 100."; iFlag = 2;
                        }
                        break;
                    case 1:
                        if(openloop)
                        {
                            if (dNewVal < 0 || dNewVal > 100)
                            {
                                strToleranceInfo += "The input value range is between 0 and 100."; iFlag = 2;
                            }
                        }
                        else
                        {
                            if (dNewVal < 0 || dNewVal > 65535)
                            {
                                strToleranceInfo += "The input value range is between 0 and 65535."; iFlag = 2;
                            }
                        }
                        break;
                    case 2:
                        if (dNewVal < 0 || dNewVal > 4)
                        {
                            strToleranceInfo += "The input value range is between 0.0 and 4.0."; iFlag = 2;
                        }
                        break;
                }
            }
            catch(Exception )
            {
                // CellValidating also fires when focus merely leaves a cell. Row 0's empty FAKE_FG
                // would otherwise be reported as a format error every time.
                if(e.RowIndex == 0 && e.ColumnIndex == 2)
                {//do nothing
                } 
                else
                { strToleranceInfo += "The input is not in the correct format!"; iFlag = 1; }
            }

            // Any flag cancels the commit. The row error text and message box tell the user which
            // value and cell were rejected.
            if(iFlag != 0)//数据存在问题，revert as last value
            {
                e.Cancel = true;
                dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
                dgv[e.ColumnIndex, e.RowIndex].ErrorText = strToleranceInfo;
                MessageBox.Show(strToleranceInfo, "Out Of Range");
            }
        }

        /// <summary>
        /// After a commit, this takes the grid's bound table as the working curve and marks its
        /// rows accepted. It then rejects an empty cell, or non-integer text in the input and
        /// output columns, and otherwise saves a copy into the table for the current mode and
        /// redraws.
        /// </summary>
        private void dgv_SpeedCurve_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            System.Windows.Forms.DataGridView dgv = sender as System.Windows.Forms.DataGridView;
            // Reloads the edit control from the committed cell value before the table is read.
            dgv.RefreshEdit(); //以免将记忆中的值写入担当

            dtSpeedCurve = dgv.DataSource as DataTable;
            dtSpeedCurve.AcceptChanges();
            
            object val = dgv[e.ColumnIndex, e.RowIndex].FormattedValue;
            
            // 不允许为空
            if (val == "")
            {
                dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
                dgv[e.ColumnIndex, e.RowIndex].Selected = true;
                dgv[e.ColumnIndex, e.RowIndex].ErrorText = "The input value cannot be empty!";
                MessageBox.Show("The input value cannot be empty!", "Speed curve input warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                //check input is integer.
                if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                { 
                    // Matches any run of non-digit characters. "45" passes, while "4.5" and "-3"
                    // match and are rejected.
                    var regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
                    if (regex.IsMatch(val.ToString()))
                    {
                        MessageBox.Show("Please an enter integer number.", "WrongFormat", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Puts back the rounded value taken in CellBeginEdit and skips saving and
                        // redrawing.
                        dgv[e.ColumnIndex, e.RowIndex].Value = m_dgvCellPreValue;
                        return;
                    }
                }

                // Saves the edit into the table for the current mode, so switching loops and back
                // keeps it.
                if (rb_OpenLoop.IsChecked == true)
                    dtSpeedCurve_OL = dtSpeedCurve.Copy();
                else
                    dtSpeedCurve_CL = dtSpeedCurve.Copy();
                UpdateSpeedCurve();
            }
        }

        /// <summary>
        /// Ends any open cell edit when the pointer leaves the grid, so the value is validated and
        /// committed without a click elsewhere.
        /// </summary>
        private void dgv_SpeedCurve_MouseLeave(object sender, EventArgs e)
        {
            dgv_SpeedCurve.EndEdit();
        }

        /// <summary>
        /// Builds the default open-loop curve: 11 rows with input 0, 10, …, 100 and output equal to
        /// input, FakeFG 1 on every row but row 0, whose FAKE_FG is empty.
        /// </summary>
        private void InitDataTable_OpenLoop()
        {
            int idx = 0;
            DataRow tmpRow;
            byte[] InputDutyData = new byte[11];
            byte[] OutputDutyData = new byte[11];
            double[] FakeFGData = new double[11];
            for(idx = 0; idx < InputDutyData.Length; ++idx)
            {
                // idx × 10 reaches 100 at most, which fits in a byte.
                InputDutyData[idx] = (byte)(idx * 10);
                OutputDutyData[idx] = (byte)(idx * 10);
                if (idx == 0)
                {
                    FakeFGData[idx] = 0;
                }
                else
                {
                    FakeFGData[idx] = 1;
                }
            }

            dtSpeedCurve_OL = new DataTable();
            // Columns added without a type hold strings. Values are stored as text and parsed by
            // the code that reads them.
            dtSpeedCurve_OL.Columns.Add("Input(%)");
            dtSpeedCurve_OL.Columns.Add("Output(%)");
            dtSpeedCurve_OL.Columns.Add("FAKE_FG");

            // add data 
            for (idx = 0; idx < InputDutyData.Length; ++idx)
            {
                tmpRow = dtSpeedCurve_OL.NewRow();
                tmpRow["Input(%)"] = InputDutyData[idx];
                tmpRow["Output(%)"] = OutputDutyData[idx];
                if (idx == 0)
                    tmpRow["FAKE_FG"] = "";
                else
                    tmpRow["FAKE_FG"] = FakeFGData[idx];
                dtSpeedCurve_OL.Rows.Add(tmpRow);
            }
        }

        /// <summary>
        /// Builds the default closed-loop curve with the same inputs, and target speeds scaled so
        /// that 100 % maps to 10000 rpm.
        /// </summary>
        private void InitDataTable_CloseLoop()
        {
            int idx = 0;
            DataRow tmpRow;
            byte[] InputDutyData = new byte[11];
            UInt16[] OutputRpmData = new UInt16[11];
            double[] FakeFGData = new double[11];
            for (idx = 0; idx < InputDutyData.Length; ++idx)
            {
                InputDutyData[idx] = (byte)(idx * 10);
                // The division by 100.0 is done in double. For idx 3 this gives 30 / 100.0 × 10000
                // = 3000 rpm.
                OutputRpmData[idx] = (UInt16)Math.Round(((InputDutyData[idx] / 100.0) * 10000), 0);
                if (idx == 0)
                {
                    FakeFGData[idx] = 0;
                }
                else
                {
                    FakeFGData[idx] = 1;
                }
            }

            dtSpeedCurve_CL = new DataTable();
            dtSpeedCurve_CL.Columns.Add("Input(%)");
            dtSpeedCurve_CL.Columns.Add("TargetSpeed(rpm)");
            dtSpeedCurve_CL.Columns.Add("FAKE_FG");

            // add data 
            for (idx = 0; idx < InputDutyData.Length; ++idx)
            {
                tmpRow = dtSpeedCurve_CL.NewRow();
                tmpRow["Input(%)"] = InputDutyData[idx];
                tmpRow["TargetSpeed(rpm)"] = OutputRpmData[idx];
                if (idx == 0)
                    tmpRow["FAKE_FG"] = "";
                else
                    tmpRow["FAKE_FG"] = FakeFGData[idx];
                dtSpeedCurve_CL.Rows.Add(tmpRow);
            }
        }

        /// <summary>
        /// Rebuilds the chart points from the working table. Rows below the off-duty threshold are
        /// dropped, and vertical steps are inserted where a segment crosses the off or on duty.
        /// With off 15 % and on 20 % in mode 0, segment (10,10)–(20,20) adds (15,0), (15,15), then
        /// (20,20), (20,0), (20,20).
        /// </summary>
        private void InitSpeedCurvePoints()
        {
            m_SpeedCurvePoints = new PointCollection();
            //根据绘制绘制规则，保证在Duty小于PwmOffDuty时覆盖为0，Duty大于PwmOffDuty时直达约定的值
            Point p1 = new Point(), p2 = new Point(), p3 = new Point();
            PointCollection offDutyPoints = new PointCollection();
            // Thresholds are whole percentages, so an OffPwmDuty of 0.153 becomes 15.
            int offPwmDuty = (int)Math.Round(m_csCoolFanParam.OffPwmDuty * 100, 0);
            int onPwmDuty = (int)Math.Round(m_csCoolFanParam.OnPwmDuty * 100, 0);

            //Calc speed curve points
            try
            {
                for (int i = 0; i < dtSpeedCurve.Rows.Count; i++)
                {
                    // Int32.Parse throws on fractional text such as "12.5". The catch below then
                    // shows the message and leaves the point list partly built.
                    p2.X = Int32.Parse(dtSpeedCurve.Rows[i].ItemArray[0].ToString());
                    p2.Y = Int32.Parse(dtSpeedCurve.Rows[i].ItemArray[1].ToString());
                    offDutyPoints.Add(p2);
                }


                p2 = new Point();
                for (int i = 0; i < dtSpeedCurve.Rows.Count; i++)
                {
                    p1.X = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[0]);
                    p1.Y = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[1]);

                    if (i < dtSpeedCurve.Rows.Count - 1)
                    {
                        p2.X = Convert.ToDouble(dtSpeedCurve.Rows[i + 1].ItemArray[0]);
                        p2.Y = Convert.ToDouble(dtSpeedCurve.Rows[i + 1].ItemArray[1]);
                    }
                    else
                    {
                        // The last row has no next point. Using (0,0) makes both crossing tests
                        // fail for any positive threshold, so no step is added after it.
                        p2.X = 0; p2.Y = 0;
                    }
                    //根据绘制绘制规则，保证在Duty小于OffPwmDuty时覆盖为0，Duty大于PwmOffDuty时直达约定的值
                    if (p1.X < offPwmDuty && offPwmDuty <= p2.X)
                    {
                        // Mode 0 draws a jump from 0 at the off duty up to the curve value there.
                        if (m_csCoolFanParam.PwmOffMode == 0)
                        {
                            p3 = new Point(); p3.X = offPwmDuty; p3.Y = 0;
                            m_SpeedCurvePoints.Add(p3);

                            p3 = new Point();
                            p3.X = offPwmDuty;
                            p3.Y = System.Math.Round(PointYAtOneLine(p1, p2, p3.X), 0);
                            m_SpeedCurvePoints.Add(p3);
                        }
                        else
                        {
                            // Mode 1 first draws a flat line from input 0 to the off duty at the
                            // curve's output for the on duty, taken from the raw table points, and
                            // then steps to the curve.
                            p3 = new Point(); p3.X = 0; p3.Y = GetPointY(onPwmDuty, offDutyPoints);
                            m_SpeedCurvePoints.Add(p3);

                            p3 = new Point();
                            p3.X = offPwmDuty;
                            p3.Y = GetPointY(onPwmDuty, offDutyPoints);
                            m_SpeedCurvePoints.Add(p3);

                            p3 = new Point();
                            p3.X = offPwmDuty;
                            p3.Y = System.Math.Round(PointYAtOneLine(p1, p2, p3.X), 0);
                            m_SpeedCurvePoints.Add(p3);
                        }
                    }
                    else if (p1.X >= offPwmDuty)
                    {
                        // Points at or above the off duty are kept as they are.
                        m_SpeedCurvePoints.Add(p1);
                    }

                    if (p1.X < onPwmDuty && onPwmDuty <= p2.X)
                    {
                        if (m_csCoolFanParam.PwmOffMode == 0)
                        {
                            // The drop to 0 at the on duty is drawn only in mode 0 and only when
                            // off is below on.
                            if (offPwmDuty < onPwmDuty)
                            {
                                p3 = new Point();
                                p3.X = onPwmDuty;
                                p3.Y = System.Math.Round(PointYAtOneLine(p1, p2, p3.X), 0);
                                m_SpeedCurvePoints.Add(p3);

                                p3 = new Point();
                                p3.X = onPwmDuty;
                                p3.Y = 0;
                                m_SpeedCurvePoints.Add(p3);

                                p3 = new Point();
                                p3.X = onPwmDuty;
                                p3.Y = System.Math.Round(PointYAtOneLine(p1, p2, p3.X), 0);
                                m_SpeedCurvePoints.Add(p3);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SC格式不正确", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Rebuilds both default tables, which discards edits for both modes, then makes the chosen
        /// one the working curve. It computes its points but does not draw the chart, then binds
        /// and styles the grid.
        /// </summary>
        private void InitSpeedCurveDgv(bool bOpenLoop)
        {
            //初始化表格数据，包含Open/Close Loop的曲线
            InitDataTable_OpenLoop();
            InitDataTable_CloseLoop();
            //选择当前的闭环、开环的方式
            if (bOpenLoop == true)
                dtSpeedCurve = dtSpeedCurve_OL.Copy();
            else
                dtSpeedCurve = dtSpeedCurve_CL.Copy();
            //初始化曲线图的绘制数据
            InitSpeedCurvePoints();

            System.Windows.Forms.DataGridView dgv = dgv_SpeedCurve;
            // 数据绑定
            dgv.DataSource = dtSpeedCurve;
            // 背景、边框风格设置
            dgv.BackgroundColor = System.Drawing.Color.FromArgb(229, 229, 229);
            // Users cannot add rows, so the grid keeps the 11 rows that the switch statements in
            // GetParam and SetParam expect.
            dgv.AllowUserToAddRows = false;
            dgv.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(188, 188, 188);//交替行背景
            dgv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 大小调节
            dgv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dgv.ColumnHeadersHeight = 30;
            System.Windows.Forms.DataGridViewRow row = dgv.RowTemplate;
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(dgv.Handle);
            double dpiX = (double)graphics.DpiX / 96.0;
            double dpiY = (double)graphics.DpiY / 96.0;

            // Row height is 29 scaled by the horizontal DPI factor. At 144 dpi the factor is 1.5,
            // and 43.5 rounds to 44.
            row.Height = Convert.ToInt32(29 * dpiX);//29
        }

        /// <summary>
        /// Rebinds the grid to the current working table and redraws. It is needed after
        /// dtSpeedCurve is replaced by a new table.
        /// </summary>
        private void UpdateSpeedCurveDgv()
        {
            dgv_SpeedCurve.DataSource = dtSpeedCurve;
            UpdateSpeedCurve();
        }

        /// <summary>
        /// Does nothing until a working table exists. Otherwise it recomputes the points and
        /// redraws the chart.
        /// </summary>
        private void UpdateSpeedCurve()
        {
            if (dtSpeedCurve == null)
                return;
            InitSpeedCurvePoints();
            InitSpeedCurve();
        }


        /// <summary>
        /// Draws m_SpeedCurvePoints with axes sized to the largest X and Y. With no points it
        /// returns at once and leaves the previous chart in place.
        /// </summary>
        private void InitSpeedCurve()
        {
            DrawCurve msgCurve = new DrawCurve();
            if (m_SpeedCurvePoints.Count <= 0)
                return;

            //Calc max/min value
            msgCurve.XUnitStr = "%";
            if (rb_OpenLoop.IsChecked == true)
                msgCurve.YUnitStr = "%";
            else
                msgCurve.YUnitStr = "rpm";
            // The maxima are seeded from the first point, so the loop only needs to raise them.
            msgCurve.XMax = m_SpeedCurvePoints[0].X;
            msgCurve.YMax = m_SpeedCurvePoints[0].Y;
            foreach (Point point in m_SpeedCurvePoints)
            {
                if (msgCurve.XMax < point.X) msgCurve.XMax = point.X;
                if (msgCurve.YMax < point.Y) msgCurve.YMax = point.Y;
            }

            msgCurve.Points = m_SpeedCurvePoints;
            msgCurve.SetSolidPen(Brushes.Yellow, 1);
            msgCurve.SetDashPen(Brushes.LightGray, 1);//设置虚线的brush和size
            msgCurve.SetAxisPen(Brushes.Yellow, 1);
            msgCurve.SetTextPen(Brushes.LightBlue, 1);

            // A new DrawCurve replaces the old content on every redraw.
            cc_SpeedCurve.Content = msgCurve;
        }

        /// <summary>
        /// Like InitSpeedCurve, but it also sets XMin and YMin, because lead-angle values can be
        /// negative.
        /// </summary>
        private void InitLeadAngleCurve(PointCollection points)
        {
            DrawCurve msgCurve = new DrawCurve();
            if (points.Count <= 0)
                return;

            //Calc max/min(X,Y) value
            msgCurve.XUnitStr = "%";
            msgCurve.YUnitStr = "";
            double xMax, xMin;
            xMax = xMin = points[0].X;
            foreach (Point point in points)
            {
                if (point.X > xMax) xMax = point.X;
                if (point.X < xMin) xMin = point.X;
            }
            msgCurve.XMax = xMax;
            msgCurve.XMin = xMin;
            double yMax, yMin;
            yMax = yMin = points[0].Y;
            foreach (Point point in points)
            {
                if (point.Y > yMax) yMax = point.Y;
                if (point.Y < yMin) yMin = point.Y;
            }
            msgCurve.YMax = yMax;
            msgCurve.YMin = yMin;

            msgCurve.Points = points;
            msgCurve.SetSolidPen(Brushes.Bisque, 2);
            msgCurve.SetDashPen(Brushes.Gray, 1);
            msgCurve.SetAxisPen(Brushes.LightGray, 1);
            cc_LeadAngleCurve.Content = msgCurve;
        }

        //按钮事件
        private void btn_ResetSpeedCurve_Click(object sender, RoutedEventArgs e)
        {
            // 如果DataGridView正在编辑则退出编辑模式以保证把最近的输入写入dtSpeedCurve
            dgv_SpeedCurve.EndEdit();
            // 恢复成默认值
            InitSpeedCurveDgv((rb_OpenLoop.IsChecked == true) ? true : false);
            // InitSpeedCurveDgv only computes points, so the chart is drawn here. The reset
            // restores the defaults for both loops, not just the visible one.
            InitSpeedCurve();
        }

        private void btn_RefreshSpeedCurve_Click(object sender, RoutedEventArgs e)
        {
            // 如果DataGridView正在编辑则退出编辑模式以保证把最近的输入写入dtSpeedCurve
            dgv_SpeedCurve.EndEdit();
            // Redraws from the working table after any pending cell edit has been committed.
            UpdateSpeedCurve();
        }
        
        private void btn_Test_Click(object sender, RoutedEventArgs e)
        {
            Byte[] buf = new Byte[255];
            // CalcParams runs GetParam, so this click also pulls the grid and numeric controls
            // into the model and updates SPEED_K.
            CalcParams(buf, 0, buf.Length);
            string tmpString = "ControlMode:" + m_csCoolFanParam.ControlMode;
            if (rb_OpenLoop.IsChecked == true)
                tmpString += ", OL is checked.";
            else if (rb_CloseLoop.IsChecked == true)
                tmpString += ", CL is checked.";
            else
                tmpString += ".";
        }
        #endregion

        #region 鼠标点击指点，图表显示坐标及部分绘制
        /// <summary>
        /// Turns the mouse X into an input percent, assuming the plot spans 90 % of the control's
        /// width. With width 500, pointer at 225 and XMax 100, this gives 225 / 450 × 100 = 50. The
        /// output at that input is then shown.
        /// </summary>
        private void grid_Curve_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Grid thisGrid = sender as Grid;
            ContentControl tmpControl = thisGrid.Children[0] as ContentControl;
            DrawCurve tmpObj = tmpControl.Content as DrawCurve;
            Point p = e.GetPosition(tmpControl);
            if (p.X < 0 || p.Y < 0)
                return;
            double X = (p.X / (tmpControl.RenderSize.Width * 0.9)) * tmpObj.XMax;
            // Positions beyond 0 to 100 show input 0. Others are floored to whole percent.
            if (X > 100 || X < 0)
                X = 0;
            else X = Math.Floor(X);
            double longitude = GetPointY(new Point(X, 0));
            lb_Input.Content = string.Format("Input: {0:F0}%", X);
            if (rb_OpenLoop.IsChecked == true)
                lb_Output.Content = string.Format("Output: {0:F0}%", longitude);
            else
                lb_Output.Content = string.Format("TargetSpeed: {0:F0}rpm", longitude);
        }

        //Get Point Y
        //dutyVal:'0' ~ '100'
        private double GetPointY(Point mousePos)
        {
            // Finds the first segment whose right end is at or past x. It returns the exact Y at
            // an endpoint, or the interpolated Y inside the segment. At a vertical step the first
            // of the stacked points wins, and an x past the last point gives 0.
            double longitude = 0;
            int i, count = m_SpeedCurvePoints.Count;
            for (i = 0; i < count - 1; ++i)
            {
                Point point1 = m_SpeedCurvePoints[i];
                Point point2 = m_SpeedCurvePoints[i + 1];

                if (mousePos.X > point2.X)
                    continue;
                else
                {
                    if (mousePos.X == point1.X)
                    {
                        longitude = point1.Y;
                        break;
                    }
                    else if (mousePos.X == point2.X)
                    {
                        longitude = point2.Y;
                        break;
                    }
                    else
                    {
                        longitude = PointYAtOneLine(point1, point2, mousePos.X);
                        break;
                    }
                }
            }
            return longitude;
        }

        //Get Point Y
        double GetPointY(double x, PointCollection points)
        {
            // The same lookup over any point list. A list with fewer than two points gives 0.
            double longitude = 0;
            int i, count = points.Count;
            for (i = 0; i < count - 1; ++i)
            {
                Point point1 = points[i];
                Point point2 = points[i + 1];

                if (x > point2.X)
                    continue;
                else
                {
                    if (x == point1.X)
                    {
                        longitude = point1.Y;
                        break;
                    }
                    else if (x == point2.X)
                    {
                        longitude = point2.Y;
                        break;
                    }
                    else
                    {
                        longitude = PointYAtOneLine(point1, point2, x);
                        break;
                    }
                }
            }
            return longitude;
        }

        /// <summary>
        /// Evaluates the straight line through two points at x, extrapolating outside them. For
        /// (10,10), (20,30) and x = 15, the slope is 2, the offset is −10 and the result is 20.
        /// Equal X values return point1.Y.
        /// </summary>
        public double PointYAtOneLine(Point point1, Point point2, double x)
        {
            double longitude = 0;
            double slope = 0;//斜率
            double offset = 0;//偏移量

            //垂直于x轴，y = y1 = y2;
            if (point1.X != point2.X)
            {
                slope = (point2.Y - point1.Y) / (point2.X - point1.X);//斜率
                offset = point1.Y - slope * point1.X;//偏移量
                longitude = slope * x + offset;
            }
            else
            {
                longitude = point1.Y;
            }
            return longitude;
        }

        //绘制mGrid线条
        private void DrawGridLines()
        {
            // Adds horizontal lines to grid_Curve above and below its centre. If Width or Height
            // is not set they are NaN, the loop comparisons are false, and nothing is added.
            Grid thisGrid = grid_Curve;
            Line curveLine;
            for (int i = 0; i < thisGrid.Height / 2 * 0.8; i++)
            {
                curveLine = new Line();
                curveLine.Stroke = thisGrid.Background;
                curveLine.Fill = Brushes.LightSteelBlue;
                curveLine.X1 = 0;
                curveLine.Y1 = -i;
                curveLine.X2 = thisGrid.Width * 0.9;
                curveLine.Y2 = -i;
                curveLine.HorizontalAlignment = HorizontalAlignment.Left;
                curveLine.VerticalAlignment = VerticalAlignment.Center;
                curveLine.StrokeThickness = 2;
                grid_Curve.Children.Add(curveLine);
            }

            for (int i = 0; i < thisGrid.Height / 2; i++)
            {
                curveLine = new Line();
                curveLine.Stroke = thisGrid.Background;
                curveLine.Fill = Brushes.LightSteelBlue;
                curveLine.X1 = 0;
                curveLine.Y1 = i * 2;
                curveLine.X2 = thisGrid.Width * 0.9;
                curveLine.Y2 = i * 2;
                curveLine.HorizontalAlignment = HorizontalAlignment.Left;
                curveLine.VerticalAlignment = VerticalAlignment.Center;
                curveLine.StrokeThickness = 2;
                grid_Curve.Children.Add(curveLine);
            }
        }

        private void sl_LeadAngleMin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double value = sl_LeadAngleMin.Value;
            // Each of the four lead-angle sliders triggers a full recompute and redraw of the
            // lead-angle curve.
            UpdateLeadAngleCurve();
        }

        private void sl_LeadAngleMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateLeadAngleCurve();
        }

        private void sl_LeadAngleDutyMin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateLeadAngleCurve();
        }

        private void sl_LeadAngleDutyMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateLeadAngleCurve();
        }

        /// <summary>
        /// Samples duty 0, 5, …, 100 %. The lead-angle limits are scaled to signed 8-bit steps
        /// (angle / 90 × 127) and the duty limits to Q15. Duty at or below the minimum maps to the
        /// first angle, at or above the maximum to the second, and in between along the line
        /// joining them. The resulting points are then drawn.
        /// </summary>
        private void UpdateLeadAngleCurveParam()
        {
            int i;
            sbyte lAngleVal1, lAngleVal2;
            UInt16 q15Luty1, q15Luty2;
            double slopeD, voltage;

            byte MAX_PRC_ARYLEN = 21;
            double[] inputDurty = new double[MAX_PRC_ARYLEN];
            double[] outPutlandle = new double[MAX_PRC_ARYLEN];
            double[] outPutlq15 = new double[MAX_PRC_ARYLEN];

            for (i = 0; i < inputDurty.Length; ++i)
            {
                inputDurty[i] = i * 5.0;
                outPutlq15[i] = Q15(inputDurty[i] / 100);
            }

            // With LeadAngleMin −5 and LeadAngleMax −20 this gives −7.06 → −7 and −28.22 → −28.
            lAngleVal1 = (sbyte)Math.Round((m_csCoolFanParam.LeadAngleMin / 90.0f * 127.0f), 0);
            lAngleVal2 = (sbyte)Math.Round((m_csCoolFanParam.LeadAngleMax / 90.0f * 127.0f), 0);
            q15Luty1 = Q15(m_csCoolFanParam.LeadAngleDutyMin);
            q15Luty2 = Q15(m_csCoolFanParam.LeadAngleDutyMax);
            // Equal angle endpoints would divide by zero, so the slope is set to 0 instead, and
            // the in-between samples then get 0.
            if (lAngleVal2 != lAngleVal1)
                slopeD = (q15Luty2 - q15Luty1) / (float)(lAngleVal2 - lAngleVal1);//斜率
            else
                slopeD = 0;
            for (i = 0; i < inputDurty.Length; ++i)
            {
                if (outPutlq15[i] <= q15Luty1)
                    outPutlandle[i] = lAngleVal1;
                else if (outPutlq15[i] >= q15Luty2)
                    outPutlandle[i] = lAngleVal2;
                else
                {
                    if (slopeD == 0)
                        outPutlandle[i] = 0;
                    else
                        outPutlandle[i] = Math.Round((outPutlq15[i] - q15Luty1) / slopeD + lAngleVal1, 0);
                }
            }


            PointCollection points = new PointCollection();
            for (i = 0; i < inputDurty.Length; ++i)
            {
                points.Add(new Point(inputDurty[i], outPutlandle[i]));
            }

            InitLeadAngleCurve(points);
        }

        //更新Lead Angle的参数
        private void UpdateLeadAngleCurve()
        {
            UpdateLeadAngleCurveParam();
            return;
        }

        /// <summary>
        /// Scales a fraction by 32767 and rounds half to even, so 1.0 gives 32767 and 0.5 gives
        /// 16384. Inputs are expected from 0 to 1.
        /// </summary>
        private UInt16 Q15(double value)
        {
            UInt16 q15 = 0;
            q15 = (UInt16)Math.Round(value * Convert.ToDouble(0x7fff), 0);
            return q15;
        }

        private void tabItem_LeadAngleCurve_GotFocus(object sender, RoutedEventArgs e)
        {
            // Draws the lead-angle chart the first time its tab gets focus, when the content host
            // is still empty.
            if(cc_LeadAngleCurve.Content == null)
            {
                UpdateLeadAngleCurve();
            }
        }

        private void tabItem_SpeedCurve_GotFocus(object sender, RoutedEventArgs e)
        {
            if(rb_OpenLoop != null && cc_SpeedCurve == null)
            {
                InitSpeedCurveDgv((rb_OpenLoop.IsChecked == true) ? true : false);
                UpdateSpeedCurve();
            }
        }
        #endregion

        private void nud_TailWindTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.TailWindTime = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_THWindSpeed_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.THWindSpeed = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_HeadWindSpeed_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.HeadWindSpeed = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        /// <summary>
        /// Stores the off duty, warns in mode 0 once construction is done if it exceeds the on
        /// duty, and redraws. The warning does not block the value, while GetData refuses to pack
        /// such a pair.
        /// </summary>
        private void nud_OffPwmDuty_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.OffPwmDuty = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
            if (m_csCoolFanParam.PwmOffMode == 0)
            {
                if (m_hasInitialUI && m_csCoolFanParam.OffPwmDuty > m_csCoolFanParam.OnPwmDuty)
                {
                    MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            UpdateSpeedCurve();
        }

        /// <summary>
        /// Mirror of the off-duty handler. Both re-check the order, because either side can break
        /// it.
        /// </summary>
        private void nud_OnPwmDuty_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.OnPwmDuty = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
            if (m_csCoolFanParam.PwmOffMode == 0)
            {
                if (m_hasInitialUI && m_csCoolFanParam.OffPwmDuty > m_csCoolFanParam.OnPwmDuty)
                {
                    MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            UpdateSpeedCurve();
        }

        private void nud_StartDuty_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.StartMotorDutyCycle = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_StartDutyLimit_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.StartDutyLimit = (float)(float)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_MinSpeedRPM_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.MinSpeedRPM = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void nud_TimeOverCurrentRec_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
                return;
            m_csCoolFanParam.TimeOverCurrentRec = (UInt16)(sender as System.Windows.Forms.NumericUpDown).Value;
        }

        private void rb_HallIC_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.HallMode = 0;
        }
        private void rb_HallElement_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.HallMode = 1;
        }

        /// <summary>
        /// TryParse leaves the model unchanged for text that is not a number from 0 to 65535, so a
        /// partly typed value does not overwrite it.
        /// </summary>
        private void txtBox_LeadAngleCycleCnt_TextChanged(object sender, TextChangedEventArgs e)
        {
            UInt16 i;
            string cnt = (sender as TextBox).Text;
            if (UInt16.TryParse(cnt, out i))
            {
                if (m_csCoolFanParam != null)
                    m_csCoolFanParam.LeadAngleCycleCnt = i;
            }
        }

        private void nud_RV_ValueChanged(object sender, EventArgs e)
        {
            if (m_csCoolFanParam == null)
            { 
            }
        }

        private void sl_CurrentLimitValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ShowCurrentLimitValue();
        }

        /// <summary>
        /// Shows the current limit as (CurrentLimitValue × 4.8 + 58) / (RS × 1000) amps. For
        /// example, setting 2 with RS 0.1 gives 67.6 / 100 = 0.676 A. An RS of 0 shows "0A" instead
        /// of dividing by zero.
        /// </summary>
        private void ShowCurrentLimitValue()
        {
            if(m_csCoolFanParam.RS == 0)
            {
                textBlock_CurrentLimitValue.Text = "0A";
                return;
            }
            double currentLimitAmpere = m_csCoolFanParam.CurrentLimitValue * 4.8 + 58;
            float currentLimitValue = (float)(currentLimitAmpere / (m_csCoolFanParam.RS * 1000));
            textBlock_CurrentLimitValue.Text = currentLimitValue.ToString("0.000") + "A";
            return;
        }

        private void sl_OverCurrentValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ShowOverCurrentValue();
        }

        private void ShowOverCurrentValue()
        {
            // Sixteen entries indexed by OverCurrentValue. The shown current is entry / (RS ×
            // 1000), so index 0 with RS 0.1 gives 0.97 A.
            float[] overCurrentV = {97, 116, 135, 154, 173, 192, 211, 230, 
                                   259, 288, 316, 345, 374, 402, 431, 460};
            // An index past the table or an RS of 0 shows "0A" instead of throwing or dividing by
            // zero.
            if(m_csCoolFanParam.OverCurrentValue >= overCurrentV.Length  
                || m_csCoolFanParam.RS == 0)
            {
                textBlock_OverCurrValue.Text = "0A";
                return;
            }
            float overCurrentValue = (overCurrentV[m_csCoolFanParam.OverCurrentValue] / (m_csCoolFanParam.RS * 1000));
            textBlock_OverCurrValue.Text = overCurrentValue.ToString("0.00") + "A";
            return;
        }

        /// <summary>
        /// Opens the file, or creates it, seeks to fileOffset and writes len bytes from buffer in
        /// chunks of up to 0x80, overwriting bytes in place. For the 256 bytes passed by
        /// btn_Generate_Click that is two writes of 128. It returns true whenever no exception
        /// escapes.
        /// </summary>
        private bool MergeParam2BinFile(Byte[] buffer, string binFile, int fileOffset, int len)
        {
            System.IO.FileStream fs = new System.IO.FileStream(binFile, System.IO.FileMode.OpenOrCreate);
            System.IO.BinaryWriter sw = new System.IO.BinaryWriter(fs);

            int bufLen = 0x80;
            int offset = 0;
            byte[] tmpBuf = new byte[bufLen];

            //skip to the parameter area
            sw.BaseStream.Seek((long)fileOffset, System.IO.SeekOrigin.Begin);

            while (offset < len)
            {
                // The chunk size is the smaller of the scratch buffer and len.
                bufLen = (tmpBuf.Length <= (len)) ? tmpBuf.Length : (len);
                Array.Copy(buffer, offset, tmpBuf, 0, bufLen);
                sw.Write(tmpBuf, 0, bufLen);
                offset += bufLen;
            }

            // Closing the writer flushes the data before the caller computes the file's CRC.
            sw.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// CRC of the last generated or opened file. btn_Verify_Click passes it to the main window
        /// for comparison.
        /// </summary>
        ushort m_SrcCrcValue = 0;
        /// <summary>
        /// Packs the model, copies the base image to a new file named with the current time to the
        /// second, overwrites the 256-byte block at 0x1680, and shows the CRC-16 of the whole new
        /// file. The off/on duty check in GetData is not applied on this path.
        /// </summary>
        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            byte[] param = new byte[BUF_SIZE];
            ushort fileOffset = 0x1680;
            ushort bufLen = BUF_SIZE;
            ushort crcVal = 0;
            bool ret = true;
            string binFile = AppDomain.CurrentDomain.BaseDirectory + "UserCode\\CoolingFanCode_5821.bin";
            string genBinFile = AppDomain.CurrentDomain.BaseDirectory + "UserCode\\VALMEMEX_" + DateTime.Now.ToString("yyyyMMdd_HHmmss.bin");

            CalcParams(param, 0, param.Length);
            try
            {
                // File.Copy throws IOException if the target already exists, which happens with
                // two clicks in the same second. The message is shown and nothing else is changed.
                System.IO.File.Copy(binFile, genBinFile);
            }
            catch (System.IO.IOException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                return;
            }
            ret = MergeParam2BinFile(param, genBinFile, fileOffset, bufLen);

            if (ret)
            {
                // The CRC covers the whole generated file, not just the parameter block.
                crcVal = CommonFunc.crc16_file(genBinFile, 0, (int)(new System.IO.FileInfo(genBinFile)).Length);
                m_SrcCrcValue = crcVal;
                textBox_CodeFile.Text = genBinFile;
                label_SrcCrc.Content = "Checksum: 0x" + crcVal.ToString("X4");
            }
            else
            {
                MessageBox.Show("Create bin file failed.", "Error", MessageBoxButton.OK);
            }
        }


        /// <summary>
        /// Lets the user pick an existing image, clears the previous selection, and accepts the
        /// file only if it is exactly 0x1800 bytes (6144). It then records its CRC for later
        /// verification.
        /// </summary>
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            string tmpFile = "";
            ushort crcVal = 0;
            Microsoft.Win32.OpenFileDialog OFD = new Microsoft.Win32.OpenFileDialog();
            OFD.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "UserCode";
            OFD.Filter = "Bin File(*.Bin,*.bin)|*.Bin;*.bin";
            OFD.RestoreDirectory = true;
            if (OFD.ShowDialog() == false)
                return;
            tmpFile = OFD.FileName;

            textBox_CodeFile.Text = "";
            label_SrcCrc.Content = "Checksum: 0x0000";

            //File Length not 0x1800, do nothing
            if (CommonFunc.GetFileSize(tmpFile) != 0x1800)
            {
                MessageBox.Show("The file size is not 6 KB. Please choose a new file.", "File Size Unmatch", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // The CRC is taken over the full file length, the same way btn_Generate_Click does
                // it, so either source gives a value Verify can compare.
                crcVal = CommonFunc.crc16_file(tmpFile, 0, (int)(new System.IO.FileInfo(tmpFile)).Length);
                m_SrcCrcValue = crcVal;
                textBox_CodeFile.Text = tmpFile;
                label_SrcCrc.Content = "Checksum: 0x" + crcVal.ToString("X4");
            }
        }

        private void checkBox_EnableWritingMode_Checked(object sender, RoutedEventArgs e)
        {
            // Write and verify stay disabled until writing mode is checked.
            btn_WriteEfuse.IsEnabled = true;
            btn_Verify.IsEnabled = true;
        }

        private void checkBox_EnableWritingMode_Unchecked(object sender, RoutedEventArgs e)
        {
            btn_WriteEfuse.IsEnabled = false;
            btn_Verify.IsEnabled = false;
        }

        /// <summary>
        /// Resets the result light and target CRC, passes the selected file to the main window and
        /// starts the download. The timer then waits for the main window to finish and records the
        /// outcome.
        /// </summary>
        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            ellipse_Verify.Fill = Brushes.Gray;
            textBlock_TargetCrc.Text = "";
            mainWindow.SetTgtCrcValue(0);
            mainWindow.UpdateWriteSrcBinFile(textBox_CodeFile.Text);
            mainWindow.Download();
            m_OptionType = 1;
            m_dTimer.Start();
        }

        /// <summary>
        /// Needs a selected file. It passes the source CRC to the main window's Verify, and the
        /// timer later shows the target CRC and colours the light.
        /// </summary>
        private void btn_Verify_Click(object sender, RoutedEventArgs e)
        {
            ellipse_Verify.Fill = Brushes.Gray;
            textBlock_TargetCrc.Text = "CRC:";
            if (textBox_CodeFile.Text == "")
            {
                MessageBox.Show("please select a valid bin file.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            //Read and calc
            mainWindow.SetTgtCrcValue(0);
            mainWindow.UpdateWriteSrcBinFile(textBox_CodeFile.Text);
            mainWindow.Verify(m_SrcCrcValue);
            m_OptionType = 2;
            m_dTimer.Start();
        }

        /// <summary>
        /// Returns at once while the main window reports busy. On the first idle tick it reads the
        /// result for the pending operation, sets the light green for status 0 and red otherwise,
        /// and stops the timer.
        /// </summary>
        private void m_dTimer_Tick(object sender, EventArgs e)
        {
            int total = 0;
            int passed = 0;
            int failed = 0;

            if (mainWindow.IsBwBusy())
                return;

            int status;
            if(m_OptionType == 2)
            {
                textBlock_TargetCrc.Text = "CRC: 0x" + mainWindow.GetTgtCrcValue().ToString("X4");
                status = mainWindow.GetOperationStatus();
            }
            else
            {
                status = mainWindow.GetDownloadStatus();
                // TryParse leaves 0 for text that does not parse, so the counters restart from 0
                // in that case. Boxes holding 7, 5 and 2 become 8, 6 and 2 after a successful
                // write.
                int.TryParse(textBox_TotalCnt.Text, out total);
                int.TryParse(textBox_PassedCnt.Text, out passed);
                int.TryParse(textBox_FailedCnt.Text, out failed);
                total += 1;
                if (status == 0) passed += 1;
                else failed += 1;
                textBox_TotalCnt.Text = total.ToString();
                textBox_PassedCnt.Text = passed.ToString();
                textBox_FailedCnt.Text = failed.ToString();
            }

            if (status == 0)
            {
                passed += 1;
                ellipse_Verify.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x01, 0xD3, 0x28));
            }
            else
            {
                failed += 1;
                ellipse_Verify.Fill = Brushes.Red;
            }

            m_dTimer.Stop();
        }

        private void textBox_RS_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the RS box commits it at once, as leaving the box does.
            if (Keyboard.IsKeyDown(Key.Return))
                RSLostFocus();
        }

        /// <summary>
        /// Text that does not parse makes TryParse set val to 0, which stores RS 0, and both
        /// current labels then show "0A".
        /// </summary>
        private void RSLostFocus()
        {
            float val = 0;
            float.TryParse(textBox_RS.Text, out val);
            m_csCoolFanParam.RS = val;
            ShowCurrentLimitValue();
            ShowOverCurrentValue();

        }

        private void textBox_RS_LostFocus(object sender, RoutedEventArgs e)
        {
            RSLostFocus();
        }

        /// <summary>
        /// Selects 12 V, enables the protection choice, and restores the last 12 V protection
        /// setting from m_paramTmpNodes. A missing or unreadable value leaves the current choice.
        /// </summary>
        private void rb_RatedVoltage12V_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.OperationVoltage = 0;
            rb_VoltageProtect0.IsEnabled = true;
            rb_VoltageProtect1.IsEnabled = true;
            try
            {
                // Reads the value rb_VoltageProtect0_Checked or rb_VoltageProtect1_Checked saved
                // while 12 V was selected.
                string tmp = FileScriptParser.GetXmlNodeAttr(m_paramTmpNodes, "VoltageProtect", "value_12V");
                if(tmp != "")
                {
                    byte val = Convert.ToByte(tmp);
                    if(val != m_csCoolFanParam.VoltageProtect)
                    {
                        if (val == 0)
                            rb_VoltageProtect0.IsChecked = true;
                        else
                            rb_VoltageProtect1.IsChecked = true;
                    }
                }
            }
            catch
            {
            }
        }

        private void rb_RatedVoltage48V_Checked(object sender, RoutedEventArgs e)
        {
            // OperationVoltage is set before the protection button is checked below. That order
            // makes the protection handler record "0" under value_48V and leaves the remembered 12
            // V choice alone.
            m_csCoolFanParam.OperationVoltage = 1;

            rb_VoltageProtect0.IsEnabled = false;
            rb_VoltageProtect1.IsEnabled = false;
            rb_VoltageProtect0.IsChecked = true;
        }

        private void rb_CurLimitDisable_Checked(object sender, RoutedEventArgs e)
        {
            // Turns current limiting off in the model and greys out the limit slider and its
            // value.
            m_csCoolFanParam.EnCurLimit = 0;
            sl_CurrentLimitValue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xC4, 0xC4, 0xC4));
            sl_CurrentLimitValue.IsEnabled = false;
            textBlock_CurrentLimitValue.IsEnabled = false;
        }

        private void rb_CurLimitEnable_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.EnCurLimit = 1;
            sl_CurrentLimitValue.Foreground = Brushes.OrangeRed;
            sl_CurrentLimitValue.IsEnabled = true;
            textBlock_CurrentLimitValue.IsEnabled = true;
        }

        private void rb_EnOverCurrent0_Checked(object sender, RoutedEventArgs e)
        {
            // Turns over-current protection off in the model and disables its slider, value and
            // recovery time.
            m_csCoolFanParam.EnableOverCurrent = 0;
            sl_OverCurrentValue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xC4, 0xC4, 0xC4));
            sl_OverCurrentValue.IsEnabled = false;
            textBlock_OverCurrValue.IsEnabled = false;
            host_TimeOverCurrentRec.IsEnabled = false;
        }

        private void rb_EnOverCurrent1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.EnableOverCurrent = 1;
            sl_OverCurrentValue.Foreground = Brushes.OrangeRed;
            sl_OverCurrentValue.IsEnabled = true;
            textBlock_OverCurrValue.IsEnabled = true;
            host_TimeOverCurrentRec.IsEnabled = true;
        }

        private void rb_SpeedRegul0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.SpeedRegulation = 0;
        }
        private void rb_SpeedRegul1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.SpeedRegulation = 1;
        }

        private void rb_SpeedDirect0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.SpeedDirection = 0;
        }
        private void rb_SpeedDirect1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.SpeedDirection = 1;
        }

        private void rb_Rotation0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.Rotation = 0;
        }
        private void rb_Rotation1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.Rotation = 1;
        }

        /// <summary>
        /// Maps the combo index to a one-hot SignalOut: 0 → 1, 1 → 2, 2 → 4, 3 → 8. An index of −1
        /// gives a shift count masked to 31, and the byte cast then yields 0. Dependent controls
        /// are reset first and then adjusted for the chosen value.
        /// </summary>
        private void cmbBox_SignalOut_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_csCoolFanParam.SignalOut = (byte)(1 << cmbBox_SignalOut.SelectedIndex);

            rb_RD_ReverseEn0.IsEnabled = true;
            rb_RD_ReverseEn1.IsEnabled = true;
            textBox_LowAlarmSpeedRD.IsEnabled = false;
            textBox_AlarmSpeedTime.IsEnabled = false;
            dgv_SpeedCurve.Columns[2].DefaultCellStyle.BackColor = System.Drawing.Color.White;
            // SignalOut 1 disables the RD reverse choice but keeps its current setting.
            if (m_csCoolFanParam.SignalOut == 1)
            {
                rb_RD_ReverseEn0.IsEnabled = false;
                rb_RD_ReverseEn1.IsEnabled = false;
            }
            if (m_csCoolFanParam.SignalOut == 2)
            {
                if(dgv_SpeedCurve.Columns.Count >= 3)
                {
                    dgv_SpeedCurve.Columns[2].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
                }
                
                // With SignalOut 2, FakeFG is forced to 1 in every row from 1 on, then saved to
                // the table for the current mode and rebound. CellBeginEdit keeps that column
                // locked while this mode is active.
                DataRow _dr;
                //根据控制方式更新剩余的控制参数 
                for (int i = 1; i < dtSpeedCurve.Rows.Count; i++)
                {
                   _dr = dtSpeedCurve.Rows[i];
                   // BeginEdit and EndEdit group the change so the row raises its change once.
                   _dr.BeginEdit();
                   if (dtSpeedCurve.Columns.Count >= 3)
                       _dr[2] = 1;
                   _dr.EndEdit();
                }
                
                if (m_csCoolFanParam.ControlMode == 0)
                    dtSpeedCurve_OL = dtSpeedCurve.Copy();
                else
                    dtSpeedCurve_CL = dtSpeedCurve.Copy();
                UpdateSpeedCurveDgv();

            }
            else if (m_csCoolFanParam.SignalOut == 4)
            {
                // Only SignalOut 4 enables the low-alarm speed and alarm time inputs.
                textBox_LowAlarmSpeedRD.IsEnabled = true;
                textBox_AlarmSpeedTime.IsEnabled = true;
            }
            else if (m_csCoolFanParam.SignalOut == 8)
            {
                // SignalOut 8 forces RD reverse off and locks the choice.
                rb_RD_ReverseEn0.IsEnabled = false;
                rb_RD_ReverseEn1.IsEnabled = false;
                rb_RD_ReverseEn0.IsChecked = true;
            }
        }

        private void rb_RD_ReverseEn0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.RDReverseEn = 0;
        }

        private void rb_RD_ReverseEn1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.RDReverseEn = 1;
        }

        /// <summary>
        /// On Enter, the low-alarm speed text is checked. Out-of-range text is replaced with the
        /// model's current value.
        /// </summary>
        private void textBox_LowAlarmSpeedRD_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return))
            {
                bool retVal = CheckLowAlarmSpeedRDValid((sender as TextBox).Text);
                if (retVal == false)
                {
                    e.Handled = false;
                    (sender as TextBox).Text = m_csCoolFanParam.LowAlarmSpeedRD.ToString();
                    return;
                }
            }
        }

        private void textBox_LowAlarmSpeedRD_LostFocus(object sender, RoutedEventArgs e)
        {
            bool retVal = CheckLowAlarmSpeedRDValid((sender as TextBox).Text);
            if (retVal == false)
            {
                e.Handled = false;
                (sender as TextBox).Text = m_csCoolFanParam.LowAlarmSpeedRD.ToString();
                return;
            }
        }

        /// <summary>
        /// Accepts whole numbers from 0 to 60000. Text that does not parse leaves inVal at 0, which
        /// lies inside the range and is accepted.
        /// </summary>
        private bool CheckLowAlarmSpeedRDValid(string text)
        {
            int inVal = -1;
            try
            {
                int.TryParse(text, out inVal);
            }
            catch
            {
                inVal = -1;
            }
            if (inVal < 0 || inVal > 60000)
            {
                MessageBox.Show("The value entered is out of range! Please input value between 0 and 60000.", "ValueOutOfRange", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        private void textBox_UnderVoltageVal_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return))
            {
                // The double overload of CheckInputValid is used because 5.2 is a double, and 220
                // converts to double.
                bool retVal = CheckInputValid((sender as TextBox).Text, 5.2, 220);
                if (retVal == false)
                {
                    e.Handled = false;
                    (sender as TextBox).Text = m_csCoolFanParam.UnderProtectVoltage.ToString();
                    return;
                }
            }
        }

        private void textBox_UnderVoltageVal_LostFocus(object sender, RoutedEventArgs e)
        {
            bool retVal = CheckInputValid((sender as TextBox).Text, 5.2, 220);
            if (retVal == false)
            {
                e.Handled = false;
                (sender as TextBox).Text = m_csCoolFanParam.UnderProtectVoltage.ToString();
                return;
            }
        }

        /// <summary>
        /// The int overload, used by the alarm-time box with 0 to 65535. A parse failure gives 0,
        /// which passes when the minimum is 0.
        /// </summary>
        private bool CheckInputValid(string text, int minimum, int maximum)
        {
            int inVal = -1;
            try
            {
                int.TryParse(text, out inVal);
            }
            catch
            {
                inVal = -1;
            }

            if (inVal < minimum || inVal > maximum)
            {
                string tip = string.Format("The value entered is out of range! Please input value between {0} and {1}.", minimum, maximum);
                MessageBox.Show(tip, "ValueOutOfRange", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The same check for decimal inputs, shared by the voltage and duty boxes.
        /// </summary>
        private bool CheckInputValid(string text, double minimum, double maximum)
        {
            double inVal = -1;
            try
            {
                double.TryParse(text, out inVal);
            }
            catch
            {
                inVal = -1;
            }

            if (inVal < minimum || inVal > maximum)
            {
                string tip = string.Format("The value entered is out of range! Please input value between {0} and {1}.", minimum, maximum);
                MessageBox.Show(tip, "ValueOutOfRange", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }


        private void textBox_DutyCycleTH_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return))
            {
                // Duty thresholds are fractions from 0 to 1. Out-of-range text is replaced with
                // the model's value.
                bool retVal = CheckInputValid((sender as TextBox).Text, 0.0, 1.0);
                if (retVal == false)
                {
                    e.Handled = false;
                    (sender as TextBox).Text = m_csCoolFanParam.DutyCycleTH.ToString();
                    return;
                }
            }
        }

        private void textBox_DutyCycleTH_LostFocus(object sender, RoutedEventArgs e)
        {
            bool retVal = CheckInputValid((sender as TextBox).Text, 0.0, 1.0);
            if (retVal == false)
            {
                e.Handled = false;
                (sender as TextBox).Text = m_csCoolFanParam.DutyCycleTH.ToString();
                return;
            }
        }

        private void textBox_DutyCycleLimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return))
            {
                bool retVal = CheckInputValid((sender as TextBox).Text, 0.0, 1.0);
                if (retVal == false)
                {
                    e.Handled = false;
                    (sender as TextBox).Text = m_csCoolFanParam.DutyCycleLimit.ToString();
                    return;
                }
            }
        }

        private void textBox_DutyCycleLimit_LostFocus(object sender, RoutedEventArgs e)
        {
            bool retVal = CheckInputValid((sender as TextBox).Text, 0.0, 1.0);
            if (retVal == false)
            {
                e.Handled = false;
                (sender as TextBox).Text = m_csCoolFanParam.DutyCycleLimit.ToString();
                return;
            }
        }

        private void textBox_AlarmSpeedTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return))
            {
                // The alarm time is checked against the full 16-bit range, matching the two bytes
                // it takes in the block.
                bool retVal = CheckInputValid((sender as TextBox).Text, 0, 65535);
                if (retVal == false)
                {
                    e.Handled = false;
                    (sender as TextBox).Text = m_csCoolFanParam.AlarmSpeedTime.ToString();
                    return;
                }
            }
        }

        private void textBox_AlarmSpeedTime_LostFocus(object sender, RoutedEventArgs e)
        {
            bool retVal = CheckInputValid((sender as TextBox).Text, 0, 65535);
            if (retVal == false)
            {
                e.Handled = false;
                (sender as TextBox).Text = m_csCoolFanParam.AlarmSpeedTime.ToString();
                return;
            }
        }

        /// <summary>
        /// Turns voltage protection off, disables the four threshold boxes, and records "0" under
        /// the attribute for the current rated voltage, which rb_RatedVoltage12V_Checked reads back
        /// later.
        /// </summary>
        private void rb_VoltageProtect0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.VoltageProtect = 0;
            textBox_OverProtectVal.IsEnabled = false;
            textBox_UnderVoltageVal.IsEnabled = false;
            textBox_OverRecoverVal.IsEnabled = false;
            textBox_UnderRecoverVal.IsEnabled = false;

            if (m_csCoolFanParam.OperationVoltage == 0)
            {
                FileScriptParser.SetXmlNodeAttr(m_paramTmpXmlDoc, m_paramTmpNodes, "VoltageProtect", "value_12V", "0");
            }
            else
            {
                FileScriptParser.SetXmlNodeAttr(m_paramTmpXmlDoc, m_paramTmpNodes, "VoltageProtect", "value_48V", "0");
            }
        }

        /// <summary>
        /// Turns voltage protection on, enables the threshold boxes, and records "1" for the
        /// current rated voltage.
        /// </summary>
        private void rb_VoltageProtect1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.VoltageProtect = 1;
            textBox_OverProtectVal.IsEnabled = true;
            textBox_UnderVoltageVal.IsEnabled = true;
            textBox_OverRecoverVal.IsEnabled = true;
            textBox_UnderRecoverVal.IsEnabled = true;

            if (m_csCoolFanParam.OperationVoltage == 0)
            {
                FileScriptParser.SetXmlNodeAttr(m_paramTmpXmlDoc, m_paramTmpNodes, "VoltageProtect", "value_12V", "1");
            }
            else
            {
                FileScriptParser.SetXmlNodeAttr(m_paramTmpXmlDoc, m_paramTmpNodes, "VoltageProtect", "value_48V", "1");
            }
        }

        /// <summary>
        /// In mode 0 the fall and rise angles are separate, and CalcParams packs the rise angle.
        /// </summary>
        private void rb_AdvancedFunc0_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.AdvancedFunc = 0;
            label_FallAngle.Content = "FallAngle:";
            label_RiseAngle.Visibility = Visibility.Visible;
            wrapPanel_RiseAngle.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// In mode 1 the fall-angle input is relabelled and the rise angle is hidden. CalcParams
        /// then writes 0 for the rise-angle byte.
        /// </summary>
        private void rb_AdvancedFunc1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.AdvancedFunc = 1;
            label_FallAngle.Content = "AdvancedAngle:";
            label_RiseAngle.Visibility = Visibility.Hidden;
            wrapPanel_RiseAngle.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The order warning is shown before the mode changes and does not depend on the previous
        /// mode. The curve is then redrawn with the mode-0 steps.
        /// </summary>
        private void rb_PwmOffMode0_Checked(object sender, RoutedEventArgs e)
        {
            if (m_hasInitialUI && m_csCoolFanParam.OffPwmDuty > m_csCoolFanParam.OnPwmDuty)
            {
                MessageBox.Show("\"OffPwmDuty\" must be less than \"OnPwmDuty\"!", "WrongValue", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            m_csCoolFanParam.PwmOffMode = 0;
            UpdateSpeedCurve();
        }

        /// <summary>
        /// Mode 1 allows off above on without a warning. The curve is redrawn with the flat segment
        /// before the off duty.
        /// </summary>
        private void rb_PwmOffMode1_Checked(object sender, RoutedEventArgs e)
        {
            m_csCoolFanParam.PwmOffMode = 1;
            UpdateSpeedCurve();
        }
    }
}
