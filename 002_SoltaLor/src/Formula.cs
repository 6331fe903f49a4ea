/*
 * Converts engineering quantities given as doubles, such as speeds, currents, voltages, gains,
 * angles and times, into the fixed-point integers used as drive parameters. Most methods first
 * form a ratio or product of their inputs and scale it by a fixed factor such as 32767 (Q15), 4096
 * (Q12), 8192 or 2048. They then pass the result to one of three rounding helpers, which add 0.5
 * and truncate into a byte, ushort or short. Several methods only forward their arguments to
 * another method, so changing a shared formula changes every method that delegates to it. The
 * class holds no state, so the methods can be called in any order.
 */
namespace RenvaZo
{
    /// <summary>
    /// Stateless: every method computes only from its arguments and constants, and the constructor
    /// does nothing.
    /// </summary>
    public class Formula
    {
        public Formula() { }
        //根据双精度浮点数转换成8位无符号整数
        public byte  ConverDouble2Byte(double dTmp)
        {
            // Multiplying by 10, adding 5 and dividing by 10 is the same as adding 0.5, and the
            // byte cast truncates, so positive inputs round half up: 2.4 becomes 2.9 and then 2,
            // while 2.5 becomes 3.0 and then 3. Zero and negative inputs skip the branch and
            // return 0. No upper clamp is applied, so callers keep the rounded value within 0 to
            // 255.
            byte uiTmp=0;

            if(dTmp>0)
            {
                uiTmp=(byte)((dTmp*10+5)/10);
            }
            

            return uiTmp;
        }

        //根据双精度浮点数转换成16位无符号整数
        public ushort  ConverDouble2Word(double dTmp)
        {
            // This uses the same add-0.5-and-truncate rounding into 0 to 65535: 32766.6 becomes
            // 32767.1 and then 32767. Non-positive input returns 0, so a negative Q15 value from
            // any unsigned caller below comes out as 0.
            ushort uiTmp=0;

            if(dTmp>0)
            {
                uiTmp=(ushort)((dTmp*10+5)/10);
            }

            return uiTmp;
        }

        //根据双精度浮点数转换成16位有符号整数
        public short ConverDouble2Int16(double dTmp)
        {
            // There is no sign check here, so negative values pass through. The short cast
            // truncates toward zero, so 2.7 becomes 3.2 and then 3, while -2.7 becomes -2.2 and
            // then -2. Callers keep results within -32768 to 32767.
            short uiTmp=0;
            uiTmp=(short)((dTmp*10+5)/10);
            return uiTmp;
        }

        //根据双精度浮点数进行Q12转换
        public double Q12(double dVal)
        {
            // Scales by 4096 without rounding, so 1.5 becomes 6144; the caller does the rounding
            // and narrowing.
            dVal=dVal*4096;
            return dVal;
        }

        //根据双精度浮点数进行Q15转换
        public double Q15(double dVal)
        {
            // Scales by 32767 rather than 32768, so 1.0 maps to the largest positive signed 16-bit
            // value. For example, 0.5 becomes 16383.5, which the word helper rounds to 16384.
            dVal=dVal*32767;
            return dVal;
        }

        //计算HW ADC REF
        /************************************/
        //in:convert coeff(0.0~2.0), max 38.3Hz
        //result:8bits, with resolution 0.1
        /************************************/
        public byte CalcHwAdcRef(double dTemp)
        {
            byte uiTmp=0;
            // Truncates directly instead of using a rounding helper, so 1.25 gives 12.5 and then
            // 12. The header's input range of 0.0 to 2.0 yields 0 to 20.
            uiTmp=(byte)(dTemp*10);
            return uiTmp;
        }

        //计算PWM死区时间
        /*************************************/
        //in:us, max 10.625us
        //result:8bits, with resolution 41.66ns
        /*************************************/
        public byte CalcPwmDeadTime(double dTemp)
        {
            byte uiTmp=0;
            // Multiplying microseconds by 24 counts steps of 1/24 µs, which matches the header's
            // 41.66 ns resolution. For example, 1.5 µs gives 36, and the 10.625 µs maximum gives
            // exactly 255.
            dTemp=dTemp*24;
            uiTmp=ConverDouble2Byte(dTemp);
            return uiTmp;
        }

        //计算最小回绕时间
        /***********************************/
        //in: us和倍数,max 65535*100.5us
        //result:8bits,with resolution 41.66ns
        /***********************************/
        public byte CalcMinWindTime(double dTemp1,double dTemp2)
        {
            byte uiTmp=0;
            double dVal=0;
            // Evaluated left to right: with dTemp1 = 1 and dTemp2 = 2 this is 65.535 / 16 * 2 =
            // 8.19, which rounds to 8. Callers keep the result at or below 255.
            dVal=65535*dTemp1/1000/16*dTemp2;
            uiTmp=ConverDouble2Byte(dVal);

            return uiTmp;
        }

