/*
 * Holds a set of values named as motor parameters, each in a private field that starts at zero and
 * is exposed through a public property. Most setters store the value and then call
 * OnPropertyChanged with the property's own name. That raises PropertyChanged so that listeners
 * can re-read the value. RDReverseEn, PwmOffMode, AdvancedFunc, Input1 to Input11, Output1 to
 * Output11 and FakeFG1 to FakeFG10 only store the value. No setter checks a range or compares
 * against the old value, so there is no required call order and each assignment takes effect at
 * once.
 */
using System;
using System.ComponentModel;

namespace RenvaZo
{
    /// <summary>
    /// Getters return exactly what was last assigned, because nothing here converts, scales or
    /// validates. The type of each property alone fixes what values it can hold.
    /// </summary>
    public class CSCoolFan_58:INotifyPropertyChanged
    {
        #region INotifyPropertyChanged接口
        /// <summary>
        /// Raised only after the backing field has been updated, so a handler that reads the
        /// property back inside the event sees the new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A listener identifies the changed property by this plain string. It must match the
        /// property name exactly: a misspelled or stale name after a rename raises no error, but
        /// listeners bound to the real name never refresh.
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            // With no subscribers the event field is null, so this check skips the call instead of
            // throwing a NullReferenceException when a property is set before anything has
            // subscribed.
            if (PropertyChanged != null)
            {
                // Passes this instance as the sender, so one handler subscribed to several
                // instances can tell which object changed.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Motor Parms
        
        /// <summary>
        /// A byte holds 0 to 255; a caller converting from int must cast, and an unchecked cast
        /// wraps rather than clamping, so (byte)300 stores 44.
        /// </summary>
        private byte m_TailWindDetect = 0;

        public byte TailWindDetect
        {
            get { return m_TailWindDetect; }
            // The notification fires on every assignment, even when the new value equals the
            // stored one. Writing 5 over 5 still makes every listener re-read.
            set { m_TailWindDetect = value; OnPropertyChanged("TailWindDetect"); }
        }

        /// <summary>
        /// UInt16 holds 0 to 65535. An unchecked cast from a larger int wraps, so (UInt16)70000 is
        /// stored as 4464.
        /// </summary>
        private UInt16 m_TailWindTime = 0x0000;

        public UInt16 TailWindTime
        {
            get { return m_TailWindTime; }
            set { m_TailWindTime = value; OnPropertyChanged("TailWindTime"); }
        }

        private UInt16 m_THWindSpeed = 0x0000;

        public UInt16 THWindSpeed
        {
            get { return m_THWindSpeed; }
            set { m_THWindSpeed = value; OnPropertyChanged("THWindSpeed"); }
        }

        private UInt16 m_HeadWindSpeed = 0x0000;

        public UInt16 HeadWindSpeed
        {
            get { return m_HeadWindSpeed; }
            set { m_HeadWindSpeed = value; OnPropertyChanged("HeadWindSpeed"); }
        }

        /// <summary>
        /// Like the other byte fields it starts at 0x00, which is simply zero.
        /// </summary>
        private byte m_OperationVoltage = 0x00;

        public byte OperationVoltage
        {
            get { return m_OperationVoltage; }
            set { m_OperationVoltage = value; OnPropertyChanged("OperationVoltage"); }
        }

        private byte m_DeadTime = 0x00;

        public byte DeadTime
        {
            get { return m_DeadTime; }
            set { m_DeadTime = value; OnPropertyChanged("DeadTime"); }
        }

        /// <summary>
        /// The three-digit literal 0x000 is still zero; the field's UInt16 type, not the literal's
        /// width, sets the 0 to 65535 range.
        /// </summary>
        private UInt16 m_PwmFreq = 0x000;

        public UInt16 PwmFreq
        {
            get { return m_PwmFreq; }
            set { m_PwmFreq = value; OnPropertyChanged("PwmFreq"); }
        }


        private byte m_SpeedRegulation = 0x00;

        public byte SpeedRegulation
        {
            get { return m_SpeedRegulation; }
            set { m_SpeedRegulation = value; OnPropertyChanged("SpeedRegulation"); }
        }


        private byte m_SpeedDirection = 0x00;

        public byte SpeedDirection
        {
            get { return m_SpeedDirection; }
            set { m_SpeedDirection = value; OnPropertyChanged("SpeedDirection"); }
        }

        private byte m_Rotation = 0x00;

        public byte Rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; OnPropertyChanged("Rotation"); }
        }


