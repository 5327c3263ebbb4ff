/*
 * Lists the ASGS sizes. Nine private dimension records, one per diameter d, are used by the public
 * props entries of that diameter, and each entry adds a length L, an eight-value Efektyvumas
 * array, a BuhKodas string, a mass and a price. Field names encode d and L, and code in the
 * assembly reads entries directly by name. Not every diameter comes in every length: d100 has 600
 * and 900, d125 to d315 have 600, 900 and 1200, and d400 to d630 have 900 and 1200 only.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencersData
{
    /// <summary>
    /// Static initializers run top to bottom, so the dimension fields must precede the props fields
    /// that reference them; otherwise Dimensions would be set from a field that still holds its
    /// default value.
    /// </summary>
    internal static class SilencerDataASGS
    {
        /// <summary>
        /// In every row B equals d plus twice b, and H equals d plus twice h; for d100, 100 + 2 x
        /// 50 = 200 and 100 + 2 x 20 = 140.
        /// </summary>
        private static readonly ASGS_dimensions d100 = new ASGS_dimensions { d = 100, L_i = 40, b = 50, B = 200, h = 20, H = 140 };
        private static readonly ASGS_dimensions d125 = new ASGS_dimensions { d = 125, L_i = 40, b = 50, B = 225, h = 20, H = 165 };
        private static readonly ASGS_dimensions d160 = new ASGS_dimensions { d = 160, L_i = 40, b = 50, B = 260, h = 20, H = 200 };
        private static readonly ASGS_dimensions d200 = new ASGS_dimensions { d = 200, L_i = 40, b = 50, B = 300, h = 20, H = 240 };
        private static readonly ASGS_dimensions d250 = new ASGS_dimensions { d = 250, L_i = 40, b = 50, B = 350, h = 20, H = 290 };
        private static readonly ASGS_dimensions d315 = new ASGS_dimensions { d = 315, L_i = 40, b = 50, B = 415, h = 20, H = 355 };
        /// <summary>
        /// L_i rises from 40 to 65 at d400, one step before b and h rise from 50 and 20 to 100 and
        /// 50 at d500.
        /// </summary>
        private static readonly ASGS_dimensions d400 = new ASGS_dimensions { d = 400, L_i = 65, b = 50, B = 500, h = 20, H = 440 };
        private static readonly ASGS_dimensions d500 = new ASGS_dimensions { d = 500, L_i = 65, b = 100, B = 700, h = 50, H = 600 };
        /// <summary>
        /// d630 gives B 830 and H 730, the upper defaults of ParametersASGS.
        /// </summary>
        private static readonly ASGS_dimensions d630 = new ASGS_dimensions { d = 630, L_i = 65, b = 100, B = 830, h = 50, H = 730 };


        /// <summary>
        /// Each entry sets L itself, so one dimension record serves several lengths; length is not
        /// part of ASGS_dimensions.
        /// </summary>
        public static readonly ASGS_props d100l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 8, 8, 11, 21, 27, 27, 26, 15 },
            L = 600,
            Dimensions = d100,
            BuhKodas = "354274021",
            Mass = 3.3,
            Price = 84.0
        };

        /// <summary>
        /// Compared with d100l600, this 900 entry has a larger value in every Efektyvumas position,
        /// for instance 21 to 26 and 27 to 34, with mass going from 3.3 to 4.7 and price from 84.0
        /// to 90.0.
        /// </summary>
        public static readonly ASGS_props d100l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 10, 11, 14, 26, 34, 34, 34, 19 },
            L = 900,
            Dimensions = d100,
            BuhKodas = "706461445",
            Mass = 4.7,
            Price = 90.0
        };

        public static readonly ASGS_props d125l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 7, 6, 9, 17, 23, 23, 22, 12 },
            L = 600,
            Dimensions = d125,
            BuhKodas = "354274022",
            Mass = 3.9,
            Price = 89.0
        };

        public static readonly ASGS_props d125l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 9, 8, 12, 23, 31, 30, 29, 16 },
            L = 900,
            Dimensions = d125,
            BuhKodas = "706461455",
            Mass = 5.5,
            Price = 97.0
        };

        /// <summary>
        /// The table has no d100l1200 entry, so d125 is the smallest diameter offered at L 1200.
        /// </summary>
        public static readonly ASGS_props d125l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 11, 10, 15, 28, 38, 37, 36, 20 },
            L = 1200,
            Dimensions = d125,
            BuhKodas = "706038814",
            Mass = 7.0,
            Price = 98.0
        };
        
        public static readonly ASGS_props d160l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 5, 5, 7, 14, 20, 20, 18, 10 },
            L = 600,
            Dimensions = d160,
            BuhKodas = "706461456",
            Mass = 4.7,
            Price = 93.0
        };

        public static readonly ASGS_props d160l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 7, 6, 9, 19, 27, 27, 25, 14 },
            L = 900,
            Dimensions = d160,
            BuhKodas = "354274046",
            Mass = 6.6,
            Price = 102.0
        };

        public static readonly ASGS_props d160l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 9, 8, 12, 23, 34, 34, 31, 17 },
            L = 1200,
            Dimensions = d160,
            BuhKodas = "706038815",
            Mass = 8.4,
            Price = 107.0
        };

        public static readonly ASGS_props d200l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 5, 4, 6, 11, 16, 15, 14, 8 },
            L = 600,
            Dimensions = d200,
            BuhKodas = "354274063",
            Mass = 5.6,
            Price = 98.0
        };

        public static readonly ASGS_props d200l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 6, 5, 8, 15, 23, 20, 20, 11 },
            L = 900, 
            Dimensions = d200,
            BuhKodas = "354274062",
            Mass = 7.8,
            Price = 109.0
        };

        public static readonly ASGS_props d200l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 8, 7, 10, 20, 29, 26, 25, 14 },
            L = 1200, 
            Dimensions = d200,
            BuhKodas = "354274066",
            Mass = 10.0,
            Price = 117.0
        };

        /// <summary>
        /// At a fixed L of 600 the fifth Efektyvumas value falls as d grows: 27 for d100, then 23,
        /// 20, 16, 13 here, and 10 for d315.
        /// </summary>
        public static readonly ASGS_props d250l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 4, 3, 5, 9, 13, 11, 11, 7 },
            L = 600, 
            Dimensions = d250,
            BuhKodas = "354274072",
            Mass = 6.8,
            Price = 106.0
        };

        public static readonly ASGS_props d250l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 5, 4, 7, 13, 18, 16, 15, 9 },
            L = 900, 
            Dimensions = d250,
            BuhKodas = "354274070",
            Mass = 9.4,
            Price = 117.0
        };

        public static readonly ASGS_props d250l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 7, 5, 9, 16, 23, 20, 19, 12 },
            L = 1200, 
            Dimensions = d250,
            BuhKodas = "354274082",
            Mass = 12.0,
            Price = 125.0
        };
        
        public static readonly ASGS_props d315l600 = new ASGS_props
        {
            Efektyvumas = new int[8] { 3,2,4,7,10,8,7,5 },
            L = 600, 
            Dimensions = d315,
            BuhKodas = "706010001",
            Mass = 8.3,
            Price = 126.0
        };

        public static readonly ASGS_props d315l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 4,3,6,10,14,11,10,7 },
            L = 900, 
            Dimensions = d315,
            BuhKodas = "354274092",
            Mass = 11.5,
            Price = 135.0
        };

        public static readonly ASGS_props d315l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 6,4,7,13,19,14,12,9 },
            L = 1200, 
            Dimensions = d315,
            BuhKodas = "354274096",
            Mass = 14.7,
            Price = 147.0
        };

        /// <summary>
        /// Diameters from d400 up start at L 900 and have no 600 entry.
        /// </summary>
        public static readonly ASGS_props d400l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 4,3,5,8,11,7,6,5 },
            L = 900, 
            Dimensions = d400,
            BuhKodas = "354274102",
            Mass = 14.3,
            Price = 158.0
        };

        public static readonly ASGS_props d400l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 5,3,6,10,14,10,7,7 },
            L = 1200, 
            Dimensions = d400,
            BuhKodas = "354274106",
            Mass = 18.2,
            Price = 177.0
        };

        /// <summary>
        /// d500 uses the wider b 100 and h 50 record, so its B and H jump to 700 and 600 from
        /// d400's 500 and 440.
        /// </summary>
        public static readonly ASGS_props d500l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 6,4,8,12,17,10,8,7 },
            L = 900, 
            Dimensions = d500,
            BuhKodas = "354274112",
            Mass = 24.6,
            Price = 187.0
        };

        public static readonly ASGS_props d500l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 8,5,11,16,22,13,11,10 },
            L = 1200, 
            Dimensions = d500,
            BuhKodas = "354274116",
            Mass = 31.2,
            Price = 211.0
        };

        /// <summary>
        /// BuhKodas strings vary in length: this one has seven characters, while most rows have
        /// nine.
        /// </summary>
        public static readonly ASGS_props d630l900 = new ASGS_props
        {
            Efektyvumas = new int[8] { 4,3,7,9,11,6,6,4 },
            L = 900, 
            Dimensions = d630,
            BuhKodas = "1037904",
            Mass = 30.2,
            Price = 205.0
        };

        /// <summary>
        /// This is the heaviest and most expensive ASGS entry, at mass 38.2 and price 229.0; Mass
        /// and Price are doubles, while Efektyvumas holds ints.
        /// </summary>
        public static readonly ASGS_props d630l1200 = new ASGS_props
        {
            Efektyvumas = new int[8] { 6,4,9,11,14,8,8,6 },
            L = 1200, 
            Dimensions = d630,
            BuhKodas = "354274126",
            Mass = 38.2,
            Price = 229.0
        };
    }
}
