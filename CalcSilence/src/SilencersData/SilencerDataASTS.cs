/*
 * A catalog of silencer entries built the same way: private geometry records come first, because
 * static initializers run in textual order and the public entries reference them. Each public
 * entry then combines a geometry with L, eight Efektyvumas values, a BuhKodas, a Mass and a Price.
 */
namespace CalcSilence.SilencersData
{
    internal static class SilencerDataASTS
    {
        /// <summary>
        /// Six geometries share L_i 40, b 50 and h 20. B equals d + 2b in every entry, e.g. 250 + 2
        /// × 50 = 350.
        /// </summary>
        private static readonly ASTS_dimensions
            d100 = new ASTS_dimensions { d = 100, L_i = 40, b = 50, B = 200, h = 20, H = 140 },
            d125 = new ASTS_dimensions { d = 125, L_i = 40, b = 50, B = 225, h = 20, H = 165 },
            d160 = new ASTS_dimensions { d = 160, L_i = 40, b = 50, B = 260, h = 20, H = 200 },
            d200 = new ASTS_dimensions { d = 200, L_i = 40, b = 50, B = 300, h = 20, H = 240 },
            d250 = new ASTS_dimensions { d = 250, L_i = 40, b = 50, B = 350, h = 20, H = 295 },
            d315 = new ASTS_dimensions { d = 315, L_i = 40, b = 50, B = 415, h = 20, H = 355 };

        /// <summary>
        /// Names read d plus the geometry's d value, then l plus L, e.g. d160l900. d100 has only
        /// 600 and 900, while every other geometry also has 1200. Within each geometry, Mass and
        /// Price rise with L. The Efektyvumas arrays stay mutable despite readonly on the fields,
        /// so callers must not write into them.
        /// </summary>
        public static readonly ASTS_props
            d100l600 = new ASTS_props { L = 600, Dimensions = d100, Efektyvumas = new int[] { 21, 23, 23, 27, 44, 46, 25, 14 }, BuhKodas = "1159087", Mass = 3.2, Price = 41 },
            d100l900 = new ASTS_props { L = 900, Dimensions = d100, Efektyvumas = new int[] { 21, 27, 26, 38, 49, 50, 36, 19 }, BuhKodas = "1159088", Mass = 4.6, Price = 51 },
            d125l600 = new ASTS_props { L = 600, Dimensions = d125, Efektyvumas = new int[] { 20, 22, 20, 25, 37, 35, 20, 12 }, BuhKodas = "1159089", Mass = 3.8, Price = 47 },
            d125l900 = new ASTS_props { L = 900, Dimensions = d125, Efektyvumas = new int[] { 21, 25, 22, 31, 47, 45, 27, 15 }, BuhKodas = "1159090", Mass = 5.4, Price = 58 },
            d125l1200 = new ASTS_props { L = 1200, Dimensions = d125, Efektyvumas = new int[] { 21, 25, 23, 35, 48, 48, 31, 17 }, BuhKodas = "1159091", Mass = 7.1, Price = 70 },
            d160l600 = new ASTS_props { L = 600, Dimensions = d160, Efektyvumas = new int[] { 17, 19, 16, 23, 32, 28, 15, 10 }, BuhKodas = "1159092", Mass = 4.6, Price = 56 },
            d160l900 = new ASTS_props { L = 900, Dimensions = d160, Efektyvumas = new int[] { 18, 19, 19, 29, 43, 34, 20, 13 }, BuhKodas = "1159093", Mass = 6.6, Price = 70 },
            d160l1200 = new ASTS_props { L = 1200, Dimensions = d160, Efektyvumas = new int[] { 20, 19, 20, 33, 48, 44, 22, 13 }, BuhKodas = "1159094", Mass = 8.6, Price = 83 },
            d200l600 = new ASTS_props { L = 600, Dimensions = d200, Efektyvumas = new int[] { 15, 16, 14, 19, 26, 21, 15, 8 }, BuhKodas = "1159095", Mass = 5.6, Price = 65 },
            d200l900 = new ASTS_props { L = 900, Dimensions = d200, Efektyvumas = new int[] { 16, 16, 15, 23, 34, 28, 17, 11 }, BuhKodas = "1159096", Mass = 8.0, Price = 82 },
            d200l1200 = new ASTS_props { L = 1200, Dimensions = d200, Efektyvumas = new int[] { 17, 17, 16, 25, 45, 34, 20, 13 }, BuhKodas = "1159097", Mass = 10.5, Price = 97 },
            d250l600 = new ASTS_props { L = 600, Dimensions = d250, Efektyvumas = new int[] { 14, 12, 11, 18, 24, 15, 14, 6 }, BuhKodas = "1159098", Mass = 6.8, Price = 79 },
            d250l900 = new ASTS_props { L = 900, Dimensions = d250, Efektyvumas = new int[] { 14, 12, 14, 20, 31, 22, 15, 9 }, BuhKodas = "1159099", Mass = 9.8, Price = 98 },
            d250l1200 = new ASTS_props { L = 1200, Dimensions = d250, Efektyvumas = new int[] { 15, 13, 14, 22, 35, 27, 16, 11 }, BuhKodas = "1159100", Mass = 12.8, Price = 118 },
            d315l600 = new ASTS_props { L = 600, Dimensions = d315, Efektyvumas = new int[] { 12, 7, 9, 16, 19, 9, 13, 5 }, BuhKodas = "1159101", Mass = 8.5, Price = 95 },
            d315l900 = new ASTS_props { L = 900, Dimensions = d315, Efektyvumas = new int[] { 13, 9, 12, 18, 27, 13, 14, 8 }, BuhKodas = "1159102", Mass = 12.2, Price = 119 },
            d315l1200 = new ASTS_props { L = 1200, Dimensions = d315, Efektyvumas = new int[] { 14, 11, 13, 21, 32, 18, 14, 10 }, BuhKodas = "1159103", Mass = 15.9, Price = 142 };
    }
}