        private byte m_HallMode = 0x00;

        public byte HallMode
        {
            get { return m_HallMode; }
            set { m_HallMode = value; OnPropertyChanged("HallMode"); }
        }

        /// <summary>
        /// Unlike the fields around it, this one is public and has no property wrapper. Code reads
        /// and writes it directly, so no PropertyChanged is raised for it.
        /// </summary>
        public byte m_HallHysMode = 0x00;

        private byte m_HallFilterMode = 0x00;

        private byte m_MotorCtrlMode = 0x00;

        private byte m_DirectRotation = 0x00;

        private byte m_DecayMode = 0x00;

        private byte m_PwmFreqRange = 0x00;

        private byte m_SignalOut = 0x00;

        public byte SignalOut
        {
            get { return m_SignalOut; }
            set { m_SignalOut = value; OnPropertyChanged("SignalOut"); }
        }

        private byte m_RDReverseEn = 0x00;

        public byte RDReverseEn
        {
            get { return m_RDReverseEn; }
            // This setter stores the value without calling OnPropertyChanged. A listener learns of
            // a new value only by reading the property again on its own.
            set { m_RDReverseEn = value; }
        }

        /// <summary>
        /// The lower bound of 0 is built into UInt16, so no negative value can be stored; nothing
        /// else limits it.
        /// </summary>
        private UInt16 m_LowAlarmSpeedRD = 0x0000;

        public UInt16 LowAlarmSpeedRD
        {
            get { return m_LowAlarmSpeedRD; }
            set { m_LowAlarmSpeedRD = value; OnPropertyChanged("LowAlarmSpeedRD"); }
        }

        private UInt16 m_AlarmSpeedTime = 0x0000;

        public UInt16 AlarmSpeedTime
        {
            get { return m_AlarmSpeedTime; }
            set { m_AlarmSpeedTime = value; OnPropertyChanged("AlarmSpeedTime"); }
        }

        /// <summary>
        /// Any byte is accepted, including 0; nothing here prevents a zero being stored in either
        /// of this pair.
        /// </summary>
        private byte m_FGMult = 0x00;

        public byte FGMult
        {
            get { return m_FGMult; }
            set { m_FGMult = value; OnPropertyChanged("FGMult"); }
        }

        private byte m_FGDivision = 0x00;

        public byte FGDivision
        {
            get { return m_FGDivision; }
            set { m_FGDivision = value; OnPropertyChanged("FGDivision"); }
        }

        private byte m_Timer1Psc = 0x00;

        /// <summary>
        /// Every value from 0 to 255 is stored as given; nothing here maps it onto a fixed set of
        /// choices.
        /// </summary>
        private byte m_ControlMode = 0x00;

        public byte ControlMode
        {
            get { return m_ControlMode; }
            set { m_ControlMode = value; OnPropertyChanged("ControlMode"); }
        }

        private UInt16 m_SpeedBase = 0x0000;

        public UInt16 SpeedBase
        {
            get { return m_SpeedBase; }
            set { m_SpeedBase = value; OnPropertyChanged("SpeedBase"); }
        }

        private byte m_PolePair = 0x00;

        public byte PolePair
        {
            get { return m_PolePair; }
            set { m_PolePair = value; OnPropertyChanged("PolePair"); }
        }


        /// <summary>
        /// Float properties accept any float, including negative values, NaN and infinity, because
        /// the setter stores without checks.
        /// </summary>
        private float m_KP = 0.0f;

