/*
 * Lists the fixed ALGS sizes as static readonly entries. Each private dimension record, one per d
 * and h pair, is used by exactly one public props entry, which adds an eight-value Efektyvumas
 * array, a BuhKodas string, a mass and a price. There is no lookup method: entries are read by
 * field name, which encodes d and h. The class is internal, so only code in the same assembly can
 * reach it.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencersData
{
    /// <summary>
    /// C# runs static field initializers in textual order, so the private dimension fields must
    /// stay above the props that reference them; if moved below, each Dimensions would receive that
    /// field's default value instead of the record.
    /// </summary>
    internal static  class SilencerDataALGS
    {
        /// <summary>
        /// In every row D equals d plus twice h, and R equals 1.2 times D; for d125h50, 125 + 2 x
        /// 50 = 225 and 225 x 1.2 = 270. L_i is 40 up to d315 and 65 from d400.
        /// </summary>
        private static readonly ALGS_dimensions d125h50 = new ALGS_dimensions { d = 125, h = 50, L_i = 40, D = 225, R = 270 };
        private static readonly ALGS_dimensions d160h50 = new ALGS_dimensions { d = 160, h = 50, L_i = 40, D = 260, R = 312 };
        private static readonly ALGS_dimensions d200h50 = new ALGS_dimensions { d = 200, h = 50, L_i = 40, D = 300, R = 360 };
        private static readonly ALGS_dimensions d250h50 = new ALGS_dimensions { d = 250, h = 50, L_i = 40, D = 350, R = 420 };
        private static readonly ALGS_dimensions d315h50 = new ALGS_dimensions { d = 315, h = 50, L_i = 40, D = 415, R = 498 };
        private static readonly ALGS_dimensions d125h100 = new ALGS_dimensions { d = 125, h = 100, L_i = 40, D = 325, R = 390 };
        private static readonly ALGS_dimensions d160h100 = new ALGS_dimensions { d = 160, h = 100, L_i = 40, D = 360, R = 432 };
        private static readonly ALGS_dimensions d200h100 = new ALGS_dimensions { d = 200, h = 100, L_i = 40, D = 400, R = 480 };
        private static readonly ALGS_dimensions d250h100 = new ALGS_dimensions { d = 250, h = 100, L_i = 40, D = 450, R = 540 };
        private static readonly ALGS_dimensions d315h100 = new ALGS_dimensions { d = 315, h = 100, L_i = 40, D = 515, R = 618 };
        /// <summary>
        /// Only h100 rows exist for d400, d500 and d630, so no h50 entry covers those diameters.
        /// </summary>
        private static readonly ALGS_dimensions d400h100 = new ALGS_dimensions { d = 400, h = 100, L_i = 65, D = 600, R = 720 };
        private static readonly ALGS_dimensions d500h100 = new ALGS_dimensions { d = 500, h = 100, L_i = 65, D = 700, R = 840 };
        private static readonly ALGS_dimensions d630h100 = new ALGS_dimensions { d = 630, h = 100, L_i = 65, D = 830, R = 996 };

        /// <summary>
        /// The size in new int[8] must match the number of listed values or the code fails to
        /// compile, which keeps every Efektyvumas array the same length.
        /// </summary>
        public static readonly ALGS_props d125h50p = new ALGS_props
        {
            Efektyvumas = new int[8] { 1, 2, 7, 16, 33, 34, 35, 27 },
            Dimensions = d125h50,
            BuhKodas = "706457346",
            Mass = 2.1,
            Price = 50.0
        };

        /// <summary>
        /// Each props field name adds a p to its dimension name; unlike the ASGS and AVGS entries,
        /// ALGS entries carry no L property.
        /// </summary>
        public static readonly ALGS_props d125h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 4, 7, 16, 26, 30, 42, 47, 39 },
            Dimensions = d125h100,
            BuhKodas = "1019483",
            Mass = 3.9,
            Price = 67.0
        };

        public static readonly ALGS_props d160h50p = new ALGS_props
        {
            Efektyvumas = new int[8] { 2, 3, 7, 15, 29, 37, 33, 28 },
            Dimensions = d160h50,
            BuhKodas = "706452912",
            Mass = 2.8,
            Price = 82.0
        };

        public static readonly ALGS_props d160h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 6,8,17,22,31,45,39,30 },
            Dimensions = d160h100,
            BuhKodas = "706455139",
            Mass = 4.9,
            Price = 94.0
        };

        public static readonly ALGS_props d200h50p = new ALGS_props
        {
            Efektyvumas = new int[8] { 1,3,8,20,26,32,30,25 },
            Dimensions = d200h50,
            BuhKodas = "706455538",
            Mass = 3.8,
            Price = 89.0
        };

        public static readonly ALGS_props d200h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 3,7,17,25,34,39,37,31 },
            Dimensions = d200h100,
            BuhKodas = "706455140",
            Mass = 6.2,
            Price = 101.0
        };

        /// <summary>
        /// Prices are not unique: this row and d200h100p both list 101.0, so price alone cannot
        /// identify a size.
        /// </summary>
        public static readonly ALGS_props d250h50p = new ALGS_props
        {
            Efektyvumas = new int[8] { 1,2,6,17,30,29,25,23 },
            Dimensions = d250h50,
            BuhKodas = "706416271",
            Mass = 5.3,
            Price = 101.0
        };

        public static readonly ALGS_props d250h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 2,5,13,18,31,32,30,25 },
            Dimensions = d250h100,
            BuhKodas = "706455141",
            Mass = 8.0,
            Price = 124.0
        };
        
        public static readonly ALGS_props d315h50p = new ALGS_props
        {
            Efektyvumas = new int[8] { 2,3,7,13,15,15,14,12 },
            Dimensions = d315h50,
            BuhKodas = "706452237",
            Mass = 7.5,
            Price = 119.0
        };

        public static readonly ALGS_props d315h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 2,5,14,19,23,21,19,18 },
            Dimensions = d315h100,
            BuhKodas = "706455142",
            Mass = 11.0,
            Price = 153.0
        };

        public static readonly ALGS_props d400h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 5,6,11,17,17,19,17,15 },
            Dimensions = d400h100,
            BuhKodas = "706455144",
            Mass = 15.0,
            Price = 229.0
        };
        
        public static readonly ALGS_props d500h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 3,6,16,23,17,16,15,12 },
            Dimensions = d500h100,
            BuhKodas = "706400074",
            Mass = 21.0,
            Price = 265.0
        };

        /// <summary>
        /// This is the largest ALGS entry; its d of 630 and h of 100 are the upper bounds that
        /// ParametersALGS uses as defaults.
        /// </summary>
        public static readonly ALGS_props d630h100p = new ALGS_props
        {
            Efektyvumas = new int[8] { 4,7,16,20,15,14,14,13 },
            Dimensions = d630h100,
            BuhKodas = "1028029",
            Mass = 29.0,
            Price = 302.0
        };
    }
}
