/*
 * With the extern alias, the SyteTro assembly's types are reached only through SyteTro::, as in
 * the using directive below, and stay apart from the RenvaZo types that the other test files name.
 */
extern alias SyteTro;
using System;
using System.IO;
using SyteTro::Prod_SyteTro;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Exercises SyteTro's FileScriptParser. A parameter set written by SaveConfig or
    /// SaveConfig_EBike must load back equal block by block. A missing file or one that is not XML
    /// must give 1 rather than throw. Each shipped default configuration must load with its chip,
    /// motor type and known defaults. For that, the test calls GetChipTypeFromFile first and then
    /// the loader chosen by the chip it reports. The class also covers CommonFunc's base-36 counter
    /// and hex-text parser, and checks that FTMcuQcItems keeps its item count when its chip type is
    /// set twice.
    /// </summary>
    public class SyteTroTests
    {
        // The shipped default configurations, as the test assembly (tests/bin/Debug/net48/) reaches them.
        static readonly string UserConfigDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "001_SyteTro", "UserConfigFile");

        [Fact]
        public void SaveConfig_ThenLoadConfig_GivesBackTheMotorParameterSet()
        {
            FileScriptParser saver = new FileScriptParser();
            // The test relies on p being saver's own parameter set, so that the writes below reach
            // what SaveConfig saves.
            ParamStructureDef p = saver.m_sParamCfg;
            p.m_sMotorParamCfg.byChipType = 3;
            p.m_sMotorParamCfg.byMotorType = 4;
            p.m_sMotorParamCfg.dRS = 0.265;
            p.m_sMotorParamCfg.dLD = 0.000162;
            p.m_sMotorParamCfg.wPole = 4;
            p.m_sBoardParamCfg.dADCRef = 4.5;
            p.m_sMotorSpeedCfg.wBaseSpeed = 60000;
            // Negative and fractional values, such as -0.96 here and -1234 for wFocUD, check that
            // sign and fraction survive the file round trip.
            p.m_sMotorDirectionCfg.dQOutMin = -0.96;
            p.m_sMotorStartCfg.wAtoBwTailHigh = 135;
            p.m_sMotorRunCfg.dSpeedLoopKi = 0.01;
            p.m_sMotorProtectCfg.wOverVoltProtectVal = 17.5;
            p.m_sMotorProtectCfg.dPhaseLossCurrentValue = 1.5;
            p.m_sPwmSpeedModeCfg.wSpeedMax = 12000;
            p.m_sMotorRegStatusCfg.wFocUD = -1234;
            p.m_sMotorRegStatusCfg.wMcState = 0xff;
            // GetTempFileName has already created an empty file, so the finally block has one to
            // delete even when SaveConfig fails.
            string strFile = Path.GetTempFileName();
            try
            {
                // 0 means success for both the save and the load; the missing-file test below
                // shows 1 for a refused load.
                Assert.Equal(0, saver.SaveConfig(strFile));
                // A new parser is used so that every value compared can only have come from the
                // file, not from saver's memory.
                FileScriptParser loader = new FileScriptParser();
                Assert.Equal(0, loader.LoadConfig(strFile));
                ParamStructureDef q = loader.m_sParamCfg;
                // Assert.Equal compares each sub-block with Equals, so any field the loader misses
                // or changes fails the test.
                Assert.Equal(p.m_sMotorParamCfg, q.m_sMotorParamCfg);
                Assert.Equal(p.m_sBoardParamCfg, q.m_sBoardParamCfg);
                Assert.Equal(p.m_sMotorSpeedCfg, q.m_sMotorSpeedCfg);
                Assert.Equal(p.m_sMotorDirectionCfg, q.m_sMotorDirectionCfg);
                Assert.Equal(p.m_sMotorStartCfg, q.m_sMotorStartCfg);
                Assert.Equal(p.m_sMotorRunCfg, q.m_sMotorRunCfg);
                Assert.Equal(p.m_sMotorProtectCfg, q.m_sMotorProtectCfg);
                Assert.Equal(p.m_sPwmSpeedModeCfg, q.m_sPwmSpeedModeCfg);
                Assert.Equal(p.m_sMotorRegStatusCfg, q.m_sMotorRegStatusCfg);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Fact]
        public void SaveConfigEBike_ThenLoadConfigEBike_GivesBackTheEBikeParameterSet()
        {
            FileScriptParser saver = new FileScriptParser();
            ParamStructureDef p = saver.m_sParamCfg;
            p.m_sMotorParamCfg.byChipType = 12;
            p.m_sMotorParamCfg.byMotorType = 7;
            p.m_sEBikeCfg.byPolePairs = 23;
            // Negative signed bytes and shorts, a word with its top bit set (0xA5C3) and decimals
            // check that width, sign and scale survive SaveConfig_EBike.
            p.m_sEBikeCfg.i16HallThetaComp = -90;
            p.m_sEBikeCfg.wUserFunc = 0xA5C3;
            p.m_sEBikeCfg.sbStartSpeed = -5;
            p.m_sEBikeCfg.byRVol = 48;
            p.m_sEBikeCfg.dURVol = 1.5;
            p.m_sEBikeCfg.dRV = 20.5;
            p.m_sEBikeCfg.sbPCR = -12;
            p.m_sEBikeCfg.i16ABSPower = -30;
            p.m_sEBikeCfg.dcCruiseTime = 2.5m;
            p.m_sEBikeCfg.dcStallDetectTime = 0.3m;
            p.m_sEBikeCfg.byFlyProtectMode = 3;
            string strFile = Path.GetTempFileName();
            try
            {
                Assert.Equal(0, saver.SaveConfig_EBike(strFile));
                FileScriptParser loader = new FileScriptParser();
                Assert.Equal(0, loader.LoadConfig_EBike(strFile));
                // Only the motor block and m_sEBikeCfg are compared, so the e-bike pair is held to
                // these two alone.
                Assert.Equal(p.m_sMotorParamCfg, loader.m_sParamCfg.m_sMotorParamCfg);
                Assert.Equal(p.m_sEBikeCfg, loader.m_sParamCfg.m_sEBikeCfg);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Fact]
        public void LoadConfig_OfAMissingFile_IsRefusedWithOne()
        {
            // The GUID name keeps any existing file from matching.
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pfd");
            FileScriptParser parser = new FileScriptParser();
            // All three methods must report the missing file with 1; an exception would fail the
            // test instead.
            Assert.Equal(1, parser.LoadConfig(strFile));
            Assert.Equal(1, parser.LoadConfig_EBike(strFile));
            Assert.Equal(1, parser.GetChipTypeFromFile(strFile));
        }

        [Fact]
        public void GetChipTypeFromFile_ReadsTheChipOfASavedFile_AndRefusesAFileThatIsNotXml()
        {
            string strFile = Path.GetTempFileName();
            try
            {
                FileScriptParser saver = new FileScriptParser();
                // Chip 11 is one of the two that the default-file test below loads by
                // LoadConfig_EBike.
                saver.m_sParamCfg.m_sMotorParamCfg.byChipType = 11;
                Assert.Equal(0, saver.SaveConfig_EBike(strFile));
                FileScriptParser parser = new FileScriptParser();
                Assert.Equal(0, parser.GetChipTypeFromFile(strFile));
                // GetChipTypeFromFile returns 0 and also writes the chip it read into the parser's
                // own m_sParamCfg.
                Assert.Equal(11, parser.m_sParamCfg.m_sMotorParamCfg.byChipType);

                // The same path now holds four raw bytes that are not XML, and the parser that
                // just succeeded must now give 1.
                File.WriteAllBytes(strFile, new byte[] { 0x46, 0x54, 0x08, 0x00 });
                Assert.Equal(1, parser.GetChipTypeFromFile(strFile));
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        // Each file InitTabCtrl and Load Default open (FTDefaultConfig_<cmbBox_MotorType item>.pfd), loaded the way
        // OpenSpecifyConfig dispatches on the chip: FUEBK1/2 (11, 12) by LoadConfig_EBike, any other by LoadConfig.
        [Theory]
        [InlineData("MT4028", 0)]
        [InlineData("MT4056_F", 1)]
        [InlineData("MT4056_R", 2)]
        [InlineData("MT6038", 3)]
        [InlineData("MT6056_F", 4)]
        [InlineData("MT6056_R", 5)]
        [InlineData("Scooter", 6)]
        [InlineData("eBike", 7)]
        public void ShippedDefaultConfig_LoadsWithTheDefaultValues(string strMotor, int iMotorType)
        {
            string strFile = Path.Combine(UserConfigDir, "FTDefaultConfig_" + strMotor + ".pfd");
            FileScriptParser parser = new FileScriptParser();
            Assert.Equal(0, parser.GetChipTypeFromFile(strFile));
            // p is read after the loads below as well, so the checks see their results only while
            // the loaders write into this same parameter set.
            ParamStructureDef p = parser.m_sParamCfg;
            if (iMotorType >= 6)
            {
                // The e-bike rows map motor type 6 to chip 11 + 6 - 6 = 11 and 7 to chip 12.
                Assert.Equal(11 + iMotorType - 6, p.m_sMotorParamCfg.byChipType);
                Assert.Equal(0, parser.LoadConfig_EBike(strFile));
                Assert.Equal(1, p.m_sEBikeCfg.byPolePairs);    // nud_PolePairs.Minimum
                Assert.Equal(48, p.m_sEBikeCfg.byRVol);        // rb_RatedVolt_48V
                Assert.Equal(1.0, p.m_sEBikeCfg.dRV);          // nud_RV.Minimum
            }
            else
            {
                Assert.Equal(0, parser.LoadConfig(strFile));
                Assert.Equal(0.265, p.m_sMotorParamCfg.dRS);   // Setting1UC.LoadDefaultConfig
                Assert.Equal(0.000162, p.m_sMotorParamCfg.dLQ);
                Assert.Equal(4.5, p.m_sBoardParamCfg.dADCRef);
                Assert.Equal(60000, p.m_sMotorSpeedCfg.wBaseSpeed);
                Assert.Equal(-0.96, p.m_sMotorDirectionCfg.dQOutMin);
                Assert.Equal(12000, p.m_sPwmSpeedModeCfg.wSpeedMax); // Setting2UC.LoadDefaultConfig
                Assert.Equal(17.0, p.m_sMotorProtectCfg.wOverVoltProtectVal);
                Assert.Equal(1000, p.m_sMotorProtectCfg.wStartRecoverTime);
                Assert.Equal(0xff, p.m_sMotorRegStatusCfg.wMcState); // Setting3UC.LoadDefaultConfig
            }
            // Every file's motor type equals its row's index, whichever loader ran.
            Assert.Equal(iMotorType, p.m_sMotorParamCfg.byMotorType);
        }

        [Fact]
        public void IncrementBase36_CarriesIntoTheNextDigit()
        {
            // After 9 comes an upper-case A. In the second case a lower-case z is taken as the top
            // digit, so both z digits wrap to 0 and the carry raises the third digit from 0 to 1.
            Assert.Equal("000A", CommonFunc.IncrementBase36("0009"));
            Assert.Equal("0100", CommonFunc.IncrementBase36("00zz"));
        }

        [Fact]
        public void ConvertHexText2Buf_TurnsSpacedHexIntoBytes()
        {
            // Each space-separated pair of hex digits gives one byte, so three pairs give three
            // bytes.
            Assert.Equal(new byte[] { 0x46, 0x54, 0x08 }, new CommonFunc().ConvertHexText2Buf("46 54 08"));
        }

        // AdvancedDlg's Reset sets the chip type of its QC list again.
        [Fact]
        public void SetChipType_Again_KeepsTheTwelveQcItems()
        {
            FTMcuQcItems items = new FTMcuQcItems();
            items.SetChipType(0);
            // Setting the chip type a second time must rebuild the list rather than append to it,
            // so the count stays at MAX_ITEM_NUM.
            items.SetChipType(0);
            Assert.Equal(FTMcuQcItems.MAX_ITEM_NUM, items.Count);
        }
    }
}
