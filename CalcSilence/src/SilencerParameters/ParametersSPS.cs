/*
 * Holds min and max bounds for B, H and L, whose defaults match the extremes of SilencerDataSPS: B
 * 200 to 1200, H 150 to 500, L 650 to 1250.
 */
namespace CalcSilence.SilencerParameters
{
    public class ParametersSPS : SilencerParameters
    {
        public int B_min { get; set; }                //int(200, 1200, 200); // siauriausias 1200-ojo gabarito silencer'is
        public int B_max { get; set; }                //int(200, 1200, 1200); // platiausias 1200-ojo gabarito silencer'is
        public int H_min { get; set; }                //int(150, 500, 150);  // zemiausias
        public int H_max { get; set; }                //int(150, 500, 500);   // auksciausias
        public int L_min { get; set; }                //int(650, 1250, 650);
        public int L_max { get; set; }                //int(650, 1250, 1250);

        /// <summary>
        /// Argument order is B, H, L, and each value is stored without validation.
        /// </summary>
        public ParametersSPS(int b_min= 200, int b_max = 1200, int h_min = 150, int h_max = 500, int l_min = 650, int l_max = 1250)
        {
            B_min = b_min;
            B_max = b_max;
            H_min = h_min;
            H_max = h_max;
            L_min = l_min;
            L_max = l_max;
        }
    }
}
