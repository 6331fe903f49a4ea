/*
 * Holds one instance of each motor, board, protection, start-up, run, e-bike and read/set
 * configuration struct as public fields, along with enums that number drive commands, data
 * lengths, chip types and Bluetooth command indices. The struct fields are value types, so reading
 * one into a local makes a copy, and changes must be assigned back to the field to take effect.
 * Numeric fields start at zero, and the string fields of the read/set structs start as null until
 * assigned.
 */
using System.Runtime.InteropServices;

namespace Prod_SyteTro
{
	public partial class ParamStructureDef
	{
		/// <summary>
		/// Every m_s field is a struct, so two ParamStructureDef instances never share settings,
		/// and passing a field to a method passes a copy unless it is passed by ref.
		/// </summary>
		public ParamStructureDef.S_MotorParamCfg m_sMotorParamCfg;

		public ParamStructureDef.S_BoardParamCfg m_sBoardParamCfg;

		public ParamStructureDef.S_MotorDirectionCfg m_sMotorDirectionCfg;

		public ParamStructureDef.S_MotorSpeedParamCfg m_sMotorSpeedCfg;

		public ParamStructureDef.S_MotorProtectionParamCfg m_sMotorProtectCfg;

		public ParamStructureDef.S_MotorReturnOilParamCfg m_sMotorReturnOilCfg;

		public ParamStructureDef.S_MotorFluxWeakeningParamCfg m_sMotorFluxWeakCfg;

		public ParamStructureDef.S_MotorRunParamCfg m_sMotorRunCfg;

		public ParamStructureDef.S_MotorStartParameCfg m_sMotorStartCfg;

		public ParamStructureDef.S_PwmSpeedModeCfg m_sPwmSpeedModeCfg;

		public ParamStructureDef.S_MotorRegStatusCfg m_sMotorRegStatusCfg;

		public ParamStructureDef.S_MotorSpeedRegulatingSignalCfg m_sMotorSpdReguSignalCfg;

		public ParamStructureDef.S_OtherCfg m_sOtherCfg;

		public ParamStructureDef.S_SetPg3Cfg m_sSetPg3Cfg;

		public ParamStructureDef.S_FstartOfUart m_sFstartOfUart;

		public ParamStructureDef.S_RDSetGPNCfg m_sRDSetGPNCfg;

		public ParamStructureDef.S_RDSetSPNCfg m_sRDSetSPNCfg;

		public ParamStructureDef.S_RDSetVPNCfg m_sRDSetVPNCfg;

		public ParamStructureDef.S_RDSetRLCfg m_sRDSetRLCfg;

		public ParamStructureDef.S_RDSetVIDCfg m_sRDSetVIDCfg;

		public ParamStructureDef.S_RDSetSMFGCfg m_sRDSetSMFGCfg;

		public ParamStructureDef.S_RDSetNVolCfg m_sRDSetNVolCfg;

		public ParamStructureDef.S_RDSetCurrCfg m_sRDSetCurrCfg;

		public ParamStructureDef.S_RDSetYearCfg m_sRDSetYearCfg;

		public ParamStructureDef.S_RDSetMonthCfg m_sRDSetMonthCfg;

		public ParamStructureDef.S_RDSetDayCfg m_sRDSetDayCfg;

		public ParamStructureDef.S_RDSetRPMCfg m_sRDSetRPMCfg;

		public ParamStructureDef.S_RDSetVersionCfg m_sRDSetVersionCfg;

		public ParamStructureDef.S_EBikeCfg m_sEBikeCfg;

		public ParamStructureDef.S_EBikeRegStatusCfg m_sEBikeRegStatusCfg;

		public ParamStructureDef()
		{
		}

		public struct S_BoardParamCfg
		{
			public double dRShunt;

			public double dAMP;

			public double dADCRef;
		}

		/// <summary>
		/// A flat e-bike settings record: eight version bytes, then motor, hall, start-up, voltage,
		/// current, level, reverse, brake, cruise, boost, stall and alarm values.
		/// </summary>
		public struct S_EBikeCfg
		{
			public byte byVer1;

			public byte byVer2;

			public byte byVer3;

			public byte byVer4;

			public byte byVer5;

			public byte byVer6;

			public byte byVer7;

			public byte byVer8;

