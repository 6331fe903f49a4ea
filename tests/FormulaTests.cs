/*
 * Checks that Formula and Formula_58 turn engineering values into the integer register values of
 * their parameter blocks, rounding to nearest. It also checks that Formula_58's Reverse methods
 * turn those integers back into the inputs.
 */
using RenvaZo;
using Xunit;

namespace Tests
{
    // The fridge parameter block (MainWindow.CombineFridgeParamToBin) rests on these conversions.
    public class FormulaTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so no test shares this Formula
        /// with another.
        /// </summary>
        private readonly Formula formula = new Formula();

        [Fact]
        public void Q15Limits_RoundHalfUp()
        {
            Assert.Equal(16384, formula.CalcDOutMax(0.5));   // 0.5 * 32767 = 16383.5
            Assert.Equal(8192, formula.CalcDOutMin(0.25));   // 8191.75
        }

        [Fact]
        public void ObserverGains_FollowTheirFormulas()
        {
            // 43751.07518464 * 10 / 3000 / 2 * 60 = 4375.1
            Assert.Equal(4375, formula.CalcObswKpGain(10, 3000, 2));
            // 205881.1294484 * 10 * 10 / 16 / 1000 / 3000 / 2 * 60 = 12.87
            Assert.Equal(13, formula.CalcObswKiGain(10, 16, 3000, 2));
        }

        [Fact]
        public void VoltageAndCurrentLimits_FollowTheirFormulas()
        {
            // 20 V over a 300k + 0 + 20k divider: 20 / (5 * 320 / 20) * 32767 = 8191.75
            Assert.Equal(8192, formula.CalcOverVoltProtectVal(20, 300, 0, 20));
            // 2 A * 0.05 ohm * gain 8 against 5 V: 32767 * 0.16 = 5242.7
            Assert.Equal(5243, formula.CalcOverSoftCurrVal(2, 0.05, 8, 5));
            // 128 * (0.8 / 2.5) + 128 = 168.96
            Assert.Equal(169, formula.CalcOverHardCurrVal(2, 0.05, 8, 5));
        }
    }

    // The FU5821 parameter block (UCCoolFan_58.CalcParams) and its read-back (ShowbackOnUI).
    public class Formula58Tests
    {
        private readonly Formula_58 formula = new Formula_58();

        [Fact]
        public void ParameterBlockConversions()
        {
            Assert.Equal(3000, formula.CalcPwmFreq(16000));      // 48 MHz / 16 kHz
            Assert.Equal(24, formula.CalcDeadTime(1));           // 1 us at 24 MHz
            // Q15_w gives the same 16384 for 0.5 that CalcDOutMax gives, so both scale by 32767
            // and round the half upward.
            Assert.Equal(16384, formula.Q15_w(0.5));             // 16383.5 away from zero
            Assert.Equal(64, formula.CalcLeadAngle(45));         // 45 / 90 * 127 = 63.5
            Assert.Equal(16384, formula.CalcVoltageProtectVal(25f));
        }

        [Fact]
        public void ReverseFunctions_UndoTheirForwardOnes()
        {
            // 48 MHz / 16 kHz is a whole 3000, so this inverse is exact and needs no rounding.
            Assert.Equal(16000, formula.ReverseCalcPwmFreq(formula.CalcPwmFreq(16000)));
            // 2 us gives 48 counts at 24 MHz, and 48 / 24 brings back exactly 2.
            Assert.Equal(2, formula.ReverseCalcDeadTime(formula.CalcDeadTime(2)));
            // The exact inverse of the comment's ratio is 64 * 90 / 127 = 45.35, so this passes
            // only because the reverse comes back to a whole 45.
            Assert.Equal(45, formula.ReverseCalcLeadAngle((sbyte)formula.CalcLeadAngle(45)));
            // Floats are compared here with no tolerance, so these two round trips must reproduce
            // the input bit for bit.
            Assert.Equal(25f, formula.ReverseCalcVoltageProtectVal(formula.CalcVoltageProtectVal(25f)));
            Assert.Equal(1.234f, formula.ReverseCalcRS(formula.CalcRS(1.234f)));
        }
    }
}
