/*
 * Lists the SPS sizes, keyed by height H rather than diameter. Seven private dimension records
 * each give a height and an allowed width span from B_min to B_max. Three public props entries per
 * height add a length L of 650, 950 or 1250, an eight-value Efektyvumas array and a factor k.
 * Unlike the other tables, these entries hold no BuhKodas, mass or price, and each is read by a
 * field name that encodes H and L.
 */
namespace CalcSilence.SilencersData
{
    /// <summary>
    /// Dimension fields precede the props because static initializers run in textual order; if the
    /// order were reversed, each Dimensions would take that field's default value.
    /// </summary>
    internal static class SilencerDataSPS
    {
        /// <summary>
        /// Width here is a range, not a single value: an SPS of height 150 may have any B from 200
        /// to 1000.
        /// </summary>
        private static readonly SPS_dimensions h150 = new SPS_dimensions { B_min = 200, B_max = 1000, H = 150 };
        private static readonly SPS_dimensions h200 = new SPS_dimensions { B_min = 250, B_max = 1000, H = 200 };
        /// <summary>
        /// B_max is 1000 for heights 150 and 200 and 1200 from 250 upward, while B_min climbs from
        /// 200 to 600; heights 300 and 350 share B_min 400.
        /// </summary>
        private static readonly SPS_dimensions h250 = new SPS_dimensions { B_min = 300, B_max = 1200, H = 250 };
        private static readonly SPS_dimensions h300 = new SPS_dimensions { B_min = 400, B_max = 1200, H = 300 };
        private static readonly SPS_dimensions h350 = new SPS_dimensions { B_min = 400, B_max = 1200, H = 350 };
        private static readonly SPS_dimensions h400 = new SPS_dimensions { B_min = 500, B_max = 1200, H = 400 };
        /// <summary>
        /// Together the records span B 200 to 1200 and H 150 to 500, the defaults of ParametersSPS.
        /// </summary>
        private static readonly SPS_dimensions h500 = new SPS_dimensions { B_min = 600, B_max = 1200, H = 500 };

        /// <summary>
        /// k is a double set per entry, not derived from other fields; across the table it rises
        /// with L at a fixed H (0.87, 0.98, 1.12 for H 150) and falls as H grows at a fixed L.
        /// </summary>
        public static readonly SPS_props h150l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 19,14,14,19,33,29,22,19 },
            L = 650,
            Dimensions = h150,
            k = 0.87
        };

        public static readonly SPS_props h150l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 21,16,17,22,37,32,25,21 },
            L = 950,
            Dimensions = h150,
            k = 0.98
        };

        public static readonly SPS_props h150l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 22,18,19,26,41,36,28,22 },
            L = 1250,
            Dimensions = h150,
            k = 1.12
        };

        /// <summary>
        /// The size in new int[8] must equal the count of listed values, so a row with seven or
        /// nine values would not compile.
        /// </summary>
        public static readonly SPS_props h200l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 11,10,10,12,16,23,15,11 },
            L = 650,
            Dimensions = h200,
            k = 0.77
        };

        public static readonly SPS_props h200l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 14,13,12,15,22,26,20,16 },
            L = 950,
            Dimensions = h200,
            k = 0.87
        };

        public static readonly SPS_props h200l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 17,17,15,19,28,34,24,20 },
            L = 1250,
            Dimensions = h200,
            k = 0.99
        };

        public static readonly SPS_props h250l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 16,15,15,20,28,27,21,16 },
            L = 650,
            Dimensions = h250,
            k = 0.68
        };

        public static readonly SPS_props h250l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 19,17,18,24,33,32,26,22 },
            L = 950,
            Dimensions = h250,
            k = 0.76
        };

        public static readonly SPS_props h250l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 21,20,22,29,36,36,28,23 },
            L = 1250,
            Dimensions = h250,
            k = 0.87
        };

        public static readonly SPS_props h300l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 13,14,14,20,21,25,20,16 },
            L = 650,
            Dimensions = h300,
            k = 0.57
        };

        public static readonly SPS_props h300l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 17,16,17,23,25,31,25,20 },
            L = 950,
            Dimensions = h300,
            k = 0.64
        };

        public static readonly SPS_props h300l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 19,19,21,27,29,35,29,22 },
            L = 1250,
            Dimensions = h300,
            k = 0.73
        };

        public static readonly SPS_props h350l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 13,13,10,13,20,24,16,13 },
            L = 650,
            Dimensions = h350,
            k = 0.47
        };

        public static readonly SPS_props h350l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 15,14,12,15,24,32,22,19 },
            L = 950,
            Dimensions = h350,
            k = 0.53
        };

        public static readonly SPS_props h350l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 17,16,14,18,28,38,27,22 },
            L = 1250,
            Dimensions = h350,
            k = 0.6
        };

        /// <summary>
        /// At L 650, k falls from 0.87 for H 150 to 0.37 here and 0.32 for H 500.
        /// </summary>
        public static readonly SPS_props h400l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 13,13,9,11,21,26,18,14 },
            L = 650,
            Dimensions = h400,
            k = 0.37
        };

        public static readonly SPS_props h400l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 15,14,11,13,25,30,23,20 },
            L = 950,
            Dimensions = h400,
            k = 0.42
        };

        public static readonly SPS_props h400l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 16,15,14,16,29,36,27,23 },
            L = 1250,
            Dimensions = h400,
            k = 0.48
        };

        public static readonly SPS_props h500l650 = new SPS_props
        {
            Efektyvumas = new int[8] { 14,14,13,20,21,28,23,19 },
            L = 650,
            Dimensions = h500,
            k = 0.32
        };

        public static readonly SPS_props h500l950 = new SPS_props
        {
            Efektyvumas = new int[8] { 16,16,17,25,28,34,29,23 },
            L = 950,
            Dimensions = h500,
            k = 0.36
        };

        /// <summary>
        /// This last entry, H 500 at L 1250, has the lowest k among the 1250 entries, 0.41, against
        /// 1.12 for H 150.
        /// </summary>
        public static readonly SPS_props h500l1250 = new SPS_props
        {
            Efektyvumas = new int[8] { 19,18,19,31,34,40,35,27 },
            L = 1250,
            Dimensions = h500,
            k = 0.41
        };
    }
}
