/*
 * A catalog of silencer entries, each pairing a private geometry record with a length L, eight
 * Efektyvumas values, a BuhKodas, a Mass and a Price. The geometry records are declared before the
 * entries because static field initializers run in textual order; placing the entries first would
 * leave their Dimensions references unset. The class holds only fields and no lookup method, so
 * entries are reached by field name. Values of d run from 100 to 630, and h of 100 appears only
 * for d of 200 and above.
 */
namespace CalcSilence.SilencersData
{
    /// <summary>
    /// Entries are grouped by geometry with two or three lengths each. A combination that is not
    /// offered simply has no field.
    /// </summary>
    internal static class SilencerDataAGS
    {
        /// <summary>
        /// Geometry per diameter and insulation thickness. D is the outer diameter and equals d +
        /// 2h in every entry. Diameters from 355 up use L_i 65, and
        /// smaller ones use 40.
        /// </summary>
        private static readonly AGS_dimensions
            d100h50 = new AGS_dimensions { d = 100, L_i = 40, D = 200, h = 50 },
            d125h50 = new AGS_dimensions { d = 125, L_i = 40, D = 225, h = 50 },
            d160h50 = new AGS_dimensions { d = 160, L_i = 40, D = 260, h = 50 },
            d200h50 = new AGS_dimensions { d = 200, L_i = 40, D = 300, h = 50 },
            d250h50 = new AGS_dimensions { d = 250, L_i = 40, D = 350, h = 50 },
            d315h50 = new AGS_dimensions { d = 315, L_i = 40, D = 415, h = 50 },
            d400h50 = new AGS_dimensions { d = 400, L_i = 65, D = 500, h = 50 },
            d500h50 = new AGS_dimensions { d = 500, L_i = 65, D = 600, h = 50 },
            d630h50 = new AGS_dimensions { d = 630, L_i = 65, D = 730, h = 50 },
            d200h100 = new AGS_dimensions { d = 200, L_i = 40, D = 400, h = 100 },
            d250h100 = new AGS_dimensions { d = 250, L_i = 40, D = 450, h = 100 },
            d315h100 = new AGS_dimensions { d = 315, L_i = 40, D = 515, h = 100 },
            d355h50 = new AGS_dimensions { d = 355, L_i = 65, D = 455, h = 50 },
            d355h100 = new AGS_dimensions { d = 355, L_i = 65, D = 555, h = 100 },
            d400h100 = new AGS_dimensions { d = 400, L_i = 65, D = 600, h = 100 },
            d450h50 = new AGS_dimensions { d = 450, L_i = 65, D = 550, h = 50 },
            d450h100 = new AGS_dimensions { d = 450, L_i = 65, D = 650, h = 100 },
            d500h100 = new AGS_dimensions { d = 500, L_i = 65, D = 700, h = 100 },
            d630h100 = new AGS_dimensions { d = 630, L_i = 65, D = 830, h = 100 };

        /// <summary>
        /// Each field name spells the d, h and L of its entry, e.g. d315h100l900 is the d315h100
        /// geometry at L = 900. L = 600 exists only for d up to 250 and for d315h50 and d400h50. L
        /// = 1200 is absent for d100h50, d125h50, d160h50, d200h100 and d250h100. Within each
        /// geometry, Mass and Price rise with L. Efektyvumas holds ints, not doubles, and readonly
        /// guards only the field, so these arrays can still be overwritten.
        /// </summary>
        public static readonly AGS_props
            d100h50l600 = new AGS_props { Dimensions = d100h50, L = 600, Efektyvumas = new int[] { 4, 8, 14, 26, 34, 41, 45, 25 }, BuhKodas = "354273002", Mass = 2.3, Price = 34 },
            d100h50l900 = new AGS_props { Dimensions = d100h50, L = 900, Efektyvumas = new int[] { 8, 11, 21, 33, 48, 50, 50, 28 }, BuhKodas = "354273006", Mass = 3.3, Price = 44 },

            d125h50l600 = new AGS_props { Dimensions = d125h50, L = 600, Efektyvumas = new int[] { 3, 6, 12, 22, 28, 37, 38, 22 }, BuhKodas = "354273012", Mass = 2.7, Price = 40 },
            d125h50l900 = new AGS_props { Dimensions = d125h50, L = 900, Efektyvumas = new int[] { 5, 9, 18, 30, 40, 48, 43, 24 }, BuhKodas = "354273016", Mass = 3.9, Price = 55 },

