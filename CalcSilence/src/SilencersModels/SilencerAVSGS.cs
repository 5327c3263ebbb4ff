/*
 * Models a rectangular-to-round silencer from an AVSGS_props record; its caption holds d, L and a
 * trailing S, with no h. Calculate sums three pressure terms, all from ChannelVelocity. The first
 * is a straight-run term over L. The second depends on how much of the inner rectangle the round d
 * fills. The third is a suppression-based term like the AVGS one, but sized on the inner width B −
 * 2b.
 */
using CalcSilence.Enums;
using CalcSilence.SilencersData;
using System;
using System.Linq;
using System.Text;

namespace CalcSilence.SilencersModels
{
	public class SilencerAVSGS : Silencer
	{
		public AVSGS_props Props { get; private set; }
		public SilencerAVSGS(AVSGS_props props, double[] lw1, Double q)
		{
			this.Props = props;
			this.SilencerAttenuation90 = this.Props.Efektyvumas.Select(s => (Double)s).ToArray();
			this.Lw1 = lw1;
			this.AirVolumeFlowrate = q;
			this.SilencerType = SilencerType.RectangularRound;
			this.SilencerModel = SilencerModel.AVSGS;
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
			sb.Append("AVSGS");
			sb.Append("-");
			sb.Append(this.Props.Dimensions.d);
			sb.Append("-");
			sb.Append(this.Props.L);
			sb.Append("-");
			sb.Append("S");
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
			Double tiesiPrijimt = Math.Pow(10, 2 * Math.Log10(this.ChannelVelocity) - 0.0034 * this.Props.Dimensions.d - 0.3478) * this.Props.L * 0.001 + 1;

			Double springiantPrijim = 0.6 * this.ChannelVelocity;
			// rodiklis = (1 − circle area of d / inner area (B−2b)(H−2h))²; e.g. d = 200 in a 300
			// × 300 inner section gives (1 − 31416/90000)² ≈ 0.42.
			Double rodiklis = Math.Pow(1 - Math.PI / 4 * this.Props.Dimensions.d * this.Props.Dimensions.d / ((this.Props.Dimensions.B - 2 * this.Props.Dimensions.b) * (this.Props.Dimensions.H - 2 * this.Props.Dimensions.h)), 2);
			Double kf = rodiklis * springiantPrijim;
			// PressureDrop is set here and raised again below, so the final value is the sum of
			// all three terms.
			this.PressureDrop = tiesiPrijimt + kf;
			Int32 korL = this.Props.L - 100;
			// kf is reused: element 8 of the suppression array for the length beyond 100, times
			// v², times the squared Koeficientasf of the inner width.
			kf = AcousticCalculations.GetSuppressionsStandardSTS(100, korL)[8] * Math.Pow(this.ChannelVelocity, 2) * Math.Pow(AcousticCalculations.Koeficientasf(this.Props.Dimensions.B - 2 * this.Props.Dimensions.b, 100, 1), 2);
			kf = kf * 0.8;
			this.PressureDrop = this.PressureDrop + kf;
		}
	}
}