        public float KP
        {
            get { return m_KP; }
            set { m_KP = value; OnPropertyChanged("KP"); }
        }

        private float m_KI = 0.0f;

        public float KI
        {
            get { return m_KI; }
            set { m_KI = value; OnPropertyChanged("KI"); }
        }

        /// <summary>
        /// UKMax and UKMin are set independently, and nothing here keeps UKMin at or below UKMax.
        /// Assigning 10 to UKMin and 5 to UKMax leaves them in that crossed order.
        /// </summary>
        private float m_UKMax = 0.0f;

        public float UKMax
        {
            get { return m_UKMax; }
            set { m_UKMax = value; OnPropertyChanged("UKMax"); }
        }

        private float m_UKMin = 0.0f;

        public float UKMin
        {
            get { return m_UKMin; }
            set { m_UKMin = value; OnPropertyChanged("UKMin"); }
        }


        private byte m_TimeStartPwmRamp = 0x00;

        public byte TimeStartPwmRamp
        {
            get { return m_TimeStartPwmRamp; }
            set { m_TimeStartPwmRamp = value; OnPropertyChanged("TimeStartPwmRamp"); }
        }

        private byte m_TimeRunPwmRamp = 0x00;

        public byte TimeRunPwmRamp
        {
            get { return m_TimeRunPwmRamp; }
            set { m_TimeRunPwmRamp = value; OnPropertyChanged("TimeRunPwmRamp"); }
        }

        /// <summary>
        /// The increase and decrease values are separate floats with no sign rule. A negative
        /// number is stored as it is.
        /// </summary>
        private float m_IncDeltaSpd = 0.0f;

        public float IncDeltaSpd
        {
            get { return m_IncDeltaSpd; }
            set { m_IncDeltaSpd = value; OnPropertyChanged("IncDeltaSpd"); }
        }

        private float m_DecDeltaSpd = 0.0f;

        public float DecDeltaSpd
        {
            get { return m_DecDeltaSpd; }
            set { m_DecDeltaSpd = value; OnPropertyChanged("DecDeltaSpd"); }
        }

        private byte m_PwmOffMode = 0x00;

        public byte PwmOffMode
        {
            get { return m_PwmOffMode; }
            // Stores without notification, so a view bound to this property does not update when
            // code assigns it.
            set { m_PwmOffMode = value; }
        }


        /// <summary>
        /// The two duty values are independent; nothing relates OnPwmDuty to OffPwmDuty or bounds
        /// either between any limits.
        /// </summary>
        private float m_OnPwmDuty = 0.0f;

        public float OnPwmDuty
        {
            get { return m_OnPwmDuty; }
            set { m_OnPwmDuty = value; OnPropertyChanged("OnPwmDuty"); }
        }

        private float m_OffPwmDuty = 0.00f;

        public float OffPwmDuty
        {
            get { return m_OffPwmDuty; }
            set { m_OffPwmDuty = value; OnPropertyChanged("OffPwmDuty"); }
        }

        private float m_MaxDutyCycle = 0.0f;

        private float m_FullDutyCycle = 0.0f;

        private float m_StartMotorDutyCycle = 0.0f;

        public float StartMotorDutyCycle
        {
            get { return m_StartMotorDutyCycle; }
            set { m_StartMotorDutyCycle = value; OnPropertyChanged("StartMotorDutyCycle"); }
        }

        /// <summary>
        /// A UInt16 of time-like values tops out at 65535, so a larger count must be split or
        /// scaled before it is assigned.
        /// </summary>
        private UInt16 m_TimeStartToRun = 0x0000;

        public UInt16 TimeStartToRun
        {
            get { return m_TimeStartToRun; }
            set { m_TimeStartToRun = value; OnPropertyChanged("TimeStartToRun"); }
        }

        private byte m_StartDutyCnt = 0x00;

