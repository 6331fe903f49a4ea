using System;
using System.Windows.Forms;
using System.Xml;
namespace Prod_SyteTro
{
    /// <summary>
    /// Owns one parameter structure and changes it in place. The loaders overwrite its fields from
    /// a file, and the savers write out its current fields, so callers read and edit m_sParamCfg
    /// directly between calls. No locking or copying is done here.
    /// </summary>
    class FileScriptParser
    {
        /// <summary>
        /// The single target of every loader and the source of every saver. Replacing this
        /// reference changes the parameter set all of those methods use. Its starting field values
        /// come from ParamStructureDef's own construction.
        /// </summary>
        public ParamStructureDef m_sParamCfg = new ParamStructureDef();
        /// <summary>
        /// No setup happens here, so until a loader succeeds, m_sParamCfg holds whatever
        /// ParamStructureDef's constructor gives it.
        /// </summary>
        public FileScriptParser()
        {

        }
        /// <summary>
        /// Fills the general motor parameter groups from the named file and also sets the
        /// application setting mySN. The steps run in order. A failure at, say, the RS element
        /// leaves ChipTypeSel and MotorTypeSel already updated and every later field untouched, and
        /// the method returns 1.
        /// </summary>
        public int LoadConfig(string strCfgFileName)
        {
            // Stays 0 unless the catch block runs.
            int iRet = 0;
            XmlDocument xDoc = new XmlDocument();
            // With the resolver cleared, Load fetches no external resources such as a DTD or
            // external entities named in the file, so the result depends only on the file's own
            // content.
            xDoc.XmlResolver = null;
            try
            {
                // A missing file, an unreadable file or malformed XML throws here, and the method
                // returns 1 before any field has changed.
                xDoc.Load(strCfgFileName);
                // Every line below follows the same pattern. An absolute XPath selects the first
                // matching child of a root named UserConfig. A missing element gives null, and the
                // reader then returns 0. Text that does not parse throws. A well-formed file whose
                // root has another name therefore loads with every field set to 0 and still
                // returns 0.
                m_sParamCfg.m_sMotorParamCfg.byChipType = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ChipTypeSel"));
                m_sParamCfg.m_sMotorParamCfg.byMotorType = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MotorTypeSel"));
                m_sParamCfg.m_sMotorParamCfg.dRS = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RS"));
                m_sParamCfg.m_sMotorParamCfg.dLD = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/LD"));
                m_sParamCfg.m_sMotorParamCfg.dLQ = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/LQ"));
                // Word elements pass through strToInt and keep only the low 16 bits. For example,
                // 70000 becomes 4464 and -1 becomes 65535.
                m_sParamCfg.m_sMotorParamCfg.wPole = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Pole"));
                m_sParamCfg.m_sMotorParamCfg.dKe = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ke"));
                m_sParamCfg.m_sMotorParamCfg.wRV1 = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RV1"));
                m_sParamCfg.m_sMotorParamCfg.wRV2 = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RV2"));
                m_sParamCfg.m_sMotorParamCfg.wRV3 = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RV3"));
                // The board group holds three doubles, so an empty element in any of them ends the
                // load with return 1.
                m_sParamCfg.m_sBoardParamCfg.dRShunt = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RShunt"));
                m_sParamCfg.m_sBoardParamCfg.dAMP = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AMP"));
                m_sParamCfg.m_sBoardParamCfg.dADCRef = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ADCRef"));
                // PwmFreq is a 16-bit word, so a frequency written above 65535 comes back reduced
                // to its low 16 bits.
                m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PwmFreq"));
                // BaseSpeed is read as a full Int32 rather than through the word reader, and
                // SaveConfig writes it back with WriteXMLIntValue, so values above 65535 survive
                // the round trip.
                m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed = ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/BaseSpeed"));
                m_sParamCfg.m_sMotorSpeedCfg.wMinSmo = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MinSmo"));
                m_sParamCfg.m_sMotorSpeedCfg.wIpmState = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/IpmState"));
                m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OutLoopMode"));
                m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/TailWindMode"));
                m_sParamCfg.m_sMotorDirectionCfg.dDOutMax = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/DOutMax"));
                m_sParamCfg.m_sMotorDirectionCfg.dDOutMin = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/DOutMin"));
                m_sParamCfg.m_sMotorDirectionCfg.dQOutMax = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/QOutMax"));
                m_sParamCfg.m_sMotorDirectionCfg.dQOutMin = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/QOutMin"));
                m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SMOEstiAngComp"));
                // CWCCW is read as a word like the other mode and enable flags. Whatever integer
                // the file holds is stored, since no range is checked here.
                m_sParamCfg.m_sMotorDirectionCfg.wCWCCW = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/CWCCW"));
                m_sParamCfg.m_sMotorStartCfg.wAlignAngle = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AlignAngle"));
                m_sParamCfg.m_sMotorStartCfg.dIQAlign = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/IQAlign"));
                m_sParamCfg.m_sMotorStartCfg.wAlignTime = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AlignTime"));
                m_sParamCfg.m_sMotorStartCfg.dIQStart = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/IQStart"));
                m_sParamCfg.m_sMotorStartCfg.dVC = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/VC"));
                m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OmegaRampACC"));
                m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OmegaAccMin"));
                m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OmegaAccEnd"));
                // AtoBw and its run and tail variants use the double reader here and
                // WriteXMLDoubleValue in SaveConfig, so fractional text in these elements is kept.
                m_sParamCfg.m_sMotorStartCfg.wAtoBw = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBw"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1 = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwRun1"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2 = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwRun2"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3 = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwRun3"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4 = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwRun4"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5 = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwRun5"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwTailLow"));
                m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AtoBwTailHigh"));
                m_sParamCfg.m_sMotorRunCfg.dDQKp = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/DQKp"));
                m_sParamCfg.m_sMotorRunCfg.dDQKi = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/DQKi"));
                m_sParamCfg.m_sMotorRunCfg.wQOutInc = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/QOutInc"));
                // QOutCurrent also takes the double path, while its neighbour QOutInc is a word,
                // so the two fail differently on empty text: QOutCurrent throws and QOutInc reads
                // 0.
                m_sParamCfg.m_sMotorRunCfg.wQOutCurrent = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/QOutCurrent"));
                m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedLoopKp"));
                m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedLoopKi"));
                m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedRampInc"));
                m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedRampDec"));
                m_sParamCfg.m_sMotorRunCfg.dSOutMax = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SOutMax"));
                // Each protection block pairs a word enable flag with thresholds. The over- and
                // under-voltage values below are doubles, while the start, stall and phase-loss
                // times and counts are words.
                m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/VolProtectEn"));
                // The element names OverVolProtect, OverRecoverVol, UnderVolProtect and
                // UnderRecoverVol differ from the field names. Only the element names must match
                // the strings SaveConfig writes.
                m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OverVolProtect"));
                m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OverRecoverVol"));
                m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/UnderVolProtect"));
                m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/UnderRecoverVol"));
                m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StartProtectEn"));
                m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StartFailtEsVal"));
                m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StalMinRPM"));
                m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StartRecoverTime"));
                m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallProtectEn"));
                m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StalMaxRPM"));
                m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallFailtEsVal"));
                m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallCurrentVal"));
                m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallRecoverTime"));
                m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PhaseLossEn"));
                m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PhaseLossCurrentVal"));
                m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PhaseLossRecoverTime"));
                // The PWM speed group mixes word speeds with double duty values, and no relation
                // between SpeedMin and SpeedMax or between the duty limits is enforced.
                m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PwmSpeedModeEn"));
                m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OnOffPwmDuty"));
                m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedMax"));
                m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SpeedMin"));
                m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MinPwmDuty"));
                m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MaxPwmDuty"));
                // The status group is read from and written to the file like any other parameters.
                m_sParamCfg.m_sMotorRegStatusCfg.wActualPower = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ActualPower"));
                m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ActualSpeed"));
                // FocUD and FocUQ are parsed as Int32 and narrowed to short, so negative text such
                // as -120 is kept. Text outside -32768..32767 wraps in the default unchecked
                // context; for example, 40000 becomes -25536.
                m_sParamCfg.m_sMotorRegStatusCfg.wFocUD = (short)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/FocUD"));
                m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ = (short)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/FocUQ"));
                m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/McEsValue"));
                m_sParamCfg.m_sMotorRegStatusCfg.wMcState = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/McState"));
                m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/McFaultSource"));
                // SN sits one level deeper, under WriteWnd, and is read as raw text. A missing
                // element and an empty element both give the empty string.
                string strTmp = ReadXMLStringValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/WriteWnd/SN"));
                // An empty or missing SN falls back to "0001", and any other text, whitespace
                // included, is stored unchanged. SaveConfig writes no WriteWnd element, so a file
                // it produced loads with mySN set to "0001". Only the in-memory settings value is
                // assigned here.
                if(strTmp == string.Empty)
                    Prod_SyteTro.Properties.Settings.Default.mySN = "0001";
                else
                    Prod_SyteTro.Properties.Settings.Default.mySN = strTmp;
            }
            catch (Exception)
            {
                // Any exception lands here, including FormatException from a number parse and
                // OverflowException from int.Parse. Fields assigned before the failure keep their
                // new values, and mySN is left unchanged if the failure came before it.
                iRet = 1;
            }

            // A return of 0 means the file loaded and every lookup and conversion ran. It does not
            // mean every element was present, since missing elements read as 0.
            return iRet;
        }
        /// <summary>
        /// Reads the EBike layout: first the chip and motor type shared with LoadConfig, then the
        /// m_sEBikeCfg group. It leaves the other motor groups and mySN alone, so those keep
        /// whatever an earlier load or edit left in them. Return codes and partial-update behaviour
        /// match LoadConfig.
        /// </summary>
        public int LoadConfig_EBike(string strCfgFileName)
        {
            int iRet = 0;
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            try
            {
                xDoc.Load(strCfgFileName);
                // ChipTypeSel and MotorTypeSel use the same element names and target fields as in
                // LoadConfig, so either loader sets them from any file that carries them.
                m_sParamCfg.m_sMotorParamCfg.byChipType = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ChipTypeSel"));
                m_sParamCfg.m_sMotorParamCfg.byMotorType = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MotorTypeSel"));
                // Each of the eight Ver bytes is read separately. Text above 255 keeps only its
                // low 8 bits; for example, 300 becomes 44.
                m_sParamCfg.m_sEBikeCfg.byVer1 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver1"));
                m_sParamCfg.m_sEBikeCfg.byVer2 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver2"));
                m_sParamCfg.m_sEBikeCfg.byVer3 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver3"));
                m_sParamCfg.m_sEBikeCfg.byVer4 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver4"));
                m_sParamCfg.m_sEBikeCfg.byVer5 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver5"));
                m_sParamCfg.m_sEBikeCfg.byVer6 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver6"));
                m_sParamCfg.m_sEBikeCfg.byVer7 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver7"));
                m_sParamCfg.m_sEBikeCfg.byVer8 = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Ver8"));
                m_sParamCfg.m_sEBikeCfg.byPolePairs = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/PolePairs"));
                m_sParamCfg.m_sEBikeCfg.byMotorAngel = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MotorAngel"));
                m_sParamCfg.m_sEBikeCfg.byHallPhase = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/HallPhase"));
                // Signed fields are parsed as Int32 and then narrowed, so "-3" gives -3 here and
                // in the sbyte fields below. Out-of-range text wraps; for example, 200 read into
                // an sbyte becomes -56.
                m_sParamCfg.m_sEBikeCfg.i16HallThetaComp = (short)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/HallThetaComp"));
                m_sParamCfg.m_sEBikeCfg.byHallRepair = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/HallRepair"));
                // The Hall, winding and direction settings are bytes. Any integer text is accepted
                // and reduced to 0..255 with no check against a set of allowed modes.
                m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/HallAutoLearn"));
                m_sParamCfg.m_sEBikeCfg.byWAA = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/WAA"));
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/WindingDirect"));
                m_sParamCfg.m_sEBikeCfg.byMotorDirect = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/MotorDirect"));
                m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Motor2PhasesChange"));
                // UserFunc is the only unsigned 16-bit field in this group. SaveConfig_EBike
                // writes it with WriteXMLIntValue, which prints the same decimal digits that the
                // word reader parses back.
                m_sParamCfg.m_sEBikeCfg.wUserFunc = ReadXMLWordValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/UserFunc"));
                m_sParamCfg.m_sEBikeCfg.byStartMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StartMode"));
                m_sParamCfg.m_sEBikeCfg.sbStartSpeed = (sbyte)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/StartSpeed"));
                m_sParamCfg.m_sEBikeCfg.bySoftStartTime = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SoftStartTime"));
                // The mode and voltage bytes below follow the byte rule: empty text reads as 0 and
                // larger numbers wrap.
                m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/UnderVoltMode"));
                m_sParamCfg.m_sEBikeCfg.byRVol = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RVol"));
                m_sParamCfg.m_sEBikeCfg.byUVol = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/UVol"));
                m_sParamCfg.m_sEBikeCfg.byOVol = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/OVol"));
                // These voltage and resistance values take the double path, so an empty element
                // here ends the load with return 1 instead of reading 0.
                m_sParamCfg.m_sEBikeCfg.dURVol = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/URVol"));
                m_sParamCfg.m_sEBikeCfg.dORVol = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ORVol"));
                m_sParamCfg.m_sEBikeCfg.dSUVol = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/SUVol"));
                m_sParamCfg.m_sEBikeCfg.dRH = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RH"));
                m_sParamCfg.m_sEBikeCfg.dRL = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RL"));
                m_sParamCfg.m_sEBikeCfg.dRV = ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/RV"));
                // PCR, BCR and HOCR accept negative text through the Int32 parse before the sbyte
                // cast, and values from -128 to 127 round-trip unchanged.
                m_sParamCfg.m_sEBikeCfg.sbPCR = (sbyte)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/PCR"));
                m_sParamCfg.m_sEBikeCfg.sbBCR = (sbyte)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/BCR"));
                m_sParamCfg.m_sEBikeCfg.sbHOCR = (sbyte)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/HOCR"));
                // Level speeds and current limits are plain bytes, so each stays within 0..255
                // after the cast, whatever the text says.
                m_sParamCfg.m_sEBikeCfg.byLevelMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/LevelMode"));
                m_sParamCfg.m_sEBikeCfg.byLevel1Speed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level1Speed"));
                m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level1CurrLimit"));
                m_sParamCfg.m_sEBikeCfg.byLevel2Speed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level2Speed"));
                m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level2CurrLimit"));
                m_sParamCfg.m_sEBikeCfg.byLevel3Speed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level3Speed"));
                m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level3CurrLimit"));
                m_sParamCfg.m_sEBikeCfg.byLevel4Speed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level4Speed"));
                m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/Level4CurrLimit"));
                m_sParamCfg.m_sEBikeCfg.byBackMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BackMode"));
                m_sParamCfg.m_sEBikeCfg.byBackSpeed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BackSpeed"));
                m_sParamCfg.m_sEBikeCfg.byBrakeMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BrakeMode"));
                // ABSPower uses the same Int32-then-short narrowing as HallThetaComp.
                m_sParamCfg.m_sEBikeCfg.i16ABSPower = (short)ReadXMLInt32Value((XmlElement)xDoc.SelectSingleNode("/UserConfig/ABSPower"));
                m_sParamCfg.m_sEBikeCfg.byCruiseMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/CruiseMode"));
                // CruiseTime and StallDetectTime are parsed as double and then converted to
                // decimal. That conversion throws OverflowException for NaN, infinity or values
                // beyond decimal's range, and the catch turns this into return 1.
                m_sParamCfg.m_sEBikeCfg.dcCruiseTime = (decimal)ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/CruiseTime"));
                m_sParamCfg.m_sEBikeCfg.byBoostMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BoostMode"));
                m_sParamCfg.m_sEBikeCfg.byBoostPower = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BoostPower"));
                m_sParamCfg.m_sEBikeCfg.byBoostTrigSense = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/BoostTrigSense"));
                m_sParamCfg.m_sEBikeCfg.byStallProtectMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallProtectMode"));
                m_sParamCfg.m_sEBikeCfg.dcStallDetectTime = (decimal)ReadXMLDoubleValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/StallDetectTime"));
                m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AlarmSpeed"));
                m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/AlarmCurrLimit"));
                // FlyProtectMode is the last element read. Reaching the end without an exception
                // gives a return of 0.
                m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/FlyProtectMode"));
            }
            catch
            {
                // This parameterless catch behaves like the one in LoadConfig: any exception maps
                // to 1, and earlier assignments stay in place.
                iRet = 1;
            }

            return iRet;
        }
        /// <summary>
        /// Writes the general layout to a new file or overwrites an existing one. The whole
        /// document is built in memory first, so a failure before Save leaves the target file
        /// untouched. Element names must match LoadConfig's XPaths exactly: a misspelled name saves
        /// without error but loads back as 0. Returns 0 on success and 1 on any exception.
        /// </summary>
        public int SaveConfig(string strConfigFile)
        {
            int iRet = 0;
            XmlDocument xDoc = new XmlDocument();
            try
            {
                XmlElement root = null;
                xDoc.RemoveAll();
                // All parameter elements are appended to this root while it is still detached. It
                // becomes the document element only at the AppendChild call just before saving.
                root = xDoc.CreateElement("UserConfig");
                // The order of these calls is the order of elements in the file. The loaders look
                // elements up by name, so reordering does not affect loading. Byte fields widen
                // implicitly to int and are written as decimal text; for example, 3 becomes "3".
                WriteXMLIntValue(xDoc, root, "ChipTypeSel", m_sParamCfg.m_sMotorParamCfg.byChipType);
                WriteXMLIntValue(xDoc, root, "MotorTypeSel", m_sParamCfg.m_sMotorParamCfg.byMotorType);
                // Doubles are printed with the current culture's default ToString, which
                // ReadXMLDoubleValue parses back under the same culture.
                WriteXMLDoubleValue(xDoc, root, "RS", m_sParamCfg.m_sMotorParamCfg.dRS);
                WriteXMLDoubleValue(xDoc, root, "LD", m_sParamCfg.m_sMotorParamCfg.dLD);
                WriteXMLDoubleValue(xDoc, root, "LQ", m_sParamCfg.m_sMotorParamCfg.dLQ);
                WriteXMLWordValue(xDoc, root, "Pole", m_sParamCfg.m_sMotorParamCfg.wPole);
                WriteXMLDoubleValue(xDoc, root, "Ke", m_sParamCfg.m_sMotorParamCfg.dKe);
                WriteXMLWordValue(xDoc, root, "RV1", m_sParamCfg.m_sMotorParamCfg.wRV1);
                WriteXMLWordValue(xDoc, root, "RV2", m_sParamCfg.m_sMotorParamCfg.wRV2);
                WriteXMLWordValue(xDoc, root, "RV3", m_sParamCfg.m_sMotorParamCfg.wRV3);
                WriteXMLDoubleValue(xDoc, root, "RShunt", m_sParamCfg.m_sBoardParamCfg.dRShunt);
                WriteXMLDoubleValue(xDoc, root, "AMP", m_sParamCfg.m_sBoardParamCfg.dAMP);
                WriteXMLDoubleValue(xDoc, root, "ADCRef", m_sParamCfg.m_sBoardParamCfg.dADCRef);
                WriteXMLWordValue(xDoc, root, "PwmFreq", m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq);
                // BaseSpeed uses the int writer to match ReadXMLInt32Value on load, so the full
                // Int32 range is written.
                WriteXMLIntValue(xDoc, root, "BaseSpeed", m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed);
                WriteXMLWordValue(xDoc, root, "MinSmo", m_sParamCfg.m_sMotorSpeedCfg.wMinSmo);
                WriteXMLWordValue(xDoc, root, "IpmState", m_sParamCfg.m_sMotorSpeedCfg.wIpmState);
                WriteXMLWordValue(xDoc, root, "OutLoopMode", m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode);
                WriteXMLWordValue(xDoc, root, "TailWindMode", m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode);
                WriteXMLDoubleValue(xDoc, root, "DOutMax", m_sParamCfg.m_sMotorDirectionCfg.dDOutMax);
                WriteXMLDoubleValue(xDoc, root, "DOutMin", m_sParamCfg.m_sMotorDirectionCfg.dDOutMin);
                WriteXMLDoubleValue(xDoc, root, "QOutMax", m_sParamCfg.m_sMotorDirectionCfg.dQOutMax);
                WriteXMLDoubleValue(xDoc, root, "QOutMin", m_sParamCfg.m_sMotorDirectionCfg.dQOutMin);
                WriteXMLDoubleValue(xDoc, root, "SMOEstiAngComp", m_sParamCfg.m_sMotorDirectionCfg.dSMOEstiAngComp);
                WriteXMLWordValue(xDoc, root, "CWCCW", m_sParamCfg.m_sMotorDirectionCfg.wCWCCW);
                WriteXMLWordValue(xDoc, root, "AlignAngle", m_sParamCfg.m_sMotorStartCfg.wAlignAngle);
                WriteXMLDoubleValue(xDoc, root, "IQAlign", m_sParamCfg.m_sMotorStartCfg.dIQAlign);
                WriteXMLWordValue(xDoc, root, "AlignTime", m_sParamCfg.m_sMotorStartCfg.wAlignTime);
                WriteXMLDoubleValue(xDoc, root, "IQStart", m_sParamCfg.m_sMotorStartCfg.dIQStart);
                WriteXMLDoubleValue(xDoc, root, "VC", m_sParamCfg.m_sMotorStartCfg.dVC);
                WriteXMLWordValue(xDoc, root, "OmegaRampACC", m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC);
                WriteXMLWordValue(xDoc, root, "OmegaAccMin", m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin);
                WriteXMLWordValue(xDoc, root, "OmegaAccEnd", m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd);
                // The AtoBw values are written as doubles to match the double reader in
                // LoadConfig.
                WriteXMLDoubleValue(xDoc, root, "AtoBw", m_sParamCfg.m_sMotorStartCfg.wAtoBw);
                WriteXMLDoubleValue(xDoc, root, "AtoBwRun1", m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1);
                WriteXMLDoubleValue(xDoc, root, "AtoBwRun2", m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2);
                WriteXMLDoubleValue(xDoc, root, "AtoBwRun3", m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3);
                WriteXMLDoubleValue(xDoc, root, "AtoBwRun4", m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4);
                WriteXMLDoubleValue(xDoc, root, "AtoBwRun5", m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5);
                WriteXMLDoubleValue(xDoc, root, "AtoBwTailLow", m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow);
                WriteXMLDoubleValue(xDoc, root, "AtoBwTailHigh", m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh);
                WriteXMLDoubleValue(xDoc, root, "DQKp", m_sParamCfg.m_sMotorRunCfg.dDQKp);
                WriteXMLDoubleValue(xDoc, root, "DQKi", m_sParamCfg.m_sMotorRunCfg.dDQKi);
                WriteXMLWordValue(xDoc, root, "QOutInc", m_sParamCfg.m_sMotorRunCfg.wQOutInc);
                WriteXMLDoubleValue(xDoc, root, "QOutCurrent", m_sParamCfg.m_sMotorRunCfg.wQOutCurrent);
                WriteXMLDoubleValue(xDoc, root, "SpeedLoopKp", m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp);
                WriteXMLDoubleValue(xDoc, root, "SpeedLoopKi", m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi);
                WriteXMLWordValue(xDoc, root, "SpeedRampInc", m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc);
                WriteXMLWordValue(xDoc, root, "SpeedRampDec", m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec);
                WriteXMLDoubleValue(xDoc, root, "SOutMax", m_sParamCfg.m_sMotorRunCfg.dSOutMax);
                // The protection voltages are written with the double writer, matching the double
                // reads in LoadConfig under the same element names.
                WriteXMLWordValue(xDoc, root, "VolProtectEn", m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn);
                WriteXMLDoubleValue(xDoc, root, "OverVolProtect", m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal);
                WriteXMLDoubleValue(xDoc, root, "OverRecoverVol", m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal);
                WriteXMLDoubleValue(xDoc, root, "UnderVolProtect", m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal);
                WriteXMLDoubleValue(xDoc, root, "UnderRecoverVol", m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal);
                WriteXMLWordValue(xDoc, root, "StartProtectEn", m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn);
                WriteXMLWordValue(xDoc, root, "StartFailtEsVal", m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal);
                WriteXMLWordValue(xDoc, root, "StalMinRPM", m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM);
                WriteXMLWordValue(xDoc, root, "StartRecoverTime", m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime);
                WriteXMLWordValue(xDoc, root, "StallProtectEn", m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn);
                WriteXMLWordValue(xDoc, root, "StalMaxRPM", m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM);
                WriteXMLWordValue(xDoc, root, "StallFailtEsVal", m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal);
                WriteXMLDoubleValue(xDoc, root, "StallCurrentVal", m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue);
                WriteXMLWordValue(xDoc, root, "StallRecoverTime", m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime);
                WriteXMLWordValue(xDoc, root, "PhaseLossEn", m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn);
                WriteXMLDoubleValue(xDoc, root, "PhaseLossCurrentVal", m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue);
                WriteXMLWordValue(xDoc, root, "PhaseLossRecoverTime", m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime);
                WriteXMLWordValue(xDoc, root, "PwmSpeedModeEn", m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn);
                WriteXMLDoubleValue(xDoc, root, "OnOffPwmDuty", m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty);
                WriteXMLWordValue(xDoc, root, "SpeedMax", m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax);
                WriteXMLWordValue(xDoc, root, "SpeedMin", m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin);
                WriteXMLDoubleValue(xDoc, root, "MinPwmDuty", m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty);
                WriteXMLDoubleValue(xDoc, root, "MaxPwmDuty", m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty);
                WriteXMLWordValue(xDoc, root, "ActualPower", m_sParamCfg.m_sMotorRegStatusCfg.wActualPower);
                WriteXMLWordValue(xDoc, root, "ActualSpeed", m_sParamCfg.m_sMotorRegStatusCfg.wActualSpeed);
                // FocUD and FocUQ widen from short to int here, so negative values are written
                // with a minus sign and read back through ReadXMLInt32Value.
                WriteXMLIntValue(xDoc, root, "FocUD", m_sParamCfg.m_sMotorRegStatusCfg.wFocUD);
                WriteXMLIntValue(xDoc, root, "FocUQ", m_sParamCfg.m_sMotorRegStatusCfg.wFocUQ);
                WriteXMLWordValue(xDoc, root, "McEsValue", m_sParamCfg.m_sMotorRegStatusCfg.wMcEsValue);
                WriteXMLWordValue(xDoc, root, "McState", m_sParamCfg.m_sMotorRegStatusCfg.wMcState);
                WriteXMLWordValue(xDoc, root, "McFaultSource", m_sParamCfg.m_sMotorRegStatusCfg.wMcFaultSource);
                // Attaching the root makes it the document's single element. XmlDocument.Save
                // throws on a document that has no root element.
                xDoc.AppendChild(root);
                // Save creates or overwrites the file. I/O errors, such as a read-only path or a
                // missing directory, throw and make the method return 1.
                xDoc.Save(strConfigFile);
            }
            catch
            {
                // Failures from CreateElement, from ToString or from Save all end up here.
                iRet = 1;
            }
            return iRet;
        }
        /// <summary>
        /// Writes the EBike layout: the chip and motor type plus every m_sEBikeCfg field, using
        /// element names that match LoadConfig_EBike. The general motor groups are not written, so
        /// if LoadConfig reads this file, every field of those groups except ChipTypeSel and
        /// MotorTypeSel becomes 0.
        /// </summary>
        public int SaveConfig_EBike(string strConfigFile)
        {
            int iRet = 0;
            XmlDocument xDoc = new XmlDocument();
            try
            {
                XmlElement root = null;
                xDoc.RemoveAll();
                root = xDoc.CreateElement("UserConfig");
                WriteXMLIntValue(xDoc, root, "ChipTypeSel", m_sParamCfg.m_sMotorParamCfg.byChipType);
                WriteXMLIntValue(xDoc, root, "MotorTypeSel", m_sParamCfg.m_sMotorParamCfg.byMotorType);
                // The Ver bytes and the other byte fields widen to int and are written as plain
                // decimal digits.
                WriteXMLIntValue(xDoc, root, "Ver1", m_sParamCfg.m_sEBikeCfg.byVer1);
                WriteXMLIntValue(xDoc, root, "Ver2", m_sParamCfg.m_sEBikeCfg.byVer2);
                WriteXMLIntValue(xDoc, root, "Ver3", m_sParamCfg.m_sEBikeCfg.byVer3);
                WriteXMLIntValue(xDoc, root, "Ver4", m_sParamCfg.m_sEBikeCfg.byVer4);
                WriteXMLIntValue(xDoc, root, "Ver5", m_sParamCfg.m_sEBikeCfg.byVer5);
                WriteXMLIntValue(xDoc, root, "Ver6", m_sParamCfg.m_sEBikeCfg.byVer6);
                WriteXMLIntValue(xDoc, root, "Ver7", m_sParamCfg.m_sEBikeCfg.byVer7);
                WriteXMLIntValue(xDoc, root, "Ver8", m_sParamCfg.m_sEBikeCfg.byVer8);
                WriteXMLIntValue(xDoc, root, "PolePairs", m_sParamCfg.m_sEBikeCfg.byPolePairs);
                WriteXMLIntValue(xDoc, root, "MotorAngel", m_sParamCfg.m_sEBikeCfg.byMotorAngel);
                WriteXMLIntValue(xDoc, root, "HallPhase", m_sParamCfg.m_sEBikeCfg.byHallPhase);
                // HallThetaComp and the sbyte fields widen to int and print with their sign. The
                // Int32 reader and narrowing cast in LoadConfig_EBike turn that text back into the
                // same value.
                WriteXMLIntValue(xDoc, root, "HallThetaComp", m_sParamCfg.m_sEBikeCfg.i16HallThetaComp);
                WriteXMLIntValue(xDoc, root, "HallRepair", m_sParamCfg.m_sEBikeCfg.byHallRepair);
                WriteXMLIntValue(xDoc, root, "HallAutoLearn", m_sParamCfg.m_sEBikeCfg.byHallAutoLearn);
                WriteXMLIntValue(xDoc, root, "WAA", m_sParamCfg.m_sEBikeCfg.byWAA);
                WriteXMLIntValue(xDoc, root, "WindingDirect", m_sParamCfg.m_sEBikeCfg.byWindingDirect);
                WriteXMLIntValue(xDoc, root, "MotorDirect", m_sParamCfg.m_sEBikeCfg.byMotorDirect);
                WriteXMLIntValue(xDoc, root, "Motor2PhasesChange", m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg);
                // UserFunc widens from ushort to int without change, so values up to 65535 print
                // as they are.
                WriteXMLIntValue(xDoc, root, "UserFunc", m_sParamCfg.m_sEBikeCfg.wUserFunc);
                WriteXMLIntValue(xDoc, root, "StartMode", m_sParamCfg.m_sEBikeCfg.byStartMode);
                WriteXMLIntValue(xDoc, root, "StartSpeed", m_sParamCfg.m_sEBikeCfg.sbStartSpeed);
                WriteXMLIntValue(xDoc, root, "SoftStartTime", m_sParamCfg.m_sEBikeCfg.bySoftStartTime);
                WriteXMLIntValue(xDoc, root, "UnderVoltMode", m_sParamCfg.m_sEBikeCfg.byUnderVoltMode);
                WriteXMLIntValue(xDoc, root, "RVol", m_sParamCfg.m_sEBikeCfg.byRVol);
                WriteXMLIntValue(xDoc, root, "UVol", m_sParamCfg.m_sEBikeCfg.byUVol);
                WriteXMLIntValue(xDoc, root, "OVol", m_sParamCfg.m_sEBikeCfg.byOVol);
                WriteXMLDoubleValue(xDoc, root, "URVol", m_sParamCfg.m_sEBikeCfg.dURVol);
                WriteXMLDoubleValue(xDoc, root, "ORVol", m_sParamCfg.m_sEBikeCfg.dORVol);
                WriteXMLDoubleValue(xDoc, root, "SUVol", m_sParamCfg.m_sEBikeCfg.dSUVol);
                WriteXMLDoubleValue(xDoc, root, "RH", m_sParamCfg.m_sEBikeCfg.dRH);
                WriteXMLDoubleValue(xDoc, root, "RL", m_sParamCfg.m_sEBikeCfg.dRL);
                WriteXMLDoubleValue(xDoc, root, "RV", m_sParamCfg.m_sEBikeCfg.dRV);
                WriteXMLIntValue(xDoc, root, "PCR", m_sParamCfg.m_sEBikeCfg.sbPCR);
                WriteXMLIntValue(xDoc, root, "BCR", m_sParamCfg.m_sEBikeCfg.sbBCR);
                WriteXMLIntValue(xDoc, root, "HOCR", m_sParamCfg.m_sEBikeCfg.sbHOCR);
                WriteXMLIntValue(xDoc, root, "LevelMode", m_sParamCfg.m_sEBikeCfg.byLevelMode);
                WriteXMLIntValue(xDoc, root, "Level1Speed", m_sParamCfg.m_sEBikeCfg.byLevel1Speed);
                WriteXMLIntValue(xDoc, root, "Level1CurrLimit", m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit);
                WriteXMLIntValue(xDoc, root, "Level2Speed", m_sParamCfg.m_sEBikeCfg.byLevel2Speed);
                WriteXMLIntValue(xDoc, root, "Level2CurrLimit", m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit);
                WriteXMLIntValue(xDoc, root, "Level3Speed", m_sParamCfg.m_sEBikeCfg.byLevel3Speed);
                WriteXMLIntValue(xDoc, root, "Level3CurrLimit", m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit);
                WriteXMLIntValue(xDoc, root, "Level4Speed", m_sParamCfg.m_sEBikeCfg.byLevel4Speed);
                WriteXMLIntValue(xDoc, root, "Level4CurrLimit", m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit);
                WriteXMLIntValue(xDoc, root, "BackMode", m_sParamCfg.m_sEBikeCfg.byBackMode);
                WriteXMLIntValue(xDoc, root, "BackSpeed", m_sParamCfg.m_sEBikeCfg.byBackSpeed);
                WriteXMLIntValue(xDoc, root, "BrakeMode", m_sParamCfg.m_sEBikeCfg.byBrakeMode);
                WriteXMLIntValue(xDoc, root, "ABSPower", m_sParamCfg.m_sEBikeCfg.i16ABSPower);
                WriteXMLIntValue(xDoc, root, "CruiseMode", m_sParamCfg.m_sEBikeCfg.byCruiseMode);
                // Decimals are converted to double for writing. A value with more significant
                // digits than a double holds may not come back unchanged, while a value such as
                // 2.5 round-trips exactly.
                WriteXMLDoubleValue(xDoc, root, "CruiseTime", (double)m_sParamCfg.m_sEBikeCfg.dcCruiseTime);
                WriteXMLIntValue(xDoc, root, "BoostMode", m_sParamCfg.m_sEBikeCfg.byBoostMode);
                WriteXMLIntValue(xDoc, root, "BoostPower", m_sParamCfg.m_sEBikeCfg.byBoostPower);
                WriteXMLIntValue(xDoc, root, "BoostTrigSense", m_sParamCfg.m_sEBikeCfg.byBoostTrigSense);
                WriteXMLIntValue(xDoc, root, "StallProtectMode", m_sParamCfg.m_sEBikeCfg.byStallProtectMode);
                WriteXMLDoubleValue(xDoc, root, "StallDetectTime", (double)m_sParamCfg.m_sEBikeCfg.dcStallDetectTime);
                WriteXMLIntValue(xDoc, root, "AlarmSpeed", m_sParamCfg.m_sEBikeCfg.byAlarmSpeed);
                WriteXMLIntValue(xDoc, root, "AlarmCurrLimit", m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit);
                // FlyProtectMode is the last element, and the root is then attached and saved
                // exactly as in SaveConfig.
                WriteXMLIntValue(xDoc, root, "FlyProtectMode", m_sParamCfg.m_sEBikeCfg.byFlyProtectMode);
                xDoc.AppendChild(root);
                // As in SaveConfig, this creates or overwrites the file, and I/O errors give
                // return 1.
                xDoc.Save(strConfigFile);
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }
        /// <summary>
        /// Parses the whole file but sets only m_sParamCfg.m_sMotorParamCfg.byChipType, leaving
        /// every other field alone. A missing ChipTypeSel still returns 0 with byChipType set to 0,
        /// so a return of 0 does not prove the element exists.
        /// </summary>
        public int GetChipTypeFromFile(string strConfigFile)
        {
            int iRet = 0;
            XmlDocument xDoc = new XmlDocument();
            // Cleared for the same reason as in LoadConfig: loading reads only the file itself.
            xDoc.XmlResolver = null;
            try
            {
                xDoc.Load(strConfigFile);
                m_sParamCfg.m_sMotorParamCfg.byChipType = ReadXMLByteValue((XmlElement)xDoc.SelectSingleNode("/UserConfig/ChipTypeSel"));
            }
            catch
            {
                // A missing or malformed file, or non-integer chip text, gives 1 and leaves
                // byChipType unchanged.
                iRet = 1;
            }
            return iRet;
        }
        /// <summary>
        /// Parses as double and narrows to float, so precision drops; for example, 0.1 becomes the
        /// nearest float value. A null element gives 0, and empty or non-numeric text throws
        /// FormatException.
        /// </summary>
        public float ReadXMLFloatValue(XmlElement root)
        {
            float iVal = 0.0f;
            if (root != null)
            {
                iVal = (float)Convert.ToDouble(root.InnerText);
            }
            return iVal;
        }
        public double ReadXMLDoubleValue(XmlElement root)
        {
            Double iVal = 0.00f;
            if (root != null)
            {
                iVal = Convert.ToDouble(root.InnerText);
            }
            return iVal;
        }
        /// <summary>
        /// A missing element or empty text gives 0.
        /// </summary>
        public byte ReadXMLByteValue(XmlElement root)
        {
            byte iVal = 0x00;
            int val = 0;
            if (root != null)
            {
                val = strToInt(root.InnerText);
            }
            // The int is narrowed to its low 8 bits without a range check in the default unchecked
            // context, so 256 gives 0 and -1 gives 255.
            iVal = (byte)val;
            return iVal;
        }
        /// <summary>
        /// Same rules as the byte reader, but 16 bits are kept, so values from 0 to 65535 come back
        /// exactly.
        /// </summary>
        public ushort ReadXMLWordValue(XmlElement root)
        {
            ushort iVal = 0x00;
            int val = 0;
            if (root != null)
            {
                val = strToInt(root.InnerText);
            }
            // Narrowing keeps the low 16 bits; for example, -2 becomes 65534.
            iVal = (ushort)val;
            return iVal;
        }
        /// <summary>
        /// Reads through the signed int parser and reinterprets the result. For example, -1 becomes
        /// 4294967295. Text above int.MaxValue cannot be read, because int.Parse throws
        /// OverflowException first.
        /// </summary>
        public UInt32 ReadXMLDWordValue(XmlElement root)
        {
            UInt32 iVal = 0x00;
            int val = 0;
            if (root != null)
            {
                val = strToInt(root.InnerText);
            }
            iVal = (UInt32)val;
            return iVal;
        }
        /// <summary>
        /// Returns the parsed int unchanged, and callers that need short or sbyte narrow it
        /// themselves.
        /// </summary>
        public Int32 ReadXMLInt32Value(XmlElement root)
        {
            Int32 iVal = 0x00;
            Int32 val = 0;
            if (root != null)
            {
                val = strToInt(root.InnerText);
            }
            iVal = val;
            return iVal;
        }
        /// <summary>
        /// Returns "" for a missing element. InnerText joins all descendant text, so markup nested
        /// in the element is flattened. No trimming is done.
        /// </summary>
        public string ReadXMLStringValue(XmlElement root)
        {
            string strVal = "";
            if (root != null)
            {
                strVal = root.InnerText;
            }
            return strVal;
        }
        /// <summary>
        /// Creates a child named strKeyName under root, holding the decimal text of iValue.
        /// CreateElement throws XmlException if the name is not a valid XML name, which the savers'
        /// catch turns into return 1. Calling it twice with the same name adds two elements, and
        /// the loaders' SelectSingleNode reads only the first.
        /// </summary>
        public void WriteXMLIntValue(XmlDocument doc, XmlElement root, string strKeyName, int iValue)
        {
            XmlElement e = (XmlElement)doc.CreateElement(strKeyName);
            // The invariant-looking digits with an optional leading minus are what strToInt parses
            // back.
            e.InnerText = iValue.ToString();
            root.AppendChild(e);
        }
        /// <summary>
        /// Same as WriteXMLIntValue for an unsigned 16-bit value, so the text never has a sign.
        /// </summary>
        public void WriteXMLWordValue(XmlDocument doc, XmlElement root, string strKeyName, ushort wValue)
        {
            XmlElement e = (XmlElement)doc.CreateElement(strKeyName);
            e.InnerText = wValue.ToString();
            root.AppendChild(e);
        }
        /// <summary>
        /// Writes a full unsigned 32-bit value. Text above int.MaxValue cannot be read back by
        /// ReadXMLDWordValue, which parses through int.
        /// </summary>
        public void WriteXMLDWordValue(XmlDocument doc, XmlElement root, string strKeyName, UInt32 dwValue)
        {
            XmlElement e = (XmlElement)doc.CreateElement(strKeyName);
            e.InnerText = dwValue.ToString();
            root.AppendChild(e);
        }
        /// <summary>
        /// Uses the current culture's default number format, so the decimal separator in the file
        /// follows the machine's settings, and reading it elsewhere relies on a matching culture.
        /// </summary>
        public void WriteXMLDoubleValue(XmlDocument doc, XmlElement root, string strKeyName, double dValue)
        {
            XmlElement e = (XmlElement)doc.CreateElement(strKeyName);
            e.InnerText = dValue.ToString();
            root.AppendChild(e);
        }
        /// <summary>
        /// The text is stored as given. Characters such as &lt; and &amp; are escaped when the
        /// document is written out.
        /// </summary>
        public void WriteXMLStringValue(XmlDocument doc, XmlElement root, string strKeyName, string strValue)
        {
            XmlElement e = (XmlElement)doc.CreateElement(strKeyName);
            e.InnerText = strValue;
            root.AppendChild(e);
        }
        /// <summary>
        /// Shared integer parser for the byte, word, dword and Int32 readers.
        /// </summary>
        public int strToInt(string strVal)
        {
            // Empty text maps to 0, so a blank integer element reads as 0 instead of failing.
            if (strVal.Length <= 0)
                return 0;
            // int.Parse accepts surrounding whitespace and a leading sign. It throws
            // FormatException on text such as "1.5", "0x10" or whitespace alone, and
            // OverflowException outside the Int32 range.
            return int.Parse(strVal);
        }
    };
}
