/*
 * Holds the fridge parameter set as byte, ushort and double values. Each value appears twice, as a
 * public m_ field and as a property with the same name minus the prefix. Every property setter
 * writes its field and then calls the inherited Notify with the property name as a string, so
 * renaming a property means changing that string too. Writing straight to an m_ field skips
 * Notify. No setter compares the old and new values or checks a range, so assigning the same value
 * still notifies, and the only limits come from each field's type.
 */
namespace RenvaZo
{
    public class CSFridge : CSCommonParam
    {
        public CSFridge()
        {

        }

        /*start param*/
        public byte m_SpdMode;        
        public byte SpdMode
        {
            get { return m_SpdMode; }
            set
            {
                m_SpdMode = value;
                Notify("SpdMode");
            }
        }

        public ushort m_MotorMaxSpd;
        /// <summary>
        /// Stored separately from MotorMinSpd; nothing in this class keeps the minimum at or below
        /// the maximum.
        /// </summary>
        public ushort MotorMaxSpd
        {
            get { return m_MotorMaxSpd; }
            set
            {
                m_MotorMaxSpd = value;
                Notify("MotorMaxSpd");
            }
        }

        public ushort m_MotorMinSpd;
        public ushort MotorMinSpd
        {
            get { return m_MotorMinSpd; }
            set
            {
                m_MotorMinSpd = value;
                Notify("MotorMinSpd");
            }
        }

        public byte m_PwmOnFre;
        /// <summary>
        /// Byte-wide, so 0 to 255; a larger int needs an explicit cast to fit, and that cast wraps,
        /// e.g. (byte)300 gives 44.
        /// </summary>
        public byte PwmOnFre
        {
            get { return m_PwmOnFre; }
            set
            {
                m_PwmOnFre = value;
                Notify("PwmOnFre");
            }
        }

        public byte m_PwmOffLowFre;
        public byte PwmOffLowFre
        {
            get { return m_PwmOffLowFre; }
            set
            {
                m_PwmOffLowFre = value;
                Notify("PwmOffLowFre");
            }
        }

        public ushort m_PwmOffHightFre;
        /// <summary>
        /// Unlike PwmOffLowFre this is a ushort, so it accepts 0 to 65535.
        /// </summary>
        public ushort PwmOffHightFre
        {
            get { return m_PwmOffHightFre; }
            set
            {
                m_PwmOffHightFre = value;
                Notify("PwmOffHightFre");
            }
        }

        public ushort m_CurLoop2SpdLoopSpd;
        public ushort CurLoop2SpdLoopSpd
        {
            get { return m_CurLoop2SpdLoopSpd; }
            set
            {
                m_CurLoop2SpdLoopSpd = value;
                Notify("CurLoop2SpdLoopSpd");
            }
        }

        public ushort m_StartMinSpdVal;
        public ushort StartMinSpdVal
        {
            get { return m_StartMinSpdVal; }
            set
            {
                m_StartMinSpdVal = value;
                Notify("StartMinSpdVal");
            }
        }

        public ushort m_ReturnOilSpd;
        public ushort ReturnOilSpd
        {
            get { return m_ReturnOilSpd; }
            set
            {
                m_ReturnOilSpd = value;
                Notify("ReturnOilSpd");
            }
        }

        public double m_ReturnOilTime;
        /// <summary>
        /// A double, unlike the integer speed fields around it, so fractional values are stored as
        /// given.
        /// </summary>
        public double ReturnOilTime
        {
            get { return m_ReturnOilTime; }
            set
            {
                m_ReturnOilTime = value;
                Notify("ReturnOilTime");
            }
        }

        public double m_SpdLoopStartKp;
        /// <summary>
        /// SpdLoopStartKp and SpdLoopStartKi are stored and notified separately; changing one
        /// raises no notification for the other.
        /// </summary>
        public double SpdLoopStartKp
        {
            get { return m_SpdLoopStartKp; }
            set
            {
                m_SpdLoopStartKp = value;
                Notify("SpdLoopStartKp");
            }
        }

        public double m_SpdLoopStartKi;
        public double SpdLoopStartKi
        {
            get { return m_SpdLoopStartKi; }
            set
            {
                m_SpdLoopStartKi = value;
                Notify("SpdLoopStartKi");
            }
        }

        public double m_SOutMaxStart;
        /// <summary>
        /// Paired with SOutMinStart below; as with the speed limits, their order is not checked
        /// here.
        /// </summary>
        public double SOutMaxStart
        {
            get { return m_SOutMaxStart; }
            set
            {
                m_SOutMaxStart = value;
                Notify("SOutMaxStart");
            }
        }

        public double m_SOutMinStart;
        public double SOutMinStart
        {
            get { return m_SOutMinStart; }
            set
            {
                m_SOutMinStart = value;
                Notify("SOutMinStart");
            }
        }

        public ushort m_StartSpdRampInc;
        public ushort StartSpdRampInc
        {
            get { return m_StartSpdRampInc; }
            set
            {
                m_StartSpdRampInc = value;
                Notify("StartSpdRampInc");
            }
        }

        public byte m_SpdRampInc;
        /// <summary>
        /// Byte-wide, while StartSpdRampInc above is a ushort, so this step stops at 255.
        /// </summary>
        public byte SpdRampInc
        {
            get { return m_SpdRampInc; }
            set
            {
                m_SpdRampInc = value;
                Notify("SpdRampInc");
            }
        }

        public byte m_SpdRampDec;
        public byte SpdRampDec
        {
            get { return m_SpdRampDec; }
            set
            {
                m_SpdRampDec = value;
                Notify("SpdRampDec");
            }
        }

        public byte m_FiledWeakCompEn;
        /// <summary>
        /// Held as a byte rather than a bool, so any value from 0 to 255 is accepted.
        /// </summary>
        public byte FiledWeakCompEn
        {
            get { return m_FiledWeakCompEn; }
            set
            {
                m_FiledWeakCompEn = value;
                Notify("FiledWeakCompEn");
            }
        }

        public double m_EnterFluxWeakUq;
        /// <summary>
        /// EnterFluxWeakUq and ExitFluxWeakUq are separate doubles; this class enforces no relation
        /// between them.
        /// </summary>
        public double EnterFluxWeakUq
        {
            get { return m_EnterFluxWeakUq; }
            set
            {
                m_EnterFluxWeakUq = value;
                Notify("EnterFluxWeakUq");
            }
        }

        public double m_ExitFluxWeakUq;
        public double ExitFluxWeakUq
        {
            get { return m_ExitFluxWeakUq; }
            set
            {
                m_ExitFluxWeakUq = value;
                Notify("ExitFluxWeakUq");
            }
        }

        public ushort m_FieldWeakT;
        public ushort FieldWeakT
        {
            get { return m_FieldWeakT; }
            set
            {
                m_FieldWeakT = value;
                Notify("FieldWeakT");
            }
        }

        public ushort m_FieldWeakSpdErr;
        public ushort FieldWeakSpdErr
        {
            get { return m_FieldWeakSpdErr; }
            set
            {
                m_FieldWeakSpdErr = value;
                Notify("FieldWeakSpdErr");
            }
        }

    }
}
