/*
 * Lists the AVSGS sizes. Four private dimension records, d315, d400, d500 and d630, each serve two
 * public props entries at L 900 and 1200, and each entry adds an eight-value Efektyvumas array, a
 * BuhKodas string, a mass and a price. The dimension values equal the ASGS rows of the same
 * diameter but are held in separate AVSGS_dimensions fields.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencersData
{
    /// <summary>
    /// Keep the dimension fields above the props: static initializers run in textual order, and a
    /// props entry placed first would copy a default value into Dimensions.
    /// </summary>
    internal static class SilencerDataAVSGS
    {
        /// <summary>
        /// B equals d plus twice b, and H equals d plus twice h: 315 + 100 = 415 and 315 + 40 = 355
        /// here; b and h double from d500 on.
        /// </summary>
        private static readonly AVSGS_dimensions d315 = new AVSGS_dimensions { d = 315, L_i = 40, b = 50, B = 415, h = 20, H = 355 };
        private static readonly AVSGS_dimensions d400 = new AVSGS_dimensions { d = 400, L_i = 65, b = 50, B = 500, h = 20, H = 440 };
        private static readonly AVSGS_dimensions d500 = new AVSGS_dimensions { d = 500, L_i = 65, b = 100, B = 700, h = 50, H = 600 };
        private static readonly AVSGS_dimensions d630 = new AVSGS_dimensions { d = 630, L_i = 65, b = 100, B = 830, h = 50, H = 730 };


        public static readonly AVSGS_props d315l900 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 7,5,10,17,23,18,17,12 },
            L = 900,
            Dimensions = d315,
            BuhKodas = "706443529",
            Mass = 15.1,
            Price = 212.0
        };

        public static readonly AVSGS_props d315l1200 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 10,7,12,22,31,23,20,15 },
            L = 1200,
            Dimensions = d315,
            BuhKodas = "706443188",
            Mass = 19.4,
            Price = 248.0
        };

        public static readonly AVSGS_props d400l900 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 7,5,8,13,18,12,10,8 },
            L = 900,
            Dimensions = d400,
            BuhKodas = "706439009",
            Mass = 18.4,
            Price = 253.0
        };

        public static readonly AVSGS_props d400l1200 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 8,5,10,17,23,17,12,12 },
            L = 1200,
            Dimensions = d400,
            BuhKodas = "706439011",
            Mass = 23.5,
            Price = 311.0
        };
        
        /// <summary>
        /// Price does not follow size: d500 at L 900 lists 277.0, above d400l900's 253.0 but below
        /// d400l1200's 311.0.
        /// </summary>
        public static readonly AVSGS_props d500l900 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 10,6,13,19,27,16,13,11 },
            L = 900,
            Dimensions = d500,
            BuhKodas = "706439010",
            Mass = 32.7,
            Price = 277.0
        };

        public static readonly AVSGS_props d500l1200 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 13,8,17,25,35,21,17,16 },
            L = 1200,
            Dimensions = d500,
            BuhKodas = "706439012",
            Mass = 41.8,
            Price = 348.0
        };

        public static readonly AVSGS_props d630l900 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 6,5,11,14,18,10,10,6 },
            L = 900,
            Dimensions = d630,
            BuhKodas = "706439013",
            Mass = 39.5,
            Price = 311.0
        };

        /// <summary>
        /// This is the largest entry; its d of 630 and L of 1200 are the default upper bounds in
        /// ParametersAVSGS.
        /// </summary>
        public static readonly AVSGS_props d630l1200 = new AVSGS_props
        {
            Efektyvumas = new int[8] { 10,6,14,18,22,13,13,10 },
            L = 1200,
            Dimensions = d630,
            BuhKodas = "706439014",
            Mass = 50.3,
            Price = 387.0
        };
    }
}
