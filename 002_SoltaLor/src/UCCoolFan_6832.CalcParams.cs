/*
 * Turns the motor settings and the control's current UI state into one byte image, then copies a
 * caller-chosen slice of it into a target buffer. CalcParams calls GetParam first and then reads
 * m_csCoolFanParam. It derives shared scale factors: PWM period, current full scale,
 * voltage-divider ratio and electrical speed. It writes flags, thresholds, gains and an 11-point
 * speed curve at fixed offsets from 256 to 504, with multi-byte values stored most significant
 * byte first. Because it reads WPF control properties, it must run on the thread that owns this
 * UserControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace RenvaZo
{
    public partial class UCCoolFan_6832 : UserControl
    {
        /// <summary>
        /// Returns 1 and leaves pbyTgtBuf untouched when the requested range is rejected. Otherwise
        /// it builds the whole image and copies bytes index through index + Length - 1 into the
        /// same positions of pbyTgtBuf, then returns 0.
        /// </summary>
        private int CalcParams(byte[] pbyTgtBuf, int index, int Length)
        {
            // The image is allocated fresh on each call, so every byte not assigned below is 0. A
            // copy range starting below 256 therefore transfers zeros for those positions.
            // BUF_SIZE must be at least 505, or the fixed-index writes below throw
            // IndexOutOfRangeException.
            byte[] BuildA_MTR_PARA_6832 = new byte[BUF_SIZE];

            // A new formatter object is created per call. All Q15_w, Qn_w and speed-curve
            // conversions below go through it.
            Formula_58 m_csFormula = new Formula_58();
            // Runs before any field of m_csCoolFanParam is read, and also before the range check,
            // so it executes even when the call ends up returning 1.
            GetParam();

            // Dividing 1E-3 by the frequency reads the frequency as kHz. For example, 16 gives
            // 6.25E-5 s, and this period scales every per-PWM-step coefficient below.
            double PWMCyclePeriod = 1E-3 / m_csCoolFanParam.DriverSignal_PwmFrequency;                  // PWM Cycle Period

            // Current that maps to the full 5 V sense range. For example, gain 8 and a 0.1 ohm
            // shunt give 5 / 8 / 0.1 = 6.25 A. Dividing a current by this value (equivalently
            // multiplying by shunt * gain / 5) yields the 0..1 fraction that Q15_w encodes.
            double PreAMP = 5.0 / GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / (m_csCoolFanParam.HardwareParam_HW_RSHUNT);

            // Set initial parameters ===================================================================================
            // 1. Hardware parameters
            double VDD = 5 * (m_csCoolFanParam.HardwareParam_RV1 + m_csCoolFanParam.HardwareParam_RV2) / (m_csCoolFanParam.HardwareParam_RV2) / 1.732;                   // The direct voltage

            // 2. Motor parameters
            double SpeedBase = m_csCoolFanParam.BaseSpeed;
            // Back-EMF at base speed. For example, 3000 rpm with Ke 10 gives 3000 * 10 / 1000 =
            // 30.
            double Keq = SpeedBase * m_csCoolFanParam.MotorParam_Ke / 1000;
            // Electrical frequency at base speed. For example, 3000 rpm with 4 pole pairs gives
            // 3000 * 4 / 60 = 200 Hz. Most speed gains below are divided by it.
            double SpeedHz = SpeedBase * m_csCoolFanParam.MotorParam_PolePairs / 60;

            // Full-scale bus voltage from the divider ratio times 5 V. For example, RV1 = 100 and
            // RV2 = 10 give 5 * 110 / 10 = 55. Voltage thresholds are divided by this value to get
            // a 0..1 fraction, whereas VDD above is the same ratio further divided by 1.732 (about
            // the square root of 3).
            double SP_InitVoltage_Proportion = 5 * (m_csCoolFanParam.HardwareParam_RV1 + m_csCoolFanParam.HardwareParam_RV2) / (m_csCoolFanParam.HardwareParam_RV2);

            // 4. System Constance

            double MotorAccTimeConst = 0.85;             // Time counter's slope stretch ratio

            // Fixed soft-start voltage, encoded later as a fraction of SP_InitVoltage_Proportion.
            double SP_UDC = 6.5;        // 20140116 6.5V

            // Approximation of pi used by every 2-pi and 4-pi term below.
            double PAI = 3.1415926;

            // Copied into locals once and reused for the wind and tail-wind bandwidth gains.
            ushort ATO_BW_Wind = m_csCoolFanParam.ATO_BW_Wind;
            ushort SPD_BW_Wind = m_csCoolFanParam.SPD_BW_Wind;
            ushort ATO_CCW_BW = m_csCoolFanParam.ATO_CCW_BW;
            ushort TailWind_SPD_BW = m_csCoolFanParam.TailWind_SPD_BW;

            // Judegment
            if (index < 0 || Length <= 0 || index >= BuildA_MTR_PARA_6832.Length || (index + Length - 1) > BuildA_MTR_PARA_6832.Length)
            {
                // Rejects a negative index, a non-positive Length, an index at or past the image
                // end, and a range whose last index exceeds the image length. No byte of pbyTgtBuf
                // is written in these cases.
                return 1;
            }

            //user设置
            BuildA_MTR_PARA_6832[256] = (byte)(m_csCoolFanParam.DriverSignal_PwmDeadTime * 24000000 / 1000000); // 死区时间设置（Unit：us）
            // The wind time is scaled so that one PWM period (1000 / frequency) maps to 65535,
            // then divided by 16. The result is cast to a single byte, so it must stay below 256
            // to survive intact.
            BuildA_MTR_PARA_6832[257] = (byte)(65535 / (1000 / m_csCoolFanParam.DriverSignal_PwmFrequency) * m_csCoolFanParam.DriverSignal_PwmWindTime / 16);//Blank Window时间
            // The combo index is mapped through GetCurHWAmp. The same lookup is repeated at every
            // current scaling below, so all of them use the selection as it is at call time.
            BuildA_MTR_PARA_6832[258] = GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex); // 硬件电阻电压放大倍数（1：1，2：2，3：4，4：8，5：16，6：24，7：32）
            // The raw combo index is stored. With no selection, SelectedIndex is -1, which the
            // default unchecked cast turns into 255.
            BuildA_MTR_PARA_6832[259] = (byte)(cmb_HW_RV_MODE.SelectedIndex); // 硬件模式（0：六步全导通，1：六步，2：全导通）
            // IsChecked is a nullable bool, so an indeterminate (null) state fails the comparison
            // and falls to the else branch, storing 1. Every "== true" test below behaves the same
            // way.
            if (rb_SpeedRun_CW.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[260] = (byte)0x00;  //正转
            }
            else
            {
                BuildA_MTR_PARA_6832[260] = (byte)0x01;
            }

            // Written as a constant 0 regardless of settings.
            BuildA_MTR_PARA_6832[261] = (byte)0x00; //不再使用
            // 31.415926 is 10 * pi. With a 6.25E-5 s period the argument is about 0.0019635. Only
            // the low 8 bits of the Q15_w result survive the byte cast.
            BuildA_MTR_PARA_6832[262] = (byte)m_csFormula.Q15_w(31.415926 * PWMCyclePeriod);
            // These three settings are assigned directly as single bytes, so their source fields
            // must already fit in a byte.
            BuildA_MTR_PARA_6832[263] = m_csCoolFanParam.StartParam_MotorOpenAccCnt; // 时间计数steps数目，用于电机加速
            BuildA_MTR_PARA_6832[264] = m_csCoolFanParam.StartParam_MotorOmegaRampAcc; // omega_ramp加速后的减速比例3：1
            BuildA_MTR_PARA_6832[265] = m_csCoolFanParam.SpeedRunSet_SpeedRefreshTime; // 速度调制控制周期时间（Unit：ms）
            if (rb_SpeedControl_PwmMode.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[266] = (byte)0; // PWM Mode
            }
            else
            {
                BuildA_MTR_PARA_6832[266] = (byte)1;  // DAC Mode 
            }

            // 恒速
            if (rb_SpeedControl_Disable.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[267] = (byte)0; // 速度调制启用/禁用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[267] = (byte)1; // 速度调制启用/禁用（0：禁用，1：启用）
            }

            // 速度控制
            if (rb_SpeedControl_Disable1.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[268] = (byte)0; // 速度控制禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[268] = (byte)1; // 速度控制禁用/启用（0：禁用，1：启用）
            }

            // Three-way choice: none gives 0, FG gives 1, and any other state gives 2, including
            // the case where neither of the first two radios is checked.
            if (rb_SpeedControl_NOTYPE.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[269] = (byte)0x00; // Default No
            }
            else if (rb_SpeedControl_FGTYPE.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[269] = (byte)0x01;
            }
            else
            {
                BuildA_MTR_PARA_6832[269] = (byte)0x02;
            }

            // 整流电流值限制
            if (rb_CurLimit_Disable.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[270] = (byte)0; // 电流值限制禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[270] = (byte)1; // 电流值限制禁用/启用（0：禁用，1：启用）
            }
            // The combo index is mapped through GetCurLimitSource rather than stored raw.
            BuildA_MTR_PARA_6832[271] = GetCurLimitSource((byte)cmb_CurLimitSource.SelectedIndex); // 电流值限制源选择（0：MTR_ISUM，1：MTR_ISINGLE）

            // Wattage限制
            if (rb_WattLimit_Disable.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[272] = (byte)0;   // 功耗限制禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[272] = (byte)1;   // 功耗限制禁用/启用（0：禁用，1：启用）
            }

            BuildA_MTR_PARA_6832[273] = m_csCoolFanParam.WattLimit_DecValue; // 功耗限制减小值
            // Stored as the raw combo index, with -1 becoming 255 when nothing is selected.
            BuildA_MTR_PARA_6832[276] = (byte)cmb_MotorBrakeMode.SelectedIndex; // 刹停方式0：FREE，1：SHORT

            // 正反转异常保护
            if (rb_SpeedRun_Disable.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[277] = (byte)0;   // 堵转异常保护禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[277] = (byte)1;   // 堵转异常保护禁用/启用（0：禁用，1：启用）
            }

            // 过压过流/欠压保护
            if (rb_Protection_Disable1.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[278] = (byte)0;   // 过压过流/欠压保护禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[278] = (byte)1;   // 过压过流/欠压保护禁用/启用（0：禁用，1：启用）
            }

            // 过流软件保护
            if (rb_Protection_Disable2.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[279] = (byte)0;   // 过流软件保护禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[279] = (byte)1;   // 过流软件保护禁用/启用（0：禁用，1：启用）
            }

            if (rb_Protection_Disable3.IsChecked == true)
            {
                BuildA_MTR_PARA_6832[280] = (byte)0; // 反电动势保护禁用/启用（0：禁用，1：启用）
            }
            else
            {
                BuildA_MTR_PARA_6832[280] = (byte)1;
            }

            // Calculation Parameters
            int offset_SMO_Degree = (int)(m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree);
            double Offset_SMO_Degree = 1.0 * m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree / 180 * 32767;
            // From here on, 16-bit values are split with the high byte at the lower offset. For
            // example, a 30 degree offset gives 30 / 180 * 32767 = 5461.17, truncated to 5461 =
            // 0x1555, which stores 0x15 then 0x55.
            BuildA_MTR_PARA_6832[281] = (byte)(((int)(1.0 * m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree / 180 * 32767)) >> 8);
            BuildA_MTR_PARA_6832[282] = (byte)(((int)(1.0 * m_csCoolFanParam.SpeedRunSet_SMOOffsetDegree / 180 * 32767)) & 0xff);

            // 定位角度
            BuildA_MTR_PARA_6832[283] = (byte)(((int)(32767 * (m_csCoolFanParam.Align_AlignAngle) / 180)) >> 8); // Align定位角度
            BuildA_MTR_PARA_6832[284] = (byte)(((int)(32767 * (m_csCoolFanParam.Align_AlignAngle) / 180)) & 0xFF);

            // 硬件BRAKE时间
            BuildA_MTR_PARA_6832[285] = (byte)(((int)(48000 / m_csCoolFanParam.DriverSignal_PwmFrequency)) >> 8);
            BuildA_MTR_PARA_6832[286] = (byte)(((int)(48000 / m_csCoolFanParam.DriverSignal_PwmFrequency)) & 0xff);

            // ------11111--------

            BuildA_MTR_PARA_6832[287] = (byte)((m_csFormula.Qn_w((double)(m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) * (m_csCoolFanParam.Protection_DACOverCurValue) / 5), 8) + 127) >> 8); // 过流过压：保护值
            BuildA_MTR_PARA_6832[288] = (byte)((m_csFormula.Qn_w((double)(m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) * (m_csCoolFanParam.Protection_DACOverCurValue) / 5), 8) + 127) & 0xff);

            // Coefficient LD / (RS * T + LD). For example, LD = 1E-3, RS = 1 and T = 6.25E-5 give
            // about 0.9412 before Q15_w.
            BuildA_MTR_PARA_6832[289] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.MotorParam_LD) / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) >> 8);
            BuildA_MTR_PARA_6832[290] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.MotorParam_LD) / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) & 0xff);

            // Uses the same RS * T + LD denominator as the coefficient above, multiplied by VDD
            // relative to the current full scale, and is encoded with Qn_w at 13 rather than
            // Q15_w.
            BuildA_MTR_PARA_6832[291] = (byte)((m_csFormula.Qn_w((PWMCyclePeriod / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) * (VDD / PreAMP), 13)) >> 8);
            BuildA_MTR_PARA_6832[292] = (byte)((m_csFormula.Qn_w((PWMCyclePeriod / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) * (VDD / PreAMP), 13)) & 0xff);

            // Same denominator again, scaled by the base-speed back-EMF over the current full
            // scale.
            BuildA_MTR_PARA_6832[293] = (byte)(m_csFormula.Q15_w((PWMCyclePeriod / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) * (Keq / PreAMP)) >> 8);
            BuildA_MTR_PARA_6832[294] = (byte)(m_csFormula.Q15_w((PWMCyclePeriod / (m_csCoolFanParam.MotorParam_RS * PWMCyclePeriod + m_csCoolFanParam.MotorParam_LD)) * (Keq / PreAMP)) & 0xff);

            //------22222----------

            BuildA_MTR_PARA_6832[295] = (byte)(m_csFormula.Q15_w(SpeedHz * PWMCyclePeriod) >> 8); // 换算成Speed是1RPM   0725  changed
            BuildA_MTR_PARA_6832[296] = (byte)(m_csFormula.Q15_w(SpeedHz * PWMCyclePeriod) & 0xff);

            // The same product times 2 * pi. For example, 0.0125 becomes about 0.0785.
            BuildA_MTR_PARA_6832[297] = (byte)(m_csFormula.Q15_w((2f * PAI) * SpeedHz * PWMCyclePeriod) >> 8);
            BuildA_MTR_PARA_6832[298] = (byte)(m_csFormula.Q15_w((2f * PAI) * SpeedHz * PWMCyclePeriod) & 0xff);

            // ------33333------
            BuildA_MTR_PARA_6832[299] = (byte)((m_csCoolFanParam.StartParam_StartDelayTime & 0xff00) >> 8); // 方向切换后启动等待前时间（Unit：ms）
            BuildA_MTR_PARA_6832[300] = (byte)(m_csCoolFanParam.StartParam_StartDelayTime & 0x00ff); //方向切换后启动等待前时间（Unit：ms） 

            BuildA_MTR_PARA_6832[301] = (byte)((m_csCoolFanParam.Align_AlignTime & 0xff00) >> 8); // Alignment时间（Unit：ms）
            BuildA_MTR_PARA_6832[302] = (byte)(m_csCoolFanParam.Align_AlignTime & 0x00ff);

            // The alignment values pass through GetPercentData before Q15_w. The target and the
            // maximum use the same encoding.
            BuildA_MTR_PARA_6832[303] = (byte)((m_csFormula.Q15_w(GetPercentData(m_csCoolFanParam.Align_AlignDQValue))) >> (8));
            BuildA_MTR_PARA_6832[304] = (byte)((m_csFormula.Q15_w(GetPercentData(m_csCoolFanParam.Align_AlignDQValue))) & (0xff));

            BuildA_MTR_PARA_6832[305] = (byte)((m_csFormula.Q15_w(GetPercentData(m_csCoolFanParam.Align_AlignDQMaxValue))) >> (8));
            BuildA_MTR_PARA_6832[306] = (byte)((m_csFormula.Q15_w(GetPercentData(m_csCoolFanParam.Align_AlignDQMaxValue))) & (0xff));

            // Speeds in rpm are normalised to the base speed before Q15_w. For example, 1500 rpm
            // at a 3000 rpm base gives 0.5.
            BuildA_MTR_PARA_6832[307] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOpenAcc / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[308] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOpenAcc / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[309] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOmegaAccMin / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[310] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOmegaAccMin / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[311] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOmegaAccEnd / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[312] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorOmegaAccEnd / SpeedBase) & 0xff);

            // Currents are converted to sense-range fractions. For example, 2 A with a 0.1 ohm
            // shunt and gain 8 gives 2 * 0.1 * 8 / 5 = 0.32.
            BuildA_MTR_PARA_6832[313] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_IQStartCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[314] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_IQStartCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            BuildA_MTR_PARA_6832[315] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_IQRunCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[316] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_IQRunCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            // The speed KP is read directly from the numeric input, not from m_csCoolFanParam, and
            // encoded with Qn_w at 12. KI just below comes from the UI too but uses Q15_w.
            BuildA_MTR_PARA_6832[317] = (byte)((m_csFormula.Qn_w((double)nud_Speed_KP.Value, 12)) >> 8);
            BuildA_MTR_PARA_6832[318] = (byte)((m_csFormula.Qn_w((double)nud_Speed_KP.Value, 12)) & 0xff);

            BuildA_MTR_PARA_6832[319] = (byte)(m_csFormula.Q15_w((double)nud_Speed_KI.Value) >> 8);
            BuildA_MTR_PARA_6832[320] = (byte)(m_csFormula.Q15_w((double)nud_Speed_KI.Value) & 0xff);

            // The speed-loop output limits are expressed as currents and scaled like the start
            // currents above.
            BuildA_MTR_PARA_6832[321] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedRunSet_SOUTMIN * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[322] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedRunSet_SOUTMIN * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            BuildA_MTR_PARA_6832[323] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedRunSet_SOUTMAX * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[324] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedRunSet_SOUTMAX * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            BuildA_MTR_PARA_6832[325] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_NoneModeSpeed / SpeedBase) >> 8); // 部分信号无调速设置速度
            BuildA_MTR_PARA_6832[326] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_NoneModeSpeed / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[327] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF) >> 8);  //电机stop时的调速值
            BuildA_MTR_PARA_6832[328] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF) & 0xff);

            BuildA_MTR_PARA_6832[329] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_PwmDutyTurnON) >> 8); //最大输出
            BuildA_MTR_PARA_6832[330] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_PwmDutyTurnON) & 0xff);

            //增加CLOSE LOOP速度
            BuildA_MTR_PARA_6832[331] = (byte)(0);
            BuildA_MTR_PARA_6832[332] = (byte)(0);
            BuildA_MTR_PARA_6832[333] = (byte)(0);
            BuildA_MTR_PARA_6832[334] = (byte)(0);

            BuildA_MTR_PARA_6832[335] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_MotorMinSpeed / SpeedBase) >> 8); // 最小速度
            BuildA_MTR_PARA_6832[336] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_MotorMinSpeed / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[337] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_MotorMaxSpeed / SpeedBase) >> 8); // 最大速度
            BuildA_MTR_PARA_6832[338] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.SpeedControl_MotorMaxSpeed / SpeedBase) & 0xff);

            // Twice the minimum rpm, times the per-step electrical angle at base speed (2 * pi *
            // SpeedHz * T), divided by the base speed.
            BuildA_MTR_PARA_6832[339] = (byte)(m_csFormula.Q15_w(2.0f * m_csCoolFanParam.StartParam_MotorSpeedSmominRPM * 2f * PAI * SpeedHz * PWMCyclePeriod / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[340] = (byte)(m_csFormula.Q15_w(2.0f * m_csCoolFanParam.StartParam_MotorSpeedSmominRPM * 2f * PAI * SpeedHz * PWMCyclePeriod / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[341] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_TailWindStartSpeed / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[342] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_TailWindStartSpeed / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[343] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_WindHighSpeedThreshold / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[344] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_WindHighSpeedThreshold / SpeedBase) & 0xff);

            BuildA_MTR_PARA_6832[345] = (byte)((m_csCoolFanParam.TailWind_TailWindAlignTime & 0xff00) >> 8); // Alignment时间（Unit：ms）
            BuildA_MTR_PARA_6832[346] = (byte)(m_csCoolFanParam.TailWind_TailWindAlignTime & 0x00ff);

            // Tail-wind gains follow the same pairing as the speed loop: KP-style values use Qn_w
            // at 12, KI-style values use Q15_w.
            BuildA_MTR_PARA_6832[347] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_TailWindDQKP, 12)) >> 8);
            BuildA_MTR_PARA_6832[348] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_TailWindDQKP, 12)) & 0xff);

            BuildA_MTR_PARA_6832[349] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_TailWindDQKI)) >> 8);
            BuildA_MTR_PARA_6832[350] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_TailWindDQKI)) & 0xff);

            BuildA_MTR_PARA_6832[351] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_TailWindSpeedKp, 12)) >> 8);
            BuildA_MTR_PARA_6832[352] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_TailWindSpeedKp, 12)) & 0xff);

            BuildA_MTR_PARA_6832[353] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_TailWindSpeedKi)) >> 8);
            BuildA_MTR_PARA_6832[354] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_TailWindSpeedKi)) & 0xff);

            BuildA_MTR_PARA_6832[355] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_DQKPTailWind, 12)) >> 8);
            BuildA_MTR_PARA_6832[356] = (byte)((m_csFormula.Qn_w(m_csCoolFanParam.TailWind_DQKPTailWind, 12)) & 0xff);

            BuildA_MTR_PARA_6832[357] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_DQKITailWind)) >> 8);
            BuildA_MTR_PARA_6832[358] = (byte)(m_csFormula.Q15_w((m_csCoolFanParam.TailWind_DQKITailWind)) & 0xff);

            BuildA_MTR_PARA_6832[359] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_IQTailWindCCWRunCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[360] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.TailWind_IQTailWindCCWRunCur * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);


            //------44444-----
            BuildA_MTR_PARA_6832[361] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.CurLimit_Threshold * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[362] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.CurLimit_Threshold * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            BuildA_MTR_PARA_6832[363] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverSoftCurValue * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) >> 8);
            BuildA_MTR_PARA_6832[364] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverSoftCurValue * m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) & 0xff);

            // The recovery time is a raw integer split into two bytes, with no fixed-point
            // scaling.
            BuildA_MTR_PARA_6832[365] = (byte)((m_csCoolFanParam.Protection_OverCurRecoverTime & 0xff00) >> 8); // Current limit recover time
            BuildA_MTR_PARA_6832[366] = (byte)(m_csCoolFanParam.Protection_OverCurRecoverTime & 0x00ff); // Current limit recover time 

            // Voltage thresholds are fractions of the divider full scale. For example, 24 V with a
            // full scale of 55 gives about 0.436.
            BuildA_MTR_PARA_6832[367] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverProtectVol / SP_InitVoltage_Proportion) >> 8);
            BuildA_MTR_PARA_6832[368] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverProtectVol / SP_InitVoltage_Proportion) & 0xff);

            BuildA_MTR_PARA_6832[369] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverRecoverVol / SP_InitVoltage_Proportion) >> 8);
            BuildA_MTR_PARA_6832[370] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_OverRecoverVol / SP_InitVoltage_Proportion) & 0xff);

            BuildA_MTR_PARA_6832[371] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_UnderRecoverVol / SP_InitVoltage_Proportion) >> 8);
            BuildA_MTR_PARA_6832[372] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_UnderRecoverVol / SP_InitVoltage_Proportion) & 0xff);

            BuildA_MTR_PARA_6832[373] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_UnderProtectVol / SP_InitVoltage_Proportion) >> 8);
            BuildA_MTR_PARA_6832[374] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.Protection_UnderProtectVol / SP_InitVoltage_Proportion) & 0xff);

            BuildA_MTR_PARA_6832[375] = (byte)((m_csCoolFanParam.Protection_StallRecoverTime & 0xff00) >> 8); // 堵转恢复时间
            BuildA_MTR_PARA_6832[376] = (byte)(m_csCoolFanParam.Protection_StallRecoverTime & 0x00ff);

            // The stall sensitivity is rounded from the numeric input to the nearest integer and
            // stored as two bytes.
            BuildA_MTR_PARA_6832[377] = (byte)(((int)Math.Round(nud_StallSensitivity.Value)) >> 8);
            BuildA_MTR_PARA_6832[378] = (byte)(((int)Math.Round(nud_StallSensitivity.Value)) & 0xff);

            BuildA_MTR_PARA_6832[379] = (byte)((m_csCoolFanParam.Protection_StallRetryStartCount & 0xff00) >> 8); // 堵转重启次数
            BuildA_MTR_PARA_6832[380] = (byte)(m_csCoolFanParam.Protection_StallRetryStartCount & 0x00ff);

            // A 32-bit product of the wattage limit, the current fraction scaled to 32767 and the
            // reciprocal of the voltage full scale scaled to 32767. For example, 10 W with shunt *
            // gain / 5 = 0.16 and a full scale of 55 gives about 31.2 million. It is stored in
            // four bytes, most significant first.
            BuildA_MTR_PARA_6832[381] = (byte)((int)Math.Round(m_csCoolFanParam.WattLimit_Threshold * 32767 * (m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) * (32767 / (SP_InitVoltage_Proportion))) >> 24);
            // The shift binds tighter than the mask, so this stores bits 16 to 23 of the rounded
            // product.
            BuildA_MTR_PARA_6832[382] = (byte)((int)Math.Round(m_csCoolFanParam.WattLimit_Threshold * 32767 * (m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) * (32767 / (SP_InitVoltage_Proportion))) >> 16 & 0xff);
            BuildA_MTR_PARA_6832[383] = (byte)((int)Math.Round(m_csCoolFanParam.WattLimit_Threshold * 32767 * (m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) * (32767 / (SP_InitVoltage_Proportion))) >> 8 & 0xff);
            BuildA_MTR_PARA_6832[384] = (byte)((int)Math.Round(m_csCoolFanParam.WattLimit_Threshold * 32767 * (m_csCoolFanParam.HardwareParam_HW_RSHUNT * GetCurHWAmp((byte)cmb_HW_AMPGAIN.SelectedIndex) / 5) * (32767 / (SP_InitVoltage_Proportion))) & 0xff);

            //------------99 speed curve1---------------
            bool Extend = false;
            // The curve helpers receive the base speed as their reference, and Extend stays false
            // for every call below.
            uint Speed_Ref_MINRPM = m_csCoolFanParam.BaseSpeed;

            // Each of the 11 curve points contributes six bytes: its begin value from the input,
            // its offset from the output, and the slope toward the next point. Point k therefore
            // starts at 385 + 6 * (k - 1).
            int uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input1);
            BuildA_MTR_PARA_6832[385] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[386] = (byte)((uiMidResult >> 0) & 0xff);

            // The offset depends only on this point's output and the reference speed.
            int iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output1, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[387] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[388] = (byte)((iOffsetVal >> 0) & 0xff);

            // The slope is computed from this point and the next point (Input2 and Output2).
            int Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input1, m_csCoolFanParam.Input2, m_csCoolFanParam.Output1, m_csCoolFanParam.Output2, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[389] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[390] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input2);
            BuildA_MTR_PARA_6832[391] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[392] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output2, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[393] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[394] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input2, m_csCoolFanParam.Input3, m_csCoolFanParam.Output2, m_csCoolFanParam.Output3, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[395] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[396] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input3);
            BuildA_MTR_PARA_6832[397] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[398] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output3, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[399] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[400] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input3, m_csCoolFanParam.Input4, m_csCoolFanParam.Output3, m_csCoolFanParam.Output4, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[401] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[402] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input4);
            BuildA_MTR_PARA_6832[403] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[404] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output4, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[405] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[406] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input4, m_csCoolFanParam.Input5, m_csCoolFanParam.Output4, m_csCoolFanParam.Output5, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[407] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[408] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input5);
            BuildA_MTR_PARA_6832[409] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[410] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output5, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[411] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[412] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input5, m_csCoolFanParam.Input6, m_csCoolFanParam.Output5, m_csCoolFanParam.Output6, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[413] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[414] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input6);
            BuildA_MTR_PARA_6832[415] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[416] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output6, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[417] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[418] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input6, m_csCoolFanParam.Input7, m_csCoolFanParam.Output6, m_csCoolFanParam.Output7, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[419] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[420] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input7);
            BuildA_MTR_PARA_6832[421] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[422] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output7, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[423] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[424] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input7, m_csCoolFanParam.Input8, m_csCoolFanParam.Output7, m_csCoolFanParam.Output8, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[425] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[426] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input8);
            BuildA_MTR_PARA_6832[427] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[428] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output8, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[429] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[430] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input8, m_csCoolFanParam.Input9, m_csCoolFanParam.Output8, m_csCoolFanParam.Output9, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[431] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[432] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input9);
            BuildA_MTR_PARA_6832[433] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[434] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output9, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[435] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[436] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input9, m_csCoolFanParam.Input10, m_csCoolFanParam.Output9, m_csCoolFanParam.Output10, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[437] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[438] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input10);
            BuildA_MTR_PARA_6832[439] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[440] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output10, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[441] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[442] = (byte)((iOffsetVal >> 0) & 0xff);

            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input10, m_csCoolFanParam.Input11, m_csCoolFanParam.Output10, m_csCoolFanParam.Output11, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[443] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[444] = (byte)((Alpha >> 0) & 0xff);

            uiMidResult = m_csFormula.GetSpeedCurveBeginVal(m_csCoolFanParam.Input11);
            BuildA_MTR_PARA_6832[445] = (byte)((uiMidResult >> 8) & 0xff);
            BuildA_MTR_PARA_6832[446] = (byte)((uiMidResult >> 0) & 0xff);

            iOffsetVal = m_csFormula.GetSpeedCurveOffsetVal(Extend, m_csCoolFanParam.Output11, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[447] = (byte)((iOffsetVal >> 8) & 0xff);
            BuildA_MTR_PARA_6832[448] = (byte)((iOffsetVal >> 0) & 0xff);

            // The last point has no successor, so the slope is computed against an input and
            // output of 0. The curve section ends at 450.
            Alpha = m_csFormula.GetSpeedCurveSlopeQVal(Extend, m_csCoolFanParam.Input11, 0, m_csCoolFanParam.Output11, 0, Speed_Ref_MINRPM);
            BuildA_MTR_PARA_6832[449] = (byte)((Alpha >> 8) & 0xff);
            BuildA_MTR_PARA_6832[450] = (byte)((Alpha >> 0) & 0xff);

            //------6 软起--------0815
            BuildA_MTR_PARA_6832[451] = (byte)(m_csFormula.Q15_w(SP_UDC / SP_InitVoltage_Proportion) >> 8);
            BuildA_MTR_PARA_6832[452] = (byte)(m_csFormula.Q15_w(SP_UDC / SP_InitVoltage_Proportion) & 0xff);

            //-----7 加速软起

            BuildA_MTR_PARA_6832[453] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[454] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW / SpeedHz, 12)) & 0xff);

            // The second gain of each pair is 2 * pi * bandwidth squared * T / SpeedHz. For
            // example, bandwidth 10, T = 6.25E-5 and 200 Hz give about 1.96E-4 before Q15_w.
            BuildA_MTR_PARA_6832[455] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW * m_csCoolFanParam.ATO_BW * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[456] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW * m_csCoolFanParam.ATO_BW * PWMCyclePeriod / SpeedHz) & 0xff);



            //-----8 加速软起
            BuildA_MTR_PARA_6832[457] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[458] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[459] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run * m_csCoolFanParam.ATO_BW_Run * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[460] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run * m_csCoolFanParam.ATO_BW_Run * PWMCyclePeriod / SpeedHz) & 0xff);

            //   ------10
            BuildA_MTR_PARA_6832[461] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run1 / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[462] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run1 / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[463] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run1 * m_csCoolFanParam.ATO_BW_Run1 * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[464] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run1 * m_csCoolFanParam.ATO_BW_Run1 * PWMCyclePeriod / SpeedHz) & 0xff);

            //   ------10
            BuildA_MTR_PARA_6832[465] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run2 / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[466] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run2 / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[467] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run2 * m_csCoolFanParam.ATO_BW_Run2 * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[468] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run2 * m_csCoolFanParam.ATO_BW_Run2 * PWMCyclePeriod / SpeedHz) & 0xff);


            //   ------10
            BuildA_MTR_PARA_6832[469] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run3 / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[470] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run3 / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[471] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run3 * m_csCoolFanParam.ATO_BW_Run3 * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[472] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run3 * m_csCoolFanParam.ATO_BW_Run3 * PWMCyclePeriod / SpeedHz) & 0xff);

            //   ------10
            BuildA_MTR_PARA_6832[473] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run4 / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[474] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * m_csCoolFanParam.ATO_BW_Run4 / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[475] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run4 * m_csCoolFanParam.ATO_BW_Run4 * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[476] = (byte)(m_csFormula.Q15_w(2 * PAI * m_csCoolFanParam.ATO_BW_Run4 * m_csCoolFanParam.ATO_BW_Run4 * PWMCyclePeriod / SpeedHz) & 0xff);

            //滤波器带宽低通滤波器的带宽
            BuildA_MTR_PARA_6832[477] = (byte)(m_csFormula.Q15_w(2 * PAI * PWMCyclePeriod * TailWind_SPD_BW) >> 8);
            BuildA_MTR_PARA_6832[478] = (byte)(m_csFormula.Q15_w(2 * PAI * PWMCyclePeriod * TailWind_SPD_BW) & 0xff);

            // ------11
            BuildA_MTR_PARA_6832[479] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * ATO_BW_Wind / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[480] = (byte)((m_csFormula.Qn_w(4 * PAI * MotorAccTimeConst * ATO_BW_Wind / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[481] = (byte)(m_csFormula.Q15_w(2 * PAI * ATO_BW_Wind * ATO_BW_Wind * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[482] = (byte)(m_csFormula.Q15_w(2 * PAI * ATO_BW_Wind * ATO_BW_Wind * PWMCyclePeriod / SpeedHz) & 0xff);

            //滤波器带宽低通滤波器的带宽
            BuildA_MTR_PARA_6832[483] = (byte)(m_csFormula.Q15_w(2 * PAI * SPD_BW_Wind * PWMCyclePeriod) >> 8);
            BuildA_MTR_PARA_6832[484] = (byte)(m_csFormula.Q15_w(2 * PAI * SPD_BW_Wind * PWMCyclePeriod) & 0xff);

            // ------12
            BuildA_MTR_PARA_6832[485] = (byte)((m_csFormula.Qn_w(4 * MotorAccTimeConst * ATO_CCW_BW / SpeedHz, 12)) >> 8); //KSPD
            BuildA_MTR_PARA_6832[486] = (byte)((m_csFormula.Qn_w(4 * MotorAccTimeConst * ATO_CCW_BW / SpeedHz, 12)) & 0xff);

            BuildA_MTR_PARA_6832[487] = (byte)(m_csFormula.Q15_w(4 * PAI * ATO_CCW_BW * ATO_CCW_BW * PWMCyclePeriod / SpeedHz) >> 8);
            BuildA_MTR_PARA_6832[488] = (byte)(m_csFormula.Q15_w(4 * PAI * ATO_CCW_BW * ATO_CCW_BW * PWMCyclePeriod / SpeedHz) & 0xff);


            //--------stall detection---------
            BuildA_MTR_PARA_6832[489] = (byte)(((long)Math.Round(4.607859375E10 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 24);
            BuildA_MTR_PARA_6832[490] = (byte)(((long)Math.Round(4.607859375E10 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 16 & 0xff);
            BuildA_MTR_PARA_6832[491] = (byte)(((long)Math.Round(4.607859375E10 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 8 & 0xff);
            BuildA_MTR_PARA_6832[492] = (byte)(((long)Math.Round(4.607859375E10 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) & 0xff);

            // Same layout with a different constant. For example, 4 pole pairs and 3000 rpm give
            // 639980.47, rounded to 639980.
            BuildA_MTR_PARA_6832[493] = (byte)(((long)Math.Round(7.679765625E9 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 24);
            BuildA_MTR_PARA_6832[494] = (byte)(((long)Math.Round(7.679765625E9 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 16 & 0xff);
            BuildA_MTR_PARA_6832[495] = (byte)(((long)Math.Round(7.679765625E9 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) >> 8 & 0xff);
            BuildA_MTR_PARA_6832[496] = (byte)(((long)Math.Round(7.679765625E9 / m_csCoolFanParam.MotorParam_PolePairs / SpeedBase)) & 0xff);

            // FG is scaled by 10 and truncated. For example, 2 becomes 20 and 2.55 becomes 25.
            BuildA_MTR_PARA_6832[497] = (byte)(((int)(m_csCoolFanParam.FG * 10)) >> 8);
            BuildA_MTR_PARA_6832[498] = (byte)(((int)(m_csCoolFanParam.FG * 10)) & 0xff);

            // The loop rpm is normalised to the base speed like the other speed settings.
            BuildA_MTR_PARA_6832[499] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorLoopRPM / SpeedBase) >> 8);
            BuildA_MTR_PARA_6832[500] = (byte)(m_csFormula.Q15_w(m_csCoolFanParam.StartParam_MotorLoopRPM / SpeedBase) & 0xff);

            //----------------------Auto duty-------------------------------
            BuildA_MTR_PARA_6832[501] = (byte)0x01;         //Auto Duty Enable
            BuildA_MTR_PARA_6832[502] = (byte)(0x90);       //AutoDuty update target
            BuildA_MTR_PARA_6832[503] = (byte)(0x00);       //AutoDuty Update target
            BuildA_MTR_PARA_6832[504] = (byte)(0xB4);       //AutoDuty max speed

            // The copy stops at the end of either buffer, so a target shorter than the range
            // receives only the bytes that fit. The method still returns 0 in that case.
            for (int i = index; i < index + Length; i++)
            {
                if (i >= BuildA_MTR_PARA_6832.Length || i >= pbyTgtBuf.Length)
                {
                    break;
                }
                else
                {
                    // Positions are copied one-to-one, so pbyTgtBuf[i] receives image byte i
                    // rather than a slice packed from offset 0.
                    pbyTgtBuf[i] = BuildA_MTR_PARA_6832[i];
                }
            }
            // 0 marks a built and copied image, as opposed to the 1 returned when the range is
            // rejected.
            return 0;
        }
    }
}
