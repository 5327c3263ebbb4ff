/*
 * Holds min and max bounds for d and L; the defaults, d 315 to 630 and L 900 to 1200, span every
 * entry of SilencerDataAVSGS.
 */
namespace CalcSilence.SilencerParameters
{
    public class ParametersAVSGS : SilencerParameters
    {
        public int d_min { get; set; }                //int(315, 630, 315)
        public int d_max { get; set; }                //int(315, 630, 630)
        public int L_min { get; set; }                //int(900, 1200, 900)
        public int L_max { get; set; }                //int(900, 1200, 1200)
        /// <summary>
        /// Order is d then L; values are stored unchecked.
        /// </summary>
        public ParametersAVSGS(int d_min = 315, int d_max = 630, int l_min = 900, int l_max = 1200)
        {
            this.d_min = d_min;
            this.d_max = d_max;

            L_min = l_min;
            L_max = l_max;
        }
    }
}