        private float m_StartDutyLimit = 0.00f;

        public float StartDutyLimit
        {
            get { return m_StartDutyLimit; }
            set { m_StartDutyLimit = value; OnPropertyChanged("StartDutyLimit"); }
        }

        /// <summary>
        /// The threshold and the limit are stored separately, and nothing here orders one against
        /// the other.
        /// </summary>
        private float m_DutyCycleTH = 0.00f;

        public float DutyCycleTH
        {
            get { return m_DutyCycleTH; }
            set { m_DutyCycleTH = value; OnPropertyChanged("DutyCycleTH"); }
        }

        private float m_DutyCycleLimit = 0.00f;

        public float DutyCycleLimit
        {
            get { return m_DutyCycleLimit; }
            set { m_DutyCycleLimit = value; OnPropertyChanged("DutyCycleLimit"); }
        }

        private UInt16 m_TimeLockDetect = 0x0000;

        public UInt16 TimeLockDetect
        {
            get { return m_TimeLockDetect; }
            set { m_TimeLockDetect = value; OnPropertyChanged("TimeLockDetect"); }
        }

        private UInt16 m_TimeRestartMotor = 0x0000;

        public UInt16 TimeRestartMotor
        {
            get { return m_TimeRestartMotor; }
            set { m_TimeRestartMotor = value; OnPropertyChanged("TimeRestartMotor"); }
        }

        /// <summary>
        /// A byte used as a switch accepts any value from 0 to 255, not only 0 and 1; any
        /// interpretation of the value is left to the reader.
        /// </summary>
        private byte m_EnCurLimit = 0x00;

        public byte EnCurLimit
        {
            get { return m_EnCurLimit; }
            set { m_EnCurLimit = value; OnPropertyChanged("EnCurLimit"); }
        }


        private byte m_CurrentLimitValue = 0x00;

        public byte CurrentLimitValue
        {
            get { return m_CurrentLimitValue; }
            set { m_CurrentLimitValue = value; OnPropertyChanged("CurrentLimitValue"); }
        }

        private byte m_EnableOverCurrent = 0x00;

        public byte EnableOverCurrent
        {
            get { return m_EnableOverCurrent; }
            set { m_EnableOverCurrent = value; OnPropertyChanged("EnableOverCurrent"); }
        }


        private byte m_OverCurrentValue = 0x00;

        public byte OverCurrentValue
        {
            get { return m_OverCurrentValue; }
            set { m_OverCurrentValue = value; OnPropertyChanged("OverCurrentValue"); }
        }

        /// <summary>
        /// Initialised with the two-digit literal 0x00, which converts to a UInt16 zero exactly
        /// like the 0x0000 used elsewhere.
        /// </summary>
        private UInt16 m_TimeOverCurrentRec = 0x00;

        public UInt16 TimeOverCurrentRec
        {
            get { return m_TimeOverCurrentRec; }
            set { m_TimeOverCurrentRec = value; OnPropertyChanged("TimeOverCurrentRec"); }
        }

        /// <summary>
        /// Holds any float, including zero and negatives; the setter does not guard against values
        /// that would be invalid as a divisor elsewhere.
        /// </summary>
        private float m_RS = 0.00f;

        public float RS
        {
            get { return m_RS; }
            set { m_RS = value; OnPropertyChanged("RS"); }
        }

        private byte m_VoltageProtect = 0x00;

        public byte VoltageProtect
        {
            get { return m_VoltageProtect; }
            set { m_VoltageProtect = value; OnPropertyChanged("VoltageProtect"); }
        }


        private float m_RV = 0.00f;

        public float RV
        {
            get { return m_RV; }
            set { m_RV = value; OnPropertyChanged("RV"); }
        }

        /// <summary>
        /// The protect and recover voltages for the over and under cases are four independent
        /// floats. No relation between them is kept here, so an over-recover value above
        /// over-protect is stored without complaint.
        /// </summary>
        private float m_OverProtectVoltage = 0.00f;