            d160h50l600 = new AGS_props { Dimensions = d160h50, L = 600, Efektyvumas = new int[] { 2, 5, 10, 18, 23, 33, 30, 19 }, BuhKodas = "354273022", Mass = 3.3, Price = 45 },
            d160h50l900 = new AGS_props { Dimensions = d160h50, L = 900, Efektyvumas = new int[] { 3, 8, 16, 27, 36, 47, 37, 21 }, BuhKodas = "354273026", Mass = 4.7, Price = 59 },

            d200h50l600 = new AGS_props { Dimensions = d200h50, L = 600, Efektyvumas = new int[] { 1, 4, 8, 13, 27, 26, 13, 12 }, BuhKodas = "354273037", Mass = 4.0, Price = 50 },
            d200h50l900 = new AGS_props { Dimensions = d200h50, L = 900, Efektyvumas = new int[] { 2, 7, 13, 24, 31, 44, 31, 20 }, BuhKodas = "354273042", Mass = 5.6, Price = 62 },
            d200h50l1200 = new AGS_props { Dimensions = d200h50, L = 1200, Efektyvumas = new int[] { 3, 7, 14, 30, 37, 46, 31, 21 }, BuhKodas = "354273046", Mass = 7.3, Price = 78 },

            d200h100l600 = new AGS_props { Dimensions = d200h100, L = 600, Efektyvumas = new int[] { 4, 7, 12, 15, 21, 31, 25, 18 }, BuhKodas = "354273052", Mass = 5.3, Price = 71 },
            d200h100l900 = new AGS_props { Dimensions = d200h100, L = 900, Efektyvumas = new int[] { 7, 10, 17, 21, 31, 41, 30, 20 }, BuhKodas = "354273056", Mass = 7.9, Price = 88 },

            d250h50l600 = new AGS_props { Dimensions = d250h50, L = 600, Efektyvumas = new int[] { 1, 2, 6, 14, 26, 14, 8, 7 }, BuhKodas = "354273202", Mass = 4.9, Price = 64 },
            d250h50l900 = new AGS_props { Dimensions = d250h50, L = 900, Efektyvumas = new int[] { 1, 6, 11, 21, 27, 39, 25, 19 }, BuhKodas = "354273062", Mass = 6.8, Price = 81 },
            d250h50l1200 = new AGS_props { Dimensions = d250h50, L = 1200, Efektyvumas = new int[] { 2, 6, 12, 27, 32, 40, 26, 20 }, BuhKodas = "354273066", Mass = 8.8, Price = 100 },

            d250h100l600 = new AGS_props { Dimensions = d250h100, L = 600, Efektyvumas = new int[] { 3, 5, 9, 12, 18, 26, 20, 17 }, BuhKodas = "354273072", Mass = 7.5, Price = 77 },
            d250h100l900 = new AGS_props { Dimensions = d250h100, L = 900, Efektyvumas = new int[] { 6, 8, 14, 17, 27, 36, 24, 20 }, BuhKodas = "354273076", Mass = 11.1, Price = 105 },

            d315h50l600 = new AGS_props { Dimensions = d315h50, L = 600, Efektyvumas = new int[] { 1, 3, 5, 12, 14, 17, 10, 10 }, BuhKodas = "354273080", Mass = 6.9, Price = 78 },
            d315h50l900 = new AGS_props { Dimensions = d315h50, L = 900, Efektyvumas = new int[] { 0, 5, 9, 18, 23, 32, 20, 18 }, BuhKodas = "354273082", Mass = 10.2, Price = 93 },
            d315h50l1200 = new AGS_props { Dimensions = d315h50, L = 1200, Efektyvumas = new int[] { 1, 5, 10, 24, 28, 34, 20, 19 }, BuhKodas = "354273086", Mass = 13.5, Price = 112 },

            d315h100l900 = new AGS_props { Dimensions = d315h100, L = 900, Efektyvumas = new int[] { 5, 7, 11, 14, 25, 28, 21, 18 }, BuhKodas = "354273092", Mass = 13.3, Price = 125 },
            d315h100l1200 = new AGS_props { Dimensions = d315h100, L = 1200, Efektyvumas = new int[] { 7, 9, 15, 18, 30, 35, 23, 18 }, BuhKodas = "354273096", Mass = 17.6, Price = 156 },

            d355h50l900 = new AGS_props { Dimensions = d355h50, L = 900, Efektyvumas = new int[] { 0, 5, 8, 17, 21, 28, 19, 18 }, BuhKodas = "354273100", Mass = 11.5, Price = 110 },
            d355h50l1200 = new AGS_props { Dimensions = d355h50, L = 1200, Efektyvumas = new int[] { 1, 5, 9, 23, 27, 31, 20, 19 }, BuhKodas = "354273101", Mass = 15.2, Price = 134 },

