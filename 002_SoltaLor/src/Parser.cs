/*
 * Moves motor-controller parameter sets between in-memory objects and XML files. There are three
 * layouts: a sectioned element-text layout for CSFridge, an attribute-based DebugParams/SpeedCurve
 * layout for the two CoolFan objects, and a flat element-text layout built from this class's own
 * properties. Each loader opens the file into a fresh XmlDocument, queries absolute XPath paths
 * and narrows the parsed text to the target field's type. Each saver builds a new document and
 * overwrites the file. The small Read and Write helpers do all text conversion, so a loader and
 * its saver must agree on element text versus the Value attribute.
 */
using System;
using System.Windows;
using System.Xml;
using System.IO;
using CustomControlLibrary;

namespace RenvaZo
{
    class FileScriptParser
    {
        /// <summary>
        /// Captures the application's main window and sets the mode fields to their starting
        /// values. Application.Current is null outside a WPF application, so the access then throws
        /// NullReferenceException. A main window of another type throws InvalidCastException, and a
        /// null MainWindow is stored as null. Application.MainWindow also checks the calling
        /// thread, so this constructor has to run on the thread that owns the Application.
        /// </summary>
        public FileScriptParser()
        {
            mainWindow = ((MainWindow)System.Windows.Application.Current.MainWindow);

            // Map mode and CPI mode start at 1, mouse ID and the log flag at 0. SaveConfig(string)
            // writes m_byLogEn as the LogEn element, while m_MapMode, m_CPIMode and m_MouseID are
            // written by none of the save methods in this class.
            m_MapMode = 1;
            m_CPIMode = 1;
            m_MouseID = 0;
            m_byLogEn = 0;
        }

        public float ReadXMLFloatValue(XmlElement root)
        {
            float value = 0;
            // The null check is what makes a missing setting read as 0. An omitted element and an
            // element holding 0 therefore produce the same value, and no missing-element report is
            // made.
            if (root != null)
            {
                // Narrowing double to float keeps roughly seven significant digits. A value beyond
                // float range becomes infinity rather than throwing, because explicit
                // double-to-float conversion never overflows with an exception.
                value = (float)(Convert.ToDouble(root.InnerText));
            }
            return value;
        }

        public float ReadXMLFloatValue(XmlDocument doc,string xpath)
        {
            float value = 0;
            // The cast assumes the path names an element. A path that selects an attribute or text
            // node throws InvalidCastException, while no match at all leaves root null and takes
            // the 0 path below.
            XmlElement root = (XmlElement)doc.SelectSingleNode(xpath);
            if (root != null)
            {
                value = (float)(Convert.ToDouble(root.GetAttribute("Value")));
            }
            return value;
        }

        /// <summary>
        /// Attribute reader that keeps full double precision, used for the double-typed CoolFan
        /// fields such as SpeedKP, the Input points and the FakeFG values. No node gives 0, and
        /// Value="0.25" gives 0.25 under a point-decimal culture. A node with the element present
        /// but the attribute missing throws FormatException, as in the float variant.
        /// </summary>
        public double ReadXMLDoubleValue(XmlDocument doc, string xpath)
        {
            double value = 0;
            XmlElement root = (XmlElement)doc.SelectSingleNode(xpath);
            if (root != null)
            {
                value = Convert.ToDouble(root.GetAttribute("Value"));
            }
            return value;
        }

        /// <summary>
        /// Reads element text as an int through strToInt and keeps only the low 8 bits, because a
        /// byte cast outside a checked context does not test range. Text "300" gives 44 (300 − 256)
        /// and "-1" gives 255. Empty text and a missing element both give 0. Text that is not an
        /// integer, such as "1.5", throws FormatException from Int32.Parse.
        /// </summary>
        public byte ReadXMLByteValue(XmlElement root)
        {
            byte value = 0;
            // t starts at 0 so the narrowing below still runs when the element is missing,
            // producing byte 0.
            int t = 0;
            if (root != null)
            {
                t = strToInt(root.InnerText);
            }
            // Truncation happens here, after parsing. A value that fits in int but not in byte is
            // silently wrapped, never rejected.
            value = (byte)t;
            return value;
        }

        /// <summary>
        /// 16-bit counterpart of the byte reader: the int is cut to its low 16 bits, so "70000"
        /// becomes 4464 (70000 − 65536) and "-2" becomes 65534. Text beyond Int32 range, such as
        /// "3000000000", fails earlier in Int32.Parse with OverflowException.
        /// </summary>
        public ushort ReadXMLWordValue(XmlElement root)
        {
            ushort value = 0;
            int t = 0;
            if (root != null)
            {
                t = strToInt(root.InnerText);
            }
            // Values 0 to 65535 pass through unchanged, which covers the speed and gain words
            // LoadConfig reads through this method.
            value = (ushort)t;
            return value;
        }

        /// <summary>
        /// Full-width int reader for element text. LoadConfig casts its result to short for signed
        /// settings such as the align angles and the observer K terms. There "-90" stays -90, while
        /// "40000" wraps to -25536 because the short cast keeps only 16 bits.
        /// </summary>
        public int ReadXMLIntValue(XmlElement root)
        {
            int value = 0;
            if (root != null)
            {
                value = strToInt(root.InnerText);
            }
            return value;
        }

        /// <summary>
        /// Attribute int reader used by both CoolFan loaders for every integer-typed field. Unlike
        /// the float and double attribute readers, it yields 0 when a node's Value attribute is
        /// missing or empty, because strToInt maps an empty string to 0 before Int32.Parse is
        /// reached. When several nodes match, the first in document order wins.
        /// </summary>
        public int ReadXMLIntValue(XmlDocument doc, string xpath)
        {
            int value = 0;
            XmlElement root = (XmlElement)doc.SelectSingleNode(xpath);
            if (root != null)
            {
                // The callers narrow this int themselves with byte, sbyte, ushort, short or uint
                // casts, so range handling differs per field, not per reader.
                value = strToInt(root.GetAttribute("Value"));
            }
            return value;
        }

        /// <summary>
        /// Returns the element's InnerText, which concatenates all descendant text, or an empty
        /// string when the element is null. No trimming is done, so leading or trailing whitespace
        /// inside the element is kept in the result.
        /// </summary>
        public string ReadXMLStringValue(XmlElement root)
        {
            string value = "";
            if (root != null)
            {
                value = root.InnerText;
            }
            return value;
        }

        /// <summary>
        /// Path of the file most recently handled by LoadConfig or either SaveConfig overload.
        /// LoadConfig sets it only after the file has parsed as XML. Both SaveConfig overloads set
        /// it before building the document and then save to this property, so it changes even if
        /// the write later fails. The CoolFan load and save methods leave it untouched.
        /// </summary>
        public string m_ConfigFile
        {
            get;
            set;
        }

        /// <summary>
        /// First of the flat parameter properties that SaveConfig(string) writes, one element each
        /// directly under UserConfig, with names chosen in that method. Byte and ushort properties
        /// bind to the int WriteXMLIntValue overload and print as whole numbers. Float properties
        /// bind to the float overload and print with a fractional part when they have one.
        /// </summary>
        public byte m_byPolePairs
        {
            get;
            set;
        }
        /// <summary>
        /// Written as MotorParamRS with float.ToString under the current culture, so the decimal
        /// separator in the saved file depends on the machine that saves it.
        /// </summary>
        public float m_fRS
        {
            get;
            set;
        }
        public float m_fLQ
        {
            get;
            set;
        }
        public float m_fKe
        {
            get;
            set;
        }
        public float m_fHwRSHunt
        {
            get;
            set;
        }
        /// <summary>
        /// Written as MotorParamHwAmpGain. As a byte it widens to int for writing, so values 0 to
        /// 255 print exactly.
        /// </summary>
        public byte m_byHwAmpGain
        {
            get;
            set;
        }
        public byte m_byHwAdcRef
        {
            get;
            set;
        }
        public byte m_byFreqBase
        {
            get;
            set;
        }
        public byte m_bySvpwm
        {
            get;
            set;
        }
        public byte m_byDeadtimeEn
        {
            get;
            set;
        }
        public byte m_byEbwMode
        {
            get;
            set;
        }
        /// <summary>
        /// ushort properties such as this widen to int when written, so the full 0 to 65535 range
        /// prints unchanged, e.g. 40000 as "40000" with no sign issue.
        /// </summary>
        public ushort m_wEbw
        {
            get;
            set;
        }
        public byte m_byEkNum
        {
            get;
            set;
        }
        /// <summary>
        /// Float written as FocParamAtoBw through the float overload.
        /// </summary>
        public float m_fAtoBw
        {
            get;
            set;
        }
        public byte m_bySpdBw
        {
            get;
            set;
        }
        public byte m_byLeadAngleSet
        {
            get;
            set;
        }
        /// <summary>
        /// String written verbatim as element text by WriteXMLStringValue under the name
        /// FocParamSampleTime. Characters that XML reserves, such as &lt; and &amp;, are escaped by
        /// XmlElement when saved rather than rejected.
        /// </summary>
        public String m_strSampleTime
        {
            get;
            set;
        }
        /// <summary>
        /// Written under the element name PtCfgFaultVolRestorTime in SaveConfig(string), not under
        /// a name derived from the property.
        /// </summary>
        public byte m_byVolatageRevTime
        {
            get;
            set;
        }
        public byte m_byIPDEn
        {
            get;
            set;
        }
        public byte m_byIPDCurrentSet
        {
            get;
            set;
        }
        public byte m_byIPDTestEn
        {
            get;
            set;
        }
        public ushort m_wIPDAlignAngle
        {
            get;
            set;
        }
        public byte m_byPreLocEn
        {
            get;
            set;
        }
        public byte m_byPreLocTime
        {
            get;
            set;
        }
        public byte m_byPreLocCurrent
        {
            get;
            set;
        }
        /// <summary>
        /// Float written as StartCfgStartCurrent.
        /// </summary>
        public float m_fStartCurrent
        {
            get;
            set;
        }
        public byte m_byFocEfreqAccx
        {
            get;
            set;
        }
        public byte m_byFocEfreqMinx
        {
            get;
            set;
        }
        public byte m_byFocEfreqHoldx
        {
            get;
            set;
        }
        public byte m_byCloSpeed
        {
            get;
            set;
        }
        public byte m_byStartDuty
        {
            get;
            set;
        }
        public byte m_byStartDutyInc
        {
            get;
            set;
        }
        public byte m_byControlMode
        {
            get;
            set;
        }
        public float m_fDqKp
        {
            get;
            set;
        }
        public float m_fDqKi
        {
            get;
            set;
        }
        public byte m_byFocQMinx
        {
            get;
            set;
        }
        public byte m_byRamInc
        {
            get;
            set;
        }
        public float m_fWKp
        {
            get;
            set;
        }
        public float m_fWKi
        {
            get;
            set;
        }
        public byte m_byWoutMax
        {
            get;
            set;
        }
        /// <summary>
        /// The duty words are written as RunCfgMinDuty and RunCfgMaxDuty through the int overload.
        /// </summary>
        public ushort m_wMinDuty
        {
            get;
            set;
        }
        public ushort m_wMaxDuty
        {
            get;
            set;
        }
        /// <summary>
        /// SaveConfig(string) casts the three speed words to int explicitly. That selects the same
        /// int overload the implicit widening would, so the text is identical either way.
        /// </summary>
        public ushort m_wMinSpeed
        {
            get;
            set;
        }
        public ushort m_wMaxSpeed
        {
            get;
            set;
        }
        public ushort m_wLimitSpeed
        {
            get;
            set;
        }
        /// <summary>
        /// The current limits are floats and go through the float overload as RunCfgMinCurrent,
        /// RunCfgMaxCurrent and the two wind-current elements.
        /// </summary>
        public float m_fMinCurrent
        {
            get;
            set;
        }
        public float m_fMaxCurrent
        {
            get;
            set;
        }
        public float m_fMinWindCurrent
        {
            get;
            set;
        }
        public float m_fMaxWindCurrent
        {
            get;
            set;
        }
        public byte m_byIsdEn
        {
            get;
            set;
        }

        public byte m_byIsdBrakeEn
        {
            get;
            set;
        }
        public byte m_byIsdBrakeMode
        {
            get;
            set;
        }
        public byte m_byIsdStaTime
        {
            get;
            set;
        }
        public byte m_byRevBrakeSpeed
        {
            get;
            set;
        }
        public byte m_byBrakeTime
        {
            get;
            set;
        }
        public byte m_bySpdCtrlMd
        {
            get;
            set;
        }
        public byte m_byPwmOffMode
        {
            get;
            set;
        }
        public byte m_byPwmOffThr
        {
            get;
            set;
        }
        public byte m_byFgRd
        {
            get;
            set;
        }
        public byte m_byFgSet
        {
            get;
            set;
        }
        public byte m_byFgMul
        {
            get;
            set;
        }
        public byte m_byFgDiv
        {
            get;
            set;
        }
        public byte m_byPwmOnMax
        {
            get;
            set;
        }
        public byte m_byPwmRevEn
        {
            get;
            set;
        }
        /// <summary>
        /// The lock, phase-loss and fault-recovery properties without the m_ prefix are written
        /// under PtCfg element names, e.g. byLock0 as PtCfgLock0 and wLocMaxSpeed as
        /// PtCfgLockMaxSpeed.
        /// </summary>
        public byte byLock0
        {
            get;
            set;
        }
        public byte byLock1
        {
            get;
            set;
        }
        public byte byLock2
        {
            get;
            set;
        }
        public byte byLock3
        {
            get;
            set;
        }
        public byte byLossPhaseEn
        {
            get;
            set;
        }
        public byte byLockSetMode
        {
            get;
            set;
        }
        /// <summary>
        /// ushort written as PtCfgLockFlux through the int overload.
        /// </summary>
        public ushort wLockFlux
        {
            get;
            set;
        }
        public ushort wLockMinSpeed
        {
            get;
            set;
        }
        public ushort wLocMaxSpeed
        {
            get;
            set;
        }
        public byte m_byLockCoeffSet
        {
            get;
            set;
        }
        /// <summary>
        /// Float written as PtCfgLPLowCur; fLpNorhCurrent below is written as PtCfgLPNorhCur.
        /// </summary>
        public float fLpLowCurrent
        {
            get;
            set;
        }
        public float fLpNorhCurrent
        {
            get;
            set;
        }
        /// <summary>
        /// Written as PtCfgFaultRevTimes, the first PtCfg element in the saved order.
        /// </summary>
        public byte byFaultRecovTimes
        {
            get;
            set;
        }
        public byte m_bySlpEn
        {
            get;
            set;
        }
        public byte m_byPullUpEn
        {
            get;
            set;
        }
        /// <summary>
        /// The three identifier strings are written as UserInfoCfgSlvID, UserInfoCfgUID1 and
        /// UserInfoCfgSpdCtrl. If one is null when saving, that element gets no text content.
        /// </summary>
        public String m_strSlaveId
        {
            get;
            set;
        }
        public String m_strUID1
        {
            get;
            set;
        }
        public String m_strSpdCtrl
        {
            get;
            set;
        }
        public byte m_bySpiDebug
        {
            get;
            set;
        }
        public byte m_byMotorDir
        {
            get;
            set;
        }
        public byte m_byFDS0
        {
            get;
            set;
        }
        public byte m_byFDS1
        {
            get;
            set;
        }
        /// <summary>
        /// Written under the Spc prefix as SpcAdcRefVol, together with the other Spc flags that
        /// follow.
        /// </summary>
        public byte m_byAdcRefVoltage
        {
            get;
            set;
        }
        public byte m_bySpcPiSatEn
        {
            get;
            set;
        }
        public byte m_bySpcCpCkSel
        {
            get;
            set;
        }
        public byte m_byIsdDrvM
        {
            get;
            set;
        }
        public byte m_byCloseLoopDis
        {
            get;
            set;
        }
        public byte m_byOutpuFixed
        {
            get;
            set;
        }
        public byte m_byOmegaFixed
        {
            get;
            set;
        }
        public byte m_byOpenLoopDis
        {
            get;
            set;
        }
        public byte m_byCuovDis
        {
            get;
            set;
        }
        public byte m_byUvolDis
        {
            get;
            set;
        }
        public byte m_byOvolDis
        {
            get;
            set;
        }
        public byte m_byTsdDis
        {
            get;
            set;
        }
        public byte m_byWkBtEn
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 0 from the constructor and is the last element SaveConfig(string) appends,
        /// named LogEn.
        /// </summary>
        public byte m_byLogEn
        {
            get;
            set;
        }