        public float OverProtectVoltage
        {
            get { return m_OverProtectVoltage; }
            set { m_OverProtectVoltage = value; OnPropertyChanged("OverProtectVoltage"); }
        }

        private float m_OverRecoverVoltage = 0.00f;

        public float OverRecoverVoltage
        {
            get { return m_OverRecoverVoltage; }
            set { m_OverRecoverVoltage = value; OnPropertyChanged("OverRecoverVoltage"); }
        }

        private float m_UnderProtectVoltage = 0.00f;

        public float UnderProtectVoltage
        {
            get { return m_UnderProtectVoltage; }
            set { m_UnderProtectVoltage = value; OnPropertyChanged("UnderProtectVoltage"); }
        }

        private float m_UnderRecoverVoltage = 0.00f;

        public float UnderRecoverVoltage
        {
            get { return m_UnderRecoverVoltage; }
            set { m_UnderRecoverVoltage = value; OnPropertyChanged("UnderRecoverVoltage"); }
        }


        /// <summary>
        /// Capped at 65535 by its type, so a speed above that cannot be represented and an
        /// unchecked cast from int wraps it.
        /// </summary>
        private UInt16 m_MinSpeedRPM = 0x0000;

        public UInt16 MinSpeedRPM
        {
            get { return m_MinSpeedRPM; }
            set { m_MinSpeedRPM = value; OnPropertyChanged("MinSpeedRPM"); }
        }

        private UInt16 m_RunStableCnt = 0x0000;

        private UInt16 m_SpeedStableRPM = 0x0000;

        private byte m_HallEdge = 0x00;

        public byte HallEdge
        {
            get { return m_HallEdge; }
            set { m_HallEdge = value; OnPropertyChanged("HallEdge"); }
        }

        /// <summary>
        /// The angle values are int rather than byte, so negatives and values above 255 are kept as
        /// given.
        /// </summary>
        private int m_BlockAngle1 = 0x00;

        public int BlockAngle1
        {
            get { return m_BlockAngle1; }
            set { m_BlockAngle1 = value; OnPropertyChanged("BlockAngle1"); }
        }

        private int m_FallAngle1 = 0x00;

        public int FallAngle1
        {
            get { return m_FallAngle1; }
            set { m_FallAngle1 = value; OnPropertyChanged("FallAngle1"); }
        }

        private int m_RiseAngle1 = 0x00;

        public int RiseAngle1
        {
            get { return m_RiseAngle1; }
            set { m_RiseAngle1 = value; OnPropertyChanged("RiseAngle1"); }
        }

        /// <summary>
        /// ushort is the C# alias of UInt16, so this has the same 0 to 65535 range as the other
        /// sixteen-bit fields.
        /// </summary>
        private ushort m_AdvancedFunc = 0x0000;

        public ushort AdvancedFunc
        {
            get { return m_AdvancedFunc; }
            // Assignments here raise no PropertyChanged, unlike the lead-angle properties that
            // follow.
            set { m_AdvancedFunc = value; }
        }

        private int m_LeadAngleMin = 0x00;

        public int LeadAngleMin
        {
            get { return m_LeadAngleMin; }
            set { m_LeadAngleMin = value; OnPropertyChanged("LeadAngleMin"); }
        }

        /// <summary>
        /// LeadAngleMin and LeadAngleMax are assigned separately, and nothing keeps Min at or below
        /// Max.
        /// </summary>
        private int m_LeadAngleMax = 0x00;

        public int LeadAngleMax
        {
            get { return m_LeadAngleMax; }
            set { m_LeadAngleMax = value; OnPropertyChanged("LeadAngleMax"); }
        }

        /// <summary>
        /// The integer literal 0x00 converts implicitly to 0.0f, so this float starts at zero like
        /// the other duty fields.
        /// </summary>
        private float m_LeadAngleDutyMin = 0x00;

