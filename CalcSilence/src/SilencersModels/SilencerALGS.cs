/*
 * Models a round silencer from an ALGS_props record, set up, priced and weighed like the AGS
 * model. Its caption holds a fixed 90 segment and no length. Its pressure drop adds a curve term,
 * driven by the ratio of R to d, to a velocity-squared term over an arc.
 */
using CalcSilence.Enums;
using CalcSilence.SilencersData;
using System;
using System.Linq;
using System.Text;

namespace CalcSilence.SilencersModels
{
	public class SilencerALGS : Silencer
	{
		public ALGS_props Props { get; private set; }
		public SilencerALGS(ALGS_props props, double[] lw1, Double q)
		{
			this.Props = props;
			this.SilencerAttenuation90 = this.Props.Efektyvumas.Select(s => (Double)s).ToArray();
			this.Lw1 = lw1;
			this.AirVolumeFlowrate = q;
			this.SilencerType = SilencerType.Round;
			this.SilencerModel = SilencerModel.ALGS;
		}
		public void SetResults()
		{
			SetCaption();
			SetPrice();
			SetMass();
		}
		private void SetCaption()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ALGS");
			sb.Append("-");
			sb.Append("90");
			sb.Append("-");
			sb.Append(this.Props.Dimensions.d);
			sb.Append("-");
			sb.Append(this.Props.Dimensions.h);
			sb.Append("-");
			sb.Append("M");
			this.CaptionPublic = sb.ToString();
		}
		private void SetPrice()
		{
			this.Price = this.Props.Price;
		}
		private void SetMass()
		{
			this.Mass = this.Props.Mass;
		}
		public override void Calculate()
		{
			base.Calculate();

			// Same velocity-squared law as a straight run, but over an arc of 0.5·π·R, a quarter
			// circle; R = 200 gives a run of about 314.
			Double tiesiPrijimt = Math.Pow(10, 2 * Math.Log10(this.FaceVelocity) - 0.0034 * this.Props.Dimensions.d - 0.3478) * 0.5 * Math.PI * this.Props.Dimensions.R * 0.001 + 1;

			Double springiantPrijim = 0.6 * this.FaceVelocity;
			// The casts force floating-point division; e.g. R = 200, d = 100 gives k = 2.
			Double k = (Double)this.Props.Dimensions.R / (Double)this.Props.Dimensions.d;
			// Cubic fit in k: for k = 2 it gives -0.052 + 0.481 - 1.264 + 1.117 ≈ 0.281; for k
			// above 5.55 a flat 0.2 replaces it.
			Double a = -0.0065 * Math.Pow(k, 3) + 0.1202 * Math.Pow(k, 2) - 0.6321 * k + 1.1165;
			if (k > 5.55)
			{
				a = 0.2;
			}
			Double kf = a * springiantPrijim;
			this.PressureDrop = tiesiPrijimt + kf;
		}
	}
}
