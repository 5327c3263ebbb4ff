using System;
using System.Collections.Generic;
using System.Linq;
using CalcSilence;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersModels;
using CalcSilence.SilencersSelectors;
using Xunit;

// The STS, SLHS and SLVS parameter classes keep their options in static properties, as the program does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalcSilence.Tests
{
    /// <summary>
    /// Selections as MainViewModel.ShowResults builds them: Parameters and SilencerSelector of one model, then GetSilencersList.
    /// </summary>
    public class SelectionTests
    {
        internal static readonly double[] Lw = { 80, 82, 85, 83, 80, 78, 75, 70 };

        internal static (SilencerSelector, SilencerParameters.SilencerParameters) Request(SilencerModel model, double q = 0.5, int maxPressure = 50)
        {
            switch (model)
            {
                case SilencerModel.STS:
                    return (new SilencerSelectorSTS(q, Lw, maxPressure), new ParametersSTS(200, 1000, 200, 1000, 500, 1500, 100, 200, 1, 0, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
                case SilencerModel.SLHS:
                    return (new SilencerSelectorSLHS(q, Lw, maxPressure), new ParametersSLHS(200, 1000, 200, 1000, 100, 200, 1, 0, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool));
                case SilencerModel.SLVS:
                    return (new SilencerSelectorSLVS(q, Lw, maxPressure), new ParametersSLVS(200, 1000, 200, 1000, 100, 200, 1, 0, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool));
                case SilencerModel.SPS:
                    return (new SilencerSelectorSPS(q, Lw, maxPressure), new ParametersSPS());
                case SilencerModel.AGS:
                    return (new SilencerSelectorAGS(q, Lw, maxPressure), new ParametersAGS());
                case SilencerModel.ALGS:
                    return (new SilencerSelectorALGS(q, Lw, maxPressure), new ParametersALGS());
                case SilencerModel.ASTS:
                    return (new SilencerSelectorASTS(q, Lw, maxPressure), new ParametersASTS());
                case SilencerModel.ASGS:
                    return (new SilencerSelectorASGS(q, Lw, maxPressure), new ParametersASGS());
                case SilencerModel.AVGS:
                    return (new SilencerSelectorAVGS(q, Lw, maxPressure), new ParametersAVGS());
                default:
                    return (new SilencerSelectorAVSGS(q, Lw, maxPressure), new ParametersAVSGS());
            }
        }

        internal static List<Silencer> Passing(SilencerModel model, double q = 0.5, Action<SilencerSelector> limits = null)
        {
            var (selector, parameters) = Request(model, q);
            limits?.Invoke(selector);
            return selector.GetSilencersList(parameters).Where(s => s.ErrorCode == ErrorCode.NoError).ToList();
        }

        [Theory]
        [InlineData(SilencerModel.STS, 0.5)]
        [InlineData(SilencerModel.SLHS, 0.5)]
        [InlineData(SilencerModel.SLVS, 0.5)]
        [InlineData(SilencerModel.SPS, 0.5)]
        [InlineData(SilencerModel.AGS, 0.1)]
        [InlineData(SilencerModel.ALGS, 0.1)]
        [InlineData(SilencerModel.ASTS, 0.1)]
        [InlineData(SilencerModel.ASGS, 0.1)]
        [InlineData(SilencerModel.AVGS, 0.5)]
        [InlineData(SilencerModel.AVSGS, 0.5)]
        public void SelectorReturnsPassingPricedSilencers(SilencerModel model, double q)
        {
            var passing = Passing(model, q);

            Assert.NotEmpty(passing);
            Assert.All(passing, s =>
            {
                Assert.Equal(model, s.SilencerModel);
                Assert.All(s.Lw2.Zip(Lw, (outlet, inlet) => outlet < inlet), Assert.True);
                Assert.True(s.LwA2total < s.LwA1total);
                Assert.True(s.PressureDrop <= 50);
                if (model == SilencerModel.SPS)
                    Assert.Equal(0, s.Price);
                else
                    Assert.True(s.Price > 0, s.CaptionPublic);
            });
        }

        [Fact]
        public void TooHighFaceVelocityRejectsEverySize()
        {
            var (selector, parameters) = Request(SilencerModel.STS, 20);
            var all = selector.GetSilencersList(parameters);

            Assert.NotEmpty(all);
            Assert.All(all, s => Assert.Equal(ErrorCode.TooHighFaceVelocity, s.ErrorCode));
        }

        [Theory]
        [InlineData(SilencerModel.STS, 0.5, 10)]
        [InlineData(SilencerModel.AGS, 0.1, 3)]
        public void PressureDropOverTheLimitIsRejected(SilencerModel model, double q, int maxPressure)
        {
            var (selector, parameters) = Request(model, q, maxPressure);
            var all = selector.GetSilencersList(parameters);

            Assert.Contains(all, s => s.ErrorCode == ErrorCode.TooHighPressureDrop && s.PressureDrop > maxPressure);
            Assert.Contains(all, s => s.ErrorCode == ErrorCode.NoError);
            Assert.All(all.Where(s => s.ErrorCode == ErrorCode.NoError), s => Assert.True(s.PressureDrop <= maxPressure));
        }

        [Fact]
        public void BandBelowItsMinimumAttenuationIsRejected()
        {
            var minimums = new double[] { 0, 0, 0, 15, 0, 0, 0, 0 };
            var (selector, parameters) = Request(SilencerModel.STS);
            selector.MinAttenuations = minimums;
            var all = selector.GetSilencersList(parameters);

            Assert.Contains(all, s => s.ErrorCode == ErrorCode.TooHighDesirableAttenuation);
            var passing = all.Where(s => s.ErrorCode == ErrorCode.NoError).ToList();
            Assert.NotEmpty(passing);
            Assert.All(passing, s => Assert.True(s.SilencerAttenuation[3] >= 15));
        }

        [Theory]
        [InlineData(SilencerModel.STS)]
        [InlineData(SilencerModel.ALGS)]
        public void OutletLevelOverTheMaximumIsRejected(SilencerModel model)
        {
            var (selector, parameters) = Request(model, model == SilencerModel.STS ? 0.5 : 0.1);
            selector.MaxLwA = 72;
            var all = selector.GetSilencersList(parameters);

            Assert.Contains(all, s => s.ErrorCode == ErrorCode.TooHighDesirableAttenuation && s.LwA2total > 72);
            var passing = all.Where(s => s.ErrorCode == ErrorCode.NoError).ToList();
            Assert.NotEmpty(passing);
            Assert.All(passing, s => Assert.True(s.LwA2total <= 72));
        }

        [Fact]
        public void ImpossibleStsGapIsBadStsGap()
        {
            var gap = new STS_SilencerGap(1000, 100, 1);
            gap.Calc();
            Assert.Equal(GapState.Impossible, gap.GapState);
            Assert.NotEqual(0, gap.ErrorCode);

            var fixedSilencer = new SilencerSelectorSTS(0.5, Lw).GetFixedSilencer(
                new ParametersSTS(1000, 1000, 500, 500, 1000, 1000, 100, 100, 1, 1, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
            Assert.Equal(ErrorCode.BadSTSgap, fixedSilencer.ErrorCode);

            var list = new SilencerSelectorSTS(0.5, Lw).GetSilencersList(
                new ParametersSTS(1000, 1000, 500, 500, 1000, 1000, 100, 100, 1, 1, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
            Assert.Equal(ErrorCode.BadSTSgap, Assert.Single(list).ErrorCode);
        }
    }
}
