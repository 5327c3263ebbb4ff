/*
 * Mirrors ParametersSLHS member for member: min and max bounds for B, H, A and N with the same
 * defaults, plus CasingMaterial and SuppElementMaterial values fixed at construction by private
 * setters.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencerParameters
{
    public class ParametersSLVS : SilencerParameters
    {
        public CasingMaterial CasingMaterial { get; private set; } //enum(CasingMaterial)
        public SuppElementMaterial SuppElementMaterial { get; private set; }   //enum(SuppElementMaterial)

        public int B_min { get; set; }                //int(200, 2450, 200)
        public int B_max { get; set; }                //int(200, 2450, 2450)
        public int H_min { get; set; }                //int(200, 2400, 200)
        public int H_max { get; set; }                //int(200, 2400, 2400)
        public int A_min { get; set; }                //int(100, 200, 100)
        public int A_max { get; set; }                //int(100, 200, 200)
        /// <summary>
        /// No range is noted for N_max, and its default of 0 lies below N_min's default of 1; the
        /// constructor keeps both unchanged.
        /// </summary>
        public int N_min { get; set; }                //int(1, int.MaxValue, 1)
        public int N_max { get; set; }

        /// <summary>
        /// Materials default to ZinkBody and RockWool and cannot be reassigned from outside the
        /// class afterwards, so choose them in this call.
        /// </summary>
        public ParametersSLVS(
            int b_min = 200, int b_max = 2450, 
            int h_min = 200, int h_max = 2400, 
            int a_min = 100, int a_max = 200, 
            int n_min = 1, int n_max = 0,
            CasingMaterial casingMaterial = Enums.CasingMaterial.ZinkBody,
            SuppElementMaterial suppElementMaterial = Enums.SuppElementMaterial.RockWool)
        {
            B_min = b_min;
            B_max = b_max;

            H_min = h_min;
            H_max = h_max;

            A_min = a_min;
            A_max = a_max;

            N_min = n_min;
            N_max = n_max;

            CasingMaterial = casingMaterial;
            SuppElementMaterial = suppElementMaterial;
        }
    }
}
