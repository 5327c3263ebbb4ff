/*
 * Holds min and max bounds for d and h; the defaults, d 125 to 630 and h 50 to 100, cover exactly
 * the sizes listed in SilencerDataALGS.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencerParameters
{
    public class ParametersALGS : SilencerParameters
    {
        public int d_min { get; set; }                //int(125, 630, 125)
        public int d_max { get; set; }                //int(125, 630, 630)
        public int h_min { get; set; }                //int(50, 100, 50)
        public int h_max { get; set; }                //int(50, 100, 100)
        /// <summary>
        /// Arguments are stored unchecked, so a min above its max is kept as is.
        /// </summary>
        public ParametersALGS(int d_min = 125, int d_max = 630, int h_min = 50, int h_max = 100)
        {
            this.d_min = d_min;
            this.d_max = d_max;
            this.h_min = h_min;
            this.h_max = h_max;
        }
    }
}