        //计算电机最大转速
        /***********************************/
        //in:rpm value and max rpm
        //rpm between -max~max
        //result:2bytes conver parameter,Q15
        //in fp range as between -1~1
        /************************************/
        public ushort CalcMotorMaxSpeed(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Takes the speed as a Q15 fraction of the maximum speed: 1500 of 3000 rpm gives 0.5 *
            // 32767 = 16383.5, stored as 16384. Negative speeds return 0 from the word helper, and
            // dTemp2 must be nonzero.
            dVal=dTemp1/dTemp2*32767;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算电机最小转速
        /************************************/
        //in:rpm value and max rmp
        //rpm between -max~max
        //result:2bytes convert parameter,Q15
        //in fp range as between -1~1
        /*************************************/
        public ushort CalcMotorMinSpeed(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the maximum-speed conversion: 300 of 3000 rpm gives 3276.7,
            // stored as 3277.
            dVal=dTemp1/dTemp2*32767;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度低通滤波器回绕时间
        public ushort CalcSpeedKlpfWind(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;	
        	// Uses the same formula as CalcSpdKlpf: the constant times dTemp1 over dTemp2, divided
        	// by 1000, then rounded to a word. dTemp2 must be nonzero.
        	dVal=205881.1294484*dTemp1/dTemp2/1000;		
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度观测器PLL Kp增益回绕时间
        /**************************************************/
        //in:lsb,min outer loop period and dirp base speed 
        //result:8bits,with resolution 41.66ns
        /**************************************************/
        public ushort CalcObswKpGainWind(double dTemp1,double dTemp2,double dTemp3)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as CalcObswKpGain. Division runs left to right, giving
            // constant * dTemp1 / dTemp2 / dTemp3 * 60, so dTemp2 and dTemp3 must both be nonzero.
            dVal=43751.07518464*dTemp1/dTemp2/dTemp3*60;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度观测器PLL Ki增益回绕时间
        /**************************************************/
        //in:lsb, power half freq, min pwm period and pole pairs
        //result:8bits,with resolution 41.66ns
        /**************************************************/
        public ushort CalcObswKiGainWind(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // dTemp1 enters squared, so doubling it quadruples the result. The formula is the same
            // as CalcObswKiGain, and the Ccw variant forwards here.
            dVal=205881.1294484*dTemp1*dTemp1/dTemp2/1000/dTemp3/dTemp4*60;
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算速度观测器PLL Kp增益回绕时间
        public ushort CalcObswKpGainWind(double dTemp)
        {
            ushort uiTmp=0;
            // This overload applies no scaling and only rounds the value into a word: 12.5 becomes
            // 13.
            uiTmp=ConverDouble2Word(dTemp);
            return uiTmp;
        }

        //计算速度观测器PLL Ki增益回绕时间
        public ushort CalcObswKiGainWind(double dTemp)
        {
            ushort uiTmp=0;
            // Only rounds, like the single-argument Kp overload; zero or negative input gives 0.
            uiTmp=ConverDouble2Word(dTemp);
            return uiTmp;
        }

        //计算反拖速度观测器PLL Kp增益回绕时间
        public ushort CalcObswKpGainCcwWind(double dTemp1,double dTemp2,double dTemp3)
        {
            ushort uiTmp=0;
            // Forwards to the three-argument overload, so this and CalcObswKpGainWind always share
            // one formula.
            uiTmp=CalcObswKpGainWind(dTemp1, dTemp2, dTemp3);
            return uiTmp;
        }

        //计算反拖速度观测器PLL Ki增益回绕时间
        public ushort CalcObswKiGainCcwWind(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            // Forwards to the four-argument CalcObswKiGainWind with the arguments in the same
            // order.
            uiTmp=CalcObswKiGainWind(dTemp1, dTemp2, dTemp3, dTemp4);
            return uiTmp;
        }

        //计算对齐第一个角度
        /********************************/
        //in:角度
        //result:2bytes
        /********************************/
        public short CalcAlignFirstAngle(double dTemp)
        {
            short uiTmp=0;
            double dVal=0;
            // Maps degrees onto a signed Q15 range in which 180 degrees is 32767. For example, 90
            // gives 16383.5, stored as 16384, and -90 gives -16383.5, which truncates toward zero
            // to -16383. Inputs beyond plus or minus 180 degrees leave the short range.
            dVal =32767 * dTemp/180;
            uiTmp=ConverDouble2Int16(dVal);

            return uiTmp;
        }

        //计算对齐第二个角度
        public short CalcAlignSecondAngle(double dTemp)
        {
            short uiTmp=0;
            // Reuses the first-angle conversion, so both alignment angles use the same 180-degree
            // scale.
            uiTmp=CalcAlignFirstAngle(dTemp);
            return uiTmp;
        }

        //计算对齐得到的Iq
        public ushort CalcIQAlign(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Converts the product of three factors over a fourth into a Q15 fraction: 0.5, 2 and
            // 1 over 4 gives a ratio of 0.25 and 8191.75, stored as 8192. The start current, Iq
            // reference, SOut limits and protection currents use the same formula.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算对齐时Kp
        public ushort CalcDQAlignKp(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Kp goes through Q12, so 1.0 becomes 4096 and 0.25 becomes 1024.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算对齐时Ki
        public ushort CalcDQAlignKi(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Ki goes through Q15 instead of Q12, so the same input of 0.25 becomes 8191.75 and
            // rounds to 8192, eight times its Kp encoding.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动时电流环IQ
        public ushort CalcIQStart(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 product-over-divisor formula as the alignment current; dTemp4 must
            // be nonzero.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动电流环Kp
        public ushort CalcDQStartKp(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses Q12 like the alignment Kp. Inputs must stay below 16, since 16 * 4096 = 65536
            // is past the word's maximum.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动电流环Ki
        public ushort CalcDQStartKi(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses Q15 like the alignment Ki. Inputs up to 2.0 fit, because 2 * 32767 = 65534.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动速度变化率最小值
        /**********************************************************/
        //in:acc min, acc end
        //最小值范围:0~MotorOmegaAccEnd rmp/s
        //result:16bits,unit,rmp/lsb^2,resolution 2.089e-009,max 0.068299
        /**********************************************************/
        public ushort CalcMotorOmegaAccMin(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // The ratio is formed before Q15 scaling, so 0.1 over 1.0 gives 3276.7, stored as
            // 3277, and a minimum equal to the end rate gives 32767.
            dVal=dTemp1/dTemp2;
            dVal=Q15(dVal);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动速度变化率最大值
        public ushort CalcMotorOmegaAccEnd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Delegates to the minimum-rate conversion, so both rates are expressed as Q15
            // fractions of dTemp2.
            uiTmp=CalcMotorOmegaAccMin(dTemp1, dTemp2);
            return uiTmp;
        }

        //计算速度观测器PLL Kp增益
        /************************************************/
        //in:lsb,min outer loop period,dirp base speed
        //result:8bits
        /************************************************/
        public ushort CalcObswKpGain(double dTemp1,double dTemp2,double dTemp3)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the three-argument CalcObswKpGainWind: the constant is
            // scaled by dTemp1, divided by dTemp2 and dTemp3, then multiplied by 60.
            dVal=43751.07518464*dTemp1/dTemp2/dTemp3*60;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度观测器PLL Ki增益
        /**************************************************/
        //in:lsb,power freq half,min pwm period and pole pairs
        //result:8bits,with resolution 41.66ns
        /**************************************************/
        public ushort CalcObswKiGain(double dTemp1,double dTemp2,double dTemp3,double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the four-argument CalcObswKiGainWind, with dTemp1 squared
            // and four divisions before the final multiply by 60.
            dVal=205881.1294484*dTemp1*dTemp1/dTemp2/1000/dTemp3/dTemp4*60;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算基于观测器PLL的速度估计器Kp增益
        /****************************************************************/
        //in:pll's base freq, power freq, EMF peak vol, cur lpf base freq,
        //    FOC ts, min pwm cnt, lpf break freq, lpf min pwm cnt
        //level shift 11,current sample mode(1 spaceVector,0 2144),
        //current sample filter cnt,filter wind cnt
        //result:8bits,with 2pi/16384/level resolution
        /****************************************************************/
        public ushort CalcObsePllKpGain(double dTemp1,double dTemp2,double dTemp3,double dTemp4,
            double dTemp5,double dTemp6,double dTemp7,double dTemp8,double dTemp9)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Evaluated as (constant * dTemp1 * dTemp2 - dTemp3) * dTemp4 / dTemp5 / dTemp6,
            // divided by dTemp4 * (dTemp7 + dTemp8 + dTemp9) / dTemp9, then multiplied by 1.732
            // and 2048. If dTemp3 exceeds the product, the value goes negative and the result is
            // 0.
            dVal=2048*((10.68141484*dTemp1*dTemp2-dTemp3)*dTemp4/dTemp5/dTemp6/
                (dTemp4*(dTemp7+dTemp8+dTemp9)/dTemp9)*1.732);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算基于观测器PLL的速度估计器Ki增益
        /********************************************/
        //in:pll's base freq, power freq, EMF peak vol,
        //  FOC ts, min pwm cnt,lpf break freq,min pwm,min pwm cnt
        //level shift 11,current sample mode(1 spaceVector,0 2144),
        //current sample filter cnt,filter wind cnt
        //result:8bits,with 2pi/16384/level resolution
        /********************************************/
        public ushort CalcObsePllKiGain(double dTemp1,double dTemp2,double dTemp3,double dTemp4,
            double dTemp5,double dTemp6,double dTemp7,double dTemp8,double dTemp9)
        {
            ushort uiTmp=0;
            double dVal=0;
            // The term 2 * 3.1415926 * dTemp1 appears twice, so dTemp1 enters squared and is then
            // multiplied by dTemp2. The divisor dTemp6 * (dTemp7 + dTemp8 + dTemp9) / dTemp9 must
            // be nonzero before the factors 1.732 and 2048 are applied.
            dVal=2048*((2*3.1415926*dTemp1)*2*3.1415926*dTemp1*dTemp2/dTemp3/1000*
                dTemp3/dTemp4/dTemp5/(dTemp6*(dTemp7+dTemp8+dTemp9)/dTemp9)*1.732);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //用速度级转化成电流环速度值
        /***************************************/
        //in:curr-speed lmt value,real lmt value
        //result:16bits,with Q15
        /****************************************/
        public ushort CalcSpdQ15(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Converts dTemp1 over dTemp2 into a Q15 fraction: 1000 of 4000 gives 8191.75, stored
            // as 8192. Three speed-threshold methods below forward here.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算电机的电流环到速度环速度阈值
        /*********************************/
        //in:curr2spd speed value,real rmp
        //result:16bits,with q15,rmp/32767
        /*********************************/
        public ushort CalcCurrLoop2SpdLoopSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Forwards to CalcSpdQ15, so the threshold is the speed as a Q15 fraction of the real
            // maximum.
            uiTmp=CalcSpdQ15(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算起动转换转速值
        /*********************************/
        //in:refer rmp,max rmp
        //result:16bits,with Q15
        /*********************************/
        public ushort CalcStartMinSpdValue(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Uses the same Q15 speed ratio as CalcSpdQ15, so 1500 of 3000 gives 16384.
            uiTmp=CalcSpdQ15(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算回油速度
        /*********************************/
        //in:back step rmp, max rmp
        //result:16bits,with Q15
        /*********************************/
        public ushort CalcReturnOilSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Uses the same Q15 ratio. A speed above dTemp2 gives more than 32767, which still
            // fits the word up to twice the maximum.
            uiTmp=CalcSpdQ15(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算回油时间
        /**************************************/
        //in:单位s,最大65535000ms
        //result:16bits,with ms
        /***************************************/
        public ushort CalcReturnOilTime(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Converts seconds to milliseconds: 2.5 s gives 2500. The word holds at most 65535 ms,
            // so inputs must stay at or below 65.535 s.
            dVal = dTemp*1000;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环起动KP
        //使用下面函数时，dTemp取值倍数>1，但不能大于8，精度为0.0002441
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcSpdLoopStartKp(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12 scaling gives steps of 1/4096, about 0.000244, per count; 1.5 becomes 6144.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环起动Ki
        //使用下面函数时，dTemp取值倍数>1，但不能大于8，精度为0.0002441
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcSpdLoopStartKi(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses Q12 like the start Kp, unlike the current-loop Ki methods, which use Q15; 2.0
            // becomes 8192.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环起动SOut最大值
        /***********************/
        //in:ratio,spd value,max spd,<sm=32767
        //result:16bits,with q15
        /************************/
        public ushort CalcSOutMaxStart(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the Q15 product-over-divisor formula: 0.8, 3000 and 1 over 3000 gives 0.8 and
            // 26213.6, stored as 26214.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环起动SOut最小值
        /***********************/
        //in:ratio,spd value,max spd,<sm=32767
        //result:16bits,with q15
        /************************/
        public ushort CalcSOutMinStart(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the start maximum; a zero ratio gives 0.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算起动速度增速微调值
        /*************************/
        //in:increment spd, max spd
        //result:8bits,with (256-76.92307692307692)/32767
        /**************************/
        public byte CalcStartSpdRampInc(double dTemp1,double dTemp2)
        {
            byte uiTmp=0;
            double dVal=0;
            // Divides the Q15 speed fraction by 76.92307692307692 so it fits a byte: 10 of 1000
            // rpm gives 327.67 / 76.923 = 4.26, stored as 4. Fractions above about 0.6 exceed 255.
            dVal=dTemp1/dTemp2*32767/76.92307692307692;
            uiTmp=ConverDouble2Byte(dVal);
            return uiTmp;
        }

        //计算电流环Iq值
        /***************************************/
        //in:curr value,max curr,iqkp,vol vec define<=262140
        //result:16bits,with Q15
        /****************************************/
        public ushort CalcIqref(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 formula as the alignment and start currents: 1, 2 and 3 over 12
            // gives a ratio of 0.5 and the value 16384.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算外环目标值
        /***************************************/
        //in:limit value,real value
        //result:16bits,with Q15
        /****************************************/
        public ushort CalcOutLoopTargetVal(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Computes the target as a Q15 fraction of the real value, the same ratio as
            // CalcSpdQ15 but evaluated here.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算运行时Kp
        //使用下面函数时，dTemp取值倍数>1，但不能大于8，精度为0.0002441
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcDQRunKp(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12 with steps of 1/4096: the header's range of 1 to 8 maps to 4096 to 32768.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算运行时Ki
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcDQRunKi(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses Q15, so run Ki inputs of 0 to 2.0 map to 0 to 65534.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算运行时D最大值
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcDOutMax(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q15 into an unsigned word: 0.95 gives 31128.65, stored as 31129.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算运行时D最小值
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public short CalcDOutMin(double dTemp)
        {
            short uiTmp=0;
            double dVal=0;
            // Returns a short, so negative limits survive: -0.95 gives -31128.65, and adding 0.5
            // gives -31128.15, which truncates to -31128.
            dVal =Q15(dTemp);
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }

        //计算运行时Q最大值
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public ushort CalcQOutMax(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Unsigned Q15 like the D maximum, so negative input returns 0.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算运行时Q最小值
        /*******************************/
        //in:倍数
        //result:16bits,with Q15
        /********************************/
        public short CalcQOutMin(double dTemp)
        {
            short uiTmp=0;
            double dVal=0;
            // Signed Q15 like the D minimum; inputs much below -1.0 leave the short range.
            dVal = Q15(dTemp);
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }

        //计算速度环2最小转速
        /*******************************/
        //in:curr-spd particle,real rmp
        //result:16bits,with Q15
        /********************************/
        public ushort CalcPi2MinSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Converts speed into a Q15 fraction of the real maximum: 600 of 3000 gives 6553.4,
            // stored as 6553.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算速度环3最小转速
        /*******************************/
        //in:curr-spd particle,real rmp
        //result:16bits,with Q15
        /********************************/
        public ushort CalcPi3MinSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the PI2 minimum speed, so equal inputs give equal
            // thresholds.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI1Kp
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKp1(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12: the header's maximum of 2.0 becomes 8192.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI1Ki
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKi1(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12 like Kp1: 0.5 becomes 2048.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI2Kp
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKp2(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q12 conversion as the other run Kp and Ki methods: 1.25 becomes 5120.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI2Ki
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKi2(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12: 0.75 becomes 3072.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI3Kp
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKp3(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12: 1.0 becomes 4096.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度PI3Ki
        /*************************************/
        //in:倍数
        //resultt:16bit with q12,max 2.0
        /**************************************/
        public ushort CalcSpdLoopRunKi3(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q12: 0.1 gives 409.6, stored as 410.
            dVal = Q12(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环SOut最大
        /***********************/
        //in:ratio,spd value,max spd,<sm=32767
        //result:16bits,with q15
        /************************/
        public ushort CalcSOutMaxRun(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 product-over-divisor formula as the start SOut limits.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度环SOut最小
        /***********************/
        //in:ratio,spd value,max spd,<sm=32767
        //result:16bits,with q15
        /************************/
        public ushort CalcSOutMinRun(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same formula as the run maximum; a negative product returns 0.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算速度增量速率
        /*************************/
        //in:increment spd, max spd
        //result:8bits,with (256-76.92307692307692)/32767
        /**************************/
        public byte CalcSpdRampInc(double dTemp1,double dTemp2)
        {
            byte uiTmp=0;
            double dVal=0;
            // Uses the same byte scaling as CalcStartSpdRampInc: 50 of 2000 rpm gives 819.175 /
            // 76.923 = 10.65, stored as 11.
            dVal=dTemp1/dTemp2*32767/76.92307692307692;
            uiTmp=ConverDouble2Byte(dVal);

            return uiTmp;
        }

        //计算速度减量速率
        /*************************/
        //in:increment spd, max spd
        //result:8bits,with (256-76.92307692307692)/32767
        /**************************/
        public byte CalcSpdRampDec(double dTemp1,double dTemp2)
        {
            byte uiTmp=0;
            double dVal=0;
            // Decrements use identical scaling, so equal inputs give equal increment and decrement
            // steps.
            dVal=dTemp1/dTemp2*32767/76.92307692307692;
            uiTmp=ConverDouble2Byte(dVal);
            return uiTmp;
        }

        //计算进入弱磁时电压幅值
        /*************************/
        //in:倍数
        //result:16bits with Q15,max 1.2
        /**************************/
        public ushort CalcEnterFluxWeakUq(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q15: the header's maximum of 1.2 gives 39320.4, stored as 39320, which fits the
            // unsigned word.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算退出弱磁时电压幅值
        /*************************/
        //in:倍数
        //result:16bits with Q15,max 1.2
        /**************************/
        public ushort CalcExitFluxWeakUq(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 scaling as the entry threshold: 0.9 gives 29490.3, stored as
            // 29490.
            dVal=Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算弱磁控制中参考和反馈速度差
        /********************************/
        //in:ref-fbk rmp, max rmp
        //result:16bits,q15
        /*********************************/
        public ushort CalcFieldWeakSpdErr(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Takes the speed difference as a Q15 fraction of the maximum; a negative difference
            // returns 0.
            dVal=dTemp1/dTemp2*32767;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算过流硬件比较器的值
        /***********************************/
        //in:resample vol,reg value,gain,freq current val
        //result:8bits,with 4A/255
        /************************************/
        public byte CalcOverHardCurrVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            byte uiTmp=0;
            double dVal=0;
            // Offsets a signed ratio around the byte midpoint, where the ratio is dTemp1 * dTemp2
            // * dTemp3 / (dTemp4 / 2). A ratio of 0.5 gives 192, 0 gives 128 and -1 gives 0.
            // Ratios above about 0.996 exceed 255.
            dVal=128 * (dTemp1 * dTemp2 * dTemp3 / (dTemp4/2))+128;
            uiTmp=ConverDouble2Byte(dVal);
            return uiTmp;
        }

        //计算过流软件比较器的值
        /***********************************/
        //in:resample vol,reg value,gain,freq current val
        //result:8bits,with 4A/255
        /************************************/
        public ushort CalcOverSoftCurrVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Unlike the hardware comparator value, this is an unsigned Q15 fraction with no
            // midpoint offset: a ratio of 0.25 gives 8192.
            dVal=32767*(dTemp1 * dTemp2 * dTemp3 / dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算过压保护电压值
        /*********************************/
        //in:protect vol value,divide resister,ref,adc
        //result:16bits,with 5*(rb+rac)/rb Q15
        /**********************************/
        public ushort CalcOverVoltProtectVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Divides the voltage by 5 * (dTemp2 + dTemp3 + dTemp4) / dTemp4 and converts to Q15.
            // With 400, 1000, 0 and 10 the divisor is 505, and 400 / 505 * 32767 is about 25954.2,
            // stored as 25954. The under-voltage and recovery methods forward here.
            dVal=dTemp1/(5*(dTemp2+dTemp3+dTemp4)/dTemp4)*32767;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算欠压保护电压值
        /*********************************/
        //in:protect vol value,divide resister,ref,adc
        //result:16bits,with 5*(rb+rac)/rb Q15
        /**********************************/
        public ushort CalcUnderVoltProtectVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            // Uses the over-voltage formula unchanged, so only the voltage argument separates
            // these thresholds.
            uiTmp = CalcOverVoltProtectVal(dTemp1,dTemp2,dTemp3,dTemp4);
            return uiTmp;
        }

        //计算过压恢复电压值
        public ushort CalcOverVoltRecoverVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            // Uses the same formula again, so the protect and recover values differ only by their
            // voltage input.
            uiTmp = CalcOverVoltProtectVal(dTemp1,dTemp2,dTemp3,dTemp4);
            return uiTmp;
        }

        //计算欠压恢复电压值
        public ushort CalcUnderVoltRecoverVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            // Shares the over-voltage conversion with the other voltage thresholds.
            uiTmp = CalcOverVoltProtectVal(dTemp1,dTemp2,dTemp3,dTemp4);
            return uiTmp;
        }

        //计算功率限值
        /*************************/
        //in:W
        //result:16bits,with Q15
        /**************************/
        public ushort CalcPowerLimitVal(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Takes power as a Q15 fraction of 500: 250 gives 16383.5, stored as 16384. Inputs
            // above 1000 exceed the word.
            dVal=dTemp1/500*32767;
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算堵转保护2判断转速
        /*******************************/
        //in:curr-spd,real rmp
        //result:16bits,with Q15
        /********************************/
        public ushort CalcStallProtect2Spd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q15 speed fraction; the header requires this value to stay below the stall-3 speeds.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算堵转保护3最小转速,Stall2Spd < Stall3Spd <= RefPwmSpd
        /*************************/
        //in:curr-spd,real rmp
        //result:16bits,with Q15
        /**************************/
        public ushort CalcStallProtect3MinSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 conversion. The header's ordering of stall speeds is not checked
            // here, so callers must keep it.
            dVal=32767*dTemp1/dTemp2;

            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算堵转保护3最大转速,RefPwmSpd <= Stall3Spd < MaxRpmSpd,RefPwm + 0.25N
        /*************************/
        //in:curr-spd,real rmp
        //result:16bits,with Q15
        /**************************/
        public ushort CalcStallProtect3MaxSpd(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the same Q15 conversion as the minimum: 3500 of 4000 gives 28671.125, stored as
            // 28671.
            dVal=32767*dTemp1/dTemp2;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算堵转保护4判断电流
        /***********************/
        //in:divide ratio,resample current,real find gain,freg gain
        //result:16bits,with Q15
        /***********************/
        public ushort CalcStallProtect4CurrVal(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Uses the Q15 product-over-divisor formula shared with both phase-loss currents.
            dVal=32767* (dTemp1*dTemp2*dTemp3/dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算缺相保护1判断电流
        /***********************/
        //in:divide ratio,resample current,real find gain,freg gain
        //result:16bits,with Q15
        /***********************/
        public ushort CalcPhaseLossCurrVal1(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Same as the stall-4 current: a ratio of 0.5 gives 16384.
            dVal=32767* (dTemp1*dTemp2*dTemp3/dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算缺相保护2判断电流
        /***********************/
        //in:divide ratio,resample current,real find gain,freg gain
        //result:16bits,with Q15
        /***********************/
        public ushort CalcPhaseLossCurrVal2(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Same as phase-loss current 1, so equal inputs give equal thresholds.
            dVal=32767* (dTemp1*dTemp2*dTemp3/dTemp4);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算限制转速值
        /*********************************/
        //in:curr rmp,max rmp
        //result:16bits,with Q15
        /**********************************/
        public ushort CalcLimitSpdVal(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Forms the ratio first, then applies Q15. Four shield-speed methods forward here, so
            // those limits share one scale, and negative ratios return 0.
            dVal=dTemp1/dTemp2;
            dVal=Q15(dVal);
            uiTmp=ConverDouble2Word(dVal);

            return uiTmp;
        }

        //计算正速度限值1N1
        public ushort CalcShieldSpdN11(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Forwards to CalcLimitSpdVal: 1000 of 4000 gives 8192.
            uiTmp = CalcLimitSpdVal(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算正速度限值1N2
        public ushort CalcShieldSpdN12(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Forwards to CalcLimitSpdVal with the same arguments.
            uiTmp = CalcLimitSpdVal(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算反速度限值2N1
        public ushort CalcShieldSpdN21(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Forwards to CalcLimitSpdVal, so a negative speed ratio returns 0.
            uiTmp = CalcLimitSpdVal(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算反速度限值2N2
        public ushort CalcShieldSpdN22(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            // Forwards to CalcLimitSpdVal, the same as the other shield speeds.
            uiTmp = CalcLimitSpdVal(dTemp1,dTemp2);
            return uiTmp;
        }

        //计算过载保护下降速度
        /***************************************/
        //in:up-down spd value,real value
        //result:16bits,with Q15
        /****************************************/
        public byte CalcOverLoadSpdRampDec(double dTemp1,double dTemp2)
        {
            byte uiTmp=0;
            double dVal=0;
            // Uses the same division by 76.92307692307692 as the speed ramps: 20 of 1000 gives
            // 655.34 / 76.923 = 8.52, stored as 9.
            dVal=dTemp1/dTemp2*32767/76.92307692307692;
            uiTmp=ConverDouble2Byte(dVal);
            return uiTmp;
        }

        //计算滑膜观测器滑膜控制因子
        /***********************/
        //in:multi 
        //result:16bits,with Q15
        /**************************/
        public ushort CalcObsKslide(double dTemp)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Q15: 0.6 gives 19660.2, stored as 19660.
            dVal = Q15(dTemp);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算速度低通滤波器系数
        /********************************/
        //in:lsb,power half freq
        //result:8bits,with resolution 41.66ns
        /********************************/
        public ushort CalcSpdKlpf(double dTemp1,double dTemp2)
        {
            ushort uiTmp=0;
            double dVal=0;
        	// Uses the same formula as CalcSpeedKlpfWind: the constant times dTemp1, divided by
        	// dTemp2 and by 1000.
        	dVal=205881.1294484*dTemp1/dTemp2/1000;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算观测器相关量
        //level 129
        /*************************/
        //in:ts,fth foc pwm base freq,multi
        //result:16bits,with Q15
        /*************************/
        public ushort CalcObsFbase(double dTemp1,double dTemp2,double dTemp3)
        {
            ushort uiTmp=0;
            double dVal=0;

            // Evaluated left to right, scaling by 32768 rather than 32767: 6000, 2 and 16 give 100
            // * 2 / 16000 * 32768 = 409.6, stored as 410.
            dVal=dTemp1/60*dTemp2/(dTemp3*1000)*32768;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //速度低通滤波器系数
        //level 32768
        /*******************************/
        //in:lsb,ts,fth foc pwm base freq,multi
        //result:16bits,with Q15
        /*****************************/
        public ushort CalcObsKlpf(double dTemp1,double dTemp2,double dTemp3)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Shares the / 60 * dTemp2 / (dTemp3 * 1000) pattern of CalcObsFbase but multiplies by
            // the constant instead of 32768.
            dVal=205881.1294484*dTemp1/60*dTemp2/(dTemp3*1000);
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算反电势系数
        //level 2pi 65534
        /***********************/
        //in:lsb,single ele freq,poles,fth foc pwm base freq
        //result:16bits,with q15
        /*************************/
        public ushort CalcObsEaKs(double dTemp1,double dTemp2,double dTemp3, double dTemp4)
        {
            ushort uiTmp=0;
            double dVal=0;
            // Evaluated left to right from 65534 * dTemp1 * 3.1415926 * 2 * dTemp2 / 60 * dTemp3,
            // then divided by dTemp4 * 1000 and by dTemp2, so dTemp2 and dTemp4 must be nonzero.
            dVal=65534*dTemp1*3.1415926*2*dTemp2/60*dTemp3/(dTemp4*1000)/dTemp2;
            uiTmp=ConverDouble2Word(dVal);
            return uiTmp;
        }

        //计算滑膜观测器K1系数
        /*************************/
        //in:multi,ts,fth foc pwm freq
        //result:16bits,with Q15
        /**************************/
        public short CalcObsK1t(double dTemp1,double dTemp2,double dTemp3)
        {
            short uiTmp=0;
            double dVal=0;
            // Converts dTemp1 / (dTemp1 + dTemp2 / (dTemp3 * 1000)) into Q15; for positive inputs
            // the ratio stays below 1. For example, 1, 100 and 100 give 1 / 1.001 * 32767 =
            // 32734.3, stored as 32734.
            dVal=32767*dTemp1/(dTemp1+dTemp2/(dTemp3*1000));
            uiTmp=ConverDouble2Int16(dVal);

            return uiTmp;
        }

        //计算滑膜观测器K2系数
        /********************************/
        //in:ts,fth foc pwm freq,cur lpf freq,multi,
        //  power voltage value,current resolution,
        //  lpf level shift,min pwm cnt,divide lpf break freq
        //level 8192
        //result:15bits,with Q14
        /**********************************/
        public short CalcObsK2t(double dTemp1,double dTemp2,double dTemp3,double dTemp4,double dTemp5,
            double dTemp6,double dTemp7,double dTemp8,double dTemp9,double dTemp10)
        {
            short uiTmp=0;
            double dVal=0;
            // Scaled by 8192. The first factor is 1 / (dTemp1 * 1000) / (dTemp2 + dTemp3 / (dTemp1
            // * 1000)), and the second is divided by 1.732 and by dTemp4 / 2 / dTemp9 / dTemp10 *
            // 2. dTemp1, dTemp7 * dTemp8 and that last divisor must be nonzero.
            dVal=8192*(1/(dTemp1*1000)/(dTemp2+dTemp3/(dTemp1*1000))
                *(dTemp4*(dTemp5+dTemp6+dTemp7*dTemp8)/(dTemp7*dTemp8)/1.732/(dTemp4/2/dTemp9/dTemp10*2)));
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }

        //计算滑膜观测器K2系数
        /********************************/
        //in:ts,fth foc pwm freq,cur lpf freq,multi,
        //  power voltage value,current resolution,
        //  lpf level shift,min pwm cnt,divide lpf break freq,,smo增益
        //level 8192
        //result:15bits,with Q14
        /**********************************/
        public short CalcObsK2tSmo(double dTemp1,double dTemp2,double dTemp3,double dTemp4,double dTemp5,
            double dTemp6,double dTemp7,double dTemp8,double dTemp9,double dTemp10)
        {
            short uiTmp=0;
            double dVal=0;
            // Identical to CalcObsK2t apart from the extra factor 1.4, so the same inputs give 1.4
            // times its value before rounding.
            dVal=8192*(1/(dTemp1*1000)/(dTemp2+dTemp3/(dTemp1*1000))*1.4
                *(dTemp4*(dTemp5+dTemp6+dTemp7*dTemp8)/(dTemp7*dTemp8)/1.732/(dTemp4/2/dTemp9/dTemp10*2)));
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }

        //计算滑膜观测器K2系数
        /**********************************/
        //in:ts,fth foc pwm freq,cur lpf freq,multi,
        //  power voltage value,current resolution,
        //  lpf level shift,min pwm cnt,divide lpf break freq
        //level 8192
        //result:15bits,with Q14
        /**********************************/
        public short CalcObsK2tAct(double dTemp1,double dTemp2,double dTemp3,double dTemp4,double dTemp5,
            double dTemp6,double dTemp7,double dTemp9,double dTemp10)
        {
            short uiTmp=0;
            double dVal=0;
            // Like CalcObsK2t, but uses dTemp7 alone wherever that method uses dTemp7 * dTemp8.
            dVal=8192*(1/(dTemp1*1000)/(dTemp2+dTemp3/(dTemp1*1000))
                *(dTemp4*(dTemp5+dTemp6+dTemp7)/dTemp7/1.732/(dTemp4/2/dTemp9/dTemp10*2)));
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }

        //计算滑膜观测器K3系数
        /**************************************/
        //in:ts,fth foc pwm base freq,cur lpf freq,multi,current resolution
        //lpf break freq divide,min pwm cnt
        //result:16bits,with Q15
        /**************************************/
        public short CalcObsK3t(double dTemp1,double dTemp2,double dTemp3,double dTemp4,double dTemp5,
            double dTemp6,double dTemp7,double dTemp8)
        {
            short uiTmp=0;
            double dVal=0;
            // Shares the K2 first factor but scales by 32767. It multiplies by dTemp4 * dTemp5 /
            // 1000 and divides by dTemp6 / 2 / dTemp7 / dTemp8 * 2.
            dVal=32767*(1/(dTemp1*1000)/(dTemp2+dTemp3/(dTemp1*1000))
                *(dTemp4*dTemp5/1000/(dTemp6/2/dTemp7/dTemp8*2)));
            uiTmp=ConverDouble2Int16(dVal);

            return uiTmp;
        }

        //计算滑膜观测器K4系数
        /******************************/
        //in:pwm ele freq,fth foc pwm base freq,single phase lpf freq,multi
        //result:16bits,with Q15
        /******************************/
        public short CalcObsK4t(double dTemp1,double dTemp2,double dTemp3,double dTemp4,double dTemp5,double dTemp6)
        {
            short uiTmp=0;
            double dVal=0;
            // Signed Q15 of (dTemp1 - dTemp2) / (dTemp3 * 1000) * 2 * 3.1415926 * dTemp4 * dTemp5
            // / 60, divided by (dTemp1 + dTemp6 / (dTemp3 * 1000)). When dTemp2 exceeds dTemp1 the
            // result is negative, and the short keeps it.
            dVal=32767*((dTemp1-dTemp2)/(dTemp3*1000)*2*3.1415926*dTemp4*dTemp5/60/(dTemp1+dTemp6/(dTemp3*1000)));
            uiTmp=ConverDouble2Int16(dVal);
            return uiTmp;
        }
    }
}