            d355h100l900 = new AGS_props { Dimensions = d355h100, L = 900, Efektyvumas = new int[] { 4, 6, 10, 13, 24, 24, 19, 17 }, BuhKodas = "706049982", Mass = 14.7, Price = 149 },
            d355h100l1200 = new AGS_props { Dimensions = d355h100, L = 1200, Efektyvumas = new int[] { 7, 8, 13, 16, 28, 29, 21, 17 }, BuhKodas = "354273418", Mass = 19.5, Price = 180 },

            d400h50l600 = new AGS_props { Dimensions = d400h50, L = 600, Efektyvumas = new int[] { 0, 2, 4, 11, 13, 14, 10, 9 }, BuhKodas = "354273222", Mass = 8.7, Price = 94 },
            d400h50l900 = new AGS_props { Dimensions = d400h50, L = 900, Efektyvumas = new int[] { 0, 4, 7, 15, 19, 23, 18, 17 }, BuhKodas = "354273102", Mass = 12.7, Price = 119 },
            d400h50l1200 = new AGS_props { Dimensions = d400h50, L = 1200, Efektyvumas = new int[] { 0, 4, 8, 21, 25, 28, 19, 18 }, BuhKodas = "354273106", Mass = 16.8, Price = 147 },

            d400h100l900 = new AGS_props { Dimensions = d400h100, L = 900, Efektyvumas = new int[] { 3, 5, 8, 11, 23, 19, 17, 15 }, BuhKodas = "354273112", Mass = 16.2, Price = 152 },
            d400h100l1200 = new AGS_props { Dimensions = d400h100, L = 1200, Efektyvumas = new int[] { 6, 7, 11, 14, 25, 23, 19, 15 }, BuhKodas = "354273116", Mass = 21.5, Price = 186 },

            d450h50l900 = new AGS_props { Dimensions = d450h50, L = 900, Efektyvumas = new int[] { 0, 5, 8, 16, 20, 26, 19, 18 }, BuhKodas = "354273355", Mass = 14.2, Price = 132 },
            d450h50l1200 = new AGS_props { Dimensions = d450h50, L = 1200, Efektyvumas = new int[] { 1, 5, 9, 22, 26, 30, 20, 19 }, BuhKodas = "x30951013", Mass = 18.7, Price = 159 },

            d450h100l900 = new AGS_props { Dimensions = d450h100, L = 900, Efektyvumas = new int[] { 3, 5, 8, 11, 21, 18, 17, 15 }, BuhKodas = "1074962", Mass = 17.9, Price = 168 },
            d450h100l1200 = new AGS_props { Dimensions = d450h100, L = 1200, Efektyvumas = new int[] { 6, 7, 11, 14, 23, 22, 18, 15 }, BuhKodas = "354273370", Mass = 23.6, Price = 220 },

            d500h50l900 = new AGS_props { Dimensions = d500h50, L = 900, Efektyvumas = new int[] { 1, 3, 5, 13, 15, 14, 13, 13 }, BuhKodas = "354273236", Mass = 15.6, Price = 148 },
            d500h50l1200 = new AGS_props { Dimensions = d500h50, L = 1200, Efektyvumas = new int[] { 2, 4, 6, 15, 20, 17, 15, 12 }, BuhKodas = "354273242", Mass = 20.6, Price = 180 },

            d500h100l900 = new AGS_props { Dimensions = d500h100, L = 900, Efektyvumas = new int[] { 3, 5, 7, 10, 18, 17, 16, 14 }, BuhKodas = "354273122", Mass = 19.5, Price = 183 },
            d500h100l1200 = new AGS_props { Dimensions = d500h100, L = 1200, Efektyvumas = new int[] { 5, 6, 10, 13, 21, 20, 17, 14 }, BuhKodas = "354273126", Mass = 25.8, Price = 225 },

            d630h50l900 = new AGS_props { Dimensions = d630h50, L = 900, Efektyvumas = new int[] { 1, 2, 4, 14, 11, 10, 13, 11 }, BuhKodas = "354273256", Mass = 19.2, Price = 194 },
            d630h50l1200 = new AGS_props { Dimensions = d630h50, L = 1200, Efektyvumas = new int[] { 2, 3, 6, 18, 16, 12, 14, 12 }, BuhKodas = "354273262", Mass = 25.4, Price = 218 },

            d630h100l900 = new AGS_props { Dimensions = d630h100, L = 900, Efektyvumas = new int[] { 2, 4, 6, 10, 13, 14, 14, 13 }, BuhKodas = "354273132", Mass = 23.8, Price = 216 },
            d630h100l1200 = new AGS_props { Dimensions = d630h100, L = 1200, Efektyvumas = new int[] { 4, 5, 9, 13, 17, 17, 14, 13 }, BuhKodas = "354273136", Mass = 31.5, Price = 295 };

    }
}