        /// <summary>
        /// Set to 1 by the constructor; no method here reads or saves it.
        /// </summary>
        public int m_MapMode
        {
            get;
            set;
        }

        /// <summary>
        /// Unsigned; the constructor sets it to 1.
        /// </summary>
        public uint m_CPIMode
        {
            get;
            set;
        }

        /// <summary>
        /// Unsigned; the constructor sets it to 0.
        /// </summary>
        public uint m_MouseID
        {
            get;
            set;
        }

        /// <summary>
        /// Window captured in the constructor and exposed so other code can reach it through this
        /// parser. The setter lets it be replaced after construction.
        /// </summary>
        public MainWindow mainWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Fills a CSFridge from the sectioned element-text layout that SaveConfig(string,
        /// CSFridge) writes, where each setting lives at /UserConfig/&lt;Section&gt;/&lt;Name&gt;.
        /// Returns 0 on success and 1 after any exception, which is shown in a modal warning box
        /// first. Fields assigned before the failing read keep their new values and later fields
        /// keep their old ones, so a failed load can leave the object partly updated. Absent
        /// elements are not errors and read as 0.
        /// </summary>
        public int LoadConfig(string strConfigFile, CSFridge csFridgeParam)
        {
            int result = 0;
            
            // A new document per call means nothing from an earlier load carries over into this
            // one.
            XmlDocument doc = new XmlDocument(); 
            try
            {               
                // Load throws FileNotFoundException for a missing file and XmlException for
                // malformed XML. Both reach the catch below and give result 1, and m_ConfigFile
                // stays as it was because it is assigned only after Load returns.
                doc.Load(strConfigFile);
                m_ConfigFile = strConfigFile;
                
                // Hardware section. Each line casts SelectSingleNode's result to XmlElement and
                // hands it to a reader. A missing element is null and reads as 0, so a file
                // lacking, say, LD still loads with LD set to 0.
                csFridgeParam.RS = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/RS"));
                csFridgeParam.LD = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/LD"));
                csFridgeParam.LQ = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/LQ"));
                // N is read as a byte, so text "4" gives 4 and "260" wraps to 4. SaveConfig writes
                // N through the double writer, and a whole number printed as a double carries no
                // fractional part (4 prints as "4"), so it parses back through Int32.Parse.
                csFridgeParam.N = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/N"));

                csFridgeParam.Ke = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/Ke"));
                csFridgeParam.HwRshunt = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/HwRshunt"));
                // HwAdcRef and HwAmpGain are read as floats, so fractional values such as 8.5 are
                // kept rather than truncated.
                csFridgeParam.HwAdcRef = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/HwAdcRef"));          
                csFridgeParam.HwAmpGain = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/HwAmpGain"));          
               
                csFridgeParam.RV1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/RV1"));
                csFridgeParam.RV2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/RV2"));
                csFridgeParam.RV3 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/RV3"));

                // PWM frequency, dead time and minimum wind time are floats. An empty element here
                // throws FormatException and ends the load at this line.
                csFridgeParam.PwmFre = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/PwmFre"));
                csFridgeParam.PwmDeadTime = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/PwmDeadTime"));
                csFridgeParam.MinWindTime = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/MinWindTime"));

                // Byte-typed mode fields from element text. Text such as "1.0" in one of these
                // elements throws FormatException from Int32.Parse and stops the load here,
                // leaving every later field unchanged.
                csFridgeParam.FocTrgdly = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/FocTrgdly"));
                csFridgeParam.PwmLevelMode = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/PwmLevelMode"));
                csFridgeParam.ShuntResisterMode = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/ShuntResisterMode"));
                csFridgeParam.IPMState = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/IPMState"));
                csFridgeParam.CwCcw = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Hardware/CwCcw"));
                
                // MotorSpeed section. The base, maximum and minimum speeds and PwmOffHightFre are
                // ushort words, keeping values up to 65535. SpdMode, PwmOnFre and PwmOffLowFre are
                // bytes and wrap above 255.
                csFridgeParam.MotorBaseSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/MotorBaseSpd"));
                csFridgeParam.SpdMode = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/SpdMode"));
                csFridgeParam.MotorMaxSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/MotorMaxSpd"));
                csFridgeParam.MotorMinSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/MotorMinSpd"));
                csFridgeParam.PwmOnFre = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/PwmOnFre"));
                csFridgeParam.PwmOffLowFre = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/PwmOffLowFre"));                
                csFridgeParam.PwmOffHightFre = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorSpeed/PwmOffHightFre"));                

                // MotorStart section, the largest one. It opens with estimator and tail-wind
                // settings: bytes for the two modes and a word for the tail-wind time.
                csFridgeParam.EstimateAlgorithm = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EstimateAlgorithm"));
                csFridgeParam.TailWindMode = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/TailWindMode"));
                csFridgeParam.TailWindTime = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/TailWindTime"));
                

                // Floats and words are interleaved here in the same order SaveConfig writes them.
                // The order of reads does not matter, though, because every lookup is an
                // independent absolute XPath.
                csFridgeParam.AtoBwWind = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBwWind"));
               
                csFridgeParam.SpdKlpfWind = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/SpdKlpfWind"));
                
                csFridgeParam.AtoBwCcwWind = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBwCcwWind"));
                
                // The four wind observer gains are read as ushort, so the saved text must be a
                // whole number; a fractional value throws FormatException.
                csFridgeParam.ObswKpGainWind = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGainWind"));
                csFridgeParam.ObswKiGainWind = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGainWind"));
                csFridgeParam.ObswKpGainCcwWind = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGainCcwWind"));
                csFridgeParam.ObswKiGainCcwWind = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGainCcwWind")); 

                // Signed angles go through the int reader and a short cast: "-45" stays -45, while
                // "40000" wraps to -25536 instead of failing.
                csFridgeParam.AlignFirstAngle = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AlignFirstAngle"));
                csFridgeParam.AlignSecondAngle = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AlignSecondAngle"));
                csFridgeParam.IQAlign = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/IQAlign"));
                csFridgeParam.AlignTime = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AlignTime"));
                csFridgeParam.DQAlignKp = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/DQAlignKp"));
                csFridgeParam.DQAlignKi = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/DQAlignKi"));
                csFridgeParam.VC = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/VC"));
                // Start current and the start-phase current-loop gains are floats.
                csFridgeParam.IQStart = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/IQStart"));

                csFridgeParam.DQStartKp = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/DQStartKp"));
                csFridgeParam.DQStartKi = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/DQStartKi"));

                // MotorOmegaRampAcc is a byte, while the two omega acceleration limits that follow
                // are ushort words, so their ranges differ (255 versus 65535).
                csFridgeParam.MotorOmegaRampAcc = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/MotorOmegaRampAcc"));
                csFridgeParam.MotorOmegaAccMin = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/MotorOmegaAccMin"));
                csFridgeParam.MotorOmegaAccEnd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/MotorOmegaAccEnd"));

                // AtoBw1 to AtoBw7, EBw1 to EBw7 and the Obsw and ObsePll gain pairs below each
                // form a seven-entry set. Every entry is its own element, so a missing entry reads
                // as 0 without shifting its neighbours.
                csFridgeParam.AtoBw1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw1"));
                csFridgeParam.AtoBw2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw2"));
                csFridgeParam.AtoBw3 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw3"));
                csFridgeParam.AtoBw4 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw4"));
                csFridgeParam.AtoBw5 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw5"));
                csFridgeParam.AtoBw6 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw6"));
                csFridgeParam.AtoBw7 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/AtoBw7"));

                csFridgeParam.EBw1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw1"));
                csFridgeParam.EBw2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw2"));
                csFridgeParam.EBw3 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw3"));
                csFridgeParam.EBw4 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw4"));
                csFridgeParam.EBw5 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw5"));
                csFridgeParam.EBw6 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw6"));
                csFridgeParam.EBw7 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/EBw7"));

                // Observer Kp/Ki pairs 1 to 7, read alternately Kp then Ki as ushort words.
                csFridgeParam.ObswKpGain1 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain1"));
                csFridgeParam.ObswKiGain1 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain1"));
                csFridgeParam.ObswKpGain2 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain2"));
                csFridgeParam.ObswKiGain2 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain2"));
                csFridgeParam.ObswKpGain3 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain3"));
                csFridgeParam.ObswKiGain3 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain3"));
                csFridgeParam.ObswKpGain4 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain4"));
                csFridgeParam.ObswKiGain4 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain4"));
                csFridgeParam.ObswKpGain5 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain5"));
                csFridgeParam.ObswKiGain5 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain5"));
                csFridgeParam.ObswKpGain6 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain6"));
                csFridgeParam.ObswKiGain6 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain6"));
                csFridgeParam.ObswKpGain7 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKpGain7"));
                csFridgeParam.ObswKiGain7 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObswKiGain7"));

                // PLL Kp/Ki pairs 1 to 7, same layout and type as the observer gains above.
                csFridgeParam.ObsePllKpGain1 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain1"));
                csFridgeParam.ObsePllKiGain1 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain1"));
                csFridgeParam.ObsePllKpGain2 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain2"));
                csFridgeParam.ObsePllKiGain2 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain2"));
                csFridgeParam.ObsePllKpGain3 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain3"));
                csFridgeParam.ObsePllKiGain3 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain3"));
                csFridgeParam.ObsePllKpGain4 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain4"));
                csFridgeParam.ObsePllKiGain4 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain4"));
                csFridgeParam.ObsePllKpGain5 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain5"));
                csFridgeParam.ObsePllKiGain5 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain5"));
                csFridgeParam.ObsePllKpGain6 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain6"));
                csFridgeParam.ObsePllKiGain6 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain6"));
                csFridgeParam.ObsePllKpGain7 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKpGain7"));
                csFridgeParam.ObsePllKiGain7 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ObsePllKiGain7"));
                
                
                // Start-to-run transition settings: the three speeds are words, while the
                // oil-return time, the start speed-loop gains and the output limits are floats.
                csFridgeParam.CurLoop2SpdLoopSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/CurLoop2SpdLoopSpd"));
                csFridgeParam.StartMinSpdVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/StartMinSpdVal"));
                csFridgeParam.ReturnOilSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ReturnOilSpd"));
                csFridgeParam.ReturnOilTime = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/ReturnOilTime"));
                csFridgeParam.SpdLoopStartKp = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/SpdLoopStartKp"));
                csFridgeParam.SpdLoopStartKi = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/SpdLoopStartKi"));
                csFridgeParam.SOutMaxStart = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/SOutMaxStart"));
                csFridgeParam.SOutMinStart = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/SOutMinStart"));
                csFridgeParam.StartSpdRampInc = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorStart/StartSpdRampInc"));
               
                // MotorRun section. OutLoopMode, IQRefInc and IQRefDec are bytes, and Iqref is a
                // float.
                csFridgeParam.OutLoopMode = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/OutLoopMode"));                
                csFridgeParam.Iqref = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/Iqref"));
                csFridgeParam.IQRefInc = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/IQRefInc"));
                csFridgeParam.IQRefDec = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/IQRefDec"));
                // The outer-loop target is signed: the short cast keeps negative targets such as
                // "-200" and wraps values above 32767.
                csFridgeParam.OutLoopTgtVal = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/OutLoopTgtVal"));
                
                csFridgeParam.DQRunKp = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/DQRunKp"));
                csFridgeParam.DQRunKi = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/DQRunKi"));
                csFridgeParam.DOutMax = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/DOutMax"));
                csFridgeParam.DOutMin = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/DOutMin"));
                csFridgeParam.QOutMax = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/QOutMax"));
                csFridgeParam.QOutMin = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/QOutMin"));

                // Speed thresholds (ushort) for the second and third speed-loop gain sets,
                // followed by the three Kp/Ki float pairs.
                csFridgeParam.Pi2MinSpeed = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/Pi2MinSpeed"));
                csFridgeParam.Pi3MinSpeed = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/Pi3MinSpeed"));

                csFridgeParam.SpdLoopRunKp1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKp1"));
                csFridgeParam.SpdLoopRunKi1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKi1"));
                csFridgeParam.SpdLoopRunKp2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKp2"));
                csFridgeParam.SpdLoopRunKi2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKi2"));
                csFridgeParam.SpdLoopRunKp3 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKp3"));
                csFridgeParam.SpdLoopRunKi3 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdLoopRunKi3"));

                csFridgeParam.SOutMaxRun = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SOutMaxRun"));
                csFridgeParam.SOutMinRun = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SOutMinRun"));
                // SpdRampInc and SpdRampDec are read as bytes here, so element text must be a
                // whole number from 0 to 255 to survive unchanged.
                csFridgeParam.SpdRampInc = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdRampInc"));
                csFridgeParam.SpdRampDec = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/MotorRun/SpdRampDec"));

                // WeakFlux section. Element names, including FiledWeakCompEn as spelled, must
                // match the saved file exactly, because XPath matching is case- and
                // spelling-sensitive.
                csFridgeParam.FiledWeakCompEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/WeakFlux/FiledWeakCompEn"));
                csFridgeParam.EnterFluxWeakUq = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/WeakFlux/EnterFluxWeakUq"));
                csFridgeParam.ExitFluxWeakUq = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/WeakFlux/ExitFluxWeakUq"));
                csFridgeParam.FieldWeakT = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/WeakFlux/FieldWeakT"));
                csFridgeParam.FieldWeakSpdErr = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/WeakFlux/FieldWeakSpdErr"));
                
                // Protect section. Enable and recover flags are bytes, current thresholds are
                // floats, and voltage and power values are ushort words.
                csFridgeParam.CurOffsetProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/CurOffsetProtectEn"));
                csFridgeParam.CurrRecoverEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/CurrRecoverEn"));
                csFridgeParam.OverHardCurrVal = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverHardCurrVal"));
                csFridgeParam.OverSoftCurrVal = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverSoftCurrVal"));
                csFridgeParam.VoltProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/VoltProtectEn"));
                csFridgeParam.VoltProtectRecoverEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/VoltProtectRecoverEn"));
                // The four voltage thresholds are whole-number words, so text such as "380.5"
                // throws FormatException rather than rounding.
                csFridgeParam.OverVoltProtectVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverVoltProtectVal"));                
                csFridgeParam.UnderVoltProtectVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/UnderVoltProtectVal"));                
                csFridgeParam.OverVoltRecoverVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverVoltRecoverVal"));                
                csFridgeParam.UnderVoltRecoverVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/UnderVoltRecoverVal"));                
                csFridgeParam.OverPowerProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverPowerProtectEn"));
                csFridgeParam.OverPowerProRecEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverPowerProRecEn"));
                csFridgeParam.LimitPowerProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/LimitPowerProtectEn"));                
                csFridgeParam.PowerLimitVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PowerLimitVal"));                
                csFridgeParam.PowerLimitK = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PowerLimitK"));
                csFridgeParam.StartProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StartProtectEn"));
                csFridgeParam.StartProtectRecoverEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StartProtectRecoverEn"));
                // Start and stall protection values are words, apart from StallProtect4CurrVal,
                // which is a float current.
                csFridgeParam.StartProtect1EsVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StartProtect1EsVal"));
                csFridgeParam.StartProtect2EsVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StartProtect2EsVal"));
                csFridgeParam.StallProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtectEn"));
                csFridgeParam.StallProtectRecoverEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtectRecoverEn"));
                csFridgeParam.StallProtect1EsVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect1EsVal"));
                csFridgeParam.StallProtect2Spd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect2Spd"));
                csFridgeParam.StallProtect2EsVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect2EsVal"));
                csFridgeParam.StallProtect3MinSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect3MinSpd"));
                csFridgeParam.StallProtect3MaxSpd = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect3MaxSpd"));
                csFridgeParam.StallProtect4CurrVal = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/StallProtect4CurrVal"));
                csFridgeParam.PhaseLossProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PhaseLossProtectEn"));
                csFridgeParam.PhaseLossProRecEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PhaseLossProRecEn"));                
                csFridgeParam.PhaseLossCurrVal1 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PhaseLossCurrVal1"));
                csFridgeParam.PhaseLossCurrVal2 = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/PhaseLossCurrVal2"));
                csFridgeParam.LimitSpdProtectEn = ReadXMLByteValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/LimitSpdProtectEn"));
                csFridgeParam.LimitSpdVal = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/LimitSpdVal"));
                // The four shield-speed words and OverLoadSpdRampDec close the section.
                csFridgeParam.ShieldSpdN11 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/ShieldSpdN11"));
                csFridgeParam.ShieldSpdN12 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/ShieldSpdN12"));
                csFridgeParam.ShieldSpdN21 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/ShieldSpdN21"));
                csFridgeParam.ShieldSpdN22 = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/ShieldSpdN22"));
                csFridgeParam.OverLoadSpdRampDec = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Protect/OverLoadSpdRampDec"));

                

                // Estimate section. The minimum sliding-mode speed and the filter and base words
                // are ushort, and ObsKslide is a float.
                csFridgeParam.MotorSpdSmoMinRpm = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/MotorSpdSmoMinRpm"));
                csFridgeParam.ObsKslide = ReadXMLFloatValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsKslide"));
                csFridgeParam.SpdKlpf = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/SpdKlpf"));
                csFridgeParam.ObsFbase = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsFbase"));
                csFridgeParam.ObsKlpf = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsKlpf"));

                csFridgeParam.ObsEaKs = ReadXMLWordValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsEaKs"));
                // The six observer K terms are signed 16-bit values, read through the int reader
                // and narrowed with a short cast.
                csFridgeParam.ObsK1t = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK1t"));
                csFridgeParam.ObsK2t = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK2t"));
                csFridgeParam.ObsK2tSmo = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK2tSmo"));
                csFridgeParam.ObsK2tAct = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK2tAct"));
                csFridgeParam.ObsK3t = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK3t"));
                csFridgeParam.ObsK4t = (short)ReadXMLIntValue((XmlElement)doc.SelectSingleNode("/UserConfig/Estimate/ObsK4t"));
                
            }
            catch (Exception ex)
            {
                // The modal box blocks until the user dismisses it, and only then does the method
                // return 1.
                MessageBox.Show(ex.Message + "App will load default config.", "Exception Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Fills a CSParamCoolFan_6832 from the attribute layout that SaveConfig_CoolFan6832
        /// writes, reading the Value attribute of elements under /UserConfig/DebugParams and
        /// /UserConfig/SpeedCurve. Returns -1 when the file does not exist. Otherwise ret is never
        /// changed, so 0 is returned whether or not an exception was caught. Caught exceptions are
        /// logged and shown in an error box, and fields read before the failure keep their new
        /// values.
        /// </summary>
        public int LoadConfig_CoolFan6832(String fileName, Object obj)
        {
            int ret = 0;
            string tempStr = "";
            XmlDocument toolDoc = new XmlDocument();           

            // Existence is checked before parsing, so a missing path returns -1 with no message
            // box. A file that disappears between this check and Load still ends up in the catch.
            if (!System.IO.File.Exists(fileName))
            {
                return -1;
            }

            try
            {
                // The as-cast yields null for an object of another type. The first property
                // assignment then throws NullReferenceException, which the catch reports the same
                // way as a parse error.
                CSParamCoolFan_6832 item = obj as CSParamCoolFan_6832;

                // Load errors (malformed XML, access denied) happen after the type check and
                // before any field is written, so in that case the object is left unchanged.
                toolDoc.Load(fileName);

                // tempStr holds the section prefix. Each read appends "/Name" to form an absolute
                // path such as /UserConfig/DebugParams/SpeedKP.
                tempStr = "/UserConfig/DebugParams";
                // Flags and small modes are parsed as int and cast to byte: Value="1" gives 1, a
                // missing attribute gives 0, and Value="256" wraps to 0.
                item.OverModulationEnable = (byte)ReadXMLIntValue(toolDoc,tempStr + "/OverModulationEnable");
                item.MotorDirection = (byte)ReadXMLIntValue(toolDoc, tempStr + "/MotorDirection");
                item.CurrLimitEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/CurrLimitEnable");
                item.WattLimitEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/WattLimitEnable");
                item.VoltProcEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/VoltProcEnable");
                item.StallProcEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/StallProcEnable");
                item.StallRetryStartEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/StallRetryStartEnable");
                item.SpeedMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/SpeedMode");
                item.PWMInvertEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/PWMInvertEnable");
                item.MotorShutDownEnable = (byte)ReadXMLIntValue(toolDoc, tempStr + "/MotorShutDownEnable");
                item.RotateSignalType = (byte)ReadXMLIntValue(toolDoc, tempStr + "/RotateSignalType");
                item.MotorDiameter = (byte)ReadXMLIntValue(toolDoc, tempStr + "/MotorDiameter");
                item.HW_AmpGain = (byte)ReadXMLIntValue(toolDoc, tempStr + "/HW_AmpGain");
                item.HW_RVMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/HW_RVMode");
                item.MotorBrakeMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/MotorBrakeMode");
                item.CurrLimitSource = (byte)ReadXMLIntValue(toolDoc, tempStr + "/CurrLimitSource");
                // Gains are read as doubles. Unlike the integer fields, an element here without a
                // Value attribute throws FormatException and ends the load.
                item.SpeedKP = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedKP");
                item.SpeedKI = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedKI");
                item.Protection_StallSensitivity = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Protection_StallSensitivity");
                item.MotorParam_PolePairs = (byte)ReadXMLIntValue(toolDoc, tempStr + "/MotorParam_PolePairs");
                // Motor and hardware parameters are doubles, kept at full precision.
                item.MotorParam_RS = ReadXMLDoubleValue(toolDoc, tempStr + "/MotorParam_RS");
                item.MotorParam_LD = ReadXMLDoubleValue(toolDoc, tempStr + "/MotorParam_LD");
                item.MotorParam_Ke = ReadXMLDoubleValue(toolDoc, tempStr + "/MotorParam_Ke");
                item.HardwareParam_HW_RSHUNT = ReadXMLDoubleValue(toolDoc, tempStr + "/HardwareParam_HW_RSHUNT");
                item.HardwareParam_RV1 = ReadXMLDoubleValue(toolDoc, tempStr + "/HardwareParam_RV1");
                item.HardwareParam_RV2 = ReadXMLDoubleValue(toolDoc, tempStr + "/HardwareParam_RV2");
                // The PWM frequency is a byte, while dead time and wind time are doubles, so only
                // the latter may be fractional.
                item.DriverSignal_PwmFrequency = (byte)ReadXMLIntValue(toolDoc, tempStr + "/DriverSignal_PwmFrequency");
                item.DriverSignal_PwmDeadTime = ReadXMLDoubleValue(toolDoc, tempStr + "/DriverSignal_PwmDeadTime");
                item.DriverSignal_PwmWindTime = ReadXMLDoubleValue(toolDoc, tempStr + "/DriverSignal_PwmWindTime");
                // Start timing and omega values are ushort words; a value such as 70000 would wrap
                // to 4464.
                item.StartParam_StartDelayTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_StartDelayTime");
                item.StartParam_MotorOpenAccCnt = (byte)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorOpenAccCnt");
                item.StartParam_MotorOmegaRampAcc = (byte)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorOmegaRampAcc");
                item.StartParam_MotorOpenAcc = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorOpenAcc");
                item.StartParam_MotorOmegaAccMin = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorOmegaAccMin");
                item.StartParam_MotorOmegaAccEnd = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorOmegaAccEnd");
                item.StartParam_IQStartCur = ReadXMLDoubleValue(toolDoc, tempStr + "/StartParam_IQStartCur");
                item.StartParam_IQRunCur = ReadXMLDoubleValue(toolDoc, tempStr + "/StartParam_IQRunCur");
                item.StartParam_MotorSpeedSmominRPM = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorSpeedSmominRPM");
                item.StartParam_MotorLoopRPM = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/StartParam_MotorLoopRPM");
                // The SMO offset is signed 8-bit: Value="-10" stays -10, while "200" wraps to -56
                // (200 − 256).
                item.SpeedRunSet_SMOOffsetDegree = (sbyte)ReadXMLIntValue(toolDoc, tempStr + "/SpeedRunSet_SMOOffsetDegree");
                item.SpeedRunSet_SpeedRefreshTime = (byte)ReadXMLIntValue(toolDoc, tempStr + "/SpeedRunSet_SpeedRefreshTime");
                item.SpeedRunSet_SOUTMIN = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedRunSet_SOUTMIN");
                item.SpeedRunSet_SOUTMAX = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedRunSet_SOUTMAX");
                // Align time is a word and the align angle a signed short, so negative angles are
                // kept.
                item.Align_AlignTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Align_AlignTime");
                item.Align_AlignAngle = (short)ReadXMLIntValue(toolDoc, tempStr + "/Align_AlignAngle");
                item.Align_AlignDQValue = ReadXMLDoubleValue(toolDoc, tempStr + "/Align_AlignDQValue");
                item.Align_AlignDQMaxValue = ReadXMLDoubleValue(toolDoc, tempStr + "/Align_AlignDQMaxValue");
                item.CurLimit_Threshold = ReadXMLDoubleValue(toolDoc, tempStr + "/CurLimit_Threshold");
                item.WattLimit_DecValue = (byte)ReadXMLIntValue(toolDoc, tempStr + "/WattLimit_DecValue");
                item.WattLimit_Threshold = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/WattLimit_Threshold");
                // Tail-wind speeds and align time are words; the tail-wind loop gains and CCW run
                // current are doubles.
                item.TailWind_TailWindStartSpeed = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TailWind_TailWindStartSpeed");
                item.TailWind_WindHighSpeedThreshold = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TailWind_WindHighSpeedThreshold");
                item.TailWind_TailWindAlignTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TailWind_TailWindAlignTime");
                item.TailWind_TailWindDQKP = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_TailWindDQKP");
                item.TailWind_TailWindDQKI = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_TailWindDQKI");
                item.TailWind_TailWindSpeedKp = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_TailWindSpeedKp");
                item.TailWind_TailWindSpeedKi = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_TailWindSpeedKi");
                item.TailWind_DQKPTailWind = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_DQKPTailWind");
                item.TailWind_DQKITailWind = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_DQKITailWind");
                item.TailWind_IQTailWindCCWRunCur = ReadXMLDoubleValue(toolDoc, tempStr + "/TailWind_IQTailWindCCWRunCur");
                // Protection values mix doubles for currents and voltages with words and bytes for
                // times and counts.
                item.Protection_OverSoftCurValue = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_OverSoftCurValue");
                item.Protection_OverCurRecoverTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Protection_OverCurRecoverTime");
                item.Protection_OverProtectVol = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_OverProtectVol");
                item.Protection_OverRecoverVol = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_OverRecoverVol");
                item.Protection_UnderRecoverVol = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_UnderRecoverVol");
                item.Protection_UnderProtectVol = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_UnderProtectVol");
                item.Protection_StallRecoverTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Protection_StallRecoverTime");
                item.Protection_StallRetryStartCount = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Protection_StallRetryStartCount");
                item.Protection_DACOverCurValue = ReadXMLDoubleValue(toolDoc, tempStr + "/Protection_DACOverCurValue");
                item.Protection_StallCountTailwind = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Protection_StallCountTailwind");
                item.Protection_StallCountStatic = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Protection_StallCountStatic");
                // Speed-control limits: the turn-on and turn-off duties are doubles, and the
                // speeds are words.
                item.SpeedControl_NoneModeSpeed = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/SpeedControl_NoneModeSpeed");
                item.SpeedControl_PwmDutyTurnOFF = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedControl_PwmDutyTurnOFF");
                item.SpeedControl_PwmDutyTurnON = ReadXMLDoubleValue(toolDoc, tempStr + "/SpeedControl_PwmDutyTurnON");
                item.SpeedControl_MotorMinSpeed = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/SpeedControl_MotorMinSpeed");
                item.SpeedControl_MotorMaxSpeed = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/SpeedControl_MotorMaxSpeed");
                // The ATO bandwidths are whole-number words here, written back by the saver as
                // Value attributes.
                item.ATO_BW = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW");
                item.ATO_BW_Run = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW_Run");
                item.ATO_BW_Run1 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW_Run1");
                item.ATO_BW_Run2 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW_Run2");
                item.ATO_BW_Run3 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW_Run3");
                item.ATO_BW_Run4 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/ATO_BW_Run4");
                item.FG = ReadXMLDoubleValue(toolDoc, tempStr + "/FG");

                // SpeedCurve section. Input1 to Input11 are doubles and Output1 to Output11
                // unsigned ints, each in its own element.
                tempStr = "/UserConfig/SpeedCurve";
                item.Input1 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input1");
                item.Input2 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input2");
                item.Input3 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input3");
                item.Input4 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input4");
                item.Input5 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input5");
                item.Input6 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input6");
                item.Input7 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input7");
                item.Input8 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input8");
                item.Input9 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input9");
                item.Input10 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input10");
                item.Input11 = ReadXMLDoubleValue(toolDoc, tempStr + "/Input11");

                // The uint cast reinterprets the int's bits, so Value="-1" becomes 4294967295 and
                // values above Int32.MaxValue cannot be read because Int32.Parse throws
                // OverflowException first.
                item.Output1 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output1");
                item.Output2 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output2");
                item.Output3 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output3");
                item.Output4 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output4");
                item.Output5 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output5");
                item.Output6 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output6");
                item.Output7 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output7");
                item.Output8 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output8");
                item.Output9 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output9");
                item.Output10 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output10");
                item.Output11 = (uint)ReadXMLIntValue(toolDoc, tempStr + "/Output11");
            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type and stack trace for the log, while the
                // message box shows only ex.Message.
                LOG.Write(ex.ToString());
                MessageBox.Show(ex.Message, "ConfigParseError", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ret;
        }

        /// <summary>
        /// Fills a CSCoolFan_58 from the same attribute layout as the 6832 loader, with
        /// /UserConfig/DebugParams and /UserConfig/SpeedCurve sections. It has a different field
        /// set and uses float rather than double for most fractional values. Returns -1 for a
        /// missing file and 0 otherwise, including after a caught exception that is logged and
        /// shown in an error box.
        /// </summary>
        public int LoadConfig_CoolFan58(String fileName, Object obj)
        {
            int ret = 0;
            string tempStr = "";
            XmlDocument toolDoc = new XmlDocument();

            // Checked before the type test, so a missing file returns -1 even when obj is of the
            // wrong type.
            if (!System.IO.File.Exists(fileName))
            {
                return -1;
            }

            try
            {
                // A non-CSCoolFan_58 obj gives null here, and the first assignment throws
                // NullReferenceException into the catch.
                CSCoolFan_58 item = obj as CSCoolFan_58;

                toolDoc.Load(fileName);

                tempStr = "/UserConfig/DebugParams";
                // Byte and word fields come from the Value attribute through the int reader: a
                // missing attribute gives 0, while a fractional value throws FormatException.
                item.OperationVoltage = (byte)ReadXMLIntValue(toolDoc, tempStr + "/OperationVoltage");
                item.ControlMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/ControlMode");
                item.HallMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/HallMode");
                item.DeadTime = (byte)ReadXMLIntValue(toolDoc, tempStr + "/DeadTime");
                item.PwmFreq = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/PwmFreq");
                item.SpeedRegulation = (byte)ReadXMLIntValue(toolDoc, tempStr + "/SpeedRegulation");
                item.SpeedDirection = (byte)ReadXMLIntValue(toolDoc, tempStr + "/SpeedDirection");
                item.Rotation = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Rotation");
                item.SpeedBase = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/SpeedBase");
                item.PolePair = (byte)ReadXMLIntValue(toolDoc, tempStr + "/PolePair");
                // Gains and limits use the float attribute reader, so a present element lacking
                // Value throws FormatException and stops the rest of the load.
                item.KP = ReadXMLFloatValue(toolDoc, tempStr + "/KP");
                item.KI = ReadXMLFloatValue(toolDoc, tempStr + "/KI");
                item.UKMax = ReadXMLFloatValue(toolDoc, tempStr + "/UKMax");
                item.UKMin = ReadXMLFloatValue(toolDoc, tempStr + "/UKMin");
                item.PwmOffMode = (byte)ReadXMLIntValue(toolDoc, tempStr + "/PwmOffMode");
                // OffPwmDuty is read before OnPwmDuty, in the opposite order from the saver. This
                // is harmless, because each path is absolute.
                item.OffPwmDuty = ReadXMLFloatValue(toolDoc, tempStr + "/OffPwmDuty");
                item.OnPwmDuty = ReadXMLFloatValue(toolDoc, tempStr + "/OnPwmDuty");
                item.StartMotorDutyCycle = ReadXMLFloatValue(toolDoc, tempStr + "/StartMotorDutyCycle");
                item.TimeStartToRun = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TimeStartToRun");
                item.StartDutyLimit = ReadXMLFloatValue(toolDoc, tempStr + "/StartDutyLimit");
                item.DutyCycleTH = ReadXMLFloatValue(toolDoc, tempStr + "/DutyCycleTH");
                item.DutyCycleLimit = ReadXMLFloatValue(toolDoc, tempStr + "/DutyCycleLimit");
                item.TimeStartPwmRamp = (byte)ReadXMLIntValue(toolDoc, tempStr + "/TimeStartPwmRamp");
                item.TimeRunPwmRamp = (byte)ReadXMLIntValue(toolDoc, tempStr + "/TimeRunPwmRamp");
                item.IncDeltaSpd = ReadXMLFloatValue(toolDoc, tempStr + "/IncDeltaSpd");
                item.DecDeltaSpd = ReadXMLFloatValue(toolDoc, tempStr + "/DecDeltaSpd");
                item.SignalOut = (byte)ReadXMLIntValue(toolDoc, tempStr + "/SignalOut");
                item.RDReverseEn = (byte)ReadXMLIntValue(toolDoc, tempStr + "/RDReverseEn");
                item.LowAlarmSpeedRD = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/LowAlarmSpeedRD");
                item.AlarmSpeedTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/AlarmSpeedTime");
                item.TimeLockDetect = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TimeLockDetect");
                item.TimeRestartMotor = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TimeRestartMotor");
                item.EnCurLimit = (byte)ReadXMLIntValue(toolDoc, tempStr + "/EnCurLimit");
                item.CurrentLimitValue = (byte)ReadXMLIntValue(toolDoc, tempStr + "/CurrentLimitValue");
                item.EnableOverCurrent = (byte)ReadXMLIntValue(toolDoc, tempStr + "/EnableOverCurrent");
                item.OverCurrentValue = (byte)ReadXMLIntValue(toolDoc, tempStr + "/OverCurrentValue");
                item.TimeOverCurrentRec = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/TimeOverCurrentRec");
                item.RS = ReadXMLFloatValue(toolDoc, tempStr + "/RS");
                item.VoltageProtect = (byte)ReadXMLIntValue(toolDoc, tempStr + "/VoltageProtect");
                item.OverProtectVoltage = ReadXMLFloatValue(toolDoc, tempStr + "/OverProtectVoltage");
                item.OverRecoverVoltage = ReadXMLFloatValue(toolDoc, tempStr + "/OverRecoverVoltage");
                item.UnderProtectVoltage = ReadXMLFloatValue(toolDoc, tempStr + "/UnderProtectVoltage");
                item.UnderRecoverVoltage = ReadXMLFloatValue(toolDoc, tempStr + "/UnderRecoverVoltage");
                item.BrakeTime = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/BrakeTime");
                item.MinSpeedRPM = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/MinSpeedRPM");
                // The angle fields are plain ints, so negative values and values above 65535 keep
                // their full range.
                item.BlockAngle1 = (int)ReadXMLIntValue(toolDoc, tempStr + "/BlockAngle1");
                item.FallAngle1 = (int)ReadXMLIntValue(toolDoc, tempStr + "/FallAngle1");
                item.RiseAngle1 = (int)ReadXMLIntValue(toolDoc, tempStr + "/RiseAngle1");
                item.AdvancedFunc = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/AdvancedFunc");
                item.LeadAngleMin = (int)ReadXMLIntValue(toolDoc, tempStr + "/LeadAngleMin");
                item.LeadAngleMax = (int)ReadXMLIntValue(toolDoc, tempStr + "/LeadAngleMax");
                item.LeadAngleDutyMin = ReadXMLFloatValue(toolDoc, tempStr + "/LeadAngleDutyMin");
                item.LeadAngleDutyMax = ReadXMLFloatValue(toolDoc, tempStr + "/LeadAngleDutyMax");
                // ParamValidEn is the last DebugParams field read, and the saver writes it last
                // too.
                item.ParamValidEn = (byte)ReadXMLIntValue(toolDoc, tempStr + "/ParamValidEn");

                tempStr = "/UserConfig/SpeedCurve";
                // Unlike the 6832 layout, the curve inputs here are bytes: Value="120" gives 120,
                // while "300" wraps to 44.
                item.Input1 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input1");
                item.Input2 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input2");
                item.Input3 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input3");
                item.Input4 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input4");
                item.Input5 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input5");
                item.Input6 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input6");
                item.Input7 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input7");
                item.Input8 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input8");
                item.Input9 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input9");
                item.Input10 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input10");
                item.Input11 = (byte)ReadXMLIntValue(toolDoc, tempStr + "/Input11");

                // Curve outputs are ushort words.
                item.Output1 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output1");
                item.Output2 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output2");
                item.Output3 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output3");
                item.Output4 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output4");
                item.Output5 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output5");
                item.Output6 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output6");
                item.Output7 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output7");
                item.Output8 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output8");
                item.Output9 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output9");
                item.Output10 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output10");
                item.Output11 = (ushort)ReadXMLIntValue(toolDoc, tempStr + "/Output11");
                // FakeFG1 to FakeFG10 are doubles, ten entries against eleven inputs and outputs.
                // A missing FakeFG attribute throws FormatException.
                item.FakeFG1 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG1");
                item.FakeFG2 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG2");
                item.FakeFG3 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG3");
                item.FakeFG4 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG4");
                item.FakeFG5 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG5");
                item.FakeFG6 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG6");
                item.FakeFG7 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG7");
                item.FakeFG8 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG8");
                item.FakeFG9 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG9");
                item.FakeFG10 = ReadXMLDoubleValue(toolDoc, tempStr + "/FakeFG10");

            }
            catch (Exception ex)
            {
                // Exception logged in full, then shown as a modal error box. ret stays 0.
                LOG.Write(ex.ToString());
                MessageBox.Show(ex.Message, "ConfigParseError", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ret;
        }

        /// <summary>
        /// Appends &lt;strKeyName&gt;n&lt;/strKeyName&gt; under root, the element-text format
        /// LoadConfig reads. root must belong to doc, otherwise AppendChild throws
        /// ArgumentException. A strKeyName that is not a valid XML name throws XmlException from
        /// CreateElement. Byte, short and ushort arguments bind to this overload, so 1500 prints as
        /// "1500".
        /// </summary>
        public void WriteXMLIntValue(XmlDocument doc,XmlElement root, String strKeyName, int iValue)
        {
            XmlElement NeedAdd = null;

            NeedAdd = doc.CreateElement(strKeyName);
            NeedAdd.InnerText = iValue.ToString();
            root.AppendChild(NeedAdd);
        }

        /// <summary>
        /// Attribute writer used by both CoolFan savers. It appends &lt;strKeyName Value="..."/&gt;
        /// using the value's own ToString, which the attribute readers parse back. A boxed double
        /// 0.5 prints as Value="0.5" under a point-decimal culture and a byte 7 as Value="7". A
        /// null value throws NullReferenceException at ToString.
        /// </summary>
        public void WriteXMLElementValue(XmlDocument doc, XmlElement root, String strKeyName, Object value)
        {
            XmlElement NeedAdd = null;

            NeedAdd = doc.CreateElement(strKeyName);
            NeedAdd.SetAttribute("Value", value.ToString());
            root.AppendChild(NeedAdd);
        }

        /// <summary>
        /// Float arguments bind here, because float has no implicit conversion to int. It writes
        /// the float's text, e.g. 1.25f as "1.25", as element text for the element-text readers.
        /// </summary>
        public void WriteXMLIntValue(XmlDocument doc, XmlElement root, String strKeyName, float fValue)
        {
            XmlElement NeedAdd = null;

            NeedAdd = doc.CreateElement(strKeyName);
            NeedAdd.InnerText = fValue.ToString();
            root.AppendChild(NeedAdd);
        }

        /// <summary>
        /// Element-text writer for doubles. Any float or integer argument that is not matched by a
        /// closer overload widens to double here, and a whole number prints without a fractional
        /// part.
        /// </summary>
        public void WriteXMLDoubleValue(XmlDocument doc, XmlElement root, String strKeyName, double dValue)
        {
            XmlElement NeedAdd = null;

            NeedAdd = doc.CreateElement(strKeyName);
            NeedAdd.InnerText = dValue.ToString();
            root.AppendChild(NeedAdd);
        }
        /// <summary>
        /// Writes strValue as element text. Setting InnerText stores the string as a text node, so
        /// reserved characters are escaped when the document is saved.
        /// </summary>
        public void WriteXMLStringValue(XmlDocument doc, XmlElement root, String strKeyName, String strValue)
        {
            XmlElement NeedAdd = null;

            NeedAdd = doc.CreateElement(strKeyName);
            NeedAdd.InnerText = strValue;
            root.AppendChild(NeedAdd);
        }

        /// <summary>
        /// Writes this object's flat property set to strCfgFileName as one UserConfig root whose
        /// children are one element per property, in the order below, with values as element text.
        /// Returns 0 once Save completes and 1 on any exception. The bare catch leaves no message
        /// or log, so the caller sees only the return code.
        /// </summary>
        public int SaveConfig(string strCfgFileName)
        {
            int result = 0;
            XmlDocument doc = new XmlDocument();
            try
            {
                XmlElement userConfigNode = null;
                XmlElement SecondNode = null;

                // Assigned before anything can fail, so m_ConfigFile names the new path even when
                // the save below does not complete.
                m_ConfigFile = strCfgFileName;

                doc.RemoveAll();

                // The root is built detached and attached to the document only after all children
                // are added.
                userConfigNode = doc.CreateElement("UserConfig");

                // Element order in the file follows these calls. The element names combine a group
                // prefix (MotorParam, FocParam, AlignCfg, StartCfg, RunCfg, WindCfg, OtherCfg,
                // PtCfg, UserInfo, Spc) with the setting.
                WriteXMLIntValue(doc, userConfigNode, "MotorParamPolePairs", m_byPolePairs);
                WriteXMLIntValue(doc, userConfigNode, "MotorParamRS", m_fRS);
                WriteXMLIntValue(doc, userConfigNode, "MotorParamLQ", m_fLQ);
                WriteXMLIntValue(doc, userConfigNode, "MotorParamKe", m_fKe);
                WriteXMLIntValue(doc, userConfigNode, "MotorParamHwRSHunt", m_fHwRSHunt);
                WriteXMLIntValue(doc, userConfigNode, "MotorParamHwAmpGain", m_byHwAmpGain);
                WriteXMLIntValue(doc, userConfigNode, "FocParamFreqBase",  m_byFreqBase);
                WriteXMLIntValue(doc, userConfigNode, "FocParamSvpwm", m_bySvpwm);
                WriteXMLIntValue(doc, userConfigNode, "FocParamDeadTimeEn",  m_byDeadtimeEn);
                WriteXMLIntValue(doc, userConfigNode, "FocParamEbw", m_wEbw);
                WriteXMLIntValue(doc, userConfigNode, "FocParamAtoBw", m_fAtoBw);
                WriteXMLIntValue(doc, userConfigNode, "FocParamSpdBw",  m_bySpdBw);
                WriteXMLIntValue(doc, userConfigNode, "FocParamEbwMode",  m_byEbwMode);
                WriteXMLIntValue(doc, userConfigNode, "FocParamEKNum",  m_byEkNum);
                // The sample time is a string and goes through the string writer rather than a
                // numeric one.
                WriteXMLStringValue(doc, userConfigNode, "FocParamSampleTime", m_strSampleTime);

                WriteXMLIntValue(doc, userConfigNode, "FocParamLeadAngleSet",  m_byLeadAngleSet);
                
                // The IPD and pre-location properties are written under AlignCfg names, e.g.
                // m_byPreLocTime as AlignCfgAlignTime and m_byPreLocCurrent as AlignCfgAlignDuty.
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgIpdEn",  m_byIPDEn);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgIpdCurSet",  m_byIPDCurrentSet);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgIpdTestEn",  m_byIPDTestEn);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgIPDAlignAngle", m_wIPDAlignAngle);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgAlignEn",  m_byPreLocEn);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgAlignTime",  m_byPreLocTime);
                WriteXMLIntValue(doc, userConfigNode, "AlignCfgAlignDuty",  m_byPreLocCurrent);

                WriteXMLIntValue(doc, userConfigNode, "StartCfgStartCurrent", m_fStartCurrent);
                 
                // Start configuration bytes use StartCfg names, e.g. m_byFocEfreqMinx as
                // StartCfgDfreQMinx.
                WriteXMLIntValue(doc, userConfigNode, "StartCfgFocAccx",  m_byFocEfreqAccx);
                WriteXMLIntValue(doc, userConfigNode, "StartCfgDfreQMinx",  m_byFocEfreqMinx);
                WriteXMLIntValue(doc, userConfigNode, "StartCfgDfreQHold",  m_byFocEfreqHoldx);
                WriteXMLIntValue(doc, userConfigNode, "StartCfgCloseSpeed",  m_byCloSpeed);
                WriteXMLIntValue(doc, userConfigNode, "StartCfgStartDuty",  m_byStartDuty);
                WriteXMLIntValue(doc, userConfigNode, "StartCfgStartDutyInc",  m_byStartDutyInc);

                // Run configuration mixes bytes (control mode, ramp, output max), floats (loop
                // gains, currents) and words (duties, speeds).
                WriteXMLIntValue(doc, userConfigNode, "RunCfgCtrlMode",  m_byControlMode); 
                WriteXMLIntValue(doc, userConfigNode, "RunCfgDqKp",m_fDqKp);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgDqKi",m_fDqKi);
                              
                WriteXMLIntValue(doc, userConfigNode, "RunCfgRampInc",  m_byRamInc);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgWkp",m_fWKp);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgWki",m_fWKi);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgWoutMax",  m_byWoutMax);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMinDuty",m_wMinDuty);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMaxDuty",m_wMaxDuty); 
               
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMinCurrent",m_fMinCurrent);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMaxCurrent",m_fMaxCurrent);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMinSpeed", (int)m_wMinSpeed);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMaxSpeed", (int)m_wMaxSpeed);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMinWindCurrent", m_fMinWindCurrent);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgMaxWindCurrent", m_fMaxWindCurrent);
                WriteXMLIntValue(doc, userConfigNode, "RunCfgLimitSpeed", (int)m_wLimitSpeed);
                
                // Wind and brake bytes go under WindCfg names.
                WriteXMLIntValue(doc, userConfigNode, "WindCfgIsdEn",  m_byIsdEn);
                WriteXMLIntValue(doc, userConfigNode, "WindCfgIsdBrakeEn",  m_byIsdBrakeEn);
                WriteXMLIntValue(doc, userConfigNode, "WindCfgIsdBkeMode",  m_byIsdBrakeMode);
                WriteXMLIntValue(doc, userConfigNode, "WindCfgIsdStaTime",  m_byIsdStaTime);
                WriteXMLIntValue(doc, userConfigNode, "WindCfgRevBkeSpeed",  m_byRevBrakeSpeed);
                WriteXMLIntValue(doc, userConfigNode, "WindCfgBkeTime",  m_byBrakeTime);

                // Other-configuration bytes for speed control mode, PWM-off behaviour and the FG
                // multiplier/divider.
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgSpdCtrlMD",  m_bySpdCtrlMd);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgPwmOffMode",  m_byPwmOffMode);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgPwmOffThr",  m_byPwmOffThr);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgFGRD",  m_byFgRd);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgFGSet",  m_byFgSet);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgFGMul",  m_byFgMul);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgFGDiv",  m_byFgDiv);               
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgPwmOnMax",  m_byPwmOnMax);
                WriteXMLIntValue(doc, userConfigNode, "OtherCfgRevEn",  m_byPwmRevEn);
                