			public byte byPolePairs;

			public byte byMotorAngel;

			public byte byHallPhase;

			/// <summary>
			/// A signed 16-bit field, so it ranges from -32768 to 32767, unlike the surrounding
			/// byte fields, which cover 0 to 255.
			/// </summary>
			public short i16HallThetaComp;

			public byte byHallRepair;

			public byte byHallAutoLearn;

			public byte byWAA;

			public byte byWindingDirect;

			public byte byMotorDirect;

			public byte byMotor2PhasesChg;

			public ushort wUserFunc;

			public byte byStartMode;

			/// <summary>
			/// An sbyte, which allows -128 to 127; sbPCR, sbBCR and sbHOCR below have the same
			/// range.
			/// </summary>
			public sbyte sbStartSpeed;

			public byte bySoftStartTime;

			public byte byUnderVoltMode;

			public byte byRVol;

			public byte byUVol;

			public byte byOVol;

			public double dURVol;

			public double dORVol;

			public double dSUVol;

			public double dRH;

			public double dRL;

			public double dRV;

			public sbyte sbPCR;

			public sbyte sbBCR;

			public sbyte sbHOCR;

			/// <summary>
			/// Four speed and current-limit byte pairs follow, one pair for each level from 1 to 4.
			/// </summary>
			public byte byLevelMode;

			public byte byLevel1Speed;

			public byte byLevel1CurrLimit;

			public byte byLevel2Speed;

			public byte byLevel2CurrLimit;

			public byte byLevel3Speed;

			public byte byLevel3CurrLimit;

			public byte byLevel4Speed;

			public byte byLevel4CurrLimit;

			public byte byBackMode;

			public byte byBackSpeed;

			public byte byBrakeMode;

			public short i16ABSPower;

			public byte byCruiseMode;

			/// <summary>
			/// A decimal keeps fractional times exact; dcStallDetectTime below uses the same type.
			/// </summary>
			public decimal dcCruiseTime;

			public byte byBoostMode;

			public byte byBoostPower;

			public byte byBoostTrigSense;

			public byte byStallProtectMode;

			public decimal dcStallDetectTime;

			public byte byAlarmSpeed;

			public byte byAlarmCurrLimit;

			public byte byFlyProtectMode;
		}

		/// <summary>
		/// A status snapshot: six signed 16-bit readings, two state bytes and an unsigned 16-bit
		/// fault word.
		/// </summary>
		public struct S_EBikeRegStatusCfg
		{
			public short i16RPM;

			public short i16BaseVol;

			public short i16BaseCur;

			public short i16PhaseCur;

			public short i16QVol;

			public short i16DVol;

			public byte byLoopStatus;

			public byte byStatusMachine;

			public ushort wFaultSource;
		}

		/// <summary>
		/// Groups a data length, a mode byte, a read flag and a 16-bit data address that ranges
		/// from 0 to 65535.
		/// </summary>
		public struct S_FstartOfUart
		{
			public byte byDataLen;

			public byte byUartDataMode;

			public byte byReadFlag;

			public ushort wDataAddr;
		}

