/*
 * Turns the motor-controller settings into a fixed block of 16-bit words with the high byte first,
 * writes byte buffers to binary files, reads binary files back into caller buffers, and loads a
 * saved configuration into the window. CaclulateParam takes raw fields from m_sParamCfg and
 * derived values from m_ucSetting1, m_ucSetting2, m_isw and this window's own Calc methods, and
 * puts each value at a fixed offset. WriteBuf2Bin and ReadEfuseFromBin show failures in a message
 * box and return an integer code instead of throwing. OpenSpecifyConfig reads the chip type from
 * the file first, because that value picks the loader and the UI refresh that run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

using System.IO;



namespace Prod_SyteTro
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Fills byParamBuf with 120 consecutive 16-bit words at offsets 0 through 239, so the
        /// buffer needs at least 240 bytes or an IndexOutOfRangeException is thrown partway
        /// through. Every offset is fixed, so inserting or reordering a value shifts every later
        /// field and changes the layout that the reader of the block expects. The shown path only
        /// returns true, and exceptions from the Calc methods reach the caller.
        /// </summary>
        public bool CaclulateParam(byte[] byParamBuf)
        {
            // wRegVal holds the unsigned words, and shRegVal holds the signed results of
            // CalcObsK4tValue and the DOUT/QOUT limit calculations so that their sign survives the
            // byte split.
            ushort wRegVal = 0;
            short shRegVal = 0;

            // Motor direction:
            wRegVal = m_sParamCfg.m_sMotorDirectionCfg.wCWCCW;
            // The same split is used throughout: for 0x1234 the high byte 0x12 goes to the even
            // offset and the low byte 0x34 to the odd one.
            byParamBuf[0] = (byte)(wRegVal >> 8);
            byParamBuf[1] = (byte)(wRegVal & 0xFF);          
            
            // Calclulate alignmemnet angle:
            wRegVal = m_ucSetting1.CalcAlignAngle();
            byParamBuf[2] = (byte)(wRegVal >> 8);
            byParamBuf[3] = (byte)(wRegVal & 0xFF);

            // Align current:
            wRegVal = m_ucSetting1.CalcIQAlign();
            byParamBuf[4] = (byte)(wRegVal >> 8);
            byParamBuf[5] = (byte)(wRegVal & 0xFF);

            // Fields like this one are copied unchanged from m_sParamCfg, while the Calc calls
            // return values derived from the settings.
            wRegVal = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
            byParamBuf[6] = (byte)(wRegVal >> 8);
            byParamBuf[7] = (byte)(wRegVal & 0xFF);

            // Start current:
            wRegVal = m_ucSetting1.CalcIQStart();
            byParamBuf[8] = (byte)(wRegVal >> 8);
            byParamBuf[9] = (byte)(wRegVal & 0xFF);

            //VCValue
            wRegVal = m_ucSetting1.CalcVCValue();
            byParamBuf[10] = (byte)(wRegVal >> 8);
            byParamBuf[11] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
            byParamBuf[12] = (byte)(wRegVal >> 8);
            byParamBuf[13] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcOmegaAccMin();
            byParamBuf[14] = (byte)(wRegVal >> 8);
            byParamBuf[15] = (byte)(wRegVal & 0xFF);

            // continue to calculate the end Rpm of acceleratiing stage:
            wRegVal = m_ucSetting1.CalcOmegaAccEnd();
            byParamBuf[16] = (byte)(wRegVal >> 8);
            byParamBuf[17] = (byte)(wRegVal & 0xFF);

            // Switch angle from time stage to Bemf stage of run1:
            wRegVal = m_ucSetting1.CalcAtoBwRun1();
            byParamBuf[18] = (byte)(wRegVal >> 8);
            byParamBuf[19] = (byte)(wRegVal & 0xFF);

            // Ramp angle from run1 to run 2:
            wRegVal = m_ucSetting1.CalcAtoBwRun2();
            byParamBuf[20] = (byte)(wRegVal >> 8);
            byParamBuf[21] = (byte)(wRegVal & 0xFF);

            // Ramp angle from run2 to run 3:
            wRegVal = m_ucSetting1.CalcAtoBwRun3();
            byParamBuf[22] = (byte)(wRegVal >> 8);
            byParamBuf[23] = (byte)(wRegVal & 0xFF);

            // Switch angle from Bemf stage to normal run stage:
            wRegVal = m_ucSetting1.CalcAtoBwTailLow();
            byParamBuf[24] = (byte)(wRegVal >> 8);
            byParamBuf[25] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcAtoBwTailHigh();
            byParamBuf[26] = (byte)(wRegVal >> 8);
            byParamBuf[27] = (byte)(wRegVal & 0xFF);

            // KP value in the speed closed loop when motor startup:
            wRegVal = m_ucSetting2.CalcDQKpValue();
            byParamBuf[28] = (byte)(wRegVal >> 8);
            byParamBuf[29] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcDQKiValue();
            byParamBuf[30] = (byte)(wRegVal >> 8);
            byParamBuf[31] = (byte)(wRegVal & 0xFF);

            // QOut limit value in the speed closed loop when motor startup:
            wRegVal = m_sParamCfg.m_sMotorRunCfg.wQOutInc;
            byParamBuf[32] = (byte)(wRegVal >> 8);
            byParamBuf[33] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcSpeedLoopKpValue();
            byParamBuf[34] = (byte)(wRegVal >> 8);
            byParamBuf[35] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcSpeedLoopKiValue();
            byParamBuf[36] = (byte)(wRegVal >> 8);
            byParamBuf[37] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
            byParamBuf[38] = (byte)(wRegVal >> 8);
            byParamBuf[39] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
            byParamBuf[40] = (byte)(wRegVal >> 8);
            byParamBuf[41] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcSOutMax();
            byParamBuf[42] = (byte)(wRegVal >> 8);
            byParamBuf[43] = (byte)(wRegVal & 0xFF);

            //---------------------------------------------------------------------
            // 4) protect parameters
            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn;
            // In this protection group the enable flags, times and remaining fields are copied
            // raw, and only the voltage thresholds, the stall current and the phase-loss value go
            // through Calc methods.
            byParamBuf[44] = (byte)(wRegVal >> 8);
            byParamBuf[45] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcOverVoltage();
            byParamBuf[46] = (byte)(wRegVal >> 8);
            byParamBuf[47] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcOverRecoverVol();
            byParamBuf[48] = (byte)(wRegVal >> 8);
            byParamBuf[49] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcUnderProtectVol();
            byParamBuf[50] = (byte)(wRegVal >> 8);
            byParamBuf[51] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting1.CalcUnderRecoverVol();
            byParamBuf[52] = (byte)(wRegVal >> 8);
            byParamBuf[53] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn;
            byParamBuf[54] = (byte)(wRegVal >> 8);
            byParamBuf[55] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
            byParamBuf[56] = (byte)(wRegVal >> 8);
            byParamBuf[57] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
            byParamBuf[58] = (byte)(wRegVal >> 8);
            byParamBuf[59] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn;
            byParamBuf[60] = (byte)(wRegVal >> 8);
            byParamBuf[61] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
            byParamBuf[62] = (byte)(wRegVal >> 8);
            byParamBuf[63] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcStallCurrentVal();
            byParamBuf[64] = (byte)(wRegVal >> 8);
            byParamBuf[65] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
            byParamBuf[66] = (byte)(wRegVal >> 8);
            byParamBuf[67] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn;
            byParamBuf[68] = (byte)(wRegVal >> 8);
            byParamBuf[69] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcPhaseLossVal();
            byParamBuf[70] = (byte)(wRegVal >> 8);
            byParamBuf[71] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
            byParamBuf[72] = (byte)(wRegVal >> 8);
            byParamBuf[73] = (byte)(wRegVal & 0xFF);

            // 5):swiitched to speed mode or curremt mode:
            // In this mdoe , the motor speed is controlled by  PWM:
            wRegVal = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn;
            byParamBuf[74] = (byte)(wRegVal >> 8);
            byParamBuf[75] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcOnOffPwmDuty();
            byParamBuf[76] = (byte)(wRegVal >> 8);
            byParamBuf[77] = (byte)(wRegVal & 0xFF);

            // The speed-mode group fills offsets 74 to 85, and CalcSpeedMax, CalcSpeedMin,
            // CalcMinPwmDuty and CalcMaxPwmDuty are called again below to build the ratio at
            // offset 150.
            wRegVal = m_ucSetting2.CalcSpeedMax();
            byParamBuf[78] = (byte)(wRegVal >> 8);
            byParamBuf[79] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcSpeedMin();
            byParamBuf[80] = (byte)(wRegVal >> 8);
            byParamBuf[81] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcMinPwmDuty();
            byParamBuf[82] = (byte)(wRegVal >> 8);
            byParamBuf[83] = (byte)(wRegVal & 0xFF);

            wRegVal = m_ucSetting2.CalcMaxPwmDuty();
            byParamBuf[84] = (byte)(wRegVal >> 8);
            byParamBuf[85] = (byte)(wRegVal & 0xFF);

            //----------------------------------------------.
            //6):  Motor spectial configuration:      
            wRegVal = m_sParamCfg.m_sMotorSpeedCfg.wIpmState;
            byParamBuf[86] = (byte)(wRegVal >> 8);
            byParamBuf[87] = (byte)(wRegVal & 0xFF);

            // use Qout or Current to control the closed-loop:
            wRegVal = m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode;
            byParamBuf[88] = (byte)(wRegVal >> 8);
            byParamBuf[89] = (byte)(wRegVal & 0xFF);

            wRegVal = m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode;
            byParamBuf[90] = (byte)(wRegVal >> 8);
            byParamBuf[91] = (byte)(wRegVal & 0xFF);

            // From here on, most values come from this window's own Calc methods instead of from
            // m_ucSetting1 or m_ucSetting2.
            wRegVal = this.CalcQoutValue();
            byParamBuf[92] = (byte)(wRegVal >> 8);
            byParamBuf[93] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcStallMinSpeed();
            byParamBuf[94] = (byte)(wRegVal >> 8);
            byParamBuf[95] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcStallMaxSpeed();
            byParamBuf[96] = (byte)(wRegVal >> 8);
            byParamBuf[97] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcBaseFreqValue();
            byParamBuf[98] = (byte)(wRegVal >> 8);
            byParamBuf[99] = (byte)(wRegVal & 0xFF);

            //--------------------------------
            //--------------------------------
            // Observer gain:
            wRegVal = this.CalcObsFbaseValue();
            // For a ushort, masking with 0xFF00 before the shift gives the same high byte as the
            // plain shift used above, so the two forms produce identical output.
            byParamBuf[100] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[101] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsKlpfValue();
            byParamBuf[102] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[103] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsEaKsValue();
            byParamBuf[104] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[105] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcMaxBemfVoltageValue();
            byParamBuf[106] = (byte)(wRegVal >> 8);
            byParamBuf[107] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcMaxOmegaRadSecValue();
            byParamBuf[108] = (byte)(wRegVal >> 8);
            byParamBuf[109] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsK1tValue();
            byParamBuf[110] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[111] = (byte)(wRegVal & 0xFF);


            wRegVal = this.CalcObsK2tValue();
            byParamBuf[112] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[113] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsK2tSmoValue();
            byParamBuf[114] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[115] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsK2tActualValue();
            byParamBuf[116] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[117] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObsK3tValue();
            byParamBuf[118] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[119] = (byte)(wRegVal & 0xFF);

            // The short is widened to int with sign extension, and the mask keeps only bits 8 to
            // 15, so the two's-complement form is kept: -2 (0xFFFE) is stored as 0xFF then 0xFE.
            shRegVal = this.CalcObsK4tValue();
            byParamBuf[120] = (byte)((shRegVal & 0xFF00) >> 8);
            byParamBuf[121] = (byte)(shRegVal & 0xFF);

            wRegVal = this.CalcObswKpGainValue();
            byParamBuf[122] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[123] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainValue();
            byParamBuf[124] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[125] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKpGainRun1Value();
            byParamBuf[126] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[127] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun1Value();
            byParamBuf[128] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[129] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKpGainRun1Value();
            byParamBuf[130] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[131] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun1Value();
            byParamBuf[132] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[133] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKpGainRun2Value();
            byParamBuf[134] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[135] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun2Value();
            byParamBuf[136] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[137] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKpGainTailLow();
            byParamBuf[138] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[139] = (byte)(wRegVal & 0xFF);            
            
            wRegVal = this.CalcObswKiGainTailHigh();
            byParamBuf[140] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[141] = (byte)(wRegVal & 0xFF);

            // Duty limit value caclulation:
            shRegVal = m_ucSetting1.CalcDOUTMAXValue();
            // The duty and Qout limits are signed, so negative limits are stored in two's
            // complement by the same masking as the short above.
            byParamBuf[142] = (byte)((shRegVal & 0xFF00) >> 8);
            byParamBuf[143] = (byte)(shRegVal & 0xFF);

            shRegVal = m_ucSetting1.CalcDOUTMINValue();
            byParamBuf[144] = (byte)((shRegVal & 0xFF00) >> 8);
            byParamBuf[145] = (byte)(shRegVal & 0xFF);

            // Qout limit value caclulation:
            shRegVal = m_ucSetting1.CalcQOUTMAXValue();
            byParamBuf[146] = (byte)((shRegVal & 0xFF00) >> 8);
            byParamBuf[147] = (byte)(shRegVal & 0xFF);

            shRegVal = m_ucSetting1.CalcQOUTMINValue();
            byParamBuf[148] = (byte)((shRegVal & 0xFF00) >> 8);
            byParamBuf[149] = (byte)(shRegVal & 0xFF);

            //=====================
            ushort wDuty = m_ucSetting2.CalcSpeedMax();
            // Whatever the local names say, wDuty holds the maximum speed, wSpeed the minimum
            // speed, and wDuty1 and wDuty2 the minimum and maximum PWM duty.
            ushort wSpeed = m_ucSetting2.CalcSpeedMin();
            ushort wDuty1 = m_ucSetting2.CalcMinPwmDuty();
            ushort wDuty2 = m_ucSetting2.CalcMaxPwmDuty();
            // The ushort differences are computed as int before the double division, which gives
            // the speed span per unit of duty span; for example, speeds 2000 and 1000 with duties
            // 1000 and 3000 give 1000 / 2000 = 0.5.
            double x = (wDuty - wSpeed) / (double)(wDuty2 - wDuty1);
            // Scaling by 32768 stores the ratio with 15 fractional bits, so the 0.5 above becomes
            // 16384 and is written as 0x40 then 0x00.
            x = x*32768;
            ushort w = ConverDouble2Word(x);
            byParamBuf[150] = (byte)((w & 0xFF00) >> 8);
            byParamBuf[151] = (byte)(w & 0xFF);
            //======================

            //----------------------
            ushort wKpGain1 = this.CalcObswKpGainRun1Value();
            // These are the same run1 and run2 observer gains already written at offsets 126 to
            // 137, computed again to form the per-step change.
            ushort wKiGain1 = this.CalcObswKiGainRun1Value();

            ushort wKpGain2 = this.CalcObswKpGainRun2Value();
            ushort wKiGain2 = this.CalcObswKiGainRun2Value();
            double dKpGain = wKpGain2 - wKpGain1;


            // The Kp change from run1 to run2, and the Ki change below it, is divided by
            // wAtoBwRun2 and stored with 8 fractional bits; for example, Kp 1000 to 1512 with
            // wAtoBwRun2 = 64 gives 512 / 64 = 8, and 8 * 256 = 2048.
            dKpGain = dKpGain / m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            dKpGain = dKpGain * 256;
            ushort wVal = ConverDouble2Word(dKpGain);
            byParamBuf[152] = (byte)((wVal & 0xFF00) >> 8);
            byParamBuf[153] = (byte)(wVal & 0xFF);

            double dKiGain = wKiGain2 - wKiGain1;
            dKiGain = dKiGain / m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            dKiGain = dKiGain * 256;
            wVal = ConverDouble2Word(dKiGain);
            byParamBuf[154] = (byte)((wVal & 0xFF00) >> 8);
            byParamBuf[155] = (byte)(wVal & 0xFF);

            // ESTimate Angle compenstion:
            double dCompAngle = 32767 * m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp;
            // Degrees are mapped so that 180 corresponds to 32767; for example, 30 degrees gives
            // 32767 * 30 / 180 ≈ 5461.2 before ConverDouble2Word turns it into a word.
            dCompAngle = dCompAngle / 180;
            ushort wCompAngle = ConverDouble2Word(dCompAngle);
            byParamBuf[156] = (byte)((wCompAngle & 0xFF00) >> 8);
            byParamBuf[157] = (byte)(wCompAngle & 0xFF);

            // observer gain in run 3:
            wRegVal = this.CalcObswKpGainRun3Value();
            byParamBuf[158] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[159] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun3Value();
            byParamBuf[160] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[161] = (byte)(wRegVal & 0xFF);

            // observer gain in run 4:
            wRegVal = this.CalcObswKpGainRun4Value();
            byParamBuf[162] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[163] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun4Value();
            byParamBuf[164] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[165] = (byte)(wRegVal & 0xFF);

            // observer gain in run 5:
            wRegVal = this.CalcObswKpGainRun5Value();
            byParamBuf[166] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[167] = (byte)(wRegVal & 0xFF);

            wRegVal = this.CalcObswKiGainRun5Value();
            byParamBuf[168] = (byte)((wRegVal & 0xFF00) >> 8);
            byParamBuf[169] = (byte)(wRegVal & 0xFF);


            // 16bit duty 12 dot:
            int i = 0;

           // Twelve duty points fill offsets 170 to 193, with word i at 170 + 2i.
           for (i = 0; i < 12; i++)
            {
                wRegVal = m_isw.CalcDutyByIndex(i);
                byParamBuf[170 + i * 2] = (byte)((wRegVal&0xFF00) >> 8);
                byParamBuf[171 + i * 2] = (byte)(wRegVal & 0xFF);
            }

           // Twelve speed points follow at offsets 194 to 217, each matching the duty point with
           // the same index.
           for (i = 0; i < 12; i++)
            {
                wRegVal = m_isw.CalcRpmByIndex(i);
                byParamBuf[194 + i * 2] = (byte)((wRegVal & 0xFF00) >> 8);
                byParamBuf[195 + i * 2] = (byte)(wRegVal & 0xFF);
            }

          // Eleven slope words, one fewer than the points above, fill offsets 218 to 239, which
          // are the last bytes this method writes.
          for (i = 0; i < 11; i++)
            {
                wRegVal = m_isw.CalcSlopeByIndex(i);
                byParamBuf[218 + i * 2] = (byte)((wRegVal & 0xFF00) >> 8);
                byParamBuf[219 + i * 2] = (byte)(wRegVal & 0xFF);
            }
            return true;
        }

        /// <summary>
        /// Writes the whole buffer to strBinFile only when bWriteFlag is true, creating the file or
        /// truncating an existing one. It returns 0 both after a successful write and when
        /// bWriteFlag is false, so a 0 does not prove that a file was written. It returns 1 when
        /// byBinBuf is null and 2 when an exception is caught, each after showing an error box.
        /// </summary>
        public int WriteBuf2Bin(bool bWriteFlag, byte[] byBinBuf, string strBinFile)
        {
            if (bWriteFlag == true)
            {
                try
                {
                    FileStream sFile = new FileStream(strBinFile, FileMode.Create);
                    BinaryWriter sBinFile = new BinaryWriter(sFile);

                    // The file is opened before this check, so a null buffer still leaves
                    // strBinFile created or truncated to zero length.
                    if (byBinBuf == null)
                    {
                        // Wrong operation, here just return
                        MessageBox.Show("Write bin file failed.", "Error",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return ((int)1);
                    }

                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so
                    // the file size equals the buffer length.
                    sBinFile.Write(byBinBuf);
                    sBinFile.Flush();
                    sBinFile.Close();
                    sFile.Close();
                }
                catch (Exception ex)
                {
                    // Any I/O failure, such as a bad path or a file in use, is shown to the user
                    // and reported as 2.
                    MessageBox.Show(ex.Message, "Error",
                       MessageBoxButton.OK, MessageBoxImage.Error);
                    return ((int)2);
                }
            }
            return ((int)0);
        }

        /// <summary>
        /// Copies the start of strFileName into byBuf and returns 0, or shows the exception message
        /// and returns 1. Only min(byBuf.Length, file length) bytes are copied: with a 256-byte
        /// buffer and a 100-byte file, bytes 0 to 99 are filled and bytes 100 to 255 keep their
        /// previous contents, while file bytes beyond byBuf.Length are ignored.
        /// </summary>
        public int ReadEfuseFromBin(string strFileName, byte[] byBuf)
        {
            int nResult = 0;
            try
            {
                byte[] bySaveBuf;
                // FileMode.Open throws when the file does not exist, and the catch below turns
                // that into result 1.
                FileStream file = new FileStream(strFileName, FileMode.Open);
                BinaryReader br = new BinaryReader(file);

                // The whole file is read into memory first, and its length is cast to int for the
                // read.
                bySaveBuf = new byte[file.Length];
                br.Read(bySaveBuf, 0, (int)file.Length);

                int nStop = (byBuf.Length <= bySaveBuf.Length) ?
                    (int)byBuf.Length : (int)bySaveBuf.Length;

                for (int i = 0; i < nStop; i++)
                {
                    byBuf[i] = bySaveBuf[i];
                }
                br.Close();
                file.Close();
                nResult = 0;
            }
            catch (Exception ex)
            {
                // A null byBuf also ends up here, because reading its Length throws.
                MessageBox.Show(ex.Message, "Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);

                nResult = 1;
            }
            return nResult;
        }




        /// <summary>
        /// Loads a saved configuration file into the shared settings and then into the window. It
        /// returns 2 when the file does not exist, the non-zero code from the chip-type read or the
        /// loader when either fails, and 0 when both the load and the UI refresh finish.
        /// </summary>
        public int OpenSpecifyConfig(string filename)
        {
            int retval = 0;
            byte byChipType = GetChipType();

            if (!File.Exists(filename))
            {
                // File does not exist!
                return 2;
            }

            // The chip type has to be read from the file before loading, because it decides which
            // loader parses the file.
            retval = commonConfigSetting.GetChipTypeFromFile(filename);
            if (retval != 0) // Getting the chip type failed:
            {
                return retval;
            }

            // The local value from GetChipType is overwritten next, so only the chip type read
            // from the file drives the branch below.
            m_sParamCfg.m_sMotorParamCfg.byChipType = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.byChipType;

            byChipType = m_sParamCfg.m_sMotorParamCfg.byChipType;

            // Chip types 11 and 12 use the E-Bike loader and UI update, and every other value uses
            // the standard pair.
            if (byChipType == 11 || byChipType == 12)//6832/6831 E-Bike
            {
                retval = commonConfigSetting.LoadConfig_EBike(filename);
                // When the loader fails, its code is returned and the UI update is skipped, so the
                // window keeps showing its previous values.
                if (retval != 0)
                    return retval;
                UpdateUserCfgToUIData_EBike();
            }
            else//68xx normal
            {
                retval = commonConfigSetting.LoadConfig(filename);
                if (retval != 0)
                    return retval;
                UpdateUserCfgToUIData();
            }
            return retval;
        }

       

    }

}
