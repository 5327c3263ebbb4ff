/*
 * Runs the acoustic calculation of an air-handling unit directly.
 * AcousticCalculations.AttenuateNoise lowers an eight-band sound power spectrum through a list of
 * AhuElement, SumTwoSources adds two spectra, and AhuAttenuation takes the element lists of two
 * units. The first test chains these calls and checks band by band how the levels move through
 * them. The second checks which side of a loud fan reaches the other unit's mixing section.
 */
using System.Collections.Generic;
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerModels;
using Xunit;

namespace CalcSilence.Tests
{
    /// <summary>
    /// The air-handling-unit path as IntegratedSilencerViewModel.CalcOutput runs it.
    /// </summary>
    public class IntegratedTests
    {
        [Fact]
        public void TwoPathsAreAttenuatedSummedAndAttenuatedAgain()
        {
            double[] fan1 = { 90, 88, 86, 84, 82, 80, 78, 76 };
            double[] fan2 = { 85, 85, 85, 85, 85, 85, 85, 85 };
            double[] custom = { 9, 9, 9, 9, 9, 9, 9, 9 };
            // The bag filter also takes a FilterClass and a number, and Custom takes its eight
            // suppressions as given.
            AhuElement[] path1 = { new AhuElement(ElementType.PanelFilter), new AhuElement(ElementType.RotaryHeatExchanger), new AhuElement(ElementType.BagFilter, FilterClass.M5, 600) };
            AhuElement[] path2 = { new AhuElement(ElementType.Custom, custom), new AhuElement(ElementType.WaterCooler) };
            AhuElement[] path3 = { new AhuElement(ElementType.CornerSection), new AhuElement(ElementType.Fan, fan2, fan2) };

            var lwPath1 = AcousticCalculations.AttenuateNoise(fan1, path1);
            var lwPath2 = AcousticCalculations.AttenuateNoise(fan2, path2);
            // Order matters here: each path is attenuated on its own, the two results are summed,
            // and only the sum passes through path3.
            var summed = AcousticCalculations.SumTwoSources(lwPath1, lwPath2);
            var result = AcousticCalculations.AttenuateNoise(summed, path3);

            // Every element, custom or built in, must carry eight suppressions, one per band.
            Assert.All(path1.Concat(path2).Concat(path3), e => Assert.Equal(8, e.Suppressions.Length));
            // This assertion expects each element to scale a level by (1 - s/90). For example,
            // Custom's 9 takes 85 to 85 × 0.9 = 76.5, and dividing out the cooler's factor must
            // give that value back.
            Assert.Equal(fan2.Select(x => x * 0.9), lwPath2.Zip(path2[1].Suppressions, (x, s) => x / (1 - s / 90)), new ToleranceComparer());
            // Band by band: path1 may not raise a level, the sum must exceed each path, and path3
            // may not raise the sum.
            Assert.All(Enumerable.Range(0, 8), i =>
            {
                Assert.True(lwPath1[i] <= fan1[i]);
                Assert.True(summed[i] > lwPath1[i] && summed[i] > lwPath2[i]);
                Assert.True(result[i] <= summed[i]);
            });
            // Two equal sources add about 3: 10·log10(2·10^6) ≈ 63.0103, checked to four places in
            // the first band.
            Assert.Equal(63.0103, AcousticCalculations.SumTwoSources(Enumerable.Repeat(60.0, 8).ToArray(), Enumerable.Repeat(60.0, 8).ToArray())[0], 4);
            // An empty element list must leave the spectrum unchanged.
            Assert.Equal(fan1, AcousticCalculations.AttenuateNoise(fan1, new AhuElement[0]));
        }

        [Fact]
        public void MixingSectionTakesTheFanSideThatFacesIt()
        {
            // A level of -100 in every band makes a fan practically silent, so only the loud
            // unit's fan sets the levels compared here.
            double[] silent = Enumerable.Repeat(-100.0, 8).ToArray(), inlet = Enumerable.Repeat(40.0, 8).ToArray(), outlet = Enumerable.Repeat(90.0, 8).ToArray();
            // Unit builds a two-element list with the fan placed before or after the mixing
            // section.
            List<AhuElement> Unit(bool fanFirst, double[] lwIn, double[] lwOut) => fanFirst
                ? new List<AhuElement> { new AhuElement(ElementType.Fan, lwIn, lwOut), new AhuElement(ElementType.MixingSection) }
                : new List<AhuElement> { new AhuElement(ElementType.MixingSection), new AhuElement(ElementType.Fan, lwIn, lwOut) };

            // The loud unit's fan stands before its mixing section, so its outlet side reaches the other unit's mixing
            // section, wherever that unit's silent fan stands.
            var supplyMixingBeforeFan = AcousticCalculations.AhuAttenuation(Unit(false, silent, silent), Unit(true, inlet, outlet));
            var supplyMixingAfterFan = AcousticCalculations.AhuAttenuation(Unit(true, silent, silent), Unit(true, inlet, outlet));
            var exhaustMixingBeforeFan = AcousticCalculations.AhuAttenuation(Unit(true, inlet, outlet), Unit(false, silent, silent));
            var exhaustMixingAfterFan = AcousticCalculations.AhuAttenuation(Unit(true, inlet, outlet), Unit(true, silent, silent));

            // Item1 with the silent unit's mixing section before its fan must equal Item2 with it
            // after the fan. Likewise, Item3 must equal Item4 for the exhaust pair.
            Assert.Equal(supplyMixingBeforeFan.Item1, supplyMixingAfterFan.Item2, new ToleranceComparer());
            Assert.Equal(exhaustMixingBeforeFan.Item3, exhaustMixingAfterFan.Item4, new ToleranceComparer());
        }

        class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Uses an absolute tolerance of 1e-9. The constant hash keeps values within tolerance
            /// from hashing apart.
            /// </summary>
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-9;
            public int GetHashCode(double obj) => 0;
        }
    }
}
