/*
 * Holds min and max bounds for d, H, B and L, whose defaults match the extremes of
 * SilencerDataASGS: d 100 to 630, H 140 to 730, B 200 to 830 and L 600 to 1200.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencerParameters
{
    public class ParametersASGS : SilencerParameters
    {
        public int d_min { get; set; }                //int(100, 630, 100)
        public int d_max { get; set; }                //int(100, 630, 630)
        public int H_min { get; set; }                //int(140, 730, 140)
        public int H_max { get; set; }                //int(140, 730, 730)
        public int B_min { get; set; }                //int(200, 830, 200)
        public int B_max { get; set; }                //int(200, 830, 830)
        public int L_min { get; set; }                //int(600, 1200, 600)
        public int L_max { get; set; }                //int(600, 1200, 1200)
        /// <summary>
        /// Parameter order is d, L, H, B, which differs from the property order, so positional
        /// calls must follow this list; lower-case arguments feed the H_, B_ and L_ properties, and
        /// all values are stored without validation.
        /// </summary>
        public ParametersASGS(
            int d_min = 100, int d_max = 630,
            int l_min = 600, int l_max = 1200,
            int h_min = 140, int h_max = 730,
            int b_min = 200, int b_max = 830)
        {
            this.d_min = d_min;
            this.d_max = d_max;

            H_min = h_min;
            H_max = h_max;

            B_min = b_min;
            B_max = b_max;

            L_min = l_min;
            L_max = l_max;
        }
    }
}
