/*
 * Checks the tools that turn a silencer's caption code back into sizes and a price. Codes come
 * from silencers that the STS, SLHS and SLVS selections pass, and the static Decode and GetPrice
 * must read them back to the sizes and the price the selection computed. Every silencer here is
 * built through the SelectionTests helpers, so these tests read the same price file as that class.
 * The last test checks that broken or altered codes price to zero.
 */
using System.Globalization;
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencersModels;
using Xunit;

namespace CalcSilence.Tests
{
    /// <summary>
    /// The tools: the STS code decoder and the price from a silencer code (MainViewModel's tools panel).
    /// </summary>
    public class CodeTests
    {
        /// <summary>
        /// Picks the first passing STS silencer whose gap N exceeds 1, so no test rests on a code
        /// where N is 1. Passing runs a full selection on each call, so each test selects again.
        /// </summary>
        static SilencerSTS SelectedSts() => (SilencerSTS)SelectionTests.Passing(SilencerModel.STS).First(s => ((SilencerSTS)s).STS_Gap.N > 1);

        [Fact]
        public void PublicStsCodeDecodesToItsSizes()
        {
            var silencer = SelectedSts();
            // The encoded part is the second dash-separated field of the public caption. Decode
            // also needs the gap's B and returns A, C, D and N as Item1 to Item4 of a tuple.
            var decoded = SilencerSTS.Decode(silencer.CaptionPublic.Split('-')[1], silencer.STS_Gap.B);

            Assert.Equal(silencer.STS_Gap.A, decoded.Item1);
            Assert.Equal(silencer.STS_Gap.C, decoded.Item2);
            Assert.Equal(silencer.STS_Gap.D, decoded.Item3);
            Assert.Equal(silencer.STS_Gap.N, decoded.Item4);
        }

        [Fact]
        public void StsCodePricesAsTheSelectedSilencer()
        {
            var silencer = SelectedSts();

            Assert.True(silencer.Price > 0);
            // The price read back must match the selected silencer's to six decimal places. This
            // holds for both the public and the private caption, and the private one must have
            // seven dash-separated fields.
            Assert.Equal(silencer.Price, SilencerSTS.GetPrice(silencer.CaptionPublic), 6);
            Assert.Equal(7, silencer.CaptionPrivate.Split('-').Length);
            Assert.Equal(silencer.Price, SilencerSTS.GetPrice(silencer.CaptionPrivate), 6);
        }

        [Fact]
        public void HalfMillimetreEdgeGapPricesUnderACommaCulture()
        {
            // CurrentCulture is restored in finally, so a failed assertion cannot leave later
            // tests running under the comma culture.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // lt-LT writes decimals with a comma, yet the private caption of Fixed(STS, 670,
                // 600, 100, 4) must hold 34.5 with a point, and GetPrice must read it back to the
                // same price.
                CultureInfo.CurrentCulture = new CultureInfo("lt-LT");
                var silencer = SelectionTests.Fixed(SilencerModel.STS, 670, 600, 100, 4);

                Assert.Contains("-67(34.5)-", silencer.CaptionPrivate);
                Assert.True(silencer.Price > 0);
                Assert.Equal(silencer.Price, SilencerSTS.GetPrice(silencer.CaptionPrivate), 6);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData(SilencerModel.SLHS)]
        [InlineData(SilencerModel.SLVS)]
        public void CurvedCodePricesAsTheSelectedSilencer(SilencerModel model)
        {
            // SLHS and SLVS each have their own static GetPrice, so the model decides which one
            // reads the public code.
            var silencer = SelectionTests.Passing(model).First();
            var price = model == SilencerModel.SLHS ? SilencerSLHS.GetPrice(silencer.CaptionPublic) : SilencerSLVS.GetPrice(silencer.CaptionPublic);

            Assert.True(silencer.Price > 0);
            Assert.Equal(silencer.Price, price, 6);
        }

        [Fact]
        public void MalformedOrAlteredCodeIsPricedZero()
        {
            var code = SelectedSts().CaptionPublic;
            var parts = code.Split('-');
            var encoded = parts[1];
            // Keeps the first five characters and puts Q in sixth place, or W when the sixth
            // already is Q, so the code always changes. Anything after the sixth character is
            // dropped.
            var altered = encoded.Substring(0, 5) + (encoded[5] == 'Q' ? 'W' : 'Q');

            // Each of these must price to 0: an unknown encoded part, a lower-cased one, the
            // altered one, the fifth field replaced by 3000, an extra letter after the model
            // prefix, and a material suffix after the code.
            Assert.Equal(0, SilencerSTS.GetPrice("STS-XYZ"));
            Assert.Equal(0, SilencerSTS.GetPrice(code.Replace(encoded, encoded.ToLowerInvariant())));
            Assert.Equal(0, SilencerSTS.GetPrice(code.Replace(encoded, altered)));
            Assert.Equal(0, SilencerSTS.GetPrice(code.Replace("-" + parts[4] + "-", "-3000-")));
            Assert.Equal(0, SilencerSTS.GetPrice("STSX" + code.Substring(3)));
            Assert.Equal(0, SilencerSTS.GetPrice(code + " (AISI304)"));

            var curved = SelectionTests.Passing(SilencerModel.SLHS).First().CaptionPublic;
            // A curved code with one trailing character, or with too few fields, also prices to 0.
            Assert.Equal(0, SilencerSLHS.GetPrice(curved + "X"));
            Assert.Equal(0, SilencerSLHS.GetPrice("SLHS-1"));
        }
    }
}