                // PtCfg group: fault recovery count, the four lock bytes, the lock words, the lock
                // coefficient, the two float currents and the voltage restore time.
                WriteXMLIntValue(doc, userConfigNode, "PtCfgFaultRevTimes",  byFaultRecovTimes);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLock0",  byLock0);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLock1",  byLock1);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLock2",  byLock2);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLock3",  byLock3);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLossPhaseEn",  byLossPhaseEn);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLockSetMode",  byLockSetMode);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLockFlux",  wLockFlux);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLockMinSpeed",  wLockMinSpeed);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLockMaxSpeed",  wLocMaxSpeed);
                
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLockCoeffSet",  m_byLockCoeffSet);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLPLowCur",  fLpLowCurrent);
                WriteXMLIntValue(doc, userConfigNode, "PtCfgLPNorhCur",  fLpNorhCurrent);              
                WriteXMLIntValue(doc, userConfigNode, "PtCfgFaultVolRestorTime", m_byVolatageRevTime);
                

                // User-info group: two flags, three strings, then the SPI debug, motor direction
                // and FDS bytes.
                WriteXMLIntValue(doc, userConfigNode, "UserInfoCfgSlpEn",  m_bySlpEn);
                WriteXMLIntValue(doc, userConfigNode, "UserInfoCfgPUEn",  m_byPullUpEn);
                WriteXMLStringValue(doc, userConfigNode, "UserInfoCfgSlvID", m_strSlaveId);
                WriteXMLStringValue(doc, userConfigNode, "UserInfoCfgUID1", m_strUID1);
                WriteXMLStringValue(doc, userConfigNode, "UserInfoCfgSpdCtrl", m_strSpdCtrl);
                WriteXMLIntValue(doc, userConfigNode, "UserInfoSpiDebug",  m_bySpiDebug);
                WriteXMLIntValue(doc, userConfigNode, "UserInfoMotorDir",  m_byMotorDir);
                WriteXMLIntValue(doc, userConfigNode, "UserInfoCfgFDS0",  m_byFDS0);
                WriteXMLIntValue(doc, userConfigNode, "UserInfoCfgFDS1",  m_byFDS1);

                // Spc group of single-byte flags.
                WriteXMLIntValue(doc, userConfigNode, "SpcAdcRefVol",  m_byAdcRefVoltage);
                WriteXMLIntValue(doc, userConfigNode, "SpcPiSatEn",  m_bySpcPiSatEn);
                WriteXMLIntValue(doc, userConfigNode, "SpcCpCkSel",  m_bySpcCpCkSel);
                WriteXMLIntValue(doc, userConfigNode, "SpcIsdDrvM",  m_byIsdDrvM);
                WriteXMLIntValue(doc, userConfigNode, "SpcCloseLoopDis",  m_byCloseLoopDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcOutpuFixed",  m_byOutpuFixed);
                WriteXMLIntValue(doc, userConfigNode, "SpcOmegaFixed",  m_byOmegaFixed);
                WriteXMLIntValue(doc, userConfigNode, "SpcOpenLoopDis",  m_byOpenLoopDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcCuovDis",  m_byCuovDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcUvolDis",  m_byUvolDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcOvolDis",  m_byOvolDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcTsdDis",  m_byTsdDis);
                WriteXMLIntValue(doc, userConfigNode, "SpcWkBtEn",  m_byWkBtEn);
                WriteXMLIntValue(doc, userConfigNode, "LogEn", m_byLogEn);


                // An XmlDocument accepts only one document element, so the root is appended
                // exactly once and a second AppendChild of another root would throw
                // InvalidOperationException.
                doc.AppendChild(userConfigNode);

                // Save creates the file or overwrites an existing one. A missing directory or a
                // locked file throws, which the catch turns into result 1.
                doc.Save(m_ConfigFile);

            }
            catch
            {
                // Every failure, from a bad element name to an I/O error, collapses into the same
                // result 1.
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Writes a CSFridge in the sectioned element-text layout that LoadConfig reads back. The
        /// seven sections (Hardware, MotorSpeed, MotorStart, MotorRun, WeakFlux, Protect, Estimate)
        /// sit under UserConfig, each holding one element per field with the value as text. Element
        /// names match LoadConfig's paths exactly, which is what makes a save followed by a load
        /// restore the same values. Returns 0 after Save and 1 on any exception, without message or
        /// log.
        /// </summary>
        public int SaveConfig(string strCfgFileName, CSFridge csFridgeParam)
        {
            int result = 0;
            XmlDocument doc = new XmlDocument();
            try
            {
                XmlElement userConfigNode = null;
                XmlElement SecondNode = null;
                // As in the flat overload, m_ConfigFile is updated before the document is built
                // and is used as the save target.
                m_ConfigFile = strCfgFileName;

                doc.RemoveAll();

                userConfigNode = doc.CreateElement("UserConfig");

                // Hardware section. Fractional fields go through the double writer and mode bytes
                // through the int writer.
                SecondNode = doc.CreateElement("Hardware");
                // A float field passed to the double writer is widened first, so its text can
                // carry more digits than float.ToString would give. LoadConfig narrows it back to
                // float on reading.
                WriteXMLDoubleValue(doc, SecondNode, "RS", csFridgeParam.RS);
                WriteXMLDoubleValue(doc, SecondNode, "LD", csFridgeParam.LD);
                WriteXMLDoubleValue(doc, SecondNode, "LQ", csFridgeParam.LQ);
                // N goes through the double writer too. A whole value such as 4 prints as "4",
                // which the byte reader in LoadConfig accepts.
                WriteXMLDoubleValue(doc, SecondNode, "N", csFridgeParam.N);

                WriteXMLDoubleValue(doc, SecondNode, "Ke", csFridgeParam.Ke);
                WriteXMLDoubleValue(doc, SecondNode, "HwRshunt", csFridgeParam.HwRshunt);
                WriteXMLDoubleValue(doc, SecondNode, "HwAdcRef", csFridgeParam.HwAdcRef);        
                WriteXMLDoubleValue(doc, SecondNode, "HwAmpGain", csFridgeParam.HwAmpGain);        


                WriteXMLDoubleValue(doc, SecondNode, "RV1", csFridgeParam.RV1);
                WriteXMLDoubleValue(doc, SecondNode, "RV2", csFridgeParam.RV2);
                WriteXMLDoubleValue(doc, SecondNode, "RV3", csFridgeParam.RV3);

                WriteXMLDoubleValue(doc, SecondNode, "PwmFre", csFridgeParam.PwmFre);
                WriteXMLDoubleValue(doc, SecondNode, "PwmDeadTime", csFridgeParam.PwmDeadTime);
                WriteXMLDoubleValue(doc, SecondNode, "MinWindTime", csFridgeParam.MinWindTime);

                // These mode values bind to the int writer, so they print as whole numbers that
                // Int32.Parse reads back.
                WriteXMLIntValue(doc, SecondNode, "FocTrgdly", csFridgeParam.FocTrgdly);
                WriteXMLIntValue(doc, SecondNode, "PwmLevelMode", csFridgeParam.PwmLevelMode);
                WriteXMLIntValue(doc, SecondNode, "ShuntResisterMode", csFridgeParam.ShuntResisterMode);
                WriteXMLIntValue(doc, SecondNode, "IPMState", csFridgeParam.IPMState);
                WriteXMLIntValue(doc, SecondNode, "CwCcw", csFridgeParam.CwCcw);

                // The section is attached before SecondNode is reassigned. Reusing the variable
                // does not detach the appended element, because the variable only holds a
                // reference.
                userConfigNode.AppendChild(SecondNode);

                // MotorSpeed section; every value here is an integer and goes through the int
                // writer.
                SecondNode = doc.CreateElement("MotorSpeed");
                WriteXMLIntValue(doc, SecondNode, "MotorBaseSpd", csFridgeParam.MotorBaseSpd);
                WriteXMLIntValue(doc, SecondNode, "SpdMode", csFridgeParam.SpdMode);
                WriteXMLIntValue(doc, SecondNode, "MotorMaxSpd", csFridgeParam.MotorMaxSpd);
                WriteXMLIntValue(doc, SecondNode, "MotorMinSpd", csFridgeParam.MotorMinSpd);
                WriteXMLIntValue(doc, SecondNode, "PwmOnFre", csFridgeParam.PwmOnFre);
                WriteXMLIntValue(doc, SecondNode, "PwmOffLowFre", csFridgeParam.PwmOffLowFre);
                WriteXMLIntValue(doc, SecondNode, "PwmOffHightFre", csFridgeParam.PwmOffHightFre);
                userConfigNode.AppendChild(SecondNode);

                // MotorStart section, written in the same order LoadConfig reads it.
                SecondNode = doc.CreateElement("MotorStart");

                WriteXMLIntValue(doc, SecondNode, "EstimateAlgorithm", csFridgeParam.EstimateAlgorithm);
                WriteXMLIntValue(doc, SecondNode, "TailWindMode", csFridgeParam.TailWindMode);
                WriteXMLIntValue(doc, SecondNode, "TailWindTime", csFridgeParam.TailWindTime);

                WriteXMLDoubleValue(doc, SecondNode, "AtoBwWind", csFridgeParam.AtoBwWind);

                WriteXMLIntValue(doc, SecondNode, "SpdKlpfWind", csFridgeParam.SpdKlpfWind);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBwCcwWind", csFridgeParam.AtoBwCcwWind);

                WriteXMLIntValue(doc, SecondNode, "ObswKpGainWind", csFridgeParam.ObswKpGainWind);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGainWind", csFridgeParam.ObswKiGainWind);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGainCcwWind", csFridgeParam.ObswKpGainCcwWind);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGainCcwWind", csFridgeParam.ObswKiGainCcwWind);


                // The signed align angles are written as ints. A negative angle prints with a
                // minus sign and reads back through the short cast unchanged.
                WriteXMLIntValue(doc, SecondNode, "AlignFirstAngle", csFridgeParam.AlignFirstAngle);
                WriteXMLIntValue(doc, SecondNode, "AlignSecondAngle", csFridgeParam.AlignSecondAngle);
                WriteXMLDoubleValue(doc, SecondNode, "IQAlign", csFridgeParam.IQAlign);
                WriteXMLIntValue(doc, SecondNode, "AlignTime", csFridgeParam.AlignTime);
                WriteXMLDoubleValue(doc, SecondNode, "DQAlignKp", csFridgeParam.DQAlignKp);
                WriteXMLDoubleValue(doc, SecondNode, "DQAlignKi", csFridgeParam.DQAlignKi);
                WriteXMLDoubleValue(doc, SecondNode, "VC", csFridgeParam.VC);
                WriteXMLDoubleValue(doc, SecondNode, "IQStart", csFridgeParam.IQStart);

                WriteXMLDoubleValue(doc, SecondNode, "DQStartKp", csFridgeParam.DQStartKp);
                WriteXMLDoubleValue(doc, SecondNode, "DQStartKi", csFridgeParam.DQStartKi);

                WriteXMLIntValue(doc, SecondNode, "MotorOmegaRampAcc", csFridgeParam.MotorOmegaRampAcc);
                WriteXMLIntValue(doc, SecondNode, "MotorOmegaAccMin", csFridgeParam.MotorOmegaAccMin);
                WriteXMLIntValue(doc, SecondNode, "MotorOmegaAccEnd", csFridgeParam.MotorOmegaAccEnd);

                // The seven AtoBw and seven EBw entries are fractional and use the double writer.
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw1", csFridgeParam.AtoBw1);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw2", csFridgeParam.AtoBw2);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw3", csFridgeParam.AtoBw3);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw4", csFridgeParam.AtoBw4);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw5", csFridgeParam.AtoBw5);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw6", csFridgeParam.AtoBw6);
                WriteXMLDoubleValue(doc, SecondNode, "AtoBw7", csFridgeParam.AtoBw7);

                WriteXMLDoubleValue(doc, SecondNode, "EBw1", csFridgeParam.EBw1);
                WriteXMLDoubleValue(doc, SecondNode, "EBw2", csFridgeParam.EBw2);
                WriteXMLDoubleValue(doc, SecondNode, "EBw3", csFridgeParam.EBw3);
                WriteXMLDoubleValue(doc, SecondNode, "EBw4", csFridgeParam.EBw4);
                WriteXMLDoubleValue(doc, SecondNode, "EBw5", csFridgeParam.EBw5);
                WriteXMLDoubleValue(doc, SecondNode, "EBw6", csFridgeParam.EBw6);
                WriteXMLDoubleValue(doc, SecondNode, "EBw7", csFridgeParam.EBw7);

                // Observer and PLL gain words use the int writer, one element per Kp and Ki for
                // indices 1 to 7.
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain1", csFridgeParam.ObswKpGain1);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain1", csFridgeParam.ObswKiGain1);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain2", csFridgeParam.ObswKpGain2);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain2", csFridgeParam.ObswKiGain2);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain3", csFridgeParam.ObswKpGain3);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain3", csFridgeParam.ObswKiGain3);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain4", csFridgeParam.ObswKpGain4);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain4", csFridgeParam.ObswKiGain4);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain5", csFridgeParam.ObswKpGain5);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain5", csFridgeParam.ObswKiGain5);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain6", csFridgeParam.ObswKpGain6);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain6", csFridgeParam.ObswKiGain6);
                WriteXMLIntValue(doc, SecondNode, "ObswKpGain7", csFridgeParam.ObswKpGain7);
                WriteXMLIntValue(doc, SecondNode, "ObswKiGain7", csFridgeParam.ObswKiGain7);

                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain1", csFridgeParam.ObsePllKpGain1);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain1", csFridgeParam.ObsePllKiGain1);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain2", csFridgeParam.ObsePllKpGain2);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain2", csFridgeParam.ObsePllKiGain2);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain3", csFridgeParam.ObsePllKpGain3);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain3", csFridgeParam.ObsePllKiGain3);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain4", csFridgeParam.ObsePllKpGain4);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain4", csFridgeParam.ObsePllKiGain4);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain5", csFridgeParam.ObsePllKpGain5);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain5", csFridgeParam.ObsePllKiGain5);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain6", csFridgeParam.ObsePllKpGain6);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain6", csFridgeParam.ObsePllKiGain6);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKpGain7", csFridgeParam.ObsePllKpGain7);
                WriteXMLIntValue(doc, SecondNode, "ObsePllKiGain7", csFridgeParam.ObsePllKiGain7);

                // The start speeds are words; the oil-return time, start gains and output limits
                // are fractional.
                WriteXMLIntValue(doc, SecondNode, "CurLoop2SpdLoopSpd", csFridgeParam.CurLoop2SpdLoopSpd);
                WriteXMLIntValue(doc, SecondNode, "StartMinSpdVal", csFridgeParam.StartMinSpdVal);
                WriteXMLIntValue(doc, SecondNode, "ReturnOilSpd", csFridgeParam.ReturnOilSpd);
                WriteXMLDoubleValue(doc, SecondNode, "ReturnOilTime", csFridgeParam.ReturnOilTime);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopStartKp", csFridgeParam.SpdLoopStartKp);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopStartKi", csFridgeParam.SpdLoopStartKi);
                WriteXMLDoubleValue(doc, SecondNode, "SOutMaxStart", csFridgeParam.SOutMaxStart);
                WriteXMLDoubleValue(doc, SecondNode, "SOutMinStart", csFridgeParam.SOutMinStart);
                WriteXMLIntValue(doc, SecondNode, "StartSpdRampInc", csFridgeParam.StartSpdRampInc);
                // MotorStart is appended after MotorSpeed, so section order in the file matches
                // the order of these appends.
                userConfigNode.AppendChild(SecondNode);
                
                // MotorRun section: the mode and ramp steps are integers, and the reference
                // current and loop gains are fractional.
                SecondNode = doc.CreateElement("MotorRun");
                
                 WriteXMLIntValue(doc, SecondNode, "OutLoopMode", csFridgeParam.OutLoopMode); 
                 WriteXMLDoubleValue(doc, SecondNode, "Iqref", csFridgeParam.Iqref);
                 WriteXMLIntValue(doc, SecondNode, "IQRefInc", csFridgeParam.IQRefInc);
                 WriteXMLIntValue(doc, SecondNode, "IQRefDec", csFridgeParam.IQRefDec);
                 // The signed outer-loop target prints as an int, keeping its sign for the short
                 // cast on load.
                 WriteXMLIntValue(doc, SecondNode, "OutLoopTgtVal", csFridgeParam.OutLoopTgtVal);
                
                WriteXMLDoubleValue(doc, SecondNode, "DQRunKp", csFridgeParam.DQRunKp);
                WriteXMLDoubleValue(doc, SecondNode, "DQRunKi", csFridgeParam.DQRunKi);
                WriteXMLDoubleValue(doc, SecondNode, "DOutMax", csFridgeParam.DOutMax);
                WriteXMLDoubleValue(doc, SecondNode, "DOutMin", csFridgeParam.DOutMin);
                WriteXMLDoubleValue(doc, SecondNode, "QOutMax", csFridgeParam.QOutMax);
                WriteXMLDoubleValue(doc, SecondNode, "QOutMin", csFridgeParam.QOutMin);
                
                WriteXMLIntValue(doc, SecondNode, "Pi2MinSpeed", csFridgeParam.Pi2MinSpeed);
                WriteXMLIntValue(doc, SecondNode, "Pi3MinSpeed", csFridgeParam.Pi3MinSpeed);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKp1", csFridgeParam.SpdLoopRunKp1);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKi1", csFridgeParam.SpdLoopRunKi1);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKp2", csFridgeParam.SpdLoopRunKp2);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKi2", csFridgeParam.SpdLoopRunKi2);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKp3", csFridgeParam.SpdLoopRunKp3);
                WriteXMLDoubleValue(doc, SecondNode, "SpdLoopRunKi3", csFridgeParam.SpdLoopRunKi3);
                WriteXMLDoubleValue(doc, SecondNode, "SOutMaxRun", csFridgeParam.SOutMaxRun);
                WriteXMLDoubleValue(doc, SecondNode, "SOutMinRun", csFridgeParam.SOutMinRun);
                // SpdRampInc goes through the double writer. A whole byte value prints without a
                // fractional part, so LoadConfig's byte reader still parses it.
                WriteXMLDoubleValue(doc, SecondNode, "SpdRampInc", csFridgeParam.SpdRampInc);
                WriteXMLIntValue(doc, SecondNode, "SpdRampDec", csFridgeParam.SpdRampDec);

                userConfigNode.AppendChild(SecondNode);
                

                // WeakFlux section: the enable flag and the two words go through the int writer,
                // the two Uq thresholds through the double writer.
                SecondNode = doc.CreateElement("WeakFlux");
                
                WriteXMLIntValue(doc, SecondNode, "FiledWeakCompEn", csFridgeParam.FiledWeakCompEn); 
                WriteXMLDoubleValue(doc, SecondNode, "EnterFluxWeakUq", csFridgeParam.EnterFluxWeakUq);               
                WriteXMLDoubleValue(doc, SecondNode, "ExitFluxWeakUq", csFridgeParam.ExitFluxWeakUq);               
                WriteXMLIntValue(doc, SecondNode, "FieldWeakT", csFridgeParam.FieldWeakT); 
                WriteXMLIntValue(doc, SecondNode, "FieldWeakSpdErr", csFridgeParam.FieldWeakSpdErr);                
                
                userConfigNode.AppendChild(SecondNode);

                // Protect section, written in the same order LoadConfig reads it. Enables and
                // words use the int writer, and currents use the double writer.
                SecondNode = doc.CreateElement("Protect");
                
                WriteXMLIntValue(doc, SecondNode, "CurOffsetProtectEn", csFridgeParam.CurOffsetProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "CurrRecoverEn", csFridgeParam.CurrRecoverEn);               
                WriteXMLDoubleValue(doc, SecondNode, "OverHardCurrVal", csFridgeParam.OverHardCurrVal);                
                WriteXMLDoubleValue(doc, SecondNode, "OverSoftCurrVal", csFridgeParam.OverSoftCurrVal);                
                WriteXMLIntValue(doc, SecondNode, "VoltProtectEn", csFridgeParam.VoltProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "VoltProtectRecoverEn", csFridgeParam.VoltProtectRecoverEn);                
                WriteXMLIntValue(doc, SecondNode, "OverVoltProtectVal", csFridgeParam.OverVoltProtectVal);                
                WriteXMLIntValue(doc, SecondNode, "UnderVoltProtectVal", csFridgeParam.UnderVoltProtectVal);                
                WriteXMLIntValue(doc, SecondNode, "OverVoltRecoverVal", csFridgeParam.OverVoltRecoverVal);                
                WriteXMLIntValue(doc, SecondNode, "UnderVoltRecoverVal", csFridgeParam.UnderVoltRecoverVal);                
                WriteXMLIntValue(doc, SecondNode, "OverPowerProtectEn", csFridgeParam.OverPowerProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "OverPowerProRecEn", csFridgeParam.OverPowerProRecEn);                
                WriteXMLIntValue(doc, SecondNode, "LimitPowerProtectEn", csFridgeParam.LimitPowerProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "PowerLimitVal", csFridgeParam.PowerLimitVal);                
                WriteXMLIntValue(doc, SecondNode, "PowerLimitK", csFridgeParam.PowerLimitK);                
                WriteXMLIntValue(doc, SecondNode, "StartProtectEn", csFridgeParam.StartProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "StartProtectRecoverEn", csFridgeParam.StartProtectRecoverEn);                
                WriteXMLIntValue(doc, SecondNode, "StartProtect1EsVal", csFridgeParam.StartProtect1EsVal);                
                WriteXMLIntValue(doc, SecondNode, "StartProtect2EsVal", csFridgeParam.StartProtect2EsVal);                
                WriteXMLIntValue(doc, SecondNode, "StallProtectEn", csFridgeParam.StallProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "StallProtectRecoverEn", csFridgeParam.StallProtectRecoverEn);                
                WriteXMLIntValue(doc, SecondNode, "StallProtect1EsVal", csFridgeParam.StallProtect1EsVal);                
                WriteXMLIntValue(doc, SecondNode, "StallProtect2Spd", csFridgeParam.StallProtect2Spd);                
                WriteXMLIntValue(doc, SecondNode, "StallProtect2EsVal", csFridgeParam.StallProtect2EsVal);                
                WriteXMLIntValue(doc, SecondNode, "StallProtect3MinSpd", csFridgeParam.StallProtect3MinSpd);                
                WriteXMLIntValue(doc, SecondNode, "StallProtect3MaxSpd", csFridgeParam.StallProtect3MaxSpd);                
                WriteXMLDoubleValue(doc, SecondNode, "StallProtect4CurrVal", csFridgeParam.StallProtect4CurrVal);                
                WriteXMLIntValue(doc, SecondNode, "PhaseLossProtectEn", csFridgeParam.PhaseLossProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "PhaseLossProRecEn", csFridgeParam.PhaseLossProRecEn);                
                WriteXMLDoubleValue(doc, SecondNode, "PhaseLossCurrVal1", csFridgeParam.PhaseLossCurrVal1);                
                WriteXMLDoubleValue(doc, SecondNode, "PhaseLossCurrVal2", csFridgeParam.PhaseLossCurrVal2);                
                WriteXMLIntValue(doc, SecondNode, "LimitSpdProtectEn", csFridgeParam.LimitSpdProtectEn);                
                WriteXMLIntValue(doc, SecondNode, "LimitSpdVal", csFridgeParam.LimitSpdVal);                
                WriteXMLIntValue(doc, SecondNode, "ShieldSpdN11", csFridgeParam.ShieldSpdN11);                
                WriteXMLIntValue(doc, SecondNode, "ShieldSpdN12", csFridgeParam.ShieldSpdN12);                
                WriteXMLIntValue(doc, SecondNode, "ShieldSpdN21", csFridgeParam.ShieldSpdN21);                
                WriteXMLIntValue(doc, SecondNode, "ShieldSpdN22", csFridgeParam.ShieldSpdN22);                
                WriteXMLIntValue(doc, SecondNode, "OverLoadSpdRampDec", csFridgeParam.OverLoadSpdRampDec);

                userConfigNode.AppendChild(SecondNode);

                // Estimate section: words, the ObsKslide double and the six signed K terms.
                SecondNode = doc.CreateElement("Estimate");

                WriteXMLIntValue(doc, SecondNode, "MotorSpdSmoMinRpm", csFridgeParam.MotorSpdSmoMinRpm);                
                WriteXMLDoubleValue(doc, SecondNode, "ObsKslide", csFridgeParam.ObsKslide);                
                WriteXMLIntValue(doc, SecondNode, "SpdKlpf", csFridgeParam.SpdKlpf);                
                WriteXMLIntValue(doc, SecondNode, "ObsFbase", csFridgeParam.ObsFbase);                
                WriteXMLIntValue(doc, SecondNode, "ObsKlpf", csFridgeParam.ObsKlpf);                
                WriteXMLIntValue(doc, SecondNode, "ObsEaKs", csFridgeParam.ObsEaKs);                
                WriteXMLIntValue(doc, SecondNode, "ObsK1t", csFridgeParam.ObsK1t);                
                WriteXMLIntValue(doc, SecondNode, "ObsK2t", csFridgeParam.ObsK2t);                
                WriteXMLIntValue(doc, SecondNode, "ObsK2tSmo", csFridgeParam.ObsK2tSmo);                
                WriteXMLIntValue(doc, SecondNode, "ObsK2tAct", csFridgeParam.ObsK2tAct);                
                WriteXMLIntValue(doc, SecondNode, "ObsK3t", csFridgeParam.ObsK3t);                
                WriteXMLIntValue(doc, SecondNode, "ObsK4t", csFridgeParam.ObsK4t);

                userConfigNode.AppendChild(SecondNode);


                // The root is attached last, after all seven sections, so the document has exactly
                // one document element when saved.
                doc.AppendChild(userConfigNode);

                // Saves to m_ConfigFile, which was set to strCfgFileName at the start of this
                // method.
                doc.Save(m_ConfigFile);

            }
            catch
            {
                // Any exception, including a null csFridgeParam, gives result 1 with nothing
                // reported.
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Writes a CSCoolFan_58 in the attribute layout LoadConfig_CoolFan58 reads: one
        /// DebugParams and one SpeedCurve element under UserConfig, each child carrying its value
        /// in a Value attribute. Returns 0 after Save and 1 on any exception, which is logged but
        /// not shown to the user. m_ConfigFile is not changed.
        /// </summary>
        public int SaveConfig_CoolFan58(string fileName, Object obj)
        {
            int ret = 0;

            XmlDocument doc = new XmlDocument();
            XmlElement userConfigNode = null;
            XmlElement SecondNode = null;

            try
            {
                CSCoolFan_58 item = new CSCoolFan_58();
                // The explicit cast decides which object is written. An obj of another type throws
                // InvalidCastException into the catch, and a null obj leaves item null, so the
                // first property read throws NullReferenceException.
                item = (CSCoolFan_58)obj;

                doc.RemoveAll();

                // DebugParams is created before the root. Creation order has no effect; only the
                // append order below decides where the elements sit.
                SecondNode = doc.CreateElement("DebugParams");
                userConfigNode = doc.CreateElement("UserConfig");

                // Each field becomes <Name Value="..."/>, with the value's own ToString: bytes and
                // words print as integers, floats and doubles with their fractional part.
                WriteXMLElementValue(doc, SecondNode, "OperationVoltage", item.OperationVoltage);
                WriteXMLElementValue(doc, SecondNode, "ControlMode", item.ControlMode);
                WriteXMLElementValue(doc, SecondNode, "HallMode", item.HallMode);
                WriteXMLElementValue(doc, SecondNode, "DeadTime", item.DeadTime);
                WriteXMLElementValue(doc, SecondNode, "PwmFreq", item.PwmFreq);
                WriteXMLElementValue(doc, SecondNode, "SpeedRegulation", item.SpeedRegulation);
                WriteXMLElementValue(doc, SecondNode, "SpeedDirection", item.SpeedDirection);
                WriteXMLElementValue(doc, SecondNode, "Rotation", item.Rotation);
                WriteXMLElementValue(doc, SecondNode, "SpeedBase", item.SpeedBase);
                WriteXMLElementValue(doc, SecondNode, "PolePair", item.PolePair);
                WriteXMLElementValue(doc, SecondNode, "KP", item.KP);
                WriteXMLElementValue(doc, SecondNode, "KI", item.KI);
                WriteXMLElementValue(doc, SecondNode, "UKMax", item.UKMax);
                WriteXMLElementValue(doc, SecondNode, "UKMin", item.UKMin);
                WriteXMLElementValue(doc, SecondNode, "PwmOffMode", item.PwmOffMode);
                // OnPwmDuty is written before OffPwmDuty, the reverse of the loader's read order.
                // Readers use absolute paths, so element order inside a section does not matter.
                WriteXMLElementValue(doc, SecondNode, "OnPwmDuty", item.OnPwmDuty);
                WriteXMLElementValue(doc, SecondNode, "OffPwmDuty", item.OffPwmDuty);
                WriteXMLElementValue(doc, SecondNode, "StartMotorDutyCycle", item.StartMotorDutyCycle);
                WriteXMLElementValue(doc, SecondNode, "TimeStartToRun", item.TimeStartToRun);
                WriteXMLElementValue(doc, SecondNode, "StartDutyLimit", item.StartDutyLimit);
                WriteXMLElementValue(doc, SecondNode, "DutyCycleTH", item.DutyCycleTH);
                WriteXMLElementValue(doc, SecondNode, "DutyCycleLimit", item.DutyCycleLimit);
                WriteXMLElementValue(doc, SecondNode, "TimeStartPwmRamp", item.TimeStartPwmRamp);
                WriteXMLElementValue(doc, SecondNode, "TimeRunPwmRamp", item.TimeRunPwmRamp);
                WriteXMLElementValue(doc, SecondNode, "IncDeltaSpd", item.IncDeltaSpd);
                WriteXMLElementValue(doc, SecondNode, "DecDeltaSpd", item.DecDeltaSpd);
                WriteXMLElementValue(doc, SecondNode, "SignalOut", item.SignalOut);
                WriteXMLElementValue(doc, SecondNode, "RDReverseEn", item.RDReverseEn);
                WriteXMLElementValue(doc, SecondNode, "LowAlarmSpeedRD", item.LowAlarmSpeedRD);
                WriteXMLElementValue(doc, SecondNode, "AlarmSpeedTime", item.AlarmSpeedTime);
                WriteXMLElementValue(doc, SecondNode, "TimeLockDetect", item.TimeLockDetect);
                WriteXMLElementValue(doc, SecondNode, "TimeRestartMotor", item.TimeRestartMotor);
                WriteXMLElementValue(doc, SecondNode, "EnCurLimit", item.EnCurLimit);
                WriteXMLElementValue(doc, SecondNode, "CurrentLimitValue", item.CurrentLimitValue);
                WriteXMLElementValue(doc, SecondNode, "EnableOverCurrent", item.EnableOverCurrent);
                WriteXMLElementValue(doc, SecondNode, "OverCurrentValue", item.OverCurrentValue);
                WriteXMLElementValue(doc, SecondNode, "TimeOverCurrentRec", item.TimeOverCurrentRec);
                WriteXMLElementValue(doc, SecondNode, "RS", item.RS);
                WriteXMLElementValue(doc, SecondNode, "VoltageProtect", item.VoltageProtect);
                WriteXMLElementValue(doc, SecondNode, "OverProtectVoltage", item.OverProtectVoltage);
                WriteXMLElementValue(doc, SecondNode, "OverRecoverVoltage", item.OverRecoverVoltage);
                WriteXMLElementValue(doc, SecondNode, "UnderProtectVoltage", item.UnderProtectVoltage);
                WriteXMLElementValue(doc, SecondNode, "UnderRecoverVoltage", item.UnderRecoverVoltage);
                WriteXMLElementValue(doc, SecondNode, "BrakeTime", item.BrakeTime);
                WriteXMLElementValue(doc, SecondNode, "MinSpeedRPM", item.MinSpeedRPM);
                // The angle ints print with their sign, so negative angles round-trip through the
                // loader's int reader.
                WriteXMLElementValue(doc, SecondNode, "BlockAngle1", item.BlockAngle1);
                WriteXMLElementValue(doc, SecondNode, "FallAngle1", item.FallAngle1);
                WriteXMLElementValue(doc, SecondNode, "RiseAngle1", item.RiseAngle1);
                WriteXMLElementValue(doc, SecondNode, "AdvancedFunc", item.AdvancedFunc);
                WriteXMLElementValue(doc, SecondNode, "LeadAngleMin", item.LeadAngleMin);
                WriteXMLElementValue(doc, SecondNode, "LeadAngleMax", item.LeadAngleMax);
                WriteXMLElementValue(doc, SecondNode, "LeadAngleDutyMin", item.LeadAngleDutyMin);
                WriteXMLElementValue(doc, SecondNode, "LeadAngleDutyMax", item.LeadAngleDutyMax);
                WriteXMLElementValue(doc, SecondNode, "ParamValidEn", item.ParamValidEn);

                // Second section, SpeedCurve: eleven inputs, eleven outputs and ten FakeFG values.
                XmlElement node = doc.CreateElement("SpeedCurve");
                WriteXMLElementValue(doc, node, "Input1", item.Input1);
                WriteXMLElementValue(doc, node, "Input2", item.Input2);
                WriteXMLElementValue(doc, node, "Input3", item.Input3);
                WriteXMLElementValue(doc, node, "Input4", item.Input4);
                WriteXMLElementValue(doc, node, "Input5", item.Input5);
                WriteXMLElementValue(doc, node, "Input6", item.Input6);
                WriteXMLElementValue(doc, node, "Input7", item.Input7);
                WriteXMLElementValue(doc, node, "Input8", item.Input8);
                WriteXMLElementValue(doc, node, "Input9", item.Input9);
                WriteXMLElementValue(doc, node, "Input10", item.Input10);
                WriteXMLElementValue(doc, node, "Input11", item.Input11);

                WriteXMLElementValue(doc, node, "Output1", item.Output1);
                WriteXMLElementValue(doc, node, "Output2", item.Output2);
                WriteXMLElementValue(doc, node, "Output3", item.Output3);
                WriteXMLElementValue(doc, node, "Output4", item.Output4);
                WriteXMLElementValue(doc, node, "Output5", item.Output5);
                WriteXMLElementValue(doc, node, "Output6", item.Output6);
                WriteXMLElementValue(doc, node, "Output7", item.Output7);
                WriteXMLElementValue(doc, node, "Output8", item.Output8);
                WriteXMLElementValue(doc, node, "Output9", item.Output9);
                WriteXMLElementValue(doc, node, "Output10", item.Output10);
                WriteXMLElementValue(doc, node, "Output11", item.Output11);

                // The FakeFG doubles are the only fractional values in this section.
                WriteXMLElementValue(doc, node, "FakeFG1", item.FakeFG1);
                WriteXMLElementValue(doc, node, "FakeFG2", item.FakeFG2);
                WriteXMLElementValue(doc, node, "FakeFG3", item.FakeFG3);
                WriteXMLElementValue(doc, node, "FakeFG4", item.FakeFG4);
                WriteXMLElementValue(doc, node, "FakeFG5", item.FakeFG5);
                WriteXMLElementValue(doc, node, "FakeFG6", item.FakeFG6);
                WriteXMLElementValue(doc, node, "FakeFG7", item.FakeFG7);
                WriteXMLElementValue(doc, node, "FakeFG8", item.FakeFG8);
                WriteXMLElementValue(doc, node, "FakeFG9", item.FakeFG9);
                WriteXMLElementValue(doc, node, "FakeFG10", item.FakeFG10);


                // DebugParams is appended before SpeedCurve. The root goes into the document last,
                // so the document is complete before Save.
                userConfigNode.AppendChild(SecondNode);
                userConfigNode.AppendChild(node);
                doc.AppendChild(userConfigNode);
             
                // Saves directly to the fileName argument. The file is created or overwritten, and
                // I/O errors go to the catch.
                doc.Save(fileName);
            }
            catch (Exception ex)
            {
                // Unlike the loaders, the failure is only logged, with no message box, and the
                // method returns 1.
                LOG.Write(ex.ToString());
                ret = 1;
            }
            
            return ret;
        }

        /// <summary>
        /// Writes a CSParamCoolFan_6832 in the attribute layout LoadConfig_CoolFan6832 reads:
        /// DebugParams and SpeedCurve sections under UserConfig, values in Value attributes.
        /// Returns 0 after Save and 1 on any exception, which is logged only. m_ConfigFile is not
        /// changed.
        /// </summary>
        public int SaveConfig_CoolFan6832(string fileName, Object obj)
        {
            int ret = 0;

            XmlDocument doc = new XmlDocument();
            XmlElement userConfigNode = null;
            XmlElement SecondNode = null;

            try
            {
                CSParamCoolFan_6832 item = new CSParamCoolFan_6832();
                // The explicit cast throws InvalidCastException for an object of another type, and
                // that exception reaches the catch and gives 1.
                item = (CSParamCoolFan_6832)obj;

                doc.RemoveAll();

                SecondNode = doc.CreateElement("DebugParams");
                userConfigNode = doc.CreateElement("UserConfig");

                // DebugParams starts with the two HPFCOL flags, followed by the same settings, in
                // the same order, that the loader reads.
                WriteXMLElementValue(doc, SecondNode, "HPFCOL_Enable", item.HPFCOL_Enable);
                WriteXMLElementValue(doc, SecondNode, "HPFCOL_SWCRC_Enable", item.HPFCOL_SWCRC_Enable);
                WriteXMLElementValue(doc, SecondNode, "OverModulationEnable", item.OverModulationEnable);
                WriteXMLElementValue(doc, SecondNode, "MotorDirection", item.MotorDirection);
                WriteXMLElementValue(doc, SecondNode, "CurrLimitEnable", item.CurrLimitEnable);
                WriteXMLElementValue(doc, SecondNode, "WattLimitEnable", item.WattLimitEnable);
                WriteXMLElementValue(doc, SecondNode, "VoltProcEnable", item.VoltProcEnable);
                WriteXMLElementValue(doc, SecondNode, "StallProcEnable", item.StallProcEnable);
                WriteXMLElementValue(doc, SecondNode, "StallRetryStartEnable", item.StallRetryStartEnable);
                WriteXMLElementValue(doc, SecondNode, "SpeedMode", item.SpeedMode);
                WriteXMLElementValue(doc, SecondNode, "PWMInvertEnable", item.PWMInvertEnable);
                WriteXMLElementValue(doc, SecondNode, "MotorShutDownEnable", item.MotorShutDownEnable);
                WriteXMLElementValue(doc, SecondNode, "RotateSignalType", item.RotateSignalType);
                WriteXMLElementValue(doc, SecondNode, "MotorDiameter", item.MotorDiameter);
                WriteXMLElementValue(doc, SecondNode, "HW_AmpGain", item.HW_AmpGain);
                WriteXMLElementValue(doc, SecondNode, "HW_RVMode", item.HW_RVMode);
                WriteXMLElementValue(doc, SecondNode, "MotorBrakeMode", item.MotorBrakeMode);
                WriteXMLElementValue(doc, SecondNode, "CurrLimitSource", item.CurrLimitSource);
                WriteXMLElementValue(doc, SecondNode, "SpeedKP", item.SpeedKP);
                WriteXMLElementValue(doc, SecondNode, "SpeedKI", item.SpeedKI);
                WriteXMLElementValue(doc, SecondNode, "Protection_StallSensitivity", item.Protection_StallSensitivity);
                WriteXMLElementValue(doc, SecondNode, "MotorParam_PolePairs", item.MotorParam_PolePairs);
                WriteXMLElementValue(doc, SecondNode, "MotorParam_RS", item.MotorParam_RS);
                WriteXMLElementValue(doc, SecondNode, "MotorParam_LD", item.MotorParam_LD);
                WriteXMLElementValue(doc, SecondNode, "MotorParam_Ke", item.MotorParam_Ke);
                WriteXMLElementValue(doc, SecondNode, "HardwareParam_HW_RSHUNT", item.HardwareParam_HW_RSHUNT);
                WriteXMLElementValue(doc, SecondNode, "HardwareParam_RV1", item.HardwareParam_RV1);
                WriteXMLElementValue(doc, SecondNode, "HardwareParam_RV2", item.HardwareParam_RV2);
                WriteXMLElementValue(doc, SecondNode, "DriverSignal_PwmFrequency", item.DriverSignal_PwmFrequency);
                WriteXMLElementValue(doc, SecondNode, "DriverSignal_PwmDeadTime", item.DriverSignal_PwmDeadTime);
                WriteXMLElementValue(doc, SecondNode, "DriverSignal_PwmWindTime", item.DriverSignal_PwmWindTime);
                WriteXMLElementValue(doc, SecondNode, "StartParam_StartDelayTime", item.StartParam_StartDelayTime);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorOpenAccCnt", item.StartParam_MotorOpenAccCnt);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorOmegaRampAcc", item.StartParam_MotorOmegaRampAcc);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorOpenAcc", item.StartParam_MotorOpenAcc);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorOmegaAccMin", item.StartParam_MotorOmegaAccMin);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorOmegaAccEnd", item.StartParam_MotorOmegaAccEnd);
                WriteXMLElementValue(doc, SecondNode, "StartParam_IQStartCur", item.StartParam_IQStartCur);
                WriteXMLElementValue(doc, SecondNode, "StartParam_IQRunCur", item.StartParam_IQRunCur);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorSpeedSmominRPM", item.StartParam_MotorSpeedSmominRPM);
                WriteXMLElementValue(doc, SecondNode, "StartParam_MotorLoopRPM", item.StartParam_MotorLoopRPM);
                // The signed 8-bit offset prints with its sign, e.g. -10 as "-10", which the
                // loader's sbyte cast restores.
                WriteXMLElementValue(doc, SecondNode, "SpeedRunSet_SMOOffsetDegree", item.SpeedRunSet_SMOOffsetDegree);
                WriteXMLElementValue(doc, SecondNode, "SpeedRunSet_SpeedRefreshTime", item.SpeedRunSet_SpeedRefreshTime);
                WriteXMLElementValue(doc, SecondNode, "SpeedRunSet_SOUTMIN", item.SpeedRunSet_SOUTMIN);
                WriteXMLElementValue(doc, SecondNode, "SpeedRunSet_SOUTMAX", item.SpeedRunSet_SOUTMAX);
                WriteXMLElementValue(doc, SecondNode, "Align_AlignTime", item.Align_AlignTime);
                WriteXMLElementValue(doc, SecondNode, "Align_AlignAngle", item.Align_AlignAngle);
                WriteXMLElementValue(doc, SecondNode, "Align_AlignDQValue", item.Align_AlignDQValue);
                WriteXMLElementValue(doc, SecondNode, "Align_AlignDQMaxValue", item.Align_AlignDQMaxValue);
                WriteXMLElementValue(doc, SecondNode, "CurLimit_Threshold", item.CurLimit_Threshold);
                WriteXMLElementValue(doc, SecondNode, "WattLimit_DecValue", item.WattLimit_DecValue);
                WriteXMLElementValue(doc, SecondNode, "WattLimit_Threshold", item.WattLimit_Threshold);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindStartSpeed", item.TailWind_TailWindStartSpeed);
                WriteXMLElementValue(doc, SecondNode, "TailWind_WindHighSpeedThreshold", item.TailWind_WindHighSpeedThreshold);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindAlignTime", item.TailWind_TailWindAlignTime);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindDQKP", item.TailWind_TailWindDQKP);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindDQKI", item.TailWind_TailWindDQKI);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindSpeedKp", item.TailWind_TailWindSpeedKp);
                WriteXMLElementValue(doc, SecondNode, "TailWind_TailWindSpeedKi", item.TailWind_TailWindSpeedKi);
                WriteXMLElementValue(doc, SecondNode, "TailWind_DQKPTailWind", item.TailWind_DQKPTailWind);
                WriteXMLElementValue(doc, SecondNode, "TailWind_DQKITailWind", item.TailWind_DQKITailWind);
                WriteXMLElementValue(doc, SecondNode, "TailWind_IQTailWindCCWRunCur", item.TailWind_IQTailWindCCWRunCur);
                WriteXMLElementValue(doc, SecondNode, "Protection_OverSoftCurValue", item.Protection_OverSoftCurValue);
                WriteXMLElementValue(doc, SecondNode, "Protection_OverCurRecoverTime", item.Protection_OverCurRecoverTime);
                WriteXMLElementValue(doc, SecondNode, "Protection_OverProtectVol", item.Protection_OverProtectVol);
                WriteXMLElementValue(doc, SecondNode, "Protection_OverRecoverVol", item.Protection_OverRecoverVol);
                WriteXMLElementValue(doc, SecondNode, "Protection_UnderRecoverVol", item.Protection_UnderRecoverVol);
                WriteXMLElementValue(doc, SecondNode, "Protection_UnderProtectVol", item.Protection_UnderProtectVol);
                WriteXMLElementValue(doc, SecondNode, "Protection_StallRecoverTime", item.Protection_StallRecoverTime);
                WriteXMLElementValue(doc, SecondNode, "Protection_StallRetryStartCount", item.Protection_StallRetryStartCount);
                WriteXMLElementValue(doc, SecondNode, "Protection_DACOverCurValue", item.Protection_DACOverCurValue);
                WriteXMLElementValue(doc, SecondNode, "Protection_StallCountTailwind", item.Protection_StallCountTailwind);
                WriteXMLElementValue(doc, SecondNode, "Protection_StallCountStatic", item.Protection_StallCountStatic);
                WriteXMLElementValue(doc, SecondNode, "SpeedControl_NoneModeSpeed", item.SpeedControl_NoneModeSpeed);
                WriteXMLElementValue(doc, SecondNode, "SpeedControl_PwmDutyTurnOFF", item.SpeedControl_PwmDutyTurnOFF);
                WriteXMLElementValue(doc, SecondNode, "SpeedControl_PwmDutyTurnON", item.SpeedControl_PwmDutyTurnON);
                WriteXMLElementValue(doc, SecondNode, "SpeedControl_MotorMinSpeed", item.SpeedControl_MotorMinSpeed);
                WriteXMLElementValue(doc, SecondNode, "SpeedControl_MotorMaxSpeed", item.SpeedControl_MotorMaxSpeed);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW", item.ATO_BW);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW_Run", item.ATO_BW_Run);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW_Run1", item.ATO_BW_Run1);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW_Run2", item.ATO_BW_Run2);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW_Run3", item.ATO_BW_Run3);
                WriteXMLElementValue(doc, SecondNode, "ATO_BW_Run4", item.ATO_BW_Run4);
                WriteXMLElementValue(doc, SecondNode, "FG", item.FG);

                // SpeedCurve section: Input1 to Input11 print as doubles and Output1 to Output11
                // as unsigned integers. There are no FakeFG entries in this layout.
                XmlElement node = doc.CreateElement("SpeedCurve");
                WriteXMLElementValue(doc, node, "Input1", item.Input1);
                WriteXMLElementValue(doc, node, "Input2", item.Input2);
                WriteXMLElementValue(doc, node, "Input3", item.Input3);
                WriteXMLElementValue(doc, node, "Input4", item.Input4);
                WriteXMLElementValue(doc, node, "Input5", item.Input5);
                WriteXMLElementValue(doc, node, "Input6", item.Input6);
                WriteXMLElementValue(doc, node, "Input7", item.Input7);
                WriteXMLElementValue(doc, node, "Input8", item.Input8);
                WriteXMLElementValue(doc, node, "Input9", item.Input9);
                WriteXMLElementValue(doc, node, "Input10", item.Input10);
                WriteXMLElementValue(doc, node, "Input11", item.Input11);

                WriteXMLElementValue(doc, node, "Output1", item.Output1);
                WriteXMLElementValue(doc, node, "Output2", item.Output2);
                WriteXMLElementValue(doc, node, "Output3", item.Output3);
                WriteXMLElementValue(doc, node, "Output4", item.Output4);
                WriteXMLElementValue(doc, node, "Output5", item.Output5);
                WriteXMLElementValue(doc, node, "Output6", item.Output6);
                WriteXMLElementValue(doc, node, "Output7", item.Output7);
                WriteXMLElementValue(doc, node, "Output8", item.Output8);
                WriteXMLElementValue(doc, node, "Output9", item.Output9);
                WriteXMLElementValue(doc, node, "Output10", item.Output10);
                WriteXMLElementValue(doc, node, "Output11", item.Output11);


                // Sections go in DebugParams first, then SpeedCurve, and the root is added to the
                // document last.
                userConfigNode.AppendChild(SecondNode);
                userConfigNode.AppendChild(node);
                doc.AppendChild(userConfigNode);

                doc.Save(fileName);
            }
            catch (Exception ex)
            {
                // The full exception text is logged and the caller gets 1.
                LOG.Write(ex.ToString());
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Integer parser shared by all the integer readers. Empty text gives 0 instead of an
        /// exception, and everything else goes to Int32.Parse. A null argument throws
        /// NullReferenceException at Length, but the readers here pass InnerText or GetAttribute
        /// results, which are never null.
        /// </summary>
        public int strToInt(String strVal)
        {
            if (strVal.Length <= 0)
            {
                return 0;
            }

            // Int32.Parse accepts surrounding whitespace and a leading sign, so " -12 " gives -12.
            // It throws FormatException for "1.5" or "12a" and OverflowException for values
            // outside Int32 range, e.g. "2147483648".
            return Int32.Parse(strVal);
        }


        /// <summary>
        /// Static helper that reads an attribute from the first element matching xpath relative to
        /// root. A missing attribute yields an empty string. When nothing matches, childNode is
        /// null and GetAttribute throws NullReferenceException to the caller, since nothing here
        /// catches it.
        /// </summary>
        public static String GetXmlNodeAttr(XmlElement root, string xpath,string attrName)
        {
            String result = "";

            // A relative xpath such as "DebugParams/KP" is resolved from root. A leading slash
            // would search from the document root instead.
            XmlElement childNode = (XmlElement)root.SelectSingleNode(xpath);
            result = childNode.GetAttribute(attrName);
            return result;
        }

        /// <summary>
        /// Static helper that sets attrName to attrValue on the first element matching xpath under
        /// root, and appends an element when nothing matches. Exceptions are not caught here and
        /// propagate to the caller.
        /// </summary>
        public static bool SetXmlNodeAttr(XmlDocument doc,XmlElement root, string xpath, string attrName,string attrValue)
        {
            // ret is never changed, so every call that returns yields true, and failures surface
            // only as exceptions.
            bool ret = true;

            XmlElement childNode = (XmlElement)root.SelectSingleNode(xpath);
            if(childNode == null)
            {
                childNode = doc.CreateElement("VoltageProtect");
                root.AppendChild(childNode);
            }
            // SetAttribute replaces an existing attribute's value or adds the attribute if it is
            // absent, so repeated calls with the same name leave one attribute holding the last
            // value.
            childNode.SetAttribute(attrName, attrValue);
            return ret;
        }
    }
}
