/*
 * Models a round silencer from an AVGS_props record, with the same setup, caption layout, price
 * and mass handling as the AGS model. Its Calculate drives both pressure-drop terms from
 * ChannelVelocity rather than FaceVelocity, so that value must be set before the call.
 */
using CalcSilence.Enums;
using CalcSilence.SilencersData;
using System;
using System.Linq;
using System.Text;

namespace CalcSilence.SilencersModels
{
	public class SilencerAVGS : Silencer
	{
		public AVGS_props Props { get; private set; }
		public SilencerAVGS(AVGS_props props, double[] lw1, Double q)
		{
			this.Props = props;
			this.SilencerAttenuation90 = this.Props.Efektyvumas.Select(s => (Double)s).ToArray();
			this.Lw1 = lw1;
			this.AirVolumeFlowrate = q;
			this.SilencerType = SilencerType.Round;
			this.SilencerModel = SilencerModel.AVGS;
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
			sb.Append("AVGS");
			sb.Append("-");
			sb.Append(this.Props.Dimensions.d);
			sb.Append("-");
			sb.Append(this.Props.Dimensions.h);
			sb.Append("-");
			sb.Append(this.Props.L);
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
			// Velocity-squared term over length L; a zero ChannelVelocity collapses it to 1
			// because log10(0) is negative infinity.
			Double tiesiPrijimt = Math.Pow(10, 2 * Math.Log10(this.ChannelVelocity) - 0.0034 * this.Props.Dimensions.d - 0.3478) * this.Props.L * 0.001 + 1;
			// Length beyond the first 100, passed on as the second argument; e.g. L = 600 gives
			// 500.
			Int32 korL = this.Props.L - 100;
			// Element 8 of the returned suppression array, times v², times the square of
			// Koeficientasf taken at 0.7·d; the next line scales the whole term by 0.8.
			Double kf = AcousticCalculations.GetSuppressionsStandardSTS(100, korL)[8] * Math.Pow(this.ChannelVelocity, 2) * Math.Pow(AcousticCalculations.Koeficientasf(this.Props.Dimensions.d * 0.7, 100, 1), 2);
			kf = kf * 0.8;
			this.PressureDrop = tiesiPrijimt + kf;
		}
	}
}
