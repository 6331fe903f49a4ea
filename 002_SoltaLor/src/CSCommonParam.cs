/*
 * Stores a flat set of numeric values, each as a public backing field paired with a property. Each
 * property setter stores the value and then calls Notify with the property's own name, which
 * raises PropertyChanged. Handlers attached to PropertyChanged hear about every write made through
 * a property, but a direct write to an m_ field changes the value without any event. The block
 * comments sort the values into hardware, speed, start, observer gain, run, protect, estimate and
 * display groups, each mixing double, byte, ushort and short storage. No code here checks a range
 * or a relation between two values; the class only stores values and announces writes.
 */
using System.ComponentModel;

namespace RenvaZo
{
    /// <summary>
    /// Implementing INotifyPropertyChanged lets code that knows only that interface subscribe to
    /// this object. Each change is reported under a single property name, so a subscriber can
    /// refresh just the value that moved instead of rereading the whole set.
    /// </summary>
    public class CSCommonParam : INotifyPropertyChanged
    {
        /// <summary>
        /// Sets nothing, so every numeric field starts at its type's default of zero, and no
        /// PropertyChanged is raised for these starting values. A subscriber attached after
        /// construction must read the current values itself instead of waiting for an event,
        /// because values already in place are never announced.
        /// </summary>
        public CSCommonParam()
        {

        }

