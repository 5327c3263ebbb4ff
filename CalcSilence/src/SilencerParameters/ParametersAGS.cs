/*
 * Holds lower and upper bounds for three integer dimensions, d, L and h, as publicly settable
 * properties, with one constructor whose defaults span each full noted range.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencerParameters
{
    public class ParametersAGS : SilencerParameters
    {
        public int d_min { get; set; }                //int(100, 630, 100)
        public int d_max { get; set; }                //int(100, 630, 630)
        public int L_min { get; set; }                //int(600, 1200, 600)
        public int L_max { get; set; }                //int(600, 1200, 1200)
        public int h_min { get; set; }                //int(50, 100, 50)
        public int h_max { get; set; }                //int(50, 100, 100)
        /// <summary>
        /// Positional callers must pass d, then L, then h; values are stored as passed, and nothing
        /// compares a min with its max.
        /// </summary>
        public ParametersAGS(int d_min = 100, int d_max = 630, int l_min = 600, int l_max = 1200, int h_min = 50, int h_max = 100)
        {
            this.d_min = d_min;
            this.d_max = d_max;
            this.h_min = h_min;
            this.h_max = h_max;
            L_min = l_min;
            L_max = l_max;
        }
    }
}
