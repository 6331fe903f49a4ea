/*
 * Moves motor-control parameters between the window's working object m_sParamCfg and the shared
 * store commonConfigSetting, saves the store to a file, and turns physical settings into the
 * 16-bit fixed-point numbers the chip uses. Loading copies store values into m_sParamCfg: field by
 * field for the dedicated layout, or as one whole-object assignment followed by a UI refresh for
 * the EBike layout. Saving works the other way: SaveConfigFile reads the chip type, pushes
 * m_sParamCfg into the store, and writes the matching file layout. The calculation helpers share
 * the scratch fields m_dTmp and m_wTmp, so each result must be taken from the return value,
 * because the next helper call overwrites those fields. Scaling uses Q15 (times 32767) and then
 * ConverDouble2Word, which rounds half up and turns non-positive input into 0.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO.Ports;
using System.Windows.Forms;

namespace Prod_SyteTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //从 MCT 专用参数配置库 读取参数 刷新界面,调用该接口默认电机类型是当前UI界面上的电机类型
        private bool UpdateUserCfgToUIData()
        {
            //芯片及电机类型
            m_sParamCfg.m_sMotorParamCfg.byChipType = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.byChipType;
            // The motor type is overwritten from the store as well, so whatever m_sParamCfg held
            // before this call is replaced by the stored value.
            m_sParamCfg.m_sMotorParamCfg.byMotorType = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.byMotorType;
            //电机参数配置
            m_sParamCfg.m_sMotorParamCfg.dRS = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dRS;
            // wPole copied here and wBaseSpeed from the speed block are the inputs of
            // CalcBaseFreqValueDbType, so reloading them changes every frequency value derived
            // afterwards.
            m_sParamCfg.m_sMotorParamCfg.dLD = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dLD;
            m_sParamCfg.m_sMotorParamCfg.dLQ = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dLQ;
            m_sParamCfg.m_sMotorParamCfg.wPole = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wPole;
            m_sParamCfg.m_sMotorParamCfg.dKe = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dKe;
            m_sParamCfg.m_sMotorParamCfg.wRV1 = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV1;
            m_sParamCfg.m_sMotorParamCfg.wRV2 = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV2;
            m_sParamCfg.m_sMotorParamCfg.wRV3 = commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV3;
            //硬件平台参数配置
            m_sParamCfg.m_sBoardParamCfg.dRShunt = commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dRShunt;
            // These three board values are the ones CalcQoutValue combines; dADCRef is its
            // divisor, so a stored zero there makes that division produce infinity (or NaN when
            // the numerator is also zero).
            m_sParamCfg.m_sBoardParamCfg.dAMP = commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_sParamCfg.m_sBoardParamCfg.dADCRef = commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dADCRef;
            //速度配置
            m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
            // wBaseSpeed is the divisor in both stall-speed conversions and a factor in the
            // base-frequency calculation, so it must be non-zero before those helpers are called.
            m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_sParamCfg.m_sMotorSpeedCfg.wMinSmo = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
            m_sParamCfg.m_sMotorSpeedCfg.wIpmState = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wIpmState;
            m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode;
            m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode = commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode;
            //方向配置
            m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            m_sParamCfg.m_sMotorDirectionCfg.dDOutMin = commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            m_sParamCfg.m_sMotorDirectionCfg.dQOutMin = commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
            m_sParamCfg.m_sMotorDirectionCfg.wCWCCW = commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.wCWCCW;
            //启动配置
            m_sParamCfg.m_sMotorStartCfg.wAlignAngle = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
            m_sParamCfg.m_sMotorStartCfg.dIQAlign = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dIQAlign;
            m_sParamCfg.m_sMotorStartCfg.wAlignTime = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAlignTime;
            m_sParamCfg.m_sMotorStartCfg.dIQStart = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dIQStart;
            m_sParamCfg.m_sMotorStartCfg.dVC = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dVC;
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
            m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
            m_sParamCfg.m_sMotorStartCfg.wAtoBw = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBw;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1 = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2 = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3 = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4 = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5 = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
            m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh = commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
            //运行控制参数
            m_sParamCfg.m_sMotorRunCfg.dDQKp = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dDQKp;
            m_sParamCfg.m_sMotorRunCfg.dDQKi = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dDQKi;
            m_sParamCfg.m_sMotorRunCfg.wQOutInc = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wQOutInc;
            m_sParamCfg.m_sMotorRunCfg.wQOutCurrent = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
            m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
            m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
            m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
            m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
            m_sParamCfg.m_sMotorRunCfg.dSOutMax = commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSOutMax;
            //保护参数
            m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn;
            m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
            m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
            m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
            m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
            m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn;
            m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
            m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
            m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
            m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn;
            m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
            m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
            m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
            m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
            m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn;
            m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
            m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime = commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
            //PWM功率调速参数
            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn;
            m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
            m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
            m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
            m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty = commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
            //MC状态配置
            m_sParamCfg.m_sMotorRegStatusCfg.wActualPower = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wActualPower;
            m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed;
            m_sParamCfg.m_sMotorRegStatusCfg.wFocUD = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wFocUD;
            m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ;
            m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue;
            m_sParamCfg.m_sMotorRegStatusCfg.wMcState = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcState;
            m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource = commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource;   
            // The result is always true and no field is range-checked, so a caller cannot use it
            // to detect bad stored values.
            return true;

        }

        //EBike参数
        private bool UpdateUserCfgToUIData_EBike()         
        {
            // One assignment brings over every block at once, including m_sEBikeCfg, instead of
            // the field list used by the dedicated path.
            m_sParamCfg = commonConfigSetting.m_sParamCfg;
            // The refresh comes after the assignment so that the control shows the values just
            // loaded.
            m_isw.UpdateParaToUI();
            return true;

        }
        //保存Config文件
        private int SaveConfigFile(string strFilePath)
        {
            // sta stays 0 for chip types outside both groups, so in that case the method returns 0
            // and writes nothing.
            int sta = 0;
            byte chipType;
            // The layout is chosen from the chip type read at save time: 0, 1 and 2 use the
            // dedicated format, 11 and 12 use the EBike format.
            chipType = GetChipType();
            switch (chipType)
            {
                case 0:
                case 1:
                case 2:
                    // The store must be refreshed before the write; otherwise the file would get
                    // whatever the store held from the last load.
                    UpdateUIDataToUserCfg();                    //将UI界面上的数据更新到用户参数配置类
                    sta=SaveSpecifyConfig(strFilePath);
                    break;
                case 11:
                case 12:
                    // Same order for the EBike layout: gather edits into the store first, then
                    // write the EBike file format.
                    UpdateUIDataToUserCfg_EBike();
                    sta=SaveSpecifyConfig_EBike(strFilePath);
                    break;
                default:
                    break;

            }

            // As documented on the save methods, 0 means success and a negative value means
            // failure.
            return sta;
        }
 

        //将UI界面上的数据更新到用户参数配置类（专用型）
        private bool UpdateUIDataToUserCfg()
        {
            //芯片及电机类型
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.byChipType = m_sParamCfg.m_sMotorParamCfg.byChipType;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.byMotorType = m_sParamCfg.m_sMotorParamCfg.byMotorType;
            //电机参数配置
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dRS = m_sParamCfg.m_sMotorParamCfg.dRS;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dLD = m_sParamCfg.m_sMotorParamCfg.dLD;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dLQ = m_sParamCfg.m_sMotorParamCfg.dLQ;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wPole = m_sParamCfg.m_sMotorParamCfg.wPole;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.dKe = m_sParamCfg.m_sMotorParamCfg.dKe;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV1 = m_sParamCfg.m_sMotorParamCfg.wRV1;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV2 = m_sParamCfg.m_sMotorParamCfg.wRV2;
            commonConfigSetting.m_sParamCfg.m_sMotorParamCfg.wRV3 = m_sParamCfg.m_sMotorParamCfg.wRV3;
            //硬件平台参数配置
            commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dRShunt = m_sParamCfg.m_sBoardParamCfg.dRShunt;
            commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dAMP = m_sParamCfg.m_sBoardParamCfg.dAMP;
            commonConfigSetting.m_sParamCfg.m_sBoardParamCfg.dADCRef = m_sParamCfg.m_sBoardParamCfg.dADCRef;
            //速度配置
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq = m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wMinSmo = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wIpmState = m_sParamCfg.m_sMotorSpeedCfg.wIpmState;
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode = m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode;
            commonConfigSetting.m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode = m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode;
            //方向配置
            commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
            commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dDOutMin = m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
            commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
            commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.dQOutMin = m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
            commonConfigSetting.m_sParamCfg.m_sMotorDirectionCfg.wCWCCW = m_sParamCfg.m_sMotorDirectionCfg.wCWCCW;
            //启动配置
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAlignAngle = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dIQAlign = m_sParamCfg.m_sMotorStartCfg.dIQAlign;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAlignTime = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dIQStart = m_sParamCfg.m_sMotorStartCfg.dIQStart;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.dVC = m_sParamCfg.m_sMotorStartCfg.dVC;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBw = m_sParamCfg.m_sMotorStartCfg.wAtoBw;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1 = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2 = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3 = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4 = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5 = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
            commonConfigSetting.m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh = m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
            //运行控制参数
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dDQKp = m_sParamCfg.m_sMotorRunCfg.dDQKp;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dDQKi = m_sParamCfg.m_sMotorRunCfg.dDQKi;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wQOutInc = m_sParamCfg.m_sMotorRunCfg.wQOutInc;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wQOutCurrent = m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
            commonConfigSetting.m_sParamCfg.m_sMotorRunCfg.dSOutMax = m_sParamCfg.m_sMotorRunCfg.dSOutMax;
            //保护参数
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn = m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal = m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal = m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn = m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal = m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM = m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime = m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn = m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM = m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal = m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue = m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime = m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue = m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
            commonConfigSetting.m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
            //PWM功率调速参数
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn;
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty = m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty = m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
            commonConfigSetting.m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty = m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
            //MC状态配置
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wActualPower = m_sParamCfg.m_sMotorRegStatusCfg.wActualPower;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed = m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wFocUD = m_sParamCfg.m_sMotorRegStatusCfg.wFocUD;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ = m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue = m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcState = m_sParamCfg.m_sMotorRegStatusCfg.wMcState;
            commonConfigSetting.m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource = m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource;
            // Always true, as in the load direction.
            return true;
        }
        //将UI界面上的数据更新到用户参数配置类（兼容E-bike型）
        private bool UpdateUIDataToUserCfg_EBike()
        {
            // Both GetParams calls come before the assignment below, so anything they write into
            // m_sParamCfg.m_sEBikeCfg is included in what reaches the store.
            m_ucEBike.GetParams();              //EBike参数
            m_ucEBike2.GetParams();              //EBike参数

            // Only the EBike block is copied; every other block in the store keeps its earlier
            // value.
            commonConfigSetting.m_sParamCfg.m_sEBikeCfg = m_sParamCfg.m_sEBikeCfg;              //EBike参数

            return true;
        }



        /// <summary>
        /// 存储Config设置选项到指定配置文件（专用型）
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns> 0-存储成功 负值-存储失败</returns>
        public int SaveSpecifyConfig(string filename)
        {
            int sta=0;
            // The store's status code is passed straight back to SaveConfigFile.
            sta = commonConfigSetting.SaveConfig(filename);         //保存指定MCT参数配置库（专用型）
            return sta;
        }
        /// <summary>
        /// 存储Config设置选项到指定配置文件（兼容E-bike型）
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns> 0-存储成功 负值-存储失败</returns>
        public int SaveSpecifyConfig_EBike(string filename)
        {
            int sta = 0;
            // The status code from the EBike writer is returned unchanged.
            sta = commonConfigSetting.SaveConfig_EBike(filename);         //保存指定MCT参数配置库（兼容E-bike型）
            return sta;
        }

        /// <summary>
        /// (d*10+5)/10 equals d+0.5, and the cast truncates, so positive input rounds half up: 3.4
        /// gives 3.9 and then 3, while 3.5 gives 4.0 and then 4. Zero, negative and NaN input fail
        /// the check and return 0, and no upper limit is applied before the cast.
        /// </summary>
        public UInt16 ConverDouble2Word(double dTmp)
        {
            UInt16 wTemp=0;
            if (dTmp > 0)
            {
                wTemp = (UInt16)((dTmp * 10 + 5) / 10);
            }
            return wTemp;
        }

        /// <summary>
        /// Adds 0.5 like ConverDouble2Word but has no sign check, and the cast truncates toward
        /// zero. So 2.5 becomes 3, but -2.7 becomes -2.2 and then -2, and -0.3 becomes 0.2 and then
        /// 0.
        /// </summary>
        public Int16 ConverDouble2Int16(double dTmp)
        {
            Int16 wTemp=0;
            wTemp = (Int16)((dTmp * 10 + 5) / 10);
            return wTemp;
        }

        /// <summary>
        /// 计算Q值
        /// </summary>
        /// <param name="dVal"></param>
        /// <returns></returns>
        private double Q15(double dVal)
        {
            // Scales a fraction of full range to Q15: 1.0 becomes 32767 and 0.5 becomes 16383.5,
            // which the word conversion then rounds to 16384. Nothing is clamped, so values above
            // 1.0 exceed the signed 16-bit range.
            dVal = dVal * 32767;
            return dVal;
        }

        //将电机配置对应的单位和值算成芯片内部的单位和对应的值
        //1、硬件板信息类
        private UInt16 CalcQoutValue()//PARAM_DQ0.43
        {
            // Multiplies dRShunt, dAMP and wQOutCurrent, scales the product by Q15 and divides by
            // dADCRef. For example, 0.1 × 5 × 2 = 1.0 becomes 32767, and 32767 / 5 = 6553.4, which
            // rounds to 6553.
            m_dTmp = m_sParamCfg.m_sBoardParamCfg.dRShunt;
            m_dTmp *= m_sParamCfg.m_sBoardParamCfg.dAMP;
            m_dTmp *= m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
            //电机电流iqStart值, 用Q15表示
            m_dTmp = Q15(m_dTmp);
            // Dividing after Q15 gives the same number as dividing first, because both steps are
            // plain multiplications on doubles.
            m_dTmp /= m_sParamCfg.m_sBoardParamCfg.dADCRef;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        //2、速度限制配置
        private UInt16 CalcStallMinSpeed()//PARAM_SPD.11
        {
            // Expresses the minimum stall RPM as a Q15 fraction of wBaseSpeed. For example, 300
            // RPM with a base of 3000 gives 0.1 × 32767 = 3276.7, which rounds to 3277.
            m_dTmp = m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
            m_dTmp = Q15(m_dTmp);
            //由设置速度计算得到对应的内部参数值
            m_dTmp /= m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_wTmp = ConverDouble2Word(m_dTmp);

            return m_wTmp;
        }
        private UInt16 CalcStallMaxSpeed()//PARAM_SPD.13
        {
            // Same scaling for the maximum. A limit above the base speed gives a value above
            // 32767: 4500 / 3000 × 32767 = 49150.5, which rounds to 49151 and still fits the
            // unsigned result.
            m_dTmp = m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
            m_dTmp = Q15(m_dTmp);
            //由设置速度计算得到对应的内部参数值
            m_dTmp /= m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }

        //3、电机配置选项
        //7）电机基频fBase
        public double CalcBaseFreqValueDbType()
        {
            double m_dTmp1;
            double m_dTmp2;
            //转速 * 极对数/60
            m_dTmp1 = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            m_dTmp2 = m_sParamCfg.m_sMotorParamCfg.wPole;
            m_dTmp1 = m_dTmp1 * m_dTmp2;
            m_dTmp1 = m_dTmp1 / 60.0;
            return m_dTmp1;
        }
        public UInt16 CalcBaseFreqValue()
        {
            // Rounds the base frequency to a whole number, so 16.67 becomes 17 and 200.0 stays
            // 200.
            m_dTmp = CalcBaseFreqValueDbType();
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }
        //7）电机基频fBase用频率表示
        public UInt16 CalcObsFbaseValue()
        {
            // Starts from the unrounded base frequency, so rounding happens only once at the end.
            m_dTmp = CalcBaseFreqValueDbType();
            m_dTmp = Q15(m_dTmp);
            // Divides by wPwmFreq × 1000.0 in double arithmetic. For example, a base of 200 with
            // wPwmFreq 16 gives 6553400 / 16000 = 409.5875, which rounds to 410.
            m_dTmp /= m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq * 1000.0;
            m_wTmp = ConverDouble2Word(m_dTmp);
            return m_wTmp;
        }
    }
}
