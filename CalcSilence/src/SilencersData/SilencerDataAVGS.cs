/*
 * Lists the AVGS sizes. Six private dimension records, one per diameter from 315 to 800, each back
 * two public props entries, at L 900 and L 1200. Each entry pairs its record with an eight-value
 * Efektyvumas array, a BuhKodas string, a mass and a price, and is read directly by its field
 * name.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencersData
{
    /// <summary>
    /// Dimension fields sit above the props because C# runs static initializers in textual order; a
    /// props entry declared before its record would store that field's default value.
    /// </summary>
    internal static class SilencerDataAVGS
    {
        /// <summary>
        /// D equals d plus twice h in every row, with h 100 throughout: 315 + 200 = 515 here, and
        /// 800 + 200 = 1000 for d800. Unlike ALGS rows, these carry no R.
        /// </summary>
        private static readonly AVGS_dimensions d315 = new AVGS_dimensions { d = 315, L_i = 40, D = 515, h = 100 };
        private static readonly AVGS_dimensions d400 = new AVGS_dimensions { d = 400, L_i = 40, D = 600, h = 100 };
        private static readonly AVGS_dimensions d500 = new AVGS_dimensions { d = 500, L_i = 40, D = 700, h = 100 };
        /// <summary>
        /// L_i steps from 40 to 65 at d630 here, whereas in the ALGS and ASGS tables the step comes
        /// at d400.
        /// </summary>
        private static readonly AVGS_dimensions d630 = new AVGS_dimensions { d = 630, L_i = 65, D = 830, h = 100 };
        private static readonly AVGS_dimensions d710 = new AVGS_dimensions { d = 710, L_i = 65, D = 910, h = 100 };
        private static readonly AVGS_dimensions d800 = new AVGS_dimensions { d = 800, L_i = 65, D = 1000, h = 100 };

        /// <summary>
        /// The two entries of a diameter differ only in L and their data; for d315, the 1200 entry
        /// raises every Efektyvumas value, 39 to 50 in the fifth position, with mass going from
        /// 17.0 to 22.0 and price from 183.0 to 223.0.
        /// </summary>
        public static readonly AVGS_props d315l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 5,8,17,30,39,36,25,19 },
            L = 900,
            Dimensions = d315,
            BuhKodas = "354273299",
            Mass = 17.0,
            Price = 183.0
        };

        public static readonly AVGS_props d315l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 6,10,21,36,50,47,32,23 },
            L = 1200,
            Dimensions = d315,
            BuhKodas = "706027241",
            Mass = 22.0,
            Price = 223.0
        };
        
        public static readonly AVGS_props d400l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 4,6,13,24,31,28,20,15 },
            L = 900,
            Dimensions = d400,
            BuhKodas = "706023270",
            Mass = 21.0,
            Price = 234.0
        };

        public static readonly AVGS_props d400l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 5,8,17,30,42,37,26,18 },
            L = 1200,
            Dimensions = d400,
            BuhKodas = "354273426",
            Mass = 27.0,
            Price = 256.0
        };

        public static readonly AVGS_props d500l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 3,4,10,20,24,21,15,12 },
            L = 900,
            Dimensions = d500,
            BuhKodas = "354273444",
            Mass = 26.0,
            Price = 263.0
        };

        public static readonly AVGS_props d500l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 4,6,14,26,34,29,20,15 },
            L = 1200,
            Dimensions = d500,
            BuhKodas = "354273428",
            Mass = 32.0,
            Price = 327.0
        };

        /// <summary>
        /// Mass is not unique: d630l900 and d500l1200 both list 32.0, so entries cannot be told
        /// apart by mass.
        /// </summary>
        public static readonly AVGS_props d630l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 2,3,8,17,20,16,12,10 },
            L = 900,
            Dimensions = d630,
            BuhKodas = "354273445",
            Mass = 32.0,
            Price = 354.0
        };

        public static readonly AVGS_props d630l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 3,4,11,22,28,23,16,12 },
            L = 1200,
            Dimensions = d630,
            BuhKodas = "354273366",
            Mass = 40.0,
            Price = 399.0
        };

        public static readonly AVGS_props d710l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 1,2,7,16,18,15,11,9 },
            L = 900,
            Dimensions = d710,
            BuhKodas = "706016127",
            Mass = 35.0,
            Price = 402.0
        };

        public static readonly AVGS_props d710l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 2,3,10,20,24,19,13,10 },
            L = 1200,
            Dimensions = d710,
            BuhKodas = "354273367",
            Mass = 45.0,
            Price = 434.0
        };
 
        public static readonly AVGS_props d800l900 = new AVGS_props
        {
            Efektyvumas = new int[8] { 1,2,7,15,17,14,10,8 },
            L = 900,
            Dimensions = d800,
            BuhKodas = "354273301",
            Mass = 40.0,
            Price = 455.0
        };

        /// <summary>
        /// This largest entry, d800 at L 1200, sets the upper defaults of 800 and 1200 in
        /// ParametersAVGS.
        /// </summary>
        public static readonly AVGS_props d800l1200 = new AVGS_props
        {
            Efektyvumas = new int[8] { 2,3,10,19,21,17,12,9 },
            L = 1200,
            Dimensions = d800,
            BuhKodas = "354273284",
            Mass = 50.0,
            Price = 498.0
        };
    }
}