		/// <summary>
		/// Sequential layout keeps the declared field order whenever the struct is marshaled, so
		/// reordering these fields changes that byte layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorDirectionCfg
		{
			public double dDOutMax;

			public double dDOutMin;

			public double dQOutMax;

			public double dQOutMin;

			public double dSMOEstiAngComp;

			public ushort wCWCCW;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorParamCfg
		{
			public byte byChipType;

			public byte byMotorType;

			public double dRS;

			public double dLD;

			public double dLQ;

			public ushort wPole;

			public double dKe;

			public ushort wRV1;

			public ushort wRV2;

			public ushort wRV3;
		}

		/// <summary>
		/// Enable flags, times and RPM limits are ushort, while voltage thresholds and current
		/// values are double and can hold fractions.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorProtectionParamCfg
		{
			public ushort wVolProtectEn;

			public double wOverVoltProtectVal;

			public double wOverVoltRecoverVal;

			public double wUnderVoltProtectVal;

			public double wUnderVoltRecoverVal;

			public ushort wStartProtectEn;

			public ushort wStartFailtEsVal;

			public ushort wStalMinRPM;

			public ushort wStartRecoverTime;

			public ushort wStallProtectEn;

			public ushort wStalMaxRPM;

			public ushort wStallFailtEsVal;

			public double dStallCurrentValue;

			public ushort wStallRecoverTime;

			public ushort wPhaseLossProtectEn;

			public double dPhaseLossCurrentValue;

			public ushort wPhaseLossRecoverTime;
		}

		public struct S_MotorReturnOilParamCfg
		{
		}

		public struct S_MotorFluxWeakeningParamCfg
		{
		}

		/// <summary>
		/// wFocUD and wFocUQ are short and can go negative; the other five fields are unsigned
		/// 16-bit.
		/// </summary>
		public struct S_MotorRegStatusCfg
		{
			public ushort wActualPower;

			public ushort wActualSpeed;

			public short wFocUD;

			public short wFocUQ;

			public ushort wMcEsValue;

			public ushort wMcState;

			public ushort wMcFaultSource;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorRunParamCfg
		{
			public double dDQKp;

			public double dDQKi;

			public ushort wQOutInc;

			public double wQOutCurrent;

			public double dSpeedLoopKp;

			public double dSpeedLoopKi;

			public ushort wSpeedRampInc;

			public ushort wSpeedRampDec;

			public double dSOutMax;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorSpeedParamCfg
		{
			public ushort wPwmFreq;

			/// <summary>
			/// wBaseSpeed is an int, unlike the ushort fields beside it, so it can exceed 65535 or
			/// be negative.
			/// </summary>
			public int wBaseSpeed;

			public ushort wMinSmo;

			public ushort wIpmState;

			public ushort wOutLoopMode;

			public ushort wTailWindMode;
		}

		public struct S_MotorSpeedRegulatingSignalCfg
		{
			public ushort wPWMOnFre;

			public ushort wPWMOffLowFre;

			public ushort wPWMOffHightFre;
		}

		/// <summary>
		/// The eight wAtoBw fields, one base value, five run values and two tail values, are all
		/// doubles despite the prefix shared with the ushort fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_MotorStartParameCfg
		{
			public ushort wAlignAngle;

			public double dIQAlign;

			public ushort wAlignTime;

			public double dIQStart;

			public double dVC;

			public ushort wMotorOmegaRampACC;

			public ushort wMotorOmegaAccMin;

			public ushort wMotorOmegaAccEnd;

			public double wAtoBw;

			public double wAtoBwRun1;

			public double wAtoBwRun2;

			public double wAtoBwRun3;

			public double wAtoBwRun4;

			public double wAtoBwRun5;

			public double wAtoBwTailLow;

			public double wAtoBwTailHigh;
		}

		public struct S_OtherCfg
		{
			public ushort wPowerLimitK;

			public double dSoutmaxStart;

			public double dSoutmaxRun;

			public double dDOUTMAX;

			public double dDOUTMIN;

			public double dQOUTMAX;

			public double dQOUTMIN;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct S_PwmSpeedModeCfg
		{
			public ushort wSpeedModeEn;

			public double dOnOffPwmDuty;

			public ushort wSpeedMax;

			public ushort wSpeedMin;

			public double dMinPwmDuty;

			public double dMaxPwmDuty;
		}

		/// <summary>
		/// The read/set structs from here to S_RDSetYearCfg hold only strings, which stay null
		/// until assigned, so any code that reads them must handle null.
		/// </summary>
		public struct S_RDSetCurrCfg
		{
			public string strCurr1;

			public string strCurr2;

			public string strCurr3;
		}

		public struct S_RDSetDayCfg
		{
			public string strDay1;

			public string strDay2;
		}

		/// <summary>
		/// CharSet.Auto lets the marshaler choose the string encoding for the platform if this
		/// struct is marshaled; the ten strings keep their declared order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public struct S_RDSetGPNCfg
		{
			public string strG1;

			public string strG2;

			public string strG3;

			public string strG4;

			public string strG5;

			public string strG6;

			public string strG7;

			public string strG8;

			public string strG9;

			public string strG10;
		}

		public struct S_RDSetMonthCfg
		{
			public string strMonth;
		}

		public struct S_RDSetNVolCfg
		{
			public string strNVol1;

			public string strNVol2;
		}

		public struct S_RDSetRLCfg
		{
			public string strRL;
		}

		public struct S_RDSetRPMCfg
		{
			public string strRPM1;

			public string strRPM2;
		}

		public struct S_RDSetSMFGCfg
		{
			public string strSMFG1;

			public string strSMFG2;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public struct S_RDSetSPNCfg
		{
			public string strSPN1;

			public string strSPN2;

			public string strSPN3;

			public string strSPN4;

			public string strSPN5;

			public string strSPN6;
		}

		public struct S_RDSetVIDCfg
		{
			public string strVID1;

			public string strVID2;

			public string strVID3;
		}

		public struct S_RDSetVPNCfg
		{
			public string strVPN1;

			public string strVPN2;

			public string strVPN3;

			public string strVPN4;

			public string strVPN5;

			public string strVPN6;
		}

		public struct S_RDSetVersionCfg
		{
			public string strVersion;
		}

		public struct S_RDSetYearCfg
		{
			public string strYear1;

			public string strYear2;
		}

		public struct S_SetPg3Cfg
		{
			public ushort wTgtSpeed;
		}

		///////////////////////////////////////////////////////////// DRIVE CMD INDEX /////////

		public enum E_CMD_ID
		{			
			/// <summary>
			/// Each write ID equals the matching read ID plus 4096; for example, READ_FLASH 258 +
			/// 4096 = 4354 = WRITE_FLASH. The low byte selects the memory: 0 for IRAM or SFR, 1 for
			/// XRAM, 2 for FLASH and 3 for VAR.
			/// </summary>
			e_E_BIKE_WRITE_IRAM = 4352,
			/// <summary>
			/// This shares 4352 with e_E_BIKE_WRITE_IRAM, as the read pair shares 256, so the two
			/// names compare equal, and Enum.ToString may return either name for that value.
			/// </summary>
			e_E_BIKE_WRITE_SFR = 4352,
			e_E_BIKE_WRITE_XRAM = 4353,
			e_E_BIKE_WRITE_FLASH = 4354,
			e_E_BIKE_WRITE_VAR = 4355,
			e_E_BIKE_READ_IRAM = 256,
			e_E_BIKE_READ_SFR = 256,
			e_E_BIKE_READ_XRAM = 257,
			e_E_BIKE_READ_FLASH = 258,
			e_E_BIKE_READ_VAR = 259,
		}

		/// <summary>
		/// Each value equals its width in bytes, so casting to int gives the byte count directly;
		/// for example, eDL_4_BYTE gives 4.
		/// </summary>
		public enum E_DATA_LEN
		{
			eDL_1_BYTE = 1,
			eDL_2_BYTE = 2,
			eDL_4_BYTE = 4,
			eDL_8_BYTE = 8
		}

		public enum E_FTMCU_CHIP_TYPE
		{
			eFTMcu_CHIP_FU68XX = 1,
			/// <summary>
			/// Members without an explicit value count up from the one before, so FU6812 through
			/// FU6815 are 2 to 6; inserting a member among them renumbers every member after it.
			/// </summary>
			eFTMcu_CHIP_FU6812,
			eFTMcu_CHIP_FU6813,
			eFTMcu_CHIP_FU6811,
			eFTMcu_CHIP_FU6832,
			eFTMcu_CHIP_FU6815,
			/// <summary>
			/// The explicit values do not follow declaration order: 21 here, then 11 and 12 below.
			/// A cast from any number to this enum is accepted even when no member has that value.
			/// </summary>
			eFTMcu_CHIP_FU5821 = 21,
			eFTMcu_CHIP_FUEBK1 = 11,
			eFTMcu_CHIP_FUEBK2 = 12
		}

		//
		//  Emnum values to cmd ID for BT interface
		//
		public enum E_BT_CMD_INDEX
		{
			e_HANDSHAKE = 0x39,    //    Handshake	57
			e_PROGRAM = 0x44,        //	    Program	    68
			e_READ_MAIN_BLOCK_CRC16 = 0x19, //	Read main block CRC16	25

			e_EXIT_BT = 0x08,            //	    Exit		8
			e_PRE_PROG_SIGNAL = 0x09,			//	Pre_prog_signal  9
			e_SEC_ERASE_EN = 0x0A				//	sec_erase_en	10
		}
	}
}
