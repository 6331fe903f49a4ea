/*
 * Holds a flat set of numeric settings in private fields behind public properties, so a caller can
 * fill, read and bind to them as one object. The settings are grouped by name prefixes such as
 * MotorParam_, StartParam_, TailWind_, Protection_ and SpeedControl_. Most properties follow one
 * pattern: the getter returns the backing field, and the setter stores the new value and then
 * calls OnPropertyChanged with the property's own name, which raises PropertyChanged for any
 * subscriber. The Input1–Input25, Output1–Output25, BaseSpeed and four wind bandwidth properties
 * at the end only store and return their fields and raise no event, so listeners see their changes
 * only by reading them again. No setter validates, clamps or compares values, and no code here
 * converts the stored numbers to any other unit or format.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvaZo
{
    /// <summary>
    /// Implementing INotifyPropertyChanged lets a data-binding layer or any other subscriber
    /// refresh when a notifying setter runs. There is no constructor, so a new instance starts with
    /// every field at its type's default, which is zero for every numeric type used here, and each
    /// stays zero until a caller sets it.
    /// </summary>
    public class CSParamCoolFan_6832 : INotifyPropertyChanged
    {
        /// <summary>
        /// Every backing field is a plain value type with no initializer, so all of them read as 0
        /// or 0.0 on a fresh instance. The chosen widths fix what each property can hold: a byte
        /// takes 0–255 and a ushort 0–65535. A caller converting from a wider number must cast, and
        /// in an unchecked context the cast wraps rather than throws, so (byte)300 stores 44 and
        /// (ushort)70000 stores 4464.
        /// </summary>
        private byte m_HPFCOL_Data;
        private byte m_PolePairs;
        private double m_RS;
        private double m_LD;
        private double m_Ke;
        private double m_HW_RSHUNT;
        private double m_RV1;
        private double m_RV2;
        /// <summary>
        /// Stored as a byte, so this setting is limited to whole numbers 0–255, and this class
        /// applies no scaling to it.
        /// </summary>
        private byte m_PwmFrequency;
        private double m_PwmDeadTime;
        /// <summary>
        /// Backs the public property DriverSignal_PwmWindTime, not a property named MinWindTime, so
        /// a search by either name must cover both.
        /// </summary>
        private double m_MinWindTime;
        private ushort m_StartDelayTime;
        private byte m_MotorOpenAccCnt;
        private byte m_MotorOmegaRampAcc;
        private ushort m_MotorOpenAcc;
        private ushort m_MotorOmegaAccMin;
        private ushort m_MotorOmegaAccEnd;
        private double m_IQStartCur;
        private double m_IQRunCur;
        private ushort m_MotorSpeedSmominRPM;
        /// <summary>
        /// The only sbyte field, so it holds -128 to 127 and accepts negative offsets; an unchecked
        /// cast of 200 would store -56.
        /// </summary>
        private sbyte m_SMOOffsetDegree;
        private byte m_SpeedRefreshTime;
        private double m_SOUTMIN;
        private double m_SOUTMAX;
        private ushort m_AlignTime;
        /// <summary>
        /// Signed 16-bit, -32768 to 32767, unlike the unsigned ushort used for most other counts
        /// and times in this class.
        /// </summary>
        private short m_AlignAngle;
        private double m_AlignDQValue;
        private double m_AlignDQMaxValue;
        private double m_CurLimitThreshold;
        private byte m_WattLimitDecValue;
        private ushort m_WattLimitThreshold;
        private ushort m_TailWindStartSpeed;
        private ushort m_WindHighSpeedThreshold;
        private ushort m_TailWindAlignTime;
        private double m_TailWindDQKP;
        private double m_TailWindDQKI;
        private double m_TailWindSpeedKp;
        private double m_TailWindSpeedKi;
        private double m_DQKPTailWind;
        private double m_DQKITailWind;
        private double m_IQTailWindCCWRunCur;
        private double m_OverSoftCurValue;
        private ushort m_OverCurRecoverTime;
        private double m_OverProtectVol;
        private double m_OverRecoverVol;
        private double m_UnderRecoverVol;
        private double m_UnderProtectVol;
        private ushort m_StallRecoverTime;
        private byte m_StallSensitivity;
        private byte m_StallRetryStartCount;
        private double m_DACOverCurValue;
        private ushort m_NoneModeSpeed;
        private double m_PwmDutyTurnOFF;
        private double m_PwmDutyTurnON;
        private ushort m_MotorMinSpeed;
        private ushort m_MotorMaxSpeed;
        private byte m_PwmMinDuty;
        private byte m_PwmMaxDuty;
        private ushort m_ATO_BW;
        private ushort m_ATO_BW_Run;
        private ushort m_ATO_BW_Run1;
        private ushort m_ATO_BW_Run2;
        private ushort m_ATO_BW_Run3;
        private ushort m_ATO_BW_Run4;
        private double m_FG;
        private ushort m_MotorLoopRPM;
        private ushort m_StallCountTailwind;
        private ushort m_StallCountStatic;
        private byte m_HPFCOL_Enable;
        private byte m_HPFCOL_SWCRC_Enable;
        private byte m_OverModulationEnable;
        private byte m_MotorDirection;
        private byte m_MotorAlignEnable;
        private byte m_CurrLimitEnable;
        private byte m_WattLimitEnable;
        private byte m_VoltProcEnable;
        private byte m_StallProcEnable;
        private byte m_StallRetryStartEnable;
        private byte m_SpeedMode;
        private byte m_PWMInvertEnable;
        private byte m_MotorShutDownEnable;
        private byte m_RotateSignalType;
        private byte m_MotorDiameter;
        private byte m_HW_AmpGain;
        private byte m_HW_RVMode;
        private byte m_MotorBrakeMode;
        private byte m_CurrLimitSource;
        private double m_SpeedKP;
        private double m_SpeedKI;
        /// <summary>
        /// Stored on its own; nothing in this class ties its value to how many of the Input and
        /// Output fields are in use, so a caller that treats it as a count must keep the two
        /// consistent itself.
        /// </summary>
        private byte m_PointNum;
        /// <summary>
        /// Twenty-five doubles, read and written only through Input1–Input25, whose setters raise
        /// no change event.
        /// </summary>
        private double m_Input1;
        private double m_Input2;
        private double m_Input3;
        private double m_Input4;
        private double m_Input5;
        private double m_Input6;
        private double m_Input7;
        private double m_Input8;
        private double m_Input9;
        private double m_Input10;
        private double m_Input11;
        private double m_Input12;
        private double m_Input13;
        private double m_Input14;
        private double m_Input15;
        private double m_Input16;
        private double m_Input17;
        private double m_Input18;
        private double m_Input19;
        private double m_Input20;
        private double m_Input21;
        private double m_Input22;
        private double m_Input23;
        private double m_Input24;
        private double m_Input25;
        /// <summary>
        /// Twenty-five unsigned 32-bit values, 0 to 4294967295, matched to the Input fields by
        /// number only in their names; no code here links an Input to its Output.
        /// </summary>
        private uint m_Output1;
        private uint m_Output2;
        private uint m_Output3;
        private uint m_Output4;
        private uint m_Output5;
        private uint m_Output6;
        private uint m_Output7;
        private uint m_Output8;
        private uint m_Output9;
        private uint m_Output10;
        private uint m_Output11;
        private uint m_Output12;
        private uint m_Output13;
        private uint m_Output14;
        private uint m_Output15;
        private uint m_Output16;
        private uint m_Output17;
        private uint m_Output18;
        private uint m_Output19;
        private uint m_Output20;
        private uint m_Output21;
        private uint m_Output22;
        private uint m_Output23;
        private uint m_Output24;
        private uint m_Output25;
        /// <summary>
        /// The only uint outside the Output set; it is exposed as BaseSpeed without notification.
        /// </summary>
        private uint m_BaseSpeed;
        /// <summary>
        /// These four ushort fields back properties declared with expression bodies and no event,
        /// unlike ATO_BW and its Run variants higher up.
        /// </summary>
        private ushort m_ATO_BW_Wind;
        private ushort m_SPD_BW_Wind;
        private ushort m_ATO_CCW_BW;
        private ushort m_TailWind_SPD_BW;

        /// <summary>
        /// Every notifying property shares this shape: store first, then notify. A handler that
        /// reads StartParam_MotorLoopRPM inside its PropertyChanged callback therefore already sees
        /// the new value; swapping the two steps would make handlers read the old one.
        /// </summary>
        public ushort StartParam_MotorLoopRPM
        {
            get { return m_MotorLoopRPM; }
            set
            {
                m_MotorLoopRPM = value;
                // The literal must match the property name exactly, because a subscriber compares
                // PropertyChangedEventArgs.PropertyName against the names it watches. A typo
                // raises an event no listener recognizes, and renaming the property without
                // updating the string stops refreshes without any error. The event fires even when
                // the value is unchanged, since the setter does no comparison.
                OnPropertyChanged("StartParam_MotorLoopRPM");
            }
        }

        /// <summary>
        /// Two separate stall counters are kept, one for Tailwind and one for Static, each a ushort
        /// 0–65535, and neither setter looks at the other.
        /// </summary>
        public ushort Protection_StallCountTailwind
        {
            get { return m_StallCountTailwind; }
            set
            {
                m_StallCountTailwind = value;
                OnPropertyChanged("Protection_StallCountTailwind");
            }
        }

        public ushort Protection_StallCountStatic
        {
            get { return m_StallCountStatic; }
            set
            {
                m_StallCountStatic = value;
                OnPropertyChanged("Protection_StallCountStatic");
            }
        }

        /// <summary>
        /// A double, so fractional values and also NaN or infinities are stored exactly as given;
        /// the setter applies no range check.
        /// </summary>
        public double FG
        {
            get { return m_FG; }
            set
            {
                m_FG = value;
                OnPropertyChanged("FG");
            }
        }

        /// <summary>
        /// ATO_BW and ATO_BW_Run through ATO_BW_Run4 are six independent ushort values with no
        /// ordering enforced between them. Each setter notifies only under its own name, so a
        /// listener watching one is not told when another changes.
        /// </summary>
        public ushort ATO_BW
        {
            get { return m_ATO_BW; }
            set
            {
                m_ATO_BW = value;
                OnPropertyChanged("ATO_BW");
            }
        }

        public ushort ATO_BW_Run
        {
            get { return m_ATO_BW_Run; }
            set
            {
                m_ATO_BW_Run = value;
                OnPropertyChanged("ATO_BW_Run");
            }
        }

        public ushort ATO_BW_Run1
        {
            get { return m_ATO_BW_Run1; }
            set
            {
                m_ATO_BW_Run1 = value;
                OnPropertyChanged("ATO_BW_Run1");
            }
        }

        public ushort ATO_BW_Run2
        {
            get { return m_ATO_BW_Run2; }
            set
            {
                m_ATO_BW_Run2 = value;
                OnPropertyChanged("ATO_BW_Run2");
            }
        }

        public ushort ATO_BW_Run3
        {
            get { return m_ATO_BW_Run3; }
            set
            {
                m_ATO_BW_Run3 = value;
                OnPropertyChanged("ATO_BW_Run3");
            }
        }

        public ushort ATO_BW_Run4
        {
            get { return m_ATO_BW_Run4; }
            set
            {
                m_ATO_BW_Run4 = value;
                OnPropertyChanged("ATO_BW_Run4");
            }
        }

        /// <summary>
        /// The *Enable properties from here on are bytes rather than bools, so any value 0–255 is
        /// accepted; the meaning of a nonzero value other than 1 is left to whatever reads it.
        /// </summary>
        public byte HPFCOL_Enable
        {
            get { return m_HPFCOL_Enable; }
            set
            {
                m_HPFCOL_Enable = value;
                OnPropertyChanged("HPFCOL_Enable");
            }
        }

        public byte HPFCOL_SWCRC_Enable
        {
            get { return m_HPFCOL_SWCRC_Enable; }
            set
            {
                m_HPFCOL_SWCRC_Enable = value;
                OnPropertyChanged("HPFCOL_SWCRC_Enable");
            }
        }

        public byte OverModulationEnable
        {
            get { return m_OverModulationEnable; }
            set
            {
                m_OverModulationEnable = value;
                OnPropertyChanged("OverModulationEnable");
            }
        }

        /// <summary>
        /// Stored as a raw byte; this class defines no named values for it, so every reader must
        /// agree on the numbering.
        /// </summary>
        public byte MotorDirection
        {
            get { return m_MotorDirection; }
            set
            {
                m_MotorDirection = value;
                OnPropertyChanged("MotorDirection");
            }
        }

        public byte MotorAlignEnable
        {
            get { return m_MotorAlignEnable; }
            set
            {
                m_MotorAlignEnable = value;
                OnPropertyChanged("MotorAlignEnable");
            }
        }

        public byte CurrLimitEnable
        {
            get { return m_CurrLimitEnable; }
            set
            {
                m_CurrLimitEnable = value;
                OnPropertyChanged("CurrLimitEnable");
            }
        }

        public byte WattLimitEnable
        {
            get { return m_WattLimitEnable; }
            set
            {
                m_WattLimitEnable = value;
                OnPropertyChanged("WattLimitEnable");
            }
        }

        public byte VoltProcEnable
        {
            get { return m_VoltProcEnable; }
            set
            {
                m_VoltProcEnable = value;
                OnPropertyChanged("VoltProcEnable");
            }
        }

        public byte StallProcEnable
        {
            get { return m_StallProcEnable; }
            set
            {
                m_StallProcEnable = value;
                OnPropertyChanged("StallProcEnable");
            }
        }

        public byte StallRetryStartEnable
        {
            get { return m_StallRetryStartEnable; }
            set
            {
                m_StallRetryStartEnable = value;
                OnPropertyChanged("StallRetryStartEnable");
            }
        }

        /// <summary>
        /// Another raw byte selector; SpeedControl_NoneModeSpeed further down is a separate ushort,
        /// and no code here links it to this value.
        /// </summary>
        public byte SpeedMode
        {
            get { return m_SpeedMode; }
            set
            {
                m_SpeedMode = value;
                OnPropertyChanged("SpeedMode");
            }
        }

        public byte PWMInvertEnable
        {
            get { return m_PWMInvertEnable; }
            set
            {
                m_PWMInvertEnable = value;
                OnPropertyChanged("PWMInvertEnable");
            }
        }

        public byte MotorShutDownEnable
        {
            get { return m_MotorShutDownEnable; }
            set
            {
                m_MotorShutDownEnable = value;
                OnPropertyChanged("MotorShutDownEnable");
            }
        }

        public byte RotateSignalType
        {
            get { return m_RotateSignalType; }
            set
            {
                m_RotateSignalType = value;
                OnPropertyChanged("RotateSignalType");
            }
        }

        /// <summary>
        /// Byte, so only whole numbers 0–255.
        /// </summary>
        public byte MotorDiameter
        {
            get { return m_MotorDiameter; }
            set
            {
                m_MotorDiameter = value;
                OnPropertyChanged("MotorDiameter");
            }
        }

        public byte HW_AmpGain
        {
            get { return m_HW_AmpGain; }
            set
            {
                m_HW_AmpGain = value;
                OnPropertyChanged("HW_AmpGain");
            }
        }

        /// <summary>
        /// A raw byte mode value, set independently of HW_AmpGain and of the HardwareParam_
        /// doubles.
        /// </summary>
        public byte HW_RVMode
        {
            get { return m_HW_RVMode; }
            set
            {
                m_HW_RVMode = value;
                OnPropertyChanged("HW_RVMode");
            }
        }

        public byte MotorBrakeMode
        {
            get { return m_MotorBrakeMode; }
            set
            {
                m_MotorBrakeMode = value;
                OnPropertyChanged("MotorBrakeMode");
            }
        }

        public byte CurrLimitSource
        {
            get { return m_CurrLimitSource; }
            set
            {
                m_CurrLimitSource = value;
                OnPropertyChanged("CurrLimitSource");
            }
        }

        /// <summary>
        /// SpeedKP and SpeedKI are independent doubles. The TailWind_ gain properties below use
        /// separate fields, so changing one set never alters the other.
        /// </summary>
        public double SpeedKP
        {
            get { return m_SpeedKP; }
            set
            {
                m_SpeedKP = value;
                OnPropertyChanged("SpeedKP");
            }
        }

        public double SpeedKI
        {
            get { return m_SpeedKI; }
            set
            {
                m_SpeedKI = value;
                OnPropertyChanged("SpeedKI");
            }
        }

        /// <summary>
        /// Declared apart from HPFCOL_Enable and HPFCOL_SWCRC_Enable, with its own field and
        /// notification name; setting it does not notify the other two.
        /// </summary>
        public byte HPFCOL_Data
        {
            get { return m_HPFCOL_Data; }
            set
            {
                m_HPFCOL_Data = value;
                OnPropertyChanged("HPFCOL_Data");
            }
        }

        /// <summary>
        /// Public name MotorParam_PolePairs over field m_PolePairs, and zero is accepted, as on a
        /// fresh instance. Setting 4 stores 4 and raises PropertyChanged with PropertyName
        /// "MotorParam_PolePairs", after which a bound listener reading the getter gets 4.
        /// </summary>
        public byte MotorParam_PolePairs
        {
            get { return m_PolePairs; }
            set
            {
                m_PolePairs = value;
                OnPropertyChanged("MotorParam_PolePairs");
            }
        }

        public double MotorParam_RS
        {
            get { return m_RS; }
            set
            {
                m_RS = value;
                OnPropertyChanged("MotorParam_RS");
            }
        }

        public double MotorParam_LD
        {
            get { return m_LD; }
            set
            {
                m_LD = value;
                OnPropertyChanged("MotorParam_LD");
            }
        }

        public double MotorParam_Ke
        {
            get { return m_Ke; }
            set
            {
                m_Ke = value;
                OnPropertyChanged("MotorParam_Ke");
            }
        }

        /// <summary>
        /// The HardwareParam_ doubles accept any double, including zero and negatives, and this
        /// class performs no arithmetic with them.
        /// </summary>
        public double HardwareParam_HW_RSHUNT
        {
            get { return m_HW_RSHUNT; }
            set
            {
                m_HW_RSHUNT = value;
                OnPropertyChanged("HardwareParam_HW_RSHUNT");
            }
        }

        public double HardwareParam_RV1
        {
            get { return m_RV1; }
            set
            {
                m_RV1 = value;
                OnPropertyChanged("HardwareParam_RV1");
            }
        }

        public double HardwareParam_RV2
        {
            get { return m_RV2; }
            set
            {
                m_RV2 = value;
                OnPropertyChanged("HardwareParam_RV2");
            }
        }

        public byte DriverSignal_PwmFrequency
        {
            get { return m_PwmFrequency; }
            set
            {
                m_PwmFrequency = value;
                OnPropertyChanged("DriverSignal_PwmFrequency");
            }
        }

        public double DriverSignal_PwmDeadTime
        {
            get { return m_PwmDeadTime; }
            set
            {
                m_PwmDeadTime = value;
                OnPropertyChanged("DriverSignal_PwmDeadTime");
            }
        }

        /// <summary>
        /// The property name says WindTime while the field is m_MinWindTime; the notification below
        /// uses the property name, which is what a subscriber sees.
        /// </summary>
        public double DriverSignal_PwmWindTime
        {
            get { return m_MinWindTime; }
            set
            {
                m_MinWindTime = value;
                OnPropertyChanged("DriverSignal_PwmWindTime");
            }
        }


        /// <summary>
        /// The StartParam_ values from here on have mixed widths: bytes for MotorOpenAccCnt and
        /// MotorOmegaRampAcc, ushorts for the delay, accelerations and RPM, and doubles for the IQ
        /// currents. The setters otherwise behave identically.
        /// </summary>
        public ushort StartParam_StartDelayTime
        {
            get { return m_StartDelayTime; }
            set
            {
                m_StartDelayTime = value;
                OnPropertyChanged("StartParam_StartDelayTime");
            }
        }

        public byte StartParam_MotorOpenAccCnt
        {
            get { return m_MotorOpenAccCnt; }
            set
            {
                m_MotorOpenAccCnt = value;
                OnPropertyChanged("StartParam_MotorOpenAccCnt");
            }
        }

        public byte StartParam_MotorOmegaRampAcc
        {
            get { return m_MotorOmegaRampAcc; }
            set
            {
                m_MotorOmegaRampAcc = value;
                OnPropertyChanged("StartParam_MotorOmegaRampAcc");
            }
        }

        public ushort StartParam_MotorOpenAcc
        {
            get { return m_MotorOpenAcc; }
            set
            {
                m_MotorOpenAcc = value;
                OnPropertyChanged("StartParam_MotorOpenAcc");
            }
        }

        public ushort StartParam_MotorOmegaAccMin
        {
            get { return m_MotorOmegaAccMin; }
            set
            {
                m_MotorOmegaAccMin = value;
                OnPropertyChanged("StartParam_MotorOmegaAccMin");
            }
        }

        public ushort StartParam_MotorOmegaAccEnd
        {
            get { return m_MotorOmegaAccEnd; }
            set
            {
                m_MotorOmegaAccEnd = value;
                OnPropertyChanged("StartParam_MotorOmegaAccEnd");
            }
        }

        /// <summary>
        /// StartParam_IQStartCur and StartParam_IQRunCur are independent doubles; neither is
        /// limited by the other or by CurLimit_Threshold.
        /// </summary>
        public double StartParam_IQStartCur
        {
            get { return m_IQStartCur; }
            set
            {
                m_IQStartCur = value;
                OnPropertyChanged("StartParam_IQStartCur");
            }
        }

        public double StartParam_IQRunCur
        {
            get { return m_IQRunCur; }
            set
            {
                m_IQRunCur = value;
                OnPropertyChanged("StartParam_IQRunCur");
            }
        }

        public ushort StartParam_MotorSpeedSmominRPM
        {
            get { return m_MotorSpeedSmominRPM; }
            set
            {
                m_MotorSpeedSmominRPM = value;
                OnPropertyChanged("StartParam_MotorSpeedSmominRPM");
            }
        }

        /// <summary>
        /// A signed byte, so a value such as -30 is stored unchanged, while -129 cannot be held
        /// without a wrapping cast.
        /// </summary>
        public sbyte SpeedRunSet_SMOOffsetDegree
        {
            get { return m_SMOOffsetDegree; }
            set
            {
                m_SMOOffsetDegree = value;
                OnPropertyChanged("SpeedRunSet_SMOOffsetDegree");
            }
        }

        public byte SpeedRunSet_SpeedRefreshTime
        {
            get { return m_SpeedRefreshTime; }
            set
            {
                m_SpeedRefreshTime = value;
                OnPropertyChanged("SpeedRunSet_SpeedRefreshTime");
            }
        }

        /// <summary>
        /// SOUTMIN and SOUTMAX are set independently and never compared, so a caller can store a
        /// minimum larger than the maximum; any ordering must be checked outside this class.
        /// </summary>
        public double SpeedRunSet_SOUTMIN
        {
            get { return m_SOUTMIN; }
            set
            {
                m_SOUTMIN = value;
                OnPropertyChanged("SpeedRunSet_SOUTMIN");
            }
        }

        public double SpeedRunSet_SOUTMAX
        {
            get { return m_SOUTMAX; }
            set
            {
                m_SOUTMAX = value;
                OnPropertyChanged("SpeedRunSet_SOUTMAX");
            }
        }

        /// <summary>
        /// The Align_ group stores time as a ushort, angle as a signed short and the two DQ values
        /// as doubles; Align_AlignDQMaxValue is not used to cap Align_AlignDQValue here.
        /// </summary>
        public ushort Align_AlignTime
        {
            get { return m_AlignTime; }
            set
            {
                m_AlignTime = value;
                OnPropertyChanged("Align_AlignTime");
            }
        }

        public short Align_AlignAngle
        {
            get { return m_AlignAngle; }
            set
            {
                m_AlignAngle = value;
                OnPropertyChanged("Align_AlignAngle");
            }
        }

        public double Align_AlignDQValue
        {
            get { return m_AlignDQValue; }
            set
            {
                m_AlignDQValue = value;
                OnPropertyChanged("Align_AlignDQValue");
            }
        }

        public double Align_AlignDQMaxValue
        {
            get { return m_AlignDQMaxValue; }
            set
            {
                m_AlignDQMaxValue = value;
                OnPropertyChanged("Align_AlignDQMaxValue");
            }
        }

        /// <summary>
        /// A double, while the WattLimit_ pair below uses byte and ushort, so only the current
        /// threshold can carry a fraction.
        /// </summary>
        public double CurLimit_Threshold
        {
            get { return m_CurLimitThreshold; }
            set
            {
                m_CurLimitThreshold = value;
                OnPropertyChanged("CurLimit_Threshold");
            }
        }

        /// <summary>
        /// Byte, 0–255 only.
        /// </summary>
        public byte WattLimit_DecValue
        {
            get { return m_WattLimitDecValue; }
            set
            {
                m_WattLimitDecValue = value;
                OnPropertyChanged("WattLimit_DecValue");
            }
        }

        public ushort WattLimit_Threshold
        {
            get { return m_WattLimitThreshold; }
            set
            {
                m_WattLimitThreshold = value;
                OnPropertyChanged("WattLimit_Threshold");
            }
        }

        /// <summary>
        /// TailWind_TailWindStartSpeed and TailWind_WindHighSpeedThreshold are both ushort and are
        /// not compared with each other.
        /// </summary>
        public ushort TailWind_TailWindStartSpeed
        {
            get { return m_TailWindStartSpeed; }
            set
            {
                m_TailWindStartSpeed = value;
                OnPropertyChanged("TailWind_TailWindStartSpeed");
            }
        }

        public ushort TailWind_WindHighSpeedThreshold
        {
            get { return m_WindHighSpeedThreshold; }
            set
            {
                m_WindHighSpeedThreshold = value;
                OnPropertyChanged("TailWind_WindHighSpeedThreshold");
            }
        }

        public ushort TailWind_TailWindAlignTime
        {
            get { return m_TailWindAlignTime; }
            set
            {
                m_TailWindAlignTime = value;
                OnPropertyChanged("TailWind_TailWindAlignTime");
            }
        }

        public double TailWind_TailWindDQKP
        {
            get { return m_TailWindDQKP; }
            set
            {
                m_TailWindDQKP = value;
                OnPropertyChanged("TailWind_TailWindDQKP");
            }
        }

        public double TailWind_TailWindDQKI
        {
            get { return m_TailWindDQKI; }
            set
            {
                m_TailWindDQKI = value;
                OnPropertyChanged("TailWind_TailWindDQKI");
            }
        }

        public double TailWind_TailWindSpeedKp
        {
            get { return m_TailWindSpeedKp; }
            set
            {
                m_TailWindSpeedKp = value;
                OnPropertyChanged("TailWind_TailWindSpeedKp");
            }
        }

        public double TailWind_TailWindSpeedKi
        {
            get { return m_TailWindSpeedKi; }
            set
            {
                m_TailWindSpeedKi = value;
                OnPropertyChanged("TailWind_TailWindSpeedKi");
            }
        }

        /// <summary>
        /// TailWind_DQKPTailWind and TailWind_DQKITailWind are distinct from TailWind_TailWindDQKP
        /// and TailWind_TailWindDQKI above despite the similar names. Each pair has its own fields,
        /// and setting one pair leaves the other untouched.
        /// </summary>
        public double TailWind_DQKPTailWind
        {
            get { return m_DQKPTailWind; }
            set
            {
                m_DQKPTailWind = value;
                OnPropertyChanged("TailWind_DQKPTailWind");
            }
        }

        public double TailWind_DQKITailWind
        {
            get { return m_DQKITailWind; }
            set
            {
                m_DQKITailWind = value;
                OnPropertyChanged("TailWind_DQKITailWind");
            }
        }

        public double TailWind_IQTailWindCCWRunCur
        {
            get { return m_IQTailWindCCWRunCur; }
            set
            {
                m_IQTailWindCCWRunCur = value;
                OnPropertyChanged("TailWind_IQTailWindCCWRunCur");
            }
        }

        public double Protection_OverSoftCurValue
        {
            get { return m_OverSoftCurValue; }
            set
            {
                m_OverSoftCurValue = value;
                OnPropertyChanged("Protection_OverSoftCurValue");
            }
        }

        public ushort Protection_OverCurRecoverTime
        {
            get { return m_OverCurRecoverTime; }
            set
            {
                m_OverCurRecoverTime = value;
                OnPropertyChanged("Protection_OverCurRecoverTime");
            }
        }

        /// <summary>
        /// The four voltage thresholds, OverProtect, OverRecover, UnderRecover and UnderProtect,
        /// are independent doubles. No code here keeps the protect and recover levels in any order,
        /// so a caller must do that itself.
        /// </summary>
        public double Protection_OverProtectVol
        {
            get { return m_OverProtectVol; }
            set
            {
                m_OverProtectVol = value;
                OnPropertyChanged("Protection_OverProtectVol");
            }
        }

        public double Protection_OverRecoverVol
        {
            get { return m_OverRecoverVol; }
            set
            {
                m_OverRecoverVol = value;
                OnPropertyChanged("Protection_OverRecoverVol");
            }
        }

        public double Protection_UnderRecoverVol
        {
            get { return m_UnderRecoverVol; }
            set
            {
                m_UnderRecoverVol = value;
                OnPropertyChanged("Protection_UnderRecoverVol");
            }
        }

        public double Protection_UnderProtectVol
        {
            get { return m_UnderProtectVol; }
            set
            {
                m_UnderProtectVol = value;
                OnPropertyChanged("Protection_UnderProtectVol");
            }
        }

        /// <summary>
        /// A ushort time, while the stall sensitivity and retry count that follow are bytes limited
        /// to 0–255.
        /// </summary>
        public ushort Protection_StallRecoverTime
        {
            get { return m_StallRecoverTime; }
            set
            {
                m_StallRecoverTime = value;
                OnPropertyChanged("Protection_StallRecoverTime");
            }
        }

        public byte Protection_StallSensitivity
        {
            get { return m_StallSensitivity; }
            set
            {
                m_StallSensitivity = value;
                OnPropertyChanged("Protection_StallSensitivity");
            }
        }

        public byte Protection_StallRetryStartCount
        {
            get { return m_StallRetryStartCount; }
            set
            {
                m_StallRetryStartCount = value;
                OnPropertyChanged("Protection_StallRetryStartCount");
            }
        }

        /// <summary>
        /// A double like Protection_OverSoftCurValue, and like it not linked to the other
        /// over-current settings here.
        /// </summary>
        public double Protection_DACOverCurValue
        {
            get { return m_DACOverCurValue; }
            set
            {
                m_DACOverCurValue = value;
                OnPropertyChanged("Protection_DACOverCurValue");
            }
        }

        public ushort SpeedControl_NoneModeSpeed
        {
            get { return m_NoneModeSpeed; }
            set
            {
                m_NoneModeSpeed = value;
                OnPropertyChanged("SpeedControl_NoneModeSpeed");
            }
        }

        /// <summary>
        /// The two duty thresholds are doubles, while SpeedControl_PwmMinDuty and
        /// SpeedControl_PwmMaxDuty below are bytes, and no conversion between them exists here.
        /// </summary>
        public double SpeedControl_PwmDutyTurnOFF
        {
            get { return m_PwmDutyTurnOFF; }
            set
            {
                m_PwmDutyTurnOFF = value;
                OnPropertyChanged("SpeedControl_PwmDutyTurnOFF");
            }
        }

        public double SpeedControl_PwmDutyTurnON
        {
            get { return m_PwmDutyTurnON; }
            set
            {
                m_PwmDutyTurnON = value;
                OnPropertyChanged("SpeedControl_PwmDutyTurnON");
            }
        }

        /// <summary>
        /// Minimum and maximum speed are set independently, and nothing here prevents a minimum
        /// above the maximum.
        /// </summary>
        public ushort SpeedControl_MotorMinSpeed
        {
            get { return m_MotorMinSpeed; }
            set
            {
                m_MotorMinSpeed = value;
                OnPropertyChanged("SpeedControl_MotorMinSpeed");
            }
        }

        public ushort SpeedControl_MotorMaxSpeed
        {
            get { return m_MotorMaxSpeed; }
            set
            {
                m_MotorMaxSpeed = value;
                OnPropertyChanged("SpeedControl_MotorMaxSpeed");
            }
        }

        /// <summary>
        /// Byte duty limits, 0–255, also not compared with each other.
        /// </summary>
        public byte SpeedControl_PwmMinDuty
        {
            get { return m_PwmMinDuty; }
            set
            {
                m_PwmMinDuty = value;
                OnPropertyChanged("SpeedControl_PwmMinDuty");
            }
        }

        public byte SpeedControl_PwmMaxDuty
        {
            get { return m_PwmMaxDuty; }
            set
            {
                m_PwmMaxDuty = value;
                OnPropertyChanged("SpeedControl_PwmMaxDuty");
            }
        }

        /// <summary>
        /// Unlike the Input and Output properties that follow, this one raises PropertyChanged when
        /// set.
        /// </summary>
        public byte PointNum
        {
            get { return m_PointNum; }
            set
            {
                m_PointNum = value;
                OnPropertyChanged("PointNum");
            }
        }

        /// <summary>
        /// These expression-bodied properties skip OnPropertyChanged, so a binding that relies on
        /// PropertyChanged does not refresh when they are set, and listeners must re-read them.
        /// </summary>
        public double Input1 { get => m_Input1; set => m_Input1 = value; }
        public double Input2 { get => m_Input2; set => m_Input2 = value; }
        public double Input3 { get => m_Input3; set => m_Input3 = value; }
        public double Input4 { get => m_Input4; set => m_Input4 = value; }
        public double Input5 { get => m_Input5; set => m_Input5 = value; }
        public double Input6 { get => m_Input6; set => m_Input6 = value; }
        public double Input7 { get => m_Input7; set => m_Input7 = value; }
        public double Input8 { get => m_Input8; set => m_Input8 = value; }
        public double Input9 { get => m_Input9; set => m_Input9 = value; }
        public double Input10 { get => m_Input10; set => m_Input10 = value; }
        public double Input11 { get => m_Input11; set => m_Input11 = value; }
        public double Input12 { get => m_Input12; set => m_Input12 = value; }
        public double Input13 { get => m_Input13; set => m_Input13 = value; }
        public double Input14 { get => m_Input14; set => m_Input14 = value; }
        public double Input15 { get => m_Input15; set => m_Input15 = value; }
        public double Input16 { get => m_Input16; set => m_Input16 = value; }
        public double Input17 { get => m_Input17; set => m_Input17 = value; }
        public double Input18 { get => m_Input18; set => m_Input18 = value; }
        public double Input19 { get => m_Input19; set => m_Input19 = value; }
        public double Input20 { get => m_Input20; set => m_Input20 = value; }
        public double Input21 { get => m_Input21; set => m_Input21 = value; }
        public double Input22 { get => m_Input22; set => m_Input22 = value; }
        public double Input23 { get => m_Input23; set => m_Input23 = value; }
        public double Input24 { get => m_Input24; set => m_Input24 = value; }
        public double Input25 { get => m_Input25; set => m_Input25 = value; }
        /// <summary>
        /// The uint outputs use the same non-notifying pattern, so setting any of them raises no
        /// event.
        /// </summary>
        public uint Output1 { get => m_Output1; set => m_Output1 = value; }
        public uint Output2 { get => m_Output2; set => m_Output2 = value; }
        public uint Output3 { get => m_Output3; set => m_Output3 = value; }
        public uint Output4 { get => m_Output4; set => m_Output4 = value; }
        public uint Output5 { get => m_Output5; set => m_Output5 = value; }
        public uint Output6 { get => m_Output6; set => m_Output6 = value; }
        public uint Output7 { get => m_Output7; set => m_Output7 = value; }
        public uint Output8 { get => m_Output8; set => m_Output8 = value; }
        public uint Output9 { get => m_Output9; set => m_Output9 = value; }
        public uint Output10 { get => m_Output10; set => m_Output10 = value; }
        public uint Output11 { get => m_Output11; set => m_Output11 = value; }
        public uint Output12 { get => m_Output12; set => m_Output12 = value; }
        public uint Output13 { get => m_Output13; set => m_Output13 = value; }
        public uint Output14 { get => m_Output14; set => m_Output14 = value; }
        public uint Output15 { get => m_Output15; set => m_Output15 = value; }
        public uint Output16 { get => m_Output16; set => m_Output16 = value; }
        public uint Output17 { get => m_Output17; set => m_Output17 = value; }
        public uint Output18 { get => m_Output18; set => m_Output18 = value; }
        public uint Output19 { get => m_Output19; set => m_Output19 = value; }
        public uint Output20 { get => m_Output20; set => m_Output20 = value; }
        public uint Output21 { get => m_Output21; set => m_Output21 = value; }
        public uint Output22 { get => m_Output22; set => m_Output22 = value; }
        public uint Output23 { get => m_Output23; set => m_Output23 = value; }
        public uint Output24 { get => m_Output24; set => m_Output24 = value; }
        public uint Output25 { get => m_Output25; set => m_Output25 = value; }
        /// <summary>
        /// BaseSpeed is a uint and raises no event.
        /// </summary>
        public uint BaseSpeed { get => m_BaseSpeed; set => m_BaseSpeed = value; }
        /// <summary>
        /// The wind bandwidth properties are ushort and raise no event either; ATO_BW_Wind and
        /// ATO_CCW_BW are separate from ATO_BW and the notifying bandwidth properties above.
        /// </summary>
        public ushort ATO_BW_Wind { get => m_ATO_BW_Wind; set => m_ATO_BW_Wind = value; }
        public ushort SPD_BW_Wind { get => m_SPD_BW_Wind; set => m_SPD_BW_Wind = value; }
        public ushort ATO_CCW_BW { get => m_ATO_CCW_BW; set => m_ATO_CCW_BW = value; }
        public ushort TailWind_SPD_BW { get => m_TailWind_SPD_BW; set => m_TailWind_SPD_BW = value; }

        /// <summary>
        /// The standard INotifyPropertyChanged event, which is null while no handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, so derived classes can raise the event for their own properties. It forwards
        /// only a name, never the old or new value, so handlers read the property again to get the
        /// value.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Skips the call while no handler is subscribed, which avoids invoking a null delegate
            // on a fresh instance before any listener attaches.
            if (PropertyChanged != null)
            {
                // The sender is this instance, so one handler can serve several instances and tell
                // them apart; each call builds new args carrying the given name as PropertyName.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
