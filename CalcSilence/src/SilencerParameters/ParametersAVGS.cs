/*
 * Holds min and max bounds for d and L; the defaults, d 315 to 800 and L 900 to 1200, span every
 * size and length in SilencerDataAVGS.
 */
namespace CalcSilence.SilencerParameters
{
    public class ParametersAVGS : SilencerParameters
    {
        public int d_min { get; set; }                //int(315, 800, 315)
        public int d_max { get; set; }                //int(315, 800, 800)
        public int L_min { get; set; }                //int(900, 1200, 900)
        public int L_max { get; set; }                //int(900, 1200, 1200)
        /// <summary>
        /// Order is d then L; values are stored without range checks.
        /// </summary>
        public ParametersAVGS(int d_min = 315, int d_max = 800, int l_min = 900, int l_max = 1200)
        {
            this.d_min = d_min;
            this.d_max = d_max;
            L_min = l_min;
            L_max = l_max;
        }
    }
}