        public float LeadAngleDutyMin
        {
            get { return m_LeadAngleDutyMin; }
            set { m_LeadAngleDutyMin = value; OnPropertyChanged("LeadAngleDutyMin"); }
        }

        private float m_LeadAngleDutyMax = 0x00;

        public float LeadAngleDutyMax
        {
            get { return m_LeadAngleDutyMax; }
            set { m_LeadAngleDutyMax = value; OnPropertyChanged("LeadAngleDutyMax"); }
        }

        /// <summary>
        /// A UInt16 counter here wraps on an unchecked cast from int, so (UInt16)65536 stores 0.
        /// </summary>
        private UInt16 m_LeadAngleCycleCnt = 0x00;

        public UInt16 LeadAngleCycleCnt
        {
            get { return m_LeadAngleCycleCnt; }
            set { m_LeadAngleCycleCnt = value; OnPropertyChanged("LeadAngleCycleCnt"); }
        }



        /// <summary>
        /// Input1 to Input11 are plain byte storage with no change notification. Code that writes
        /// them and wants a bound view refreshed has to cause the re-read itself.
        /// </summary>
        private byte m_Input1 = 0x00;

        public byte Input1
        {
            get { return m_Input1; }
            set { m_Input1 = value; }
        }

        private byte m_Input2 = 0x00;

        public byte Input2
        {
            get { return m_Input2; }
            set { m_Input2 = value; }
        }

        private byte m_Input3 = 0x00;

        public byte Input3
        {
            get { return m_Input3; }
            set { m_Input3 = value; }
        }

        private byte m_Input4 = 0x00;

        public byte Input4
        {
            get { return m_Input4; }
            set { m_Input4 = value; }
        }


        private byte m_Input5 = 0x00;

        public byte Input5
        {
            get { return m_Input5; }
            set { m_Input5 = value; }
        }

        private byte m_Input6 = 0x00;

        public byte Input6
        {
            get { return m_Input6; }
            set { m_Input6 = value; }
        }

        private byte m_Input7 = 0x00;

        public byte Input7
        {
            get { return m_Input7; }
            set { m_Input7 = value; }
        }

        private byte m_Input8 = 0x00;

        public byte Input8
        {
            get { return m_Input8; }
            set { m_Input8 = value; }
        }



        private byte m_Input9 = 0x00;

        public byte Input9
        {
            get { return m_Input9; }
            set { m_Input9 = value; }
        }

        private byte m_Input10 = 0x00;

        public byte Input10
        {
            get { return m_Input10; }
            set { m_Input10 = value; }
        }

        private byte m_Input11 = 0x00;

        public byte Input11
        {
            get { return m_Input11; }
            set { m_Input11 = value; }
        }

        /// <summary>
        /// Output1 to Output11 are sixteen-bit, unlike the byte inputs above them, so each holds 0
        /// to 65535. None of them raises a notification either.
        /// </summary>
        private UInt16 m_Output1 = 0x00;

        public UInt16 Output1
        {
            get { return m_Output1; }
            set { m_Output1 = value; }
        }

        private UInt16 m_Output2 = 0x00;

        public UInt16 Output2
        {
            get { return m_Output2; }
            set { m_Output2 = value; }
        }

        private UInt16 m_Output3 = 0x00;

        public UInt16 Output3
        {
            get { return m_Output3; }
            set { m_Output3 = value; }
        }

        private UInt16 m_Output4 = 0x00;

        public UInt16 Output4
        {
            get { return m_Output4; }
            set { m_Output4 = value; }
        }


        private UInt16 m_Output5 = 0x00;

        public UInt16 Output5
        {
            get { return m_Output5; }
            set { m_Output5 = value; }
        }

        private UInt16 m_Output6 = 0x00;

        public UInt16 Output6
        {
            get { return m_Output6; }
            set { m_Output6 = value; }
        }

        private UInt16 m_Output7 = 0x00;

