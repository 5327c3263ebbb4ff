/*
 * Builds selection requests for every silencer model and checks what GetSilencersList returns. It
 * looks at the sizes that pass, their prices, and the ErrorCode left on sizes rejected for face
 * velocity, pressure drop, band or outlet limits, or an STS gap that cannot be built. Request
 * pairs a model's selector with its parameter set, Passing keeps only NoError sizes, and Fixed
 * prices one size through GetFixedSilencer; CodeTests reuses all three. WithPriceTable rewrites
 * the SQLite price file in the output directory and then restores it, so it must not overlap with
 * any other test reading that file, which the assembly attribute ensures.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CalcSilence;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;
using CalcSilence.SilencersSelectors;
using Xunit;

// The STS, SLHS and SLVS silencers keep their working values in static fields, and some tests alter the price table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalcSilence.Tests
{
    /// <summary>
    /// Selections as MainViewModel.ShowResults builds them: Parameters and SilencerSelector of one model, then GetSilencersList.
    /// </summary>
    public class SelectionTests
    {
        /// <summary>
        /// The inlet spectrum in eight bands; outlet levels are compared with it band by band.
        /// </summary>
        internal static readonly double[] Lw = { 80, 82, 85, 83, 80, 78, 75, 70 };

        /// <summary>
        /// The defaults are q 0.5, a pressure limit of 50 and a zinc casing. Only STS, SLHS and
        /// SLVS take ranges and materials; the other models use parameterless sets. Any model
        /// without its own case, AVSGS included, gets the AVSGS pair.
        /// </summary>
        internal static (SilencerSelector, SilencerParameters.SilencerParameters) Request(SilencerModel model, double q = 0.5, int maxPressure = 50, CasingMaterial casing = CasingMaterial.ZinkBody)
        {
            switch (model)
            {
                case SilencerModel.STS:
                    return (new SilencerSelectorSTS(q, Lw, maxPressure), new ParametersSTS(200, 1000, 200, 1000, 500, 1500, 100, 200, 1, 0, false, casing, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
                case SilencerModel.SLHS:
                    return (new SilencerSelectorSLHS(q, Lw, maxPressure), new ParametersSLHS(200, 1000, 200, 1000, 100, 200, 1, 0, casing, SuppElementMaterial.RockWool));
                case SilencerModel.SLVS:
                    return (new SilencerSelectorSLVS(q, Lw, maxPressure), new ParametersSLVS(200, 1000, 200, 1000, 100, 200, 1, 0, casing, SuppElementMaterial.RockWool));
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
            // limits runs before the selection, so a caller can set MinAttenuations or MaxLwA on
            // the selector first.
            limits?.Invoke(selector);
            // Rejected sizes stay in the list with their ErrorCode, so passing ones are picked by
            // NoError.
            return selector.GetSilencersList(parameters).Where(s => s.ErrorCode == ErrorCode.NoError).ToList();
        }

        /// <summary>
        /// One size as MainViewModel's tools price it: GetFixedSilencer over single-value ranges.
        /// </summary>
        internal static Silencer Fixed(SilencerModel model, int b, int h, int a, int n, CasingMaterial casing = CasingMaterial.ZinkBody)
        {
            switch (model)
            {
                case SilencerModel.STS:
                    // Each range has an equal minimum and maximum, which pins the selection to one
                    // size. The third pair, spanning 500 to 1500 in Request, is fixed at 1000
                    // here.
                    return new SilencerSelectorSTS(0.5, Lw).GetFixedSilencer(new ParametersSTS(b, b, h, h, 1000, 1000, a, a, n, n, false, casing, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
                case SilencerModel.SLHS:
                    return new SilencerSelectorSLHS(0.5, Lw).GetFixedSilencer(new ParametersSLHS(b, b, h, h, a, a, n, n, casing, SuppElementMaterial.RockWool));
                default:
                    return new SilencerSelectorSLVS(0.5, Lw).GetFixedSilencer(new ParametersSLVS(b, b, h, h, a, a, n, n, casing, SuppElementMaterial.RockWool));
            }
        }

        /// <summary>
        /// STS, SLHS and SLVS each carry an STS_Gap. Any other silencer type fails the final SLVS
        /// cast.
        /// </summary>
        static STS_SilencerGap Gap(Silencer s) => s is SilencerSTS sts ? sts.STS_Gap : s is SilencerSLHS slhs ? slhs.STS_Gap : ((SilencerSLVS)s).STS_Gap;

        /// <summary>
        /// Runs with the shipped price table changed by sql, then puts the file back.
        /// </summary>
        static void WithPriceTable(string sql, Action run)
        {
            // A backup is taken before the SQL runs. In finally it overwrites the edited file and
            // is then deleted, even when the SQL or run throws.
            var db = Path.Combine(AppContext.BaseDirectory, "FenrarixSilencers.db3");
            File.Copy(db, db + ".bak", true);
            try
            {
                // The connection is disposed before run, so the edit is written and the file is
                // released before selection code opens it.
                using (var connection = new SQLiteConnection("Data Source=" + db))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand(sql, connection))
                        command.ExecuteNonQuery();
                }
                run();
            }
            finally
            {
                File.Copy(db + ".bak", db, true);
                File.Delete(db + ".bak");
            }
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
            // AGS, ALGS, ASTS and ASGS are run at a q of 0.1; the other models use 0.5.
            var passing = Passing(model, q);

            Assert.NotEmpty(passing);
            Assert.All(passing, s =>
            {
                Assert.Equal(model, s.SilencerModel);
                // Every outlet band must be below its inlet band, and LwA2total must be below
                // LwA1total.
                Assert.All(s.Lw2.Zip(Lw, (outlet, inlet) => outlet < inlet), Assert.True);
                Assert.True(s.LwA2total < s.LwA1total);
                // This limit matches the default maxPressure of 50 that Request passes.
                Assert.True(s.PressureDrop <= 50);
                // SPS must price to 0, and every other model must have a positive price; the
                // caption serves as the failure message.
                if (model == SilencerModel.SPS)
                    Assert.Equal(0, s.Price);
                else
                    Assert.True(s.Price > 0, s.CaptionPublic);
            });
        }

        [Fact]
        public void TooHighFaceVelocityRejectsEverySize()
        {
            // At a q of 20, no size may pass, yet every size is still returned, each marked
            // TooHighFaceVelocity.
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

            // Limits of 10 and 3 must reject some sizes and pass others. Rejected sizes must truly
            // exceed the limit, and passing ones must stay at or under it.
            Assert.Contains(all, s => s.ErrorCode == ErrorCode.TooHighPressureDrop && s.PressureDrop > maxPressure);
            Assert.Contains(all, s => s.ErrorCode == ErrorCode.NoError);
            Assert.All(all.Where(s => s.ErrorCode == ErrorCode.NoError), s => Assert.True(s.PressureDrop <= maxPressure));
        }

        [Fact]
        public void BandBelowItsMinimumAttenuationIsRejected()
        {
            // Only the fourth band (index 3) asks for 15. Sizes that attenuate less there get
            // TooHighDesirableAttenuation, the same code the outlet cap uses below.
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
            // Caps the outlet total at 72. Sizes above it are rejected, and every passing size
            // stays at or under it.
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
            // STS_SilencerGap(1000, 100, 1) must compute to GapState.Impossible with a nonzero
            // ErrorCode.
            var gap = new STS_SilencerGap(1000, 100, 1);
            gap.Calc();
            Assert.Equal(GapState.Impossible, gap.GapState);
            Assert.NotEqual(0, gap.ErrorCode);

            // The same size through GetFixedSilencer must report BadSTSgap.
            var fixedSilencer = new SilencerSelectorSTS(0.5, Lw).GetFixedSilencer(
                new ParametersSTS(1000, 1000, 500, 500, 1000, 1000, 100, 100, 1, 1, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
            Assert.Equal(ErrorCode.BadSTSgap, fixedSilencer.ErrorCode);

            // Every range here holds one value, so the list has exactly one entry, and that entry
            // is kept with its error rather than dropped.
            var list = new SilencerSelectorSTS(0.5, Lw).GetSilencersList(
                new ParametersSTS(1000, 1000, 500, 500, 1000, 1000, 100, 100, 1, 1, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false));
            Assert.Equal(ErrorCode.BadSTSgap, Assert.Single(list).ErrorCode);
        }

        [Theory]
        [InlineData(SilencerModel.STS)]
        [InlineData(SilencerModel.SLHS)]
        [InlineData(SilencerModel.SLVS)]
        public void EachParameterSetKeepsItsOwnMaterial(SilencerModel model)
        {
            // A zinc Request for the same model is built after the painted one and thrown away.
            // The painted selection must still give captions starting with the model and C-, so a
            // later parameter set must not change an earlier one's casing.
            var (selector, painted) = Request(model, casing: CasingMaterial.PaintedBody);
            Request(model);

            var passing = selector.GetSilencersList(painted).Where(s => s.ErrorCode == ErrorCode.NoError).ToList();
            Assert.NotEmpty(passing);
            Assert.All(passing, s => Assert.StartsWith(model + "C-", s.CaptionPublic));
        }

        [Fact]
        public void EveryRoundSizeHasItsOuterDiameter()
        {
            // Every AGS size is taken, passing or not. Each outer diameter D must equal d + 2h,
            // and 355 must be among the inner diameters.
            var all = new SilencerSelectorAGS(0.5, Lw).GetSilencersList(new ParametersAGS()).Cast<SilencerAGS>().Select(s => s.Props.Dimensions).ToList();

            Assert.Contains(all, d => d.d == 355);
            Assert.All(all, d => Assert.Equal(d.d + 2 * d.h, d.D));
        }

        [Theory]
        [InlineData(SilencerModel.STS, "stskainos")]
        [InlineData(SilencerModel.SLHS, "slhskainos")]
        [InlineData(SilencerModel.SLVS, "slvskainos")]
        public void SizeMissingFromThePriceTableIsPricedZero(SilencerModel model, string table)
        {
            // After every row with a = 150 is deleted, exactly the passing sizes whose gap A is
            // 150 must price to 0, and all other sizes keep a price.
            WithPriceTable($"DELETE FROM {table} WHERE a = 150", () =>
            {
                var passing = Passing(model);

                Assert.Contains(passing, s => Gap(s).A == 150);
                Assert.All(passing, s => Assert.Equal(Gap(s).A == 150, s.Price == 0));
            });
        }

        [Theory]
        [InlineData(SilencerModel.STS, "stskainos", "l, ")]
        [InlineData(SilencerModel.SLHS, "slhskainos", "")]
        [InlineData(SilencerModel.SLVS, "slvskainos", "")]
        public void FallbackPriceDoesNotDependOnTheTableRowOrder(SilencerModel model, string table, string length)
        {
            // A second reference row for A 100, narrower and at another height, stored after and then before the first.
            var narrower = $"INSERT INTO {table} SELECT a, b - 50, c, n, h + 300, {length}kaina FROM old;";
            // For STS the copied row keeps the l column, which the curved tables lack, so the
            // column list depends on the model.
            double after = 0, before = 0;
            // The first run appends the extra row after the original A 100 rows. The second
            // deletes those rows, inserts the extra row, and then restores the originals, so only
            // the row order differs. The temp table old belongs to the WithPriceTable connection
            // and is gone once that connection closes.
            WithPriceTable($"CREATE TEMP TABLE old AS SELECT * FROM {table} WHERE a = 100; {narrower}", () => after = Fixed(model, 400, 600, 100, 2).Price);
            WithPriceTable($"CREATE TEMP TABLE old AS SELECT * FROM {table} WHERE a = 100; DELETE FROM {table} WHERE a = 100; {narrower} INSERT INTO {table} SELECT * FROM old;", () => before = Fixed(model, 400, 600, 100, 2).Price);

            Assert.True(after > 0);
            // Both orders must give the same price for the size b 400, h 600, a 100, n 2, to nine
            // decimal places.
            Assert.Equal(after, before, 9);
        }

        [Theory]
        [InlineData(SilencerModel.SLHS)]
        [InlineData(SilencerModel.SLVS)]
        public void CurvedCasingCountsBothSideWalls(SilencerModel model)
        {
            Silencer zinc = Fixed(model, 400, 600, 100, 2), painted = Fixed(model, 400, 600, 100, 2, CasingMaterial.PaintedBody), steel = Fixed(model, 400, 600, 100, 2, CasingMaterial.StainlessBody304);
            // Element sheet weighs 5.274 kg/m² in zinc and 4.8 in stainless; painting costs 0.694 per m² of casing and element sheet, tripled.
            double elements = (zinc.Mass - steel.Mass) / (5.274 - 4.8);
            // The painted surcharge is 3 × 0.694 = 2.082 per m². Dividing by it gives the casing
            // and element area together, and subtracting the element area leaves the casing area.
            double casing = (painted.Price - zinc.Price) / (3 * 0.694) - elements;
            // Two quarter-ring side walls span the bend; the inner and outer curved walls span the other side.
            double r = model == SilencerModel.SLHS ? ((SilencerSLHS)zinc).Radius : ((SilencerSLVS)zinc).Radius;
            // SLHS bends across its 400 side and SLVS across its 600 side, so bend and across swap
            // between the two models.
            double bend = model == SilencerModel.SLHS ? 400 : 600, across = model == SilencerModel.SLHS ? 600 : 400;

            // Each quarter ring covers π/4 × ((r+bend)² − r²) = π/4 × (bend² + 2r·bend), and there
            // are two of them. The inner and outer walls are quarter arcs of radius r and r+bend,
            // together π/2 × (2r + bend) long, times across. The factor 1e-6 turns mm² into m².
            Assert.Equal(1e-6 * (2 * Math.PI / 4 * (bend * bend + 2 * r * bend) + Math.PI / 2 * across * (2 * r + bend)), casing, 9);
        }
    }
}
