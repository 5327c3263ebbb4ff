using System;
using System.Linq;
using System.Text;

namespace CalcSilence
{
    /// <summary>
    /// Lookup tables by face size, each with ten rows of two values; the region heading names the
    /// fitting type for each table.
    /// </summary>
    internal static class SilencerDataSTS
    {
        #region 1-01 two-wall elbow, 2-02 reverting, 3-03 turn-55
        // B=100, H=100
        public static readonly double[,] STS100_100 = {
                     {0.005413376, 1.4303232},
                     {0.010826752, 2.8606464},
                     {0.014886784, 3.9333888},
                     {0.017593472, 4.6485504},
                     {0.01860848, 4.916736},
                     {0.018100976, 4.7826432},
                     {0.015394288, 4.0674816},
                     {0.009473408, 2.5030656},
                     {0.000298238, 0.623628571},
                     {0.000551702, 1.153776786}
                     };

        // B=150, H=150
        public static readonly double[,] STS150_150 = {
                     {0.004395464, 1.161370209},
                     {0.008790927, 2.322740419},
                     {0.012087525, 3.193768076},
                     {0.014285257, 3.774453181},
                     {0.015109406, 3.992210095},
                     {0.014697332, 3.883331638},
                     {0.0124996, 3.302646533},
                     {0.007692061, 2.032397867},
                     {0.000220262, 0.467646429},
                     {0.0004735, 1.005525}
                     };

        // B=200, H=200
        public static readonly double[,] STS200_200 = {
                     {0.003636821, 0.9609216},
                     {0.007273643, 1.9218432},
                     {0.010001259, 2.6425344},
                     {0.011819669, 3.1229952},
                     {0.012501573, 3.303168},
                     {0.012160621, 3.2130816},
                     {0.010342211, 2.7326208},
                     {0.006364437, 1.6816128},
                     {0.000148238, 0.303628571},
                     {0.000407589, 0.835066964}
                     };
        #endregion
    }

    public class SilencerASTS : Silencer
    {


        public CalcSilence.SilencersData.ASTS_props Props { get; private set; }

        public SilencerASTS(CalcSilence.SilencersData.ASTS_props props, double[] lw1, double q)
        {
            Props = props;
            // The ASTS model takes its per-band attenuation from the catalogue record in the same
            // way as ASGS.
            SilencerAttenuation90 = Props.Efektyvumas.Select(s => (double)s).ToArray();
            Lw1 = lw1;
            AirVolumeFlowrate = q;//m3/h
            SilencerType = Enums.SilencerType.RectangularRound;
            SilencerModel = Enums.SilencerModel.ASTS;
        }

        internal void SetResults()
        {
            SetCaption();
            SetPrice();
            SetMass();
        }

        private void SetCaption()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ASTS");
            sb.Append("-");
            sb.Append(Props.Dimensions.d);
            sb.Append("-");
            sb.Append(Props.L);
            // The caption takes the form ASTS-d-L-S, the same pattern as ASGS.
            sb.Append("-S");
            CaptionPublic = sb.ToString();
        }

        private void SetPrice()
        {
            Price = Props.Price;
        }

        private void SetMass()
        {
            Mass = Props.Mass;
        }

        // 2.5.5 apvalaus akustinio slopintuvo aerodinaminio pasipriesinimo skaiciavimas, Pa;
        // ∆P = 0,109136 X [10-1 G / P]5.02 . q1.9 .[1/2119].1.9 . [10-3 l / G].Xl . g . 249 . 3.28
        // kur:  ∆P – akustinio slopintuvo aerodinaminis pasipriešinimas, Pa;
        //       G – akustinio slopintuvo diametras, mm;
        //       g – slopintuvo plokštės storis, mm;
        //       Xl – koeficientas, kurio reikšmę lemia slopintuvo plokštės gofravimas ir jo skaičius: parenkamas pagal lentelę;
        //       l – akustinio slopintuvo ilgis, mm.
        public override void Calculate()
        {
            // Lw2 and SilencerAttenuation must be set before the selector compares them against
            // its limits.
            base.Calculate();

            double d = Props.Dimensions.d;
            double l = Props.L;
            // The formula uses the diameter in inches (d / 25.4) and has the form q^1.9 / d^5.02,
            // so doubling the diameter lowers delta_p by a factor of about 32.
            double delta_p = Math.Pow(AirVolumeFlowrate * 2119.0, 1.9) * 0.109136 / Math.Pow(d / 25.4, 5.02) * 249 * 3.28;
            // delta_p is the loss over 100 m of duct (249 Pa per inch of water, 3.28 ft per m), so
            // 0.01 takes it per metre of length, then 1 Pa is added; the setter enforces 1 Pa too.
            PressureDrop = 0.001 * l * 0.01 * delta_p + 1;
        }
    }
}
