/*
 * Converts between engineering values from the front end (fractions, percentages, degrees, hertz,
 * RPM, volts, thousandths) and the fixed-point integers of a hex configuration, with a Reverse
 * method for most of them that turns a stored integer back into a displayed value. Most forward
 * conversions scale by 32767 (Q15) or by another full-scale count, then round half away from zero.
 * The speed-curve methods turn each point of a PointCollection into a begin value from X, an
 * offset value from Y, and a slope to the next point scaled by 1024. No instance state is shared;
 * only the constants are common, so calls can be made in any order.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using RenvaZo;

namespace RenvaZo
{
    public class Formula_58
    {
        /// <summary>
        /// Clock in hertz used by the dead-time conversions and the three-argument CalcSPEED_K.
        /// </summary>
        const ulong MCU_CLOCK = 24000000;
        const ulong DRV_CLOCK = 48000000;

        /// <summary>
        /// PWM_Q is used only by CalcOMEGA_K. SLOPE_Q turns a slope into an integer, so a slope of
        /// 0.5 is stored as 512.
        /// </summary>
        const int PWM_Q = 32767;
        const int SLOPE_Q = 1024;

        public double Q15(double dVal)
        {
            // No rounding or clamping happens here; 0.5 gives 16383.5. Callers that need an
            // integer round the result themselves.
            dVal *= 32767;
            return dVal;
        }

        public UInt16 Q15_w(double value)
        {
            // For example, 0.5 gives 16383.5, which rounds away from zero to 16384.
            return (UInt16)Math.Round(Q15(value), MidpointRounding.AwayFromZero);
        }

        public float ReverseQ15(UInt16 value)
        {
            // This is not an exact inverse of Q15_w because of its rounding: 16384 gives about
            // 0.50003.
            return (float)value / 32767f;
        }

        public double ReverseQ15(UInt16 value, byte decimalPlaces)
        {
            // Rounding hides the Q15 error, so 16384 with 3 places gives 0.5.
            return Math.Round(value / 32767d, decimalPlaces);
        }


        /// <summary>
        /// 由hex转成CtrlConfig中的绝对值
        /// </summary>
        public double Qn(double dVal, byte format)
        {
            // The full scale is 2^format − 1. Format 15 gives 32767, the same as Q15, and format 8
            // gives 255, so 0.5 becomes 127.5.
            dVal *= ((1 << format) - 1);
            return dVal;
        }

        public float ReverseQn(UInt16 value, byte format)
        {
            // Divides by the same 2^format − 1 that Qn multiplies by.
            return (float)value / ((1 << format) - 1);
        }


        public UInt16 Qn_w(double value, byte format)
        {
            // With format 8, 0.5 gives 127.5, which rounds to 128.
            return (UInt16)Math.Round(this.Qn(value, format), MidpointRounding.AwayFromZero);
        }

        public Byte CalcDeadTime(int nDeadTime)
        {
            // Multiplies the input by 24,000,000 / 1,000,000, giving 24 counts per unit; 2 gives
            // 48. Inputs above 10 give more than 255, which the byte result cannot hold.
            double d = (float)MCU_CLOCK * nDeadTime / (1000f * 1000f);
            return (Byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public int ReverseCalcDeadTime(byte value)
        {
            // Divides by 24, so 48 gives 2 and 50 (2.083) also gives 2.
            double d = (float)value * (1000f * 1000f) / (float)MCU_CLOCK;
            return (int)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public UInt16 CalcPwmFreq(int nPwmFreq)
        {
            // 20000 Hz gives 48,000,000 / 20000 = 2400. Frequencies below about 733 Hz give more
            // than 65535, which does not fit the result.
            double d = CalcPwmFreq_F(nPwmFreq);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public float CalcPwmFreq_F(int nPwmFreq)
        {
            // This unrounded form feeds CalcPwmFreq and returns a float quotient.
            return 48000000f / nPwmFreq;
        }

        public int ReverseCalcPwmFreq(UInt16 value)
        {
            // Inverse of CalcPwmFreq: 2400 gives 20000.
            double d = 48000000f / value;
            return (int)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public int ReverseCalcPwmFreq2(UInt32 value)
        {
            // Undoes the ×64 of CalcPWMDDR_K: 1,280,000 gives 20000.
            double d = value / 64d;
            return (int)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public UInt16 CalcKP(double dKP)
        {
            // The scale here is 65535, not 32767, so 0.5 gives 32767.5, which rounds to 32768.
            double val = dKP * UInt16.MaxValue;
            return (UInt16)Math.Round(val, MidpointRounding.AwayFromZero);
        }
        public UInt16 CalcKI(double dKI)
        {
            return CalcKP(dKI);
        }
        public UInt16 CalcUKMax(double dUKMax)
        {
            // This and the other one-line Q15 conversions down to CalcHysDutyCycle give the same
            // result as Q15_w; for example, 0.25 gives 8191.75, which rounds to 8192.
            double d = Q15(dUKMax);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public UInt16 CalcUKMin(double dUKMin)
        {
            double d = Q15(dUKMin);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcStartMotorDutyCycle(double dStartMotorDutyCycle)
        {
            double d = Q15(dStartMotorDutyCycle);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcMotorPwmAdjustInc(double dMotorPwmAdjInc)
        {
            double d = Q15(dMotorPwmAdjInc);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcMotorPwmAdjustDec(double dMotorPwmAdjDec)
        {
            double d = Q15(dMotorPwmAdjDec);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcMinDutyCycle(double dMinDutyCycle)
        {
            double d = Q15(dMinDutyCycle);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcMaxDutyCycleValue(UInt16 pwmFreq, float fMaxDutyCycle)
        {
            // Turns the frequency into period counts and takes a fraction of them. For example,
            // 20000 Hz with 0.95 gives 2400 × 0.95 = 2280.
            double d = this.CalcPwmFreq(pwmFreq) * fMaxDutyCycle;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcFullDutyCycle(double dFullDutyCycle)
        {
            double d = Q15(dFullDutyCycle);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcStopDutyCycle(double dStopDutyCycle)
        {
            double d = Q15(dStopDutyCycle);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcHysDutyCycle(double dHysDutyCycle)
        {
            double d = Q15(dHysDutyCycle);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcTimeCurLimitVal(UInt16 wTimeStartToRun, byte byCurLimitEnd, byte byCurLImitStart)
        {
            // The two bytes are subtracted as ints, so end must be greater than start to get a
            // positive quotient. For example, 1000 / (50 − 30) = 50.
            double d = ((float)wTimeStartToRun / (float)(byCurLimitEnd - byCurLImitStart));
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcDutyCycleDR(double dDutyCycleDR, Int32 nPwmFreq)
        {
            // Multiplies the fraction by the frequency: 0.1 × 20000 = 2000.
            double d = dDutyCycleDR * nPwmFreq;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <param name="dBlockAngle">单位为 [°]</param>
        public byte CalcBlockAngle(double dBlockAngle)
        {
            // 90° maps to 63. For example, 45° gives 31.5, which rounds to 32.
            double d = dBlockAngle / 90 * 63;
            return (byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public double ReverseCalcBlockAngle(sbyte value)
        {
            // Rounds to a whole degree, so 32 gives 45.71, which becomes 46. A round trip from 45°
            // therefore returns 46°.
            double d = (float)value / 63f * 90;
            return Math.Round(d, MidpointRounding.AwayFromZero);
        }


        /// <summary>
        /// Uses the same 63-per-90° scale as CalcBlockAngle.
        /// </summary>
        public byte CalcFallAngle(double dFallAngle)
        {
            //34.8.5	死区激磁下降时间点角度（角度值）
            double d = dFallAngle / 90 * 63;
            return (byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Inverse of CalcFallAngle; it rounds to whole degrees the same way ReverseCalcBlockAngle
        /// does.
        /// </summary>
        public double ReverseCalcFallAngle(sbyte value)
        {
            double d = ((float)value) / 63f * 90;
            return Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Uses the same 63-per-90° scale as the other excitation angles.
        /// </summary>
        public byte CalcRiseAngle(double dRiseAngle)
        {
            //34.8.6	死区激磁上升时间点角度（角度值）
            double d = dRiseAngle / 90 * 63;
            return (byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Inverse of CalcRiseAngle, rounded to whole degrees.
        /// </summary>
        public double ReverseCalcRiseAngle(sbyte value)
        {
            double d = ((float)value) / 63f * 90;
            return Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public int CalcLeadAngle(double dLeadAngle)
        {
            // 90° maps to 127, so 30° gives 42.33, which rounds to 42.
            double d = CalcLeadAngle_F(dLeadAngle);
            return (int)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public double CalcLeadAngle_F(double dLeadAngle)
        {
            // Left unrounded so that CalcLeadAngleSlopeD divides by exact angle differences.
            return (dLeadAngle / 90 * 127);
        }

        public double ReverseCalcLeadAngle(sbyte value)
        {
            // 42 gives 29.76, which rounds to 30.
            double d = ((float)value) / 127f * 90;
            return Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public int CalcLeadAngleSlopeD(float fLeadAngleDutyMax, float fLeadAngleDutyMin, float fLeadAngleMax, float fLeadAngleMin)
        {
            double d;
            // When the two angles are within 0.1°, the slope is forced to 0 so the code never
            // divides by a near-zero difference.
            if (Math.Abs(fLeadAngleMax - fLeadAngleMin) <= 0.1)
            {
                d = 0;
            }
            else
            {
                // Q15 duty difference over the difference in 127-per-90° angle units. For example,
                // duty 0.9 and 0.3 with angles 30° and 10° give 19660.2 / 28.222 ≈ 696.6, which
                // becomes 697.
                d = (this.Q15(fLeadAngleDutyMax) - this.Q15(fLeadAngleDutyMin)) / (this.CalcLeadAngle_F(fLeadAngleMax) - this.CalcLeadAngle_F(fLeadAngleMin));
            }
            return (int)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 速度系数计算
        /// </summary>
        /// <param name="byTimer1Psc">型号中对应的分频系数 98中的0和 FT96L的7 的位数</param>
        public byte CalcFG_K(byte byTimer1Psc)
        {
            // psc 0 gives 64. psc 7 gives 0.5, which rounds away from zero to 1. psc 8 and above
            // give 0.25 or less, which becomes 0.
            double d = 64 / Math.Pow(2, byTimer1Psc);
            return (byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public uint CalcPWMDDR_K(float fPwmFreq)
        {
            // The cast truncates rather than rounds; 20000 Hz gives 1,280,000.
            return (uint)(64 * fPwmFreq);
        }

        public ulong CalcSPEED_K(byte byTimer1Psc, byte byPolePair, UInt16 wSpeedBase)
        {
            // The clock is divided by 2^psc, the pole pairs, 2 and the speed base, then scaled by
            // 60 and 32767. For example, psc 1, 2 pole pairs and base 3000 give 12e6 / 2 / 2 /
            // 3000 = 1000, then × 60 × 32767 = 1,966,020,000.
            double d = (MCU_CLOCK / Math.Pow(2, byTimer1Psc)) / byPolePair / 2f / wSpeedBase * 60.0f * 32767.0f;
            return (ulong)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public uint CalcSPEED_K(byte byPolePair, UInt16 wSpeedBase)
        {//分频系统固定为2
            // For example, 2 pole pairs and base 3000 give 750000 / 3000 = 250, then / 2 × 60 ×
            // 32767 = 245,752,500.
            double d = 750000f / wSpeedBase;
            d = d / byPolePair * 60f * 32767f;
            return (uint)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public ulong CalcOMEGA_K(Int32 nPwmFreq, byte byTimer1Psc)
        {
            // PWM_Q times the rounded period is an int product; the largest case, 32767 × 65535,
            // still fits in an int. For example, 20000 Hz with psc 1 gives 32767 × 2400 / 2 / 2 =
            // 19,660,200.
            double d = PWM_Q * CalcPwmFreq(nPwmFreq) / (Math.Pow(2, byTimer1Psc)) / 2f;
            return (ulong)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        private int GetSpeedCurveInputQVal(int index, PointCollection points)
        {
            int nValue = 0;
            // An index past the end yields 0, which is how the slope methods handle the point
            // after the last one.
            if (index >= points.Count)
                return 0;
            // X is a percentage mapped to Q15, so 50 gives 16383.5, which rounds to 16384.
            double d = Math.Round(points[index].X / 100 * 32767, MidpointRounding.AwayFromZero);
            nValue = (int)(d);
            return nValue;
        }

        private float GetSpeedCurveInputQVal(double pointX)
        {
            // This unrounded float form is used by the double-based overloads; 50 stays 16383.5.
            float nValue = (float)(pointX / 100 * 32767);
            return nValue;
        }

        public byte ReverseCalcSpeedCurveInput(UInt16 beginValue)
        {
            // Inverse of the begin value: 16384 gives 50.
            double d = (float)beginValue / 32767f * 100f;
            return (byte)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 开环模式计算Output输出范围值
        /// 百分比(QD值)
        /// </summary>
        private int GetSpeedCurveOutputQVal_OpenLoop(int index, PointCollection points)
        {
            // An index past the end returns 0, just as it does for X.
            int nValue = 0;
            if (index >= points.Count)
                return 0;
            // Y is scaled as a percentage, exactly like X.
            double d = Math.Round(points[index].Y / 100 * 32767, MidpointRounding.AwayFromZero);
            nValue = (int)(d);
            return nValue;
        }

        /// <summary>
        /// 闭环模式计算Tgt输出速度范围值
        /// RPM
        /// </summary>
        private int GetSpeedCurveTgtSpeedQVal_CloseLoop(int index, PointCollection points, UInt16 wSpeedBase)
        {
            int nValue = 0;
            // An index past the end returns 0, as in the other per-point helpers.
            if (index >= points.Count)
                return 0;

            // Y is an RPM taken as a fraction of wSpeedBase. For example, 1500 with base 3000
            // gives 16383.5, which rounds to 16384.
            double d = Math.Round(points[index].Y / wSpeedBase * 32767, MidpointRounding.AwayFromZero);
            nValue = (int)(d);
            return nValue;
        }

        private int GetSpeedCurveOutputQVal_OpenLoop(double output)
        {
            // Unlike the X helper for doubles, this one rounds, so 25 gives 8192.
            int nValue = (int)Math.Round(output / 100 * 32767, MidpointRounding.AwayFromZero);
            return nValue;
        }

        /// <summary>
        /// 闭环模式计算Tgt输出速度范围值
        /// RPM
        /// </summary>
        private double GetSpeedCurveTgtSpeedQVal_CloseLoop(double tgtSpeed, UInt16 wSpeedBase)
        {
            // Unrounded; callers that cast it to int truncate the result.
            double qVal = tgtSpeed / wSpeedBase * 32767;
            return qVal;
        }

        private float GetSpeedCurveTgtSpeedQVal_CloseLoop(double tgtSpeed, uint wSpeedBase)
        {
            // The uint overload passes the quotient through float, so it carries only float
            // precision.
            float qVal = (float)System.Convert.ToDouble(System.Convert.ToDouble(tgtSpeed) / System.Convert.ToDouble(wSpeedBase) * 32767);
            return qVal;
        }

        public int ReverseCalcSpeedCurveOutput(UInt16 offsetValue, byte isCloseLoop, UInt16 wSpeedBase)
        {
            double dResult;
            // A zero flag reads the value as a percentage; any other value reads it as an RPM
            // fraction of wSpeedBase. For example, 16384 with base 3000 gives 1500.05, which
            // becomes 1500.
            if (isCloseLoop == 0)
            {//open loop
                dResult = (float)offsetValue / 32767f * 100f;
            }
            else
            {//close loop
                dResult = (float)offsetValue / 32767f * wSpeedBase;
            }

            return (int)Math.Round(dResult, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 计算HEX配置中SpeedCurveConfigList成员beginValue值
        /// </summary>
        /// <param name="index">当前点索引</param>
        /// <param name="points">当前处理列表</param>
        public int GetSpeedCurveBeginVal(int index, PointCollection points)
        {
            // Rounded, so a point at 50% gives 16384.
            return GetSpeedCurveInputQVal(index, points);
        }

        public int GetSpeedCurveBeginVal(double input)
        {
            // Truncates the unrounded float, so 50 gives 16383, one less than the index-based
            // overload.
            return (int)GetSpeedCurveInputQVal(input);
        }
        /// <summary>
        /// 计算HEX配置中SpeedCurveConfigList成员offsetValue值
        /// </summary>
        /// <param name="bOpenLoop">开环true  或者 闭环 false</param>
        /// <param name="index">当前点索引</param>
        /// <param name="points">当前处理列表</param>
        /// <param name="wSpeedBase">the minimum value of target speed(need pass in during close loop)</param>
        public int GetSpeedCurveOffsetVal(bool bOpenLoop, int index, PointCollection points, UInt16 wSpeedBase)
        {
            // Open loop stores Y as a percentage in Q15; closed loop stores Y as a Q15 fraction of
            // wSpeedBase.
            if (bOpenLoop == true)
            {
                return GetSpeedCurveOutputQVal_OpenLoop(index, points);
            }
            else
            {
                return GetSpeedCurveTgtSpeedQVal_CloseLoop(index, points, wSpeedBase);
            }
        }

        public int GetSpeedCurveOffsetVal(bool bOpenLoop, double output, UInt16 wSpeedBase)
        {
            if (bOpenLoop == true)
            {
                return GetSpeedCurveOutputQVal_OpenLoop(output);
            }
            else
            {
                // The cast truncates, so 1500 with base 3000 gives 16383, while the open-loop
                // branch rounds.
                return (int)GetSpeedCurveTgtSpeedQVal_CloseLoop(output, wSpeedBase);
            }
        }

        /// <summary>
        /// Same as the UInt16 overload except that the closed-loop quotient goes through float.
        /// </summary>
        public int GetSpeedCurveOffsetVal(bool bOpenLoop, double output, uint wSpeedBase)
        {
            if (bOpenLoop == true)
            {
                return GetSpeedCurveOutputQVal_OpenLoop(output);
            }
            else
            {
                return (int)GetSpeedCurveTgtSpeedQVal_CloseLoop(output, wSpeedBase);
            }
        }

        /// <summary>
        /// 计算当前点与下一个点形成条线的斜率
        /// </summary>
        private double GetSpeedCurveSlopeVal_OpenLoop(int index, PointCollection points)
        {
            // Both coordinates are rounded Q15 values. For example, points (0,0) and (50,25) give
            // 8192 / 16384 = 0.5. For the last point, the next index yields 0 for both
            // coordinates, so the slope is taken toward (0,0).
            int posX1 = GetSpeedCurveInputQVal(index, points);
            int posX2 = GetSpeedCurveInputQVal(index + 1, points);
            int posY1 = GetSpeedCurveOutputQVal_OpenLoop(index, points);
            int posY2 = GetSpeedCurveOutputQVal_OpenLoop(index + 1, points);
            // Consecutive points need distinct X. The slope keeps only two decimals.
            double dSlope = Math.Round((float)(posY2 - posY1) / (float)(posX2 - posX1), 2, MidpointRounding.AwayFromZero);

            return dSlope;
        }

        private double GetSpeedCurveSlopeVal_CloseLoop(int index, PointCollection points, UInt16 wSpeedBase)
        {
            // Same as the open-loop slope, but Y is scaled by wSpeedBase instead of by 100.
            int posX1 = GetSpeedCurveInputQVal(index, points);
            int posX2 = GetSpeedCurveInputQVal(index + 1, points);
            int posY1 = GetSpeedCurveTgtSpeedQVal_CloseLoop(index, points, wSpeedBase);
            int posY2 = GetSpeedCurveTgtSpeedQVal_CloseLoop(index + 1, points, wSpeedBase);
            double dSlope = Math.Round((float)(posY2 - posY1) / (float)(posX2 - posX1), 2, MidpointRounding.AwayFromZero);

            return dSlope;
        }

        //计算基础节点的输出配置 Start
        public int GetSpeedCurveSlopeQVal(bool bOpenLoop, int index, PointCollection points, UInt16 wSpeedBase)
        {
            int slopeQVal = 0;
            double dSlopeVal = 0f;
            if (bOpenLoop == true)
            {//open loop
                dSlopeVal = GetSpeedCurveSlopeVal_OpenLoop(index, points);
            }
            else
            {//close loop
                dSlopeVal = GetSpeedCurveSlopeVal_CloseLoop(index, points, wSpeedBase);
            }
            // The slope was already rounded to two decimals, so 0.333 becomes 0.33, then × 1024 =
            // 337.92, which rounds to 338.
            slopeQVal = (int)Math.Round(dSlopeVal * SLOPE_Q, MidpointRounding.AwayFromZero);
            return slopeQVal;
        }

        //计算基础节点的输出配置 Start
        private double GetSpeedCurveSlopeVal_OpenLoop(double input1, double input2, double output1, double output2)
        {
            // X stays unrounded while Y is rounded, so this can differ slightly from the
            // index-based slope for the same points.
            double posX1 = GetSpeedCurveInputQVal(input1);
            double posX2 = GetSpeedCurveInputQVal(input2);
            double posY1 = GetSpeedCurveOutputQVal_OpenLoop(output1);
            double posY2 = GetSpeedCurveOutputQVal_OpenLoop(output2);
            double dSlope = Math.Round((float)(posY2 - posY1) / (posX2 - posX1), 2, MidpointRounding.AwayFromZero);

            return dSlope;
        }

        private double GetSpeedCurveSlopeVal_CloseLoop(double input1, double input2, double output1, double output2, UInt32 wSpeedBase)
        {
            // X and Y both stay unrounded here.
            double posX1 = GetSpeedCurveInputQVal(input1);
            double posX2 = GetSpeedCurveInputQVal(input2);
            double posY1 = GetSpeedCurveTgtSpeedQVal_CloseLoop(output1, wSpeedBase);
            double posY2 = GetSpeedCurveTgtSpeedQVal_CloseLoop(output2, wSpeedBase);
            double dSlope = Math.Round((float)(posY2 - posY1) / (posX2 - posX1), 2, MidpointRounding.AwayFromZero);

            return dSlope;
        }

        //计算基础节点的输出配置 Start
        public int GetSpeedCurveSlopeQVal(bool bOpenLoop, double input1, double input2, double output1, double output2, UInt16 wSpeedBase)
        {
            int slopeQVal = 0;
            double dSlopeVal = 0f;
            if (bOpenLoop == true)
            {//open loop
                dSlopeVal = GetSpeedCurveSlopeVal_OpenLoop(input1, input2, output1, output2);
            }
            else
            {//close loop
                dSlopeVal = GetSpeedCurveSlopeVal_CloseLoop(input1, input2, output1, output2, wSpeedBase);
            }
            // Scales the slope by 1024, exactly as the index-based overload does.
            slopeQVal = (int)Math.Round(dSlopeVal * SLOPE_Q, MidpointRounding.AwayFromZero);
            return slopeQVal;
        }

        /// <summary>
        /// Identical to the UInt16 overload; the wider base reaches the closed-loop slope
        /// unchanged.
        /// </summary>
        public int GetSpeedCurveSlopeQVal(bool bOpenLoop, double input1, double input2, double output1, double output2, UInt32 wSpeedBase)
        {
            int slopeQVal = 0;
            double dSlopeVal = 0f;
            if (bOpenLoop == true)
            {//open loop
                dSlopeVal = GetSpeedCurveSlopeVal_OpenLoop(input1, input2, output1, output2);
            }
            else
            {//close loop
                dSlopeVal = GetSpeedCurveSlopeVal_CloseLoop(input1, input2, output1, output2, wSpeedBase);
            }
            slopeQVal = (int)Math.Round(dSlopeVal * SLOPE_Q, MidpointRounding.AwayFromZero);
            return slopeQVal;
        }

        #region New calc for the value from front end

        public UInt16 CalcTHWindSpeedValue(UInt16 THWindSpeed, byte polePair)
        {
            // 3000 RPM with 2 pole pairs gives 3000 × 2 / 60 / 2 = 50. The UInt16 × byte product
            // fits in an int.
            double d = THWindSpeed * polePair / 60d / 2d;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcHeadWindSpeedValue(UInt16 THWindSpeed, UInt16 speedBase)
        {
            // 1500 with base 3000 gives Q15 of 0.5, which is 16383.5 and rounds to 16384.
            double d = Q15((float)THWindSpeed / speedBase);
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcMinSpeedRPM(UInt16 minSpeedRPM, byte polePair, UInt16 speedBase)
        {
            // For example, 300 × 2 / 2 / 3000 × 32767 = 3276.7, which rounds to 3277.
            double d = minSpeedRPM * 2f / polePair / speedBase * 32767;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 ReverseCalcMinSpeedRPM(UInt16 minSpeedRPM, byte polePair, UInt16 speedBase)
        {
            // Inverse of CalcMinSpeedRPM: 3277 gives 300.03, which becomes 300.
            double d = minSpeedRPM / 32767.0f * speedBase * polePair / 2f;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        public UInt16 CalcFakeFG(double FakeFG)
        {
            // The full scale here is 16383, so 0.5 gives 8191.5, which rounds to 8192.
            double d = FakeFG * 16383.0f;
            return (UInt16)Math.Round(d, MidpointRounding.AwayFromZero);
        }
        public double ReverseCalcFakeFG(UInt16 value)
        {
            double d = value / 16383.0f;
            // 8192 gives 0.50003, which rounds to 0.5.
            return Math.Round(d, 3);
        }
        public UInt16 CalcRS(float rs)
        {
            double d = rs * 1000.0f;
            // Math.Round without a mode rounds an exact .5 to even, unlike most methods here. For
            // example, 1.234 gives 1234.
            return (UInt16)Math.Round(d, 0);
        }

        public float ReverseCalcRS(UInt16 value)
        {
            // 1234 gives 1.234.
            double d = (value / 1000d);
            return (float)Math.Round(d, 3);
        }

        public UInt16 CalcLowAlarmSpeedRD(UInt16 lowAlarmSpeedRD, UInt16 speedBase)
        {
            // 600 with base 3000 gives 0.2 × 32767 = 6553.4, which rounds to 6553.
            double d = (double)lowAlarmSpeedRD / speedBase * 32767.0f;
            return (UInt16)Math.Round(d, 0);
        }

        public UInt16 ReverseCalcLowAlarmSpeedRD(UInt16 value, UInt16 speedBase)
        {
            // 6553 gives 599.96, which rounds to 600.
            double d = value / 32767.0d * speedBase;
            return (UInt16)Math.Round(d, 0);
        }

        public UInt16 CalcVoltageProtectVal(float uoVoltageProtectVal)
        {
            // 50 V maps to 32767. So 25 gives 16383.5, which rounds to the even value 16384.
            double d = uoVoltageProtectVal / 50.0d * 32767.0d;
            return (UInt16)Math.Round(d, 0);
        }

        public float ReverseCalcVoltageProtectVal(UInt16 value)
        {
            // 16384 gives 25.0008, which rounds to 25.0.
            double d = value / 32767.0d * 50.0d;
            return (float)Math.Round(d, 1);
        }
        #endregion //New calc for the value from front end
    }

}