        public UInt16 Output7
        {
            get { return m_Output7; }
            set { m_Output7 = value; }
        }

        private UInt16 m_Output8 = 0x00;

        public UInt16 Output8
        {
            get { return m_Output8; }
            set { m_Output8 = value; }
        }



        private UInt16 m_Output9 = 0x00;

        public UInt16 Output9
        {
            get { return m_Output9; }
            set { m_Output9 = value; }
        }

        private UInt16 m_Output10 = 0x00;

        public UInt16 Output10
        {
            get { return m_Output10; }
            set { m_Output10 = value; }
        }

        private UInt16 m_Output11 = 0x00;

        public UInt16 Output11
        {
            get { return m_Output11; }
            set { m_Output11 = value; }
        }


        /// <summary>
        /// FakeFG1 to FakeFG10 are the only double properties, so they keep fractional and very
        /// large values that the byte, UInt16 and float fields cannot. The literal 0x00 converts to
        /// 0.0.
        /// </summary>
        private double m_FakeFG1 = 0x00;

        public double FakeFG1
        {
            get { return m_FakeFG1; }
            // Stores without notification, like the other FakeFG properties.
            set { m_FakeFG1 = value; }
        }

        private double m_FakeFG2 = 0x00;

        public double FakeFG2
        {
            get { return m_FakeFG2; }
            set { m_FakeFG2 = value; }
        }

        private double m_FakeFG3 = 0x00;

        public double FakeFG3
        {
            get { return m_FakeFG3; }
            set { m_FakeFG3 = value; }
        }

        private double m_FakeFG4 = 0x00;

        public double FakeFG4
        {
            get { return m_FakeFG4; }
            set { m_FakeFG4 = value; }
        }



        private double m_FakeFG5 = 0x00;

        public double FakeFG5
        {
            get { return m_FakeFG5; }
            set { m_FakeFG5 = value; }
        }

        private double m_FakeFG6 = 0x00;

        public double FakeFG6
        {
            get { return m_FakeFG6; }
            set { m_FakeFG6 = value; }
        }

        private double m_FakeFG7 = 0x00;

        public double FakeFG7
        {
            get { return m_FakeFG7; }
            set { m_FakeFG7 = value; }
        }

        private double m_FakeFG8 = 0x00;

        public double FakeFG8
        {
            get { return m_FakeFG8; }
            set { m_FakeFG8 = value; }
        }


        private double m_FakeFG9 = 0x00;

        public double FakeFG9
        {
            get { return m_FakeFG9; }
            set { m_FakeFG9 = value; }
        }


        private double m_FakeFG10 = 0x00;

        public double FakeFG10
        {
            get { return m_FakeFG10; }
            set { m_FakeFG10 = value; }
        }

        /// <summary>
        /// From here on the setters notify again. Assigning BrakeTime, ParamValidEn or TgtSpeed
        /// raises PropertyChanged with the matching name.
        /// </summary>
        private UInt16 m_BrakeTime = 0x0000;

        public UInt16 BrakeTime
        {
            get { return m_BrakeTime; }
            set { m_BrakeTime = value; OnPropertyChanged("BrakeTime"); }
        }

        /// <summary>
        /// Any byte from 0 to 255 is stored; nothing here restricts it to 0 or 1.
        /// </summary>
        private byte m_ParamValidEn = 0x00;

        public byte ParamValidEn
        {
            get { return m_ParamValidEn; }
            set { m_ParamValidEn = value; OnPropertyChanged("ParamValidEn"); }
        }

        /// <summary>
        /// A UInt16, so a speed above 65535 cannot be stored, and an unchecked cast such as
        /// (UInt16)65537 wraps to 1.
        /// </summary>
        private UInt16 m_TgtSpeed = 0x0000;

        public UInt16 TgtSpeed
        {
            get { return m_TgtSpeed; }
            set { m_TgtSpeed = value; OnPropertyChanged("TgtSpeed"); }
        }
        #endregion
    }
}
