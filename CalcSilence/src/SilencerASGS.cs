using System;
using System.Linq;
using System.Text;

namespace CalcSilence
{
    public class SilencerASGS : Silencer
    {
        public CalcSilence.SilencersData.ASGS_props Props { get; private set; }

        public SilencerASGS(CalcSilence.SilencersData.ASGS_props props, double[] lw1, double q)
        {
            Props = props;
            // The catalogue attenuation values are converted to doubles once here, and Calculate
            // applies them to the octave-band spectrum.
            SilencerAttenuation90 = Props.Efektyvumas.Select(s => (double)s).ToArray();
            // Assigning Lw1 through its property also recomputes LwA1total, which AttenuationTotal
            // is later based on.
            Lw1 = lw1;
            AirVolumeFlowrate = q;//m3/h
            SilencerType = Enums.SilencerType.RectangularRound;
            SilencerModel = Enums.SilencerModel.ASGS;
        }

        internal void SetResults()
        {
            // Runs only for a model that has passed every limit, so rejected models keep no
            // caption, price or mass.
            SetCaption();
            SetPrice();
            SetMass();
        }

        private void SetCaption()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ASGS");
            sb.Append("-");
            sb.Append(Props.Dimensions.d);
            sb.Append("-");
            sb.Append(Props.L);
            sb.Append("-S");
            // For example, d = 200 and L = 900 give the caption ASGS-200-900-S.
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

        // aerodinaminio pasipriešinimo (slėgio nuostolių) skaičiavimo formulės taikomos:
        // -   kai oro greitis rėmo pjūvyje yra 1 ÷ 10 m/s, un = q/S;
        // -   kai oro greitis kanale priklauso nuo kanalo laisvo pjūvio, m/s, uk= q/Sk.
        // Bendras aerodinaminis pasipriešinimas skaičiuojamas pagal formulę:
        // ∆P = ∆Pk + ∆Pc, Pa, (4.6)
        // kur:  ∆Pk – aerodinaminis pasipriešinimas kanale, Pa;
        // ∆Pc – aerodinaminis pasipriešinimas rėme, Pa
        // akustinio slopintuvo aerodinaminio pasipriešinimo kanale skaičiavimas, Pa;
        // ∆Pk=10,lg(uk)-0,0034d-0,3478.l, Pa, (4.7)
        // kur l – akustinio slopintuvo ilgis, mm.
        // apvalaus akustinio slopintuvo aerodinaminio pasipriešinimo rėme skaičiavimas, Pa; (taikoma uk = 1 ÷ 10 m/s)
        // ∆Pc=0,6.un.(1-π.d2/4Bb-Hh)2, Pa, (4.8
        //       un=q/b.B, m/s, (4.10) 
        public override void Calculate()
        {
            // The base step fills Lw2 and SilencerAttenuation first, and the selector's filters
            // depend on those values.
            base.Calculate();

            // aerodinaminis pasipriešinimas kanale, Pa;
            double pk = Math.Pow(10, 2 * Math.Log10(ChannelVelocity) - 0.0034 * Props.Dimensions.d - 0.3478) * Props.L / 1000.0 + 1;
            // aerodinaminio pasipriešinimo rėme skaičiavimas, Pa; (taikoma uk = 1 ÷ 10 m/s)
            double un = 0.6 * ChannelVelocity;
            // The free area is (B - 2b)(H - 2h); if it is zero, the division yields infinity or
            // NaN.
            double pc = Math.Pow(1 - ((Math.PI * Props.Dimensions.d * Props.Dimensions.d) / (4 * (Props.Dimensions.B - 2 * Props.Dimensions.b) * (Props.Dimensions.H - 2 * Props.Dimensions.h))), 2) * un;
            // The PressureDrop setter raises any total below 1 Pa to 1 Pa.
            PressureDrop = pk + pc;
        }
    }
}