        /// <summary>
        /// Stays null until a handler is attached. Notify reads it on every property write and
        /// invokes the handlers synchronously, on the thread that did the write, in the order they
        /// were added.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with this instance as the sender and the given name, passed
        /// through unchanged. A name-matching subscriber reacts only if the string equals a
        /// property name exactly, including case. Each setter below calls this after storing its
        /// field, so a handler that reads the property during the event already sees the new value.
        /// </summary>
        public void Notify(string propertyName)
        {
            // With no handler attached, the delegate is null and the raise is skipped. Invoking a
            // null delegate would throw NullReferenceException on the first property write of an
            // unobserved instance.
            if (PropertyChanged != null)
            {
                // A new PropertyChangedEventArgs is built on every call. No setter compares the
                // old and new values first, so writing the same value twice raises the event
                // twice.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /*hardware param*/
        public double m_RS;
        /// <summary>
        /// The setter stores any double without rounding or a range check. NaN, infinities and
        /// negative values are kept and announced exactly like ordinary values.
        /// </summary>
        public double RS
        {
            // Reads the backing field directly, so the result also reflects any write made
            // straight to m_RS, even though that write raised no event.
            get { return m_RS; }
            set
            {
                // The store comes before Notify so that a handler reading RS inside the event gets
                // the new value. With the two steps swapped, handlers would read the old value and
                // show data one write behind.
                m_RS = value;
                Notify("RS");
            }
        }

        /// <summary>
        /// Like every backing field here, this one is public. Assigning m_LD directly changes what
        /// LD returns but raises no PropertyChanged, so a subscriber keeps showing the previous
        /// value until some later write goes through the property.
        /// </summary>
        public double m_LD;
        public double LD
        {
            get { return m_LD; }
            set
            {
                m_LD = value;
                Notify("LD");
            }
        }

        public double m_LQ;
        public double LQ
        {
            get { return m_LQ; }
            set
            {
                m_LQ = value;
                Notify("LQ");
            }
        }

        /// <summary>
        /// A byte holds 0 to 255. A caller that narrows a wider integer with an unchecked cast gets
        /// wraparound modulo 256: (byte)300 stores 44, and 44 is what N returns and announces.
        /// </summary>
        public byte m_N;
        /// <summary>
        /// The string passed to Notify, "N", matches the property name. If only one of the two were
        /// renamed, subscribers keyed on the name would silently stop updating for this value,
        /// while reads of N would still work.
        /// </summary>
        public byte N
        {
            get { return m_N; }
            set
            {
                m_N = value;
                Notify("N");
            }
        }

        public double m_Ke;
        public double Ke
        {
            get { return m_Ke; }
            set
            {
                m_Ke = value;
                Notify("Ke");
            }
        }

        /// <summary>
        /// Any double fits here. No check stops a zero or negative value from being stored, so any
        /// division by this value done elsewhere has to handle zero itself.
        /// </summary>
        public double m_HwRshunt;
        public double HwRshunt
        {
            get { return m_HwRshunt; }
            set
            {
                m_HwRshunt = value;
                Notify("HwRshunt");
            }
        }

        public double m_HwAdcRef;
        public double HwAdcRef
        {
            get { return m_HwAdcRef; }
            set
            {
                m_HwAdcRef = value;
                Notify("HwAdcRef");
            }
        }

        public double m_HwAmpGain;
        public double HwAmpGain
        {
            get { return m_HwAmpGain; }
            set
            {
                m_HwAmpGain = value;
                Notify("HwAmpGain");
            }
        }

        public double m_RV1;
        public double RV1
        {
            get { return m_RV1; }
            set
            {
                m_RV1 = value;
                Notify("RV1");
            }
        }

        public double m_RV2;
        public double RV2
        {
            get { return m_RV2; }
            set
            {
                m_RV2 = value;
                Notify("RV2");
            }
        }

        public double m_RV3;
        public double RV3
        {
            get { return m_RV3; }
            set
            {
                m_RV3 = value;
                Notify("RV3");
            }
        }

        /// <summary>
        /// This double is a separate property from the short PWMFRE in the display group. The two
        /// names differ only in case, and notification names are compared with case, so a write to
        /// one never announces the other.
        /// </summary>
        public double m_PwmFre;
        public double PwmFre
        {
            get { return m_PwmFre; }
            set
            {
                m_PwmFre = value;
                Notify("PwmFre");
            }
        }

        public double m_PwmDeadTime;
        public double PwmDeadTime
        {
            get { return m_PwmDeadTime; }
            set
            {
                m_PwmDeadTime = value;
                Notify("PwmDeadTime");
            }
        }

        public double m_MinWindTime;
        public double MinWindTime
        {
            get { return m_MinWindTime; }
            set
            {
                m_MinWindTime = value;
                Notify("MinWindTime");
            }
        }

        /// <summary>
        /// A byte field, so only whole numbers from 0 to 255 can be held. A fractional value has to
        /// be converted by the caller; an explicit cast truncates toward zero, so 3.9 becomes 3.
        /// </summary>
        public byte m_FocTrgdly;
        public byte FocTrgdly
        {
            get { return m_FocTrgdly; }
            set
            {
                m_FocTrgdly = value;
                Notify("FocTrgdly");
            }
        }

        /// <summary>
        /// Stored as a plain byte with no enum. Nothing limits which numbers count as valid modes,
        /// and any of the 256 possible values is stored and announced.
        /// </summary>
        public byte m_PwmLevelMode;
        public byte PwmLevelMode
        {
            get { return m_PwmLevelMode; }
            set
            {
                m_PwmLevelMode = value;
                Notify("PwmLevelMode");
            }
        }

        public byte m_ShuntResisterMode;
        public byte ShuntResisterMode
        {
            get { return m_ShuntResisterMode; }
            set
            {
                m_ShuntResisterMode = value;
                Notify("ShuntResisterMode");
            }
        }

        public byte m_IPMState;
        public byte IPMState
        {
            get { return m_IPMState; }
            set
            {
                m_IPMState = value;
                Notify("IPMState");
            }
        }

        /// <summary>
        /// Like the other byte settings, this accepts any value from 0 to 255. Nothing here reduces
        /// it to two states.
        /// </summary>
        public byte m_CwCcw;
        public byte CwCcw
        {
            get { return m_CwCcw; }
            set
            {
                m_CwCcw = value;
                Notify("CwCcw");
            }
        }

        /*motor speed param*/
        public ushort m_MotorBaseSpd;
        /// <summary>
        /// A ushort holds 0 to 65535. An unchecked cast from a larger int wraps modulo 65536:
        /// (ushort)70000 stores 4464, and (ushort)(-1) stores 65535, so a negative input turns into
        /// a large positive value.
        /// </summary>
        public ushort MotorBaseSpd
        {
            get { return m_MotorBaseSpd; }
            set
            {
                m_MotorBaseSpd = value;
                Notify("MotorBaseSpd");
            }
        }

        /*start param*/
        public byte m_EstimateAlgorithm;
        /// <summary>
        /// A byte with no enum behind it. Whatever number is written becomes the stored choice, and
        /// no code here tests it against a known list.
        /// </summary>
        public byte EstimateAlgorithm
        {
            get { return m_EstimateAlgorithm; }
            set
            {
                m_EstimateAlgorithm = value;
                Notify("EstimateAlgorithm");
            }
        }

        public byte m_TailWindMode;
        public byte TailWindMode
        {
            get { return m_TailWindMode; }
            set
            {
                m_TailWindMode = value;
                Notify("TailWindMode");
            }
        }

        /// <summary>
        /// An unsigned 16-bit count. A value computed as a double must be narrowed by the caller;
        /// (ushort)1234.9 truncates to 1234 rather than rounding up.
        /// </summary>
        public ushort m_TailWindTime;
        public ushort TailWindTime
        {
            get { return m_TailWindTime; }
            set
            {
                m_TailWindTime = value;
                Notify("TailWindTime");
            }
        }

        public double m_AtoBwWind;
        /// <summary>
        /// Paired in naming with AtoBwCcwWind below. The two are stored and notified independently,
        /// and writing one never changes or announces the other.
        /// </summary>
        public double AtoBwWind
        {
            get { return m_AtoBwWind; }
            set
            {
                m_AtoBwWind = value;
                Notify("AtoBwWind");
            }
        }

        public ushort m_SpdKlpfWind;
        public ushort SpdKlpfWind
        {
            get { return m_SpdKlpfWind; }
            set
            {
                m_SpdKlpfWind = value;
                Notify("SpdKlpfWind");
            }
        }

        public double m_AtoBwCcwWind;
        public double AtoBwCcwWind
        {
            get { return m_AtoBwCcwWind; }
            set
            {
                m_AtoBwCcwWind = value;
                Notify("AtoBwCcwWind");
            }
        }

        public ushort m_ObswKpGainWind;
        /// <summary>
        /// The Kp/Ki values for the wind-named set are ushorts, unlike the double DQ and speed-loop
        /// gains. Fractional gains cannot be held here; only whole numbers from 0 to 65535.
        /// </summary>
        public ushort ObswKpGainWind
        {
            get { return m_ObswKpGainWind; }
            set
            {
                m_ObswKpGainWind = value;
                Notify("ObswKpGainWind");
            }
        }

        public ushort m_ObswKiGainWind;
        public ushort ObswKiGainWind
        {
            get { return m_ObswKiGainWind; }
            set
            {
                m_ObswKiGainWind = value;
                Notify("ObswKiGainWind");
            }
        }

        public ushort m_ObswKpGainCcwWind;
        public ushort ObswKpGainCcwWind
        {
            get { return m_ObswKpGainCcwWind; }
            set
            {
                m_ObswKpGainCcwWind = value;
                Notify("ObswKpGainCcwWind");
            }
        }

        public ushort m_ObswKiGainCcwWind;
        public ushort ObswKiGainCcwWind
        {
            get { return m_ObswKiGainCcwWind; }
            set
            {
                m_ObswKiGainCcwWind = value;
                Notify("ObswKiGainCcwWind");
            }
        }

        public short m_AlignFirstAngle;
        /// <summary>
        /// A signed short from -32768 to 32767, so negative values are stored as written. An
        /// unchecked cast wraps, so (short)40000 stores -25536.
        /// </summary>
        public short AlignFirstAngle
        {
            get { return m_AlignFirstAngle; }
            set
            {
                m_AlignFirstAngle = value;
                Notify("AlignFirstAngle");
            }
        }

        public short m_AlignSecondAngle;
        /// <summary>
        /// Independent of AlignFirstAngle. No ordering or difference between the two angles is
        /// enforced on either write.
        /// </summary>
        public short AlignSecondAngle
        {
            get { return m_AlignSecondAngle; }
            set
            {
                m_AlignSecondAngle = value;
                Notify("AlignSecondAngle");
            }
        }

        public double m_IQAlign;
        public double IQAlign
        {
            get { return m_IQAlign; }
            set
            {
                m_IQAlign = value;
                Notify("IQAlign");
            }
        }

        public ushort m_AlignTime;
        /// <summary>
        /// A ushort, so it cannot hold a negative value. A caller that subtracts past zero and
        /// casts unchecked ends up near 65535 instead of at zero.
        /// </summary>
        public ushort AlignTime
        {
            get { return m_AlignTime; }
            set
            {
                m_AlignTime = value;
                Notify("AlignTime");
            }
        }

        public double m_DQAlignKp;
        /// <summary>
        /// The align Kp and Ki are separate doubles, each announced on its own write. Setting both
        /// as a pair raises two events, and a handler that runs between them sees the new Kp with
        /// the old Ki.
        /// </summary>
        public double DQAlignKp
        {
            get { return m_DQAlignKp; }
            set
            {
                m_DQAlignKp = value;
                Notify("DQAlignKp");
            }
        }

        public double m_DQAlignKi;
        public double DQAlignKi
        {
            get { return m_DQAlignKi; }
            set
            {
                m_DQAlignKi = value;
                Notify("DQAlignKi");
            }
        }

        public double m_VC;
        /// <summary>
        /// A double with no range limit. Zero, negative values and NaN are accepted and announced.
        /// </summary>
        public double VC
        {
            get { return m_VC; }
            set
            {
                m_VC = value;
                Notify("VC");
            }
        }

        public double m_IQStart;
        public double IQStart
        {
            get { return m_IQStart; }
            set
            {
                m_IQStart = value;
                Notify("IQStart");
            }
        }

        public double m_DQStartKp;
        public double DQStartKp
        {
            get { return m_DQStartKp; }
            set
            {
                m_DQStartKp = value;
                Notify("DQStartKp");
            }
        }

        public double m_DQStartKi;
        public double DQStartKi
        {
            get { return m_DQStartKi; }
            set
            {
                m_DQStartKi = value;
                Notify("DQStartKi");
            }
        }

        public byte m_MotorOmegaRampAcc;
        /// <summary>
        /// A byte ramp setting, so the step count is capped at 255 by the type itself. Narrowing a
        /// larger value wraps rather than clamps, so (byte)256 stores 0.
        /// </summary>
        public byte MotorOmegaRampAcc
        {
            get { return m_MotorOmegaRampAcc; }
            set
            {
                m_MotorOmegaRampAcc = value;
                Notify("MotorOmegaRampAcc");
            }
        }

        public ushort m_MotorOmegaAccMin;
        /// <summary>
        /// AccMin and AccEnd are set independently. No code keeps AccMin at or below AccEnd, so
        /// they can be written in any order, including into a temporarily inverted pair.
        /// </summary>
        public ushort MotorOmegaAccMin
        {
            get { return m_MotorOmegaAccMin; }
            set
            {
                m_MotorOmegaAccMin = value;
                Notify("MotorOmegaAccMin");
            }
        }

        public ushort m_MotorOmegaAccEnd;
        public ushort MotorOmegaAccEnd
        {
            get { return m_MotorOmegaAccEnd; }
            set
            {
                m_MotorOmegaAccEnd = value;
                Notify("MotorOmegaAccEnd");
            }
        }

        public double m_AtoBw1;
        /// <summary>
        /// AtoBw1 through AtoBw7 are seven separate properties rather than an array. Code that
        /// walks the set must name each one, and each raises its own event under its own numbered
        /// name.
        /// </summary>
        public double AtoBw1
        {
            get { return m_AtoBw1; }
            set
            {
                m_AtoBw1 = value;
                Notify("AtoBw1");
            }
        }

        public double m_AtoBw2;
        public double AtoBw2
        {
            get { return m_AtoBw2; }
            set
            {
                m_AtoBw2 = value;
                Notify("AtoBw2");
            }
        }

        public double m_AtoBw3;
        public double AtoBw3
        {
            get { return m_AtoBw3; }
            set
            {
                m_AtoBw3 = value;
                Notify("AtoBw3");
            }
        }

        public double m_AtoBw4;
        public double AtoBw4
        {
            get { return m_AtoBw4; }
            set
            {
                m_AtoBw4 = value;
                Notify("AtoBw4");
            }
        }

        public double m_AtoBw5;
        public double AtoBw5
        {
            get { return m_AtoBw5; }
            set
            {
                m_AtoBw5 = value;
                Notify("AtoBw5");
            }
        }

        public double m_AtoBw6;
        public double AtoBw6
        {
            get { return m_AtoBw6; }
            set
            {
                m_AtoBw6 = value;
                Notify("AtoBw6");
            }
        }

        public double m_AtoBw7;
        public double AtoBw7
        {
            get { return m_AtoBw7; }
            set
            {
                m_AtoBw7 = value;
                Notify("AtoBw7");
            }
        }

        public double m_EBw1;
        /// <summary>
        /// EBw1 through EBw7 follow the same numbered pattern as AtoBw1 to AtoBw7 and are stored as
        /// doubles too. Index n of one set is not linked by any code here to index n of the other.
        /// </summary>
        public double EBw1
        {
            get { return m_EBw1; }
            set
            {
                m_EBw1 = value;
                Notify("EBw1");
            }
        }

        public double m_EBw2;
        public double EBw2
        {
            get { return m_EBw2; }
            set
            {
                m_EBw2 = value;
                Notify("EBw2");
            }
        }

        public double m_EBw3;
        public double EBw3
        {
            get { return m_EBw3; }
            set
            {
                m_EBw3 = value;
                Notify("EBw3");
            }
        }

        public double m_EBw4;
        public double EBw4
        {
            get { return m_EBw4; }
            set
            {
                m_EBw4 = value;
                Notify("EBw4");
            }
        }

        public double m_EBw5;
        public double EBw5
        {
            get { return m_EBw5; }
            set
            {
                m_EBw5 = value;
                Notify("EBw5");
            }
        }

        public double m_EBw6;
        public double EBw6
        {
            get { return m_EBw6; }
            set
            {
                m_EBw6 = value;
                Notify("EBw6");
            }
        }

        public double m_EBw7;
        public double EBw7
        {
            get { return m_EBw7; }
            set
            {
                m_EBw7 = value;
                Notify("EBw7");
            }
        }

        /*observer gain*/
        public ushort m_ObswKpGain1;
        /// <summary>
        /// The observer gain sets switch to ushort storage. ObswKpGain1 to 7 and ObswKiGain1 to 7
        /// interleave Kp and Ki for each index, and each value is announced separately.
        /// </summary>
        public ushort ObswKpGain1
        {
            get { return m_ObswKpGain1; }
            set
            {
                m_ObswKpGain1 = value;
                Notify("ObswKpGain1");
            }
        }

        public ushort m_ObswKiGain1;
        public ushort ObswKiGain1
        {
            get { return m_ObswKiGain1; }
            set
            {
                m_ObswKiGain1 = value;
                Notify("ObswKiGain1");
            }
        }

        public ushort m_ObswKpGain2;
        public ushort ObswKpGain2
        {
            get { return m_ObswKpGain2; }
            set
            {
                m_ObswKpGain2 = value;
                Notify("ObswKpGain2");
            }
        }

        public ushort m_ObswKiGain2;
        public ushort ObswKiGain2
        {
            get { return m_ObswKiGain2; }
            set
            {
                m_ObswKiGain2 = value;
                Notify("ObswKiGain2");
            }
        }

        public ushort m_ObswKpGain3;
        public ushort ObswKpGain3
        {
            get { return m_ObswKpGain3; }
            set
            {
                m_ObswKpGain3 = value;
                Notify("ObswKpGain3");
            }
        }

        public ushort m_ObswKiGain3;
        public ushort ObswKiGain3
        {
            get { return m_ObswKiGain3; }
            set
            {
                m_ObswKiGain3 = value;
                Notify("ObswKiGain3");
            }
        }

        public ushort m_ObswKpGain4;
        public ushort ObswKpGain4
        {
            get { return m_ObswKpGain4; }
            set
            {
                m_ObswKpGain4 = value;
                Notify("ObswKpGain4");
            }
        }

        public ushort m_ObswKiGain4;
        public ushort ObswKiGain4
        {
            get { return m_ObswKiGain4; }
            set
            {
                m_ObswKiGain4 = value;
                Notify("ObswKiGain4");
            }
        }

        public ushort m_ObswKpGain5;
        public ushort ObswKpGain5
        {
            get { return m_ObswKpGain5; }
            set
            {
                m_ObswKpGain5 = value;
                Notify("ObswKpGain5");
            }
        }

        public ushort m_ObswKiGain5;
        public ushort ObswKiGain5
        {
            get { return m_ObswKiGain5; }
            set
            {
                m_ObswKiGain5 = value;
                Notify("ObswKiGain5");
            }
        }

        public ushort m_ObswKpGain6;
        public ushort ObswKpGain6
        {
            get { return m_ObswKpGain6; }
            set
            {
                m_ObswKpGain6 = value;
                Notify("ObswKpGain6");
            }
        }

        public ushort m_ObswKiGain6;
        public ushort ObswKiGain6
        {
            get { return m_ObswKiGain6; }
            set
            {
                m_ObswKiGain6 = value;
                Notify("ObswKiGain6");
            }
        }

        /// <summary>
        /// The last Kp of the seven-entry observer set. Like the rest, it notifies under its exact
        /// numbered name, so a subscriber watching "ObswKpGain7" sees only this property.
        /// </summary>
        public ushort m_ObswKpGain7;
        public ushort ObswKpGain7
        {
            get { return m_ObswKpGain7; }
            set
            {
                m_ObswKpGain7 = value;
                Notify("ObswKpGain7");
            }
        }

        public ushort m_ObswKiGain7;
        public ushort ObswKiGain7
        {
            get { return m_ObswKiGain7; }
            set
            {
                m_ObswKiGain7 = value;
                Notify("ObswKiGain7");
            }
        }

        public ushort m_ObsePllKpGain1;
        /// <summary>
        /// The ObsePll Kp/Ki sets repeat the seven-index ushort pattern of the Obsw gains. They are
        /// distinct properties that share no storage with the Obsw gains of the same index.
        /// </summary>
        public ushort ObsePllKpGain1
        {
            get { return m_ObsePllKpGain1; }
            set
            {
                m_ObsePllKpGain1 = value;
                Notify("ObsePllKpGain1");
            }
        }

        public ushort m_ObsePllKiGain1;
        public ushort ObsePllKiGain1
        {
            get { return m_ObsePllKiGain1; }
            set
            {
                m_ObsePllKiGain1 = value;
                Notify("ObsePllKiGain1");
            }
        }

        public ushort m_ObsePllKpGain2;
        public ushort ObsePllKpGain2
        {
            get { return m_ObsePllKpGain2; }
            set
            {
                m_ObsePllKpGain2 = value;
                Notify("ObsePllKpGain2");
            }
        }

        public ushort m_ObsePllKiGain2;
        public ushort ObsePllKiGain2
        {
            get { return m_ObsePllKiGain2; }
            set
            {
                m_ObsePllKiGain2 = value;
                Notify("ObsePllKiGain2");
            }
        }

        public ushort m_ObsePllKpGain3;
        public ushort ObsePllKpGain3
        {
            get { return m_ObsePllKpGain3; }
            set
            {
                m_ObsePllKpGain3 = value;
                Notify("ObsePllKpGain3");
            }
        }

        public ushort m_ObsePllKiGain3;
        public ushort ObsePllKiGain3
        {
            get { return m_ObsePllKiGain3; }
            set
            {
                m_ObsePllKiGain3 = value;
                Notify("ObsePllKiGain3");
            }
        }

        public ushort m_ObsePllKpGain4;
        public ushort ObsePllKpGain4
        {
            get { return m_ObsePllKpGain4; }
            set
            {
                m_ObsePllKpGain4 = value;
                Notify("ObsePllKpGain4");
            }
        }

        public ushort m_ObsePllKiGain4;
        public ushort ObsePllKiGain4
        {
            get { return m_ObsePllKiGain4; }
            set
            {
                m_ObsePllKiGain4 = value;
                Notify("ObsePllKiGain4");
            }
        }

        public ushort m_ObsePllKpGain5;
        public ushort ObsePllKpGain5
        {
            get { return m_ObsePllKpGain5; }
            set
            {
                m_ObsePllKpGain5 = value;
                Notify("ObsePllKpGain5");
            }
        }

        public ushort m_ObsePllKiGain5;
        public ushort ObsePllKiGain5
        {
            get { return m_ObsePllKiGain5; }
            set
            {
                m_ObsePllKiGain5 = value;
                Notify("ObsePllKiGain5");
            }
        }

        public ushort m_ObsePllKpGain6;
        public ushort ObsePllKpGain6
        {
            get { return m_ObsePllKpGain6; }
            set
            {
                m_ObsePllKpGain6 = value;
                Notify("ObsePllKpGain6");
            }
        }

        public ushort m_ObsePllKiGain6;
        public ushort ObsePllKiGain6
        {
            get { return m_ObsePllKiGain6; }
            set
            {
                m_ObsePllKiGain6 = value;
                Notify("ObsePllKiGain6");
            }
        }

        public ushort m_ObsePllKpGain7;
        public ushort ObsePllKpGain7
        {
            get { return m_ObsePllKpGain7; }
            set
            {
                m_ObsePllKpGain7 = value;
                Notify("ObsePllKpGain7");
            }
        }

        public ushort m_ObsePllKiGain7;
        public ushort ObsePllKiGain7
        {
            get { return m_ObsePllKiGain7; }
            set
            {
                m_ObsePllKiGain7 = value;
                Notify("ObsePllKiGain7");
            }
        }

        /*run param*/
        public byte m_OutLoopMode;
        /// <summary>
        /// A byte mode with no enum. No code here ties OutLoopMode to OutLoopTgtVal, so changing
        /// the mode leaves the target value as it was and announces only the mode.
        /// </summary>
        public byte OutLoopMode
        {
            get { return m_OutLoopMode; }
            set
            {
                m_OutLoopMode = value;
                Notify("OutLoopMode");
            }
        }

        public double m_Iqref;
        /// <summary>
        /// A double, while IQRefInc and IQRefDec below are bytes. Mixing those types in arithmetic
        /// elsewhere promotes the bytes, but storing a result back into a byte property needs an
        /// explicit cast, which wraps past 255.
        /// </summary>
        public double Iqref
        {
            get { return m_Iqref; }
            set
            {
                m_Iqref = value;
                Notify("Iqref");
            }
        }

        public byte m_IQRefInc;
        public byte IQRefInc
        {
            get { return m_IQRefInc; }
            set
            {
                m_IQRefInc = value;
                Notify("IQRefInc");
            }
        }

        public byte m_IQRefDec;
        public byte IQRefDec
        {
            get { return m_IQRefDec; }
            set
            {
                m_IQRefDec = value;
                Notify("IQRefDec");
            }
        }

        public short m_OutLoopTgtVal;
        /// <summary>
        /// A signed short. It is separate from OUTLOOPTGTVAL in the display group, which has the
        /// same spelling in upper case; each has its own field and notification name, so writing
        /// one leaves the other unchanged.
        /// </summary>
        public short OutLoopTgtVal
        {
            get { return m_OutLoopTgtVal; }
            set
            {
                m_OutLoopTgtVal = value;
                Notify("OutLoopTgtVal");
            }
        }

        public double m_DQRunKp;
        public double DQRunKp
        {
            get { return m_DQRunKp; }
            set
            {
                m_DQRunKp = value;
                Notify("DQRunKp");
            }
        }

        public double m_DQRunKi;
        public double DQRunKi
        {
            get { return m_DQRunKi; }
            set
            {
                m_DQRunKi = value;
                Notify("DQRunKi");
            }
        }

        public double m_DOutMax;
        /// <summary>
        /// DOutMax and DOutMin are plain doubles with no cross-check. A write such as DOutMax = 0.5
        /// with DOutMin = 0.8 is stored as given, leaving min above max.
        /// </summary>
        public double DOutMax
        {
            get { return m_DOutMax; }
            set
            {
                m_DOutMax = value;
                Notify("DOutMax");
            }
        }

        public double m_DOutMin;
        public double DOutMin
        {
            get { return m_DOutMin; }
            set
            {
                m_DOutMin = value;
                Notify("DOutMin");
            }
        }

        public double m_QOutMax;
        /// <summary>
        /// QOutMax and QOutMin follow the same unchecked pairing as the D limits. Each setter
        /// touches only its own field.
        /// </summary>
        public double QOutMax
        {
            get { return m_QOutMax; }
            set
            {
                m_QOutMax = value;
                Notify("QOutMax");
            }
        }

        public double m_QOutMin;
        public double QOutMin
        {
            get { return m_QOutMin; }
            set
            {
                m_QOutMin = value;
                Notify("QOutMin");
            }
        }

        public ushort m_Pi2MinSpeed;
        /// <summary>
        /// Pi2MinSpeed and Pi3MinSpeed are independent ushorts. No code keeps one below the other,
        /// so the thresholds are held in whatever order the caller writes them.
        /// </summary>
        public ushort Pi2MinSpeed
        {
            get { return m_Pi2MinSpeed; }
            set
            {
                m_Pi2MinSpeed = value;
                Notify("Pi2MinSpeed");
            }
        }

        public ushort m_Pi3MinSpeed;
        public ushort Pi3MinSpeed
        {
            get { return m_Pi3MinSpeed; }
            set
            {
                m_Pi3MinSpeed = value;
                Notify("Pi3MinSpeed");
            }
        }

        public double m_SpdLoopRunKp1;
        /// <summary>
        /// The speed-loop gains come in three numbered Kp/Ki pairs stored as doubles. Index 1, 2
        /// and 3 map to three separate property pairs with no shared storage.
        /// </summary>
        public double SpdLoopRunKp1
        {
            get { return m_SpdLoopRunKp1; }
            set
            {
                m_SpdLoopRunKp1 = value;
                Notify("SpdLoopRunKp1");
            }
        }

        public double m_SpdLoopRunKi1;
        public double SpdLoopRunKi1
        {
            get { return m_SpdLoopRunKi1; }
            set
            {
                m_SpdLoopRunKi1 = value;
                Notify("SpdLoopRunKi1");
            }
        }

        public double m_SpdLoopRunKp2;
        public double SpdLoopRunKp2
        {
            get { return m_SpdLoopRunKp2; }
            set
            {
                m_SpdLoopRunKp2 = value;
                Notify("SpdLoopRunKp2");
            }
        }

        public double m_SpdLoopRunKi2;
        public double SpdLoopRunKi2
        {
            get { return m_SpdLoopRunKi2; }
            set
            {
                m_SpdLoopRunKi2 = value;
                Notify("SpdLoopRunKi2");
            }
        }

        public double m_SpdLoopRunKp3;
        public double SpdLoopRunKp3
        {
            get { return m_SpdLoopRunKp3; }
            set
            {
                m_SpdLoopRunKp3 = value;
                Notify("SpdLoopRunKp3");
            }
        }

        public double m_SpdLoopRunKi3;
        public double SpdLoopRunKi3
        {
            get { return m_SpdLoopRunKi3; }
            set
            {
                m_SpdLoopRunKi3 = value;
                Notify("SpdLoopRunKi3");
            }
        }

        public double m_SOutMaxRun;
        /// <summary>
        /// SOutMaxRun and SOutMinRun are unchecked against each other, like the D and Q output
        /// limits. Both accept any double, including values that invert the range.
        /// </summary>
        public double SOutMaxRun
        {
            get { return m_SOutMaxRun; }
            set
            {
                m_SOutMaxRun = value;
                Notify("SOutMaxRun");
            }
        }

        public double m_SOutMinRun;
        public double SOutMinRun
        {
            get { return m_SOutMinRun; }
            set
            {
                m_SOutMinRun = value;
                Notify("SOutMinRun");
            }
        }

        /*protect param*/
        public byte m_CurOffsetProtectEn;
        /// <summary>
        /// The enable settings in this group are bytes, not bools. Any value from 0 to 255 is
        /// stored, and nothing here reduces it to 0 or 1.
        /// </summary>
        public byte CurOffsetProtectEn
        {
            get { return m_CurOffsetProtectEn; }
            set
            {
                m_CurOffsetProtectEn = value;
                Notify("CurOffsetProtectEn");
            }
        }

        public byte m_CurrRecoverEn;
        public byte CurrRecoverEn
        {
            get { return m_CurrRecoverEn; }
            set
            {
                m_CurrRecoverEn = value;
                Notify("CurrRecoverEn");
            }
        }

        public double m_OverHardCurrVal;
        /// <summary>
        /// OverHardCurrVal and OverSoftCurrVal are independent doubles. No code checks which is
        /// larger.
        /// </summary>
        public double OverHardCurrVal
        {
            get { return m_OverHardCurrVal; }
            set
            {
                m_OverHardCurrVal = value;
                Notify("OverHardCurrVal");
            }
        }

        public double m_OverSoftCurrVal;
        public double OverSoftCurrVal
        {
            get { return m_OverSoftCurrVal; }
            set
            {
                m_OverSoftCurrVal = value;
                Notify("OverSoftCurrVal");
            }
        }

        public byte m_VoltProtectEn;
        public byte VoltProtectEn
        {
            get { return m_VoltProtectEn; }
            set
            {
                m_VoltProtectEn = value;
                Notify("VoltProtectEn");
            }
        }

        public byte m_VoltProtectRecoverEn;
        public byte VoltProtectRecoverEn
        {
            get { return m_VoltProtectRecoverEn; }
            set
            {
                m_VoltProtectRecoverEn = value;
                Notify("VoltProtectRecoverEn");
            }
        }

        public ushort m_OverVoltProtectVal;
        /// <summary>
        /// OverVoltProtectVal and UnderVoltProtectVal are ushorts with no ordering check between
        /// them. Neither can hold a negative value.
        /// </summary>
        public ushort OverVoltProtectVal
        {
            get { return m_OverVoltProtectVal; }
            set
            {
                m_OverVoltProtectVal = value;
                Notify("OverVoltProtectVal");
            }
        }

        public ushort m_UnderVoltProtectVal;
        public ushort UnderVoltProtectVal
        {
            get { return m_UnderVoltProtectVal; }
            set
            {
                m_UnderVoltProtectVal = value;
                Notify("UnderVoltProtectVal");
            }
        }

        public ushort m_OverVoltRecoverVal;
        /// <summary>
        /// The recover values are stored separately from the protect values above. No code relates
        /// OverVoltRecoverVal to OverVoltProtectVal, or UnderVoltRecoverVal to UnderVoltProtectVal.
        /// </summary>
        public ushort OverVoltRecoverVal
        {
            get { return m_OverVoltRecoverVal; }
            set
            {
                m_OverVoltRecoverVal = value;
                Notify("OverVoltRecoverVal");
            }
        }

        public ushort m_UnderVoltRecoverVal;
        public ushort UnderVoltRecoverVal
        {
            get { return m_UnderVoltRecoverVal; }
            set
            {
                m_UnderVoltRecoverVal = value;
                Notify("UnderVoltRecoverVal");
            }
        }

        public byte m_OverPowerProtectEn;
        public byte OverPowerProtectEn
        {
            get { return m_OverPowerProtectEn; }
            set
            {
                m_OverPowerProtectEn = value;
                Notify("OverPowerProtectEn");
            }
        }

        public byte m_OverPowerProRecEn;
        public byte OverPowerProRecEn
        {
            get { return m_OverPowerProRecEn; }
            set
            {
                m_OverPowerProRecEn = value;
                Notify("OverPowerProRecEn");
            }
        }

        public byte m_LimitPowerProtectEn;
        public byte LimitPowerProtectEn
        {
            get { return m_LimitPowerProtectEn; }
            set
            {
                m_LimitPowerProtectEn = value;
                Notify("LimitPowerProtectEn");
            }
        }

        public ushort m_PowerLimitVal;
        /// <summary>
        /// A ushort limit paired in naming with the byte PowerLimitK below. The two types differ,
        /// so the K value is capped at 255 while the limit can reach 65535.
        /// </summary>
        public ushort PowerLimitVal
        {
            get { return m_PowerLimitVal; }
            set
            {
                m_PowerLimitVal = value;
                Notify("PowerLimitVal");
            }
        }

        public byte m_PowerLimitK;
        public byte PowerLimitK
        {
            get { return m_PowerLimitK; }
            set
            {
                m_PowerLimitK = value;
                Notify("PowerLimitK");
            }
        }

        public byte m_StartProtectEn;
        public byte StartProtectEn
        {
            get { return m_StartProtectEn; }
            set
            {
                m_StartProtectEn = value;
                Notify("StartProtectEn");
            }
        }

        public byte m_StartProtectRecoverEn;
        public byte StartProtectRecoverEn
        {
            get { return m_StartProtectRecoverEn; }
            set
            {
                m_StartProtectRecoverEn = value;
                Notify("StartProtectRecoverEn");
            }
        }

        public ushort m_StartProtect1EsVal;
        /// <summary>
        /// StartProtect1EsVal and StartProtect2EsVal are two independent ushorts. Writing one
        /// leaves the other untouched and announces only its own name.
        /// </summary>
        public ushort StartProtect1EsVal
        {
            get { return m_StartProtect1EsVal; }
            set
            {
                m_StartProtect1EsVal = value;
                Notify("StartProtect1EsVal");
            }
        }

        public ushort m_StartProtect2EsVal;
        public ushort StartProtect2EsVal
        {
            get { return m_StartProtect2EsVal; }
            set
            {
                m_StartProtect2EsVal = value;
                Notify("StartProtect2EsVal");
            }
        }

        public byte m_StallProtectEn;
        public byte StallProtectEn
        {
            get { return m_StallProtectEn; }
            set
            {
                m_StallProtectEn = value;
                Notify("StallProtectEn");
            }
        }

        public byte m_StallProtectRecoverEn;
        public byte StallProtectRecoverEn
        {
            get { return m_StallProtectRecoverEn; }
            set
            {
                m_StallProtectRecoverEn = value;
                Notify("StallProtectRecoverEn");
            }
        }

        public ushort m_StallProtect1EsVal;
        public ushort StallProtect1EsVal
        {
            get { return m_StallProtect1EsVal; }
            set
            {
                m_StallProtect1EsVal = value;
                Notify("StallProtect1EsVal");
            }
        }

        public ushort m_StallProtect2Spd;
        public ushort StallProtect2Spd
        {
            get { return m_StallProtect2Spd; }
            set
            {
                m_StallProtect2Spd = value;
                Notify("StallProtect2Spd");
            }
        }

        public ushort m_StallProtect2EsVal;
        public ushort StallProtect2EsVal
        {
            get { return m_StallProtect2EsVal; }
            set
            {
                m_StallProtect2EsVal = value;
                Notify("StallProtect2EsVal");
            }
        }

        public ushort m_StallProtect3MinSpd;
        /// <summary>
        /// StallProtect3MinSpd and StallProtect3MaxSpd are not checked against each other. Each
        /// write stores and announces a single bound.
        /// </summary>
        public ushort StallProtect3MinSpd
        {
            get { return m_StallProtect3MinSpd; }
            set
            {
                m_StallProtect3MinSpd = value;
                Notify("StallProtect3MinSpd");
            }
        }

        public ushort m_StallProtect3MaxSpd;
        public ushort StallProtect3MaxSpd
        {
            get { return m_StallProtect3MaxSpd; }
            set
            {
                m_StallProtect3MaxSpd = value;
                Notify("StallProtect3MaxSpd");
            }
        }

        public double m_StallProtect4CurrVal;
        /// <summary>
        /// This value in the stall group is a double, while the other stall values are ushorts. It
        /// can hold fractions and negatives.
        /// </summary>
        public double StallProtect4CurrVal
        {
            get { return m_StallProtect4CurrVal; }
            set
            {
                m_StallProtect4CurrVal = value;
                Notify("StallProtect4CurrVal");
            }
        }

        public byte m_PhaseLossProtectEn;
        public byte PhaseLossProtectEn
        {
            get { return m_PhaseLossProtectEn; }
            set
            {
                m_PhaseLossProtectEn = value;
                Notify("PhaseLossProtectEn");
            }
        }

        public byte m_PhaseLossProRecEn;
        public byte PhaseLossProRecEn
        {
            get { return m_PhaseLossProRecEn; }
            set
            {
                m_PhaseLossProRecEn = value;
                Notify("PhaseLossProRecEn");
            }
        }

        public double m_PhaseLossCurrVal1;
        /// <summary>
        /// PhaseLossCurrVal1 and PhaseLossCurrVal2 are independent doubles with no relation
        /// enforced between them.
        /// </summary>
        public double PhaseLossCurrVal1
        {
            get { return m_PhaseLossCurrVal1; }
            set
            {
                m_PhaseLossCurrVal1 = value;
                Notify("PhaseLossCurrVal1");
            }
        }

        public double m_PhaseLossCurrVal2;
        public double PhaseLossCurrVal2
        {
            get { return m_PhaseLossCurrVal2; }
            set
            {
                m_PhaseLossCurrVal2 = value;
                Notify("PhaseLossCurrVal2");
            }
        }

        public byte m_LimitSpdProtectEn;
        public byte LimitSpdProtectEn
        {
            get { return m_LimitSpdProtectEn; }
            set
            {
                m_LimitSpdProtectEn = value;
                Notify("LimitSpdProtectEn");
            }
        }

        public ushort m_LimitSpdVal;
        /// <summary>
        /// A ushort. LimitSpdProtectEn above is a separate byte, so setting this value does not
        /// turn the enable on, and the reverse holds too.
        /// </summary>
        public ushort LimitSpdVal
        {
            get { return m_LimitSpdVal; }
            set
            {
                m_LimitSpdVal = value;
                Notify("LimitSpdVal");
            }
        }

        public ushort m_ShieldSpdN11;
        /// <summary>
        /// ShieldSpdN11, N12, N21 and N22 are four independent ushorts. Their two-digit suffixes
        /// are part of the names only; no code here groups them into pairs.
        /// </summary>
        public ushort ShieldSpdN11
        {
            get { return m_ShieldSpdN11; }
            set
            {
                m_ShieldSpdN11 = value;
                Notify("ShieldSpdN11");
            }
        }

        public ushort m_ShieldSpdN12;
        public ushort ShieldSpdN12
        {
            get { return m_ShieldSpdN12; }
            set
            {
                m_ShieldSpdN12 = value;
                Notify("ShieldSpdN12");
            }
        }

        public ushort m_ShieldSpdN21;
        public ushort ShieldSpdN21
        {
            get { return m_ShieldSpdN21; }
            set
            {
                m_ShieldSpdN21 = value;
                Notify("ShieldSpdN21");
            }
        }

        public ushort m_ShieldSpdN22;
        public ushort ShieldSpdN22
        {
            get { return m_ShieldSpdN22; }
            set
            {
                m_ShieldSpdN22 = value;
                Notify("ShieldSpdN22");
            }
        }

        public ushort m_OverLoadSpdRampDec;
        /// <summary>
        /// A ushort from 0 to 65535. A value of zero is accepted like any other.
        /// </summary>
        public ushort OverLoadSpdRampDec
        {
            get { return m_OverLoadSpdRampDec; }
            set
            {
                m_OverLoadSpdRampDec = value;
                Notify("OverLoadSpdRampDec");
            }
        }

        /*estimate param*/
        public ushort m_MotorSpdSmoMinRpm;
        /// <summary>
        /// A ushort, so the stored minimum cannot be negative. No code compares it with any other
        /// speed value in this class.
        /// </summary>
        public ushort MotorSpdSmoMinRpm
        {
            get { return m_MotorSpdSmoMinRpm; }
            set
            {
                m_MotorSpdSmoMinRpm = value;
                Notify("MotorSpdSmoMinRpm");
            }
        }

        public double m_ObsKslide;
        /// <summary>
        /// The only double in the estimate group; the other estimate values are ushort or short.
        /// Fractional values are kept only in this property.
        /// </summary>
        public double ObsKslide
        {
            get { return m_ObsKslide; }
            set
            {
                m_ObsKslide = value;
                Notify("ObsKslide");
            }
        }

        public ushort m_SpdKlpf;
        public ushort SpdKlpf
        {
            get { return m_SpdKlpf; }
            set
            {
                m_SpdKlpf = value;
                Notify("SpdKlpf");
            }
        }

        public ushort m_ObsFbase;
        public ushort ObsFbase
        {
            get { return m_ObsFbase; }
            set
            {
                m_ObsFbase = value;
                Notify("ObsFbase");
            }
        }

        public ushort m_ObsKlpf;
        public ushort ObsKlpf
        {
            get { return m_ObsKlpf; }
            set
            {
                m_ObsKlpf = value;
                Notify("ObsKlpf");
            }
        }

        public ushort m_ObsEaKs;
        public ushort ObsEaKs
        {
            get { return m_ObsEaKs; }
            set
            {
                m_ObsEaKs = value;
                Notify("ObsEaKs");
            }
        }

        public short m_ObsK1t;
        /// <summary>
        /// The ObsK*t values are signed shorts, so they can hold negative values down to -32768,
        /// unlike the unsigned estimate values above.
        /// </summary>
        public short ObsK1t
        {
            get { return m_ObsK1t; }
            set
            {
                m_ObsK1t = value;
                Notify("ObsK1t");
            }
        }

        public short m_ObsK2t;
        public short ObsK2t
        {
            get { return m_ObsK2t; }
            set
            {
                m_ObsK2t = value;
                Notify("ObsK2t");
            }
        }

        public short m_ObsK2tSmo;
        /// <summary>
        /// ObsK2tSmo and ObsK2tAct sit beside ObsK2t as three separate shorts. Writing any one of
        /// them leaves the other two unchanged.
        /// </summary>
        public short ObsK2tSmo
        {
            get { return m_ObsK2tSmo; }
            set
            {
                m_ObsK2tSmo = value;
                Notify("ObsK2tSmo");
            }
        }

        public short m_ObsK2tAct;
        public short ObsK2tAct
        {
            get { return m_ObsK2tAct; }
            set
            {
                m_ObsK2tAct = value;
                Notify("ObsK2tAct");
            }
        }

        public short m_ObsK3t;
        public short ObsK3t
        {
            get { return m_ObsK3t; }
            set
            {
                m_ObsK3t = value;
                Notify("ObsK3t");
            }
        }

        public short m_ObsK4t;
        public short ObsK4t
        {
            get { return m_ObsK4t; }
            set
            {
                m_ObsK4t = value;
                Notify("ObsK4t");
            }
        }

        /*display param*/
        public short m_ONOFFFLAG;
        /// <summary>
        /// Every value in the display group is a short. A reading outside -32768 to 32767 cannot be
        /// stored, and an unchecked cast from a larger int wraps: (short)32768 becomes -32768.
        /// </summary>
        public short ONOFFFLAG
        {
            get { return m_ONOFFFLAG; }
            set
            {
                m_ONOFFFLAG = value;
                Notify("ONOFFFLAG");
            }
        }

        public short m_CTRLMODE;
        public short CTRLMODE
        {
            get { return m_CTRLMODE; }
            set
            {
                m_CTRLMODE = value;
                Notify("CTRLMODE");
            }
        }

        public short m_PWMFRE;
        /// <summary>
        /// Separate from the double PwmFre in the hardware group, with its own field and
        /// notification name. This one can hold only whole numbers within the short range.
        /// </summary>
        public short PWMFRE
        {
            get { return m_PWMFRE; }
            set
            {
                m_PWMFRE = value;
                Notify("PWMFRE");
            }
        }

        public short m_MCID;
        /// <summary>
        /// MCID and MCIDREF are independent shorts, and so are MCIQ and MCIQREF. A handler that
        /// needs both values of a pair gets two separate events when both are written.
        /// </summary>
        public short MCID
        {
            get { return m_MCID; }
            set
            {
                m_MCID = value;
                Notify("MCID");
            }
        }

        public short m_MCIDREF;
        public short MCIDREF
        {
            get { return m_MCIDREF; }
            set
            {
                m_MCIDREF = value;
                Notify("MCIDREF");
            }
        }

        public short m_MCIQ;
        public short MCIQ
        {
            get { return m_MCIQ; }
            set
            {
                m_MCIQ = value;
                Notify("MCIQ");
            }
        }

        public short m_MCIQREF;
        public short MCIQREF
        {
            get { return m_MCIQREF; }
            set
            {
                m_MCIQREF = value;
                Notify("MCIQREF");
            }
        }

        public short m_REALPOWER;
        /// <summary>
        /// A signed short, so negative values are stored as written.
        /// </summary>
        public short REALPOWER
        {
            get { return m_REALPOWER; }
            set
            {
                m_REALPOWER = value;
                Notify("REALPOWER");
            }
        }

        public short m_FIELDWENKENFLAG;
        /// <summary>
        /// A short flag. Nothing here limits it to 0 and 1; any value in the short range is stored
        /// and announced.
        /// </summary>
        public short FIELDWENKENFLAG
        {
            get { return m_FIELDWENKENFLAG; }
            set
            {
                m_FIELDWENKENFLAG = value;
                Notify("FIELDWENKENFLAG");
            }
        }

        public short m_UQFLT;
        public short UQFLT
        {
            get { return m_UQFLT; }
            set
            {
                m_UQFLT = value;
                Notify("UQFLT");
            }
        }

        public short m_UDFLT;
        public short UDFLT
        {
            get { return m_UDFLT; }
            set
            {
                m_UDFLT = value;
                Notify("UDFLT");
            }
        }

        public short m_ESVAL;
        public short ESVAL
        {
            get { return m_ESVAL; }
            set
            {
                m_ESVAL = value;
                Notify("ESVAL");
            }
        }

        public short m_SPDFLT;
        public short SPDFLT
        {
            get { return m_SPDFLT; }
            set
            {
                m_SPDFLT = value;
                Notify("SPDFLT");
            }
        }

        public short m_STALLFLAG;
        public short STALLFLAG
        {
            get { return m_STALLFLAG; }
            set
            {
                m_STALLFLAG = value;
                Notify("STALLFLAG");
            }
        }

        public short m_STARTFLAG;
        public short STARTFLAG
        {
            get { return m_STARTFLAG; }
            set
            {
                m_STARTFLAG = value;
                Notify("STARTFLAG");
            }
        }

        public short m_OUTLOOPTGTVAL;
        public short OUTLOOPTGTVAL
        {
            get { return m_OUTLOOPTGTVAL; }
            set
            {
                m_OUTLOOPTGTVAL = value;
                Notify("OUTLOOPTGTVAL");
            }
        }

        public short m_ADCDCBUS;
        /// <summary>
        /// A short, so its upper limit is 32767. A value above that, cast unchecked, is stored as a
        /// negative number.
        /// </summary>
        public short ADCDCBUS
        {
            get { return m_ADCDCBUS; }
            set
            {
                m_ADCDCBUS = value;
                Notify("ADCDCBUS");
            }
        }

        public short m_IWOFFSET;
        /// <summary>
        /// IWOFFSET, IVOFFSET and IUOFFSET are three independent shorts, declared in W, V, U order.
        /// Each raises its own event.
        /// </summary>
        public short IWOFFSET
        {
            get { return m_IWOFFSET; }
            set
            {
                m_IWOFFSET = value;
                Notify("IWOFFSET");
            }
        }

        public short m_IVOFFSET;
        public short IVOFFSET
        {
            get { return m_IVOFFSET; }
            set
            {
                m_IVOFFSET = value;
                Notify("IVOFFSET");
            }
        }

        public short m_IUOFFSET;
        public short IUOFFSET
        {
            get { return m_IUOFFSET; }
            set
            {
                m_IUOFFSET = value;
                Notify("IUOFFSET");
            }
        }

        public short m_MOTORSTATE;
        /// <summary>
        /// A plain short with no enum. Any number written becomes the stored state.
        /// </summary>
        public short MOTORSTATE
        {
            get { return m_MOTORSTATE; }
            set
            {
                m_MOTORSTATE = value;
                Notify("MOTORSTATE");
            }
        }

        public short m_MOTORFAULTSOURCE;
        /// <summary>
        /// The last property in the display group, following the same store-then-notify pattern as
        /// every other setter.
        /// </summary>
        public short MOTORFAULTSOURCE
        {
            get { return m_MOTORFAULTSOURCE; }
            set
            {
                // The new value is already in m_MOTORFAULTSOURCE when the next line raises the
                // event, so handlers reading MOTORFAULTSOURCE during it see the new value.
                m_MOTORFAULTSOURCE = value;
                Notify("MOTORFAULTSOURCE");
            }
        }
    }
}
