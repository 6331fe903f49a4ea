using System;
using Xunit;

namespace Tests
{
    // UCCoolFan_6832 (CalcParams / ShowbackOnUI) is a WPF control and cannot load under Mono, so the
    // round trip is not tested; this reaches the Formula_58 pairs its Readback inverts, as they call them.
    // (Formula_58's speed-curve overloads name PointCollection, so Mono cannot bind calls to them.)
    public class CoolFan6832Tests
    {
        [Fact]
        public void Readback_InvertsTheQ15AndQ12CoefficientsCalcParamsWrites()
        {
            var formula = new RenvaZo.Formula_58();
            // Fixed-point values are rounded to integers, so the round trip is compared to three
            // decimals rather than exactly.
            Assert.Equal(0.015, Math.Round(formula.ReverseQ15(formula.Q15_w(0.015)), 3));
            // The second argument is the number of fraction bits, and both directions must use the
            // same one (12 here).
            Assert.Equal(0.8, Math.Round(formula.ReverseQn(formula.Qn_w(0.8, 12), 12), 3));
        }
    }
}
