/*
 * Shared base for the silencer selectors and silencer models, plus a calculator that lays out gaps
 * between mats across a given width. SilencerSelector holds the limits a subclass applies while
 * filtering its catalog: flow, inlet spectrum, pressure, velocity range, per-band and A-weighted
 * targets, and a result cap. Silencer holds one candidate's results. Setting Lw1 and Lw2
 * recomputes the A-weighted totals, so Lw1 must be set before Lw2 for AttenuationTotal to use the
 * current inlet level. Calculate turns Lw1 and SilencerAttenuation90 into the outlet spectrum and
 * the per-band attenuation. STS_SilencerGap validates its inputs in its constructor, then Calc
 * splits the leftover width and classifies the result.
 */
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CalcSilence
{
    public abstract class SilencerSelector
    {
        public abstract List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters sp);

        public abstract Silencer GetFixedSilencer(SilencerParameters.SilencerParameters sp);

        public double AirVolumeFlowrate { get; set; }
        public double[] Lw1 { get; set; }
        public double[] MinAttenuations { get; set; }
        public double MaxLwA { get; set; }
        public int MaxPressure { get; set; }
        public int MinAirChannelVelocity { get; set; }
        public int MaxAirChannelVelocity { get; set; }
        public int MaxSilencersCount { get; set; }

        /// <summary>
        /// Defaults apply to every selector unless a subclass or caller changes them. The eight
        /// zero MinAttenuations impose no per-band limit, because the selectors only check bands
        /// with a positive minimum. MaxLwA of 0 turns the A-weighted limit off. The channel
        /// velocity range is 2 to 12, and results are capped at 200 passing silencers.
        /// </summary>
        public SilencerSelector(double q, double[] lw1, int maxPressure = 50)
        {
            AirVolumeFlowrate = q;//m3/h
            Lw1 = lw1;
            MinAttenuations = new double[8];
            MaxLwA = 0;
            MaxPressure = maxPressure;
            MinAirChannelVelocity = 2;
            MaxAirChannelVelocity = 12;
            MaxSilencersCount = 200;
        }
    }


    public abstract class Silencer
    {
        #region Properties
        public string CaptionPrivate { get; set; }
        public string CaptionPublic { get; set; }

        public double Price { get; set; }
        public double ChannelVelocity { get; set; }
        public double FaceVelocity { get; set; }
        public double AirVolumeFlowrate { get; set; }

        private double pressureDrop;
        /// <summary>
        /// Any value below 1 is stored as 1, including zero and negatives, so a computed drop of
        /// 0.3 reads back as 1.
        /// </summary>
        public double PressureDrop
        {
            get => pressureDrop;
            set
            {
                if (value < 1)
                { 
                    value = 1;
                }
                pressureDrop = value;
            }
        }

        public double Mass { get; set; }
        private double[] lw1;
        /// <summary>
        /// Setting the inlet spectrum also recomputes LwA1total. The Lw2 setter reads LwA1total, so
        /// this must be assigned first.
        /// </summary>
        public double[] Lw1
        {
            get => lw1;
            set
            {
                lw1 = value;
                LwA1total = AcousticCalculations.TotalLwx(value, Enums.WeightingType.A);
            }
        }

        private double[] lw2;
        /// <summary>
        /// Storing the outlet spectrum recomputes LwA2total and then AttenuationTotal as inlet
        /// minus outlet A-weighted level; for example, 80 and 65 give 15.
        /// </summary>
        public double[] Lw2
        {
            get => lw2;
            set
            {
                lw2 = value;
                LwA2total = AcousticCalculations.TotalLwx(value, Enums.WeightingType.A);
                AttenuationTotal = LwA1total - LwA2total;
            }
        }

        private double[] silencerAttenuation;
        public double[] SilencerAttenuation
        {
            get => silencerAttenuation;
            set
            {
                silencerAttenuation = value;
            }
        }

        private double[] silencerSelfGeneration;
        /// <summary>
        /// Setting the self-generated noise spectrum also refreshes its A-weighted total in
        /// GenerationTotal.
        /// </summary>
        public double[] SilencerSelfGeneration
        {
            get => silencerSelfGeneration;
            set
            {
                silencerSelfGeneration = value;
                GenerationTotal = AcousticCalculations.TotalLwx(value, Enums.WeightingType.A);
            }
        }
        public double[] SilencerAttenuationWithGeneration { get; set; }
        public double[] SilencerAttenuation90 { get; set; }
        public double LwA1total { get; set; }
        public double LwA2total { get; set; }
        public Enums.SilencerType SilencerType { get; set; }
        public Enums.SilencerModel SilencerModel { get; set; }
        public double AttenuationTotal { get; set; }
        public double GenerationTotal { get; set; }
        public string AxCode { get; set; }

        public ErrorCode ErrorCode { get; set; }

        #endregion

        #region Fields
        /// <summary>
        /// Directory of the executing assembly, with percent escapes such as %20 turned back into
        /// characters so that File.Exists can find files under it.
        /// </summary>
        internal static readonly string CurrentPath = Uri.UnescapeDataString(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).AbsolutePath));
        internal static readonly string ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Static, so one path is shared by every silencer, and each new instance overwrites it.
        /// </summary>
        internal static string PathToFenrarixSilenceDb;
        #endregion


        internal const double PaintingCost = 0.694; // akustinio slopintuvo kainos priemonkei skaiciuoti!

        internal const double Sheet05Price = 3.409;
        internal const double Sheet07Price = 4.232;
        internal const double Sheet1Price = 5.775;

        internal const double Steel30405Price = 11.44;
        internal const double Steel30406Price = 13.464;
        internal const double Steel30408Price = 18.867;

        internal const double Steel31605Price = 15.84;
        internal const double Steel31606Price = 18.744;
        internal const double Steel31608Price = 24.695;

        internal const double L20SheetPrice = 0.589; // L = 20 mm
        internal const double L30SheetPrice = 0.674;
        internal const double L40SheetPrice = 1.241; // L = 40 mm

        internal const double L20Aisi304Price = 3.641;
        internal const double L30Aisi304Price = 4.334;
        internal const double L40Aisi304Price = 7.227;

        internal const double L20Aisi316Price = 5.038;
        internal const double L30Aisi316Price = 7.425;
        internal const double L40Aisi316Price = 8.008;

        internal const double ScrewSheetPrice = 0.01;
        internal const double ScrewAisi304Price = 0.05;
        internal const double ScrewAisi316Price = 0.05;

        internal const double GlassFabricPriceIncrease = 4.6;

        internal const double WoolPrice = 8.83;

        internal const double DacronPrice = 9.93;

        internal const double StsiAssembling = 5.5;
        #region Protected Fields
        protected readonly double kl = 0.97;
        protected readonly double kn = 0.79;
        protected readonly double kb = 0.16;
        protected readonly double kh = 0.69;
        #endregion

        #region Constructor
        /// <summary>
        /// Looks for the database file in this order: the assembly directory, its bin subfolder,
        /// then a recursive search under the application base directory. A candidate counts only if
        /// it exists and is non-empty. If the search finds nothing, FirstOrDefault yields null and
        /// Path.GetFullPath throws; the catch turns that, and any I/O error, into an empty path.
        /// </summary>
        public Silencer()
        {
            PathToFenrarixSilenceDb = CurrentPath + "/FenrarixSilencers.db3";
            if (!File.Exists(PathToFenrarixSilenceDb) || new FileInfo(PathToFenrarixSilenceDb).Length == 0)
            {
                PathToFenrarixSilenceDb = CurrentPath + "/bin/FenrarixSilencers.db3";
                if (!File.Exists(PathToFenrarixSilenceDb) || new FileInfo(PathToFenrarixSilenceDb).Length == 0)
                {
                    try
                    {
                        PathToFenrarixSilenceDb = Path.GetFullPath(Directory.GetFiles(ApplicationPath, "FenrarixSilencers.db3", SearchOption.AllDirectories).FirstOrDefault());
                        if (!File.Exists(PathToFenrarixSilenceDb) || new FileInfo(PathToFenrarixSilenceDb).Length == 0)
                        {
                            PathToFenrarixSilenceDb = string.Empty;
                        }
                    }
                    catch (Exception)
                    {
                        PathToFenrarixSilenceDb = string.Empty;
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Lw1 and SilencerAttenuation90 must be set first. Lw2 comes from attenuating Lw1, and the
        /// per-band attenuation is inlet minus outlet; for example, a band at 70 that leaves at 58
        /// gives 12. Zip stops at the shorter array.
        /// </summary>
        virtual public void Calculate()
        {
            Lw2 = AcousticCalculations.AttenuateNoiseSingle(Lw1, SilencerAttenuation90);
            SilencerAttenuation = Lw1.Zip(Lw2, (x, y) => x - y).ToArray();
        }
    }

    /// <summary>
    /// The setters never throw; they record a code in ErrorCode and leave the backing field at 0.
    /// Because the constructor sets A, then B, then N, a later failing check overwrites an earlier
    /// code.
    /// </summary>
    public class STS_SilencerGap
    {
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Only mat widths of 100, 150 or 200 are accepted; anything else sets code 1.
        /// </summary>
        public int A
        {
            get { return a; }
            private set
            {
                switch (value)
                {
                    case 100:
                    case 150:
                    case 200:
                        a = value;
                        return;
                    default:
                        ErrorCode = 1;
                        break;
                }
            }
        }

        /// <summary>
        /// The total width must lie between 50 and 6000 inclusive and be a multiple of 10;
        /// otherwise code 2 is set.
        /// </summary>
        public int B
        {
            get { return b; }
            private set
            {
                if (value >= 50 && value <= 6000 && value % 10 == 0)
                {
                    b = value;
                    return;
                }
                ErrorCode = 2;
            }
        }

        public int N
        {
            get { return n; }
            set
            {
                if (value > 0)
                {
                    n = value;
                    return;
                }
                ErrorCode = 3;
            }
        }
        public int C { get; private set; }
        public double D { get; private set; }

        private int a;
        private int b;
        private int n;

        private Enums.GapState gapState;
        public Enums.GapState GapState
        {
            get { return gapState; }
            private set
            {
                gapState = value;
                if (value == Enums.GapState.Impossible)
                {
                    ErrorCode = 4;
                }
            }
        }

        public STS_SilencerGap(int b_totalwidth, int a_matwidth, int n_matcount)
        {
            A = a_matwidth;
            B = b_totalwidth;
            N = n_matcount;
        }

        /// <summary>
        /// Does nothing if construction recorded an error. Example with B 1000, A 100, N 4: the
        /// first edge gap is 75 and the inner spacing is 150, which stays 150 after flooring; the
        /// edge gap is then recomputed as 75. All checks pass, so C is 150 and D is 75, and because
        /// 75 is odd the state is Fractional.
        /// </summary>
        public void Calc()
        {
            if (ErrorCode != 0)
            {
                return;
            }
            // nuo kurio skaiciaus pradedam mazinti tarpa jei nepavyksta, nuo N paliekam be tarpo
            var tarpas = 0.5 * (B - A * N) / N;
            if (tarpas < 30)
            {
                tarpas = 30;
            }

            // pradinis atstumas tarp strypu virsu tarpo
            var width = N > 1 ? (B - A * N - 2 * tarpas) / (N - 1) : tarpas * 2;
            if (width < 50)
            {
                width = 50;
            }

            width = Math.Floor(width);
            // The edge gap is recomputed after flooring, so that A*N + C*(N-1) + 2*D adds up to
            // exactly B.
            tarpas = (B - A * N - (width * (N - 1))) * 0.5;

            // The layout is rejected unless the edge gap is at least 30, between half and
            // two-thirds of the inner spacing, and at most 4/3 of the mat width, with the inner
            // spacing at most twice the mat width. Example: B 1000, A 100, N 3 gives a spacing of
            // 233, which exceeds 200, so the state is Impossible.
            if (tarpas < 30 || width < 50 || tarpas < 0.5 * width || tarpas > 0.66666 * width || width > 2 * a || tarpas > 1.33333 * a)
            {
                C = 0;
                D = 0;
                GapState = Enums.GapState.Impossible;
                return;
            }

            C = (int)width;
            D = tarpas;

            // An odd or non-integer edge gap, such as 75, cannot be halved evenly, so the layout
            // is marked Fractional.
            if (D % 2 != 0)
            {
                GapState = Enums.GapState.Fractional;
                return;
            }

            // Regular means each edge gap is exactly half the inner spacing; any other valid even
            // gap is IrRegular.
            if (C == D * 2)
            {
                GapState = Enums.GapState.Regular;
                return;
            }
            GapState = Enums.GapState.IrRegular;
        }
    }
}
