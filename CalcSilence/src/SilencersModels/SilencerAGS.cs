/*
 * Models a round silencer from an AGS_props record. The constructor turns the record's Efektyvumas
 * values into doubles and stores the inlet levels and flow rate. SetResults copies price and mass
 * and builds the caption. Calculate runs the base calculation, then sets a pressure drop from
 * FaceVelocity, which must be assigned before the call.
 */
using CalcSilence.Enums;
using CalcSilence.SilencersData;
using System;
using System.Linq;
using System.Text;

namespace CalcSilence.SilencersModels
{
	public class SilencerAGS : Silencer
	{
		public AGS_props Props { get; private set; }
		public SilencerAGS(AGS_props props, double[] lw1, Double q)
		{
			this.Props = props;
			this.SilencerAttenuation90 = this.Props.Efektyvumas.Select(s => (Double)s).ToArray();
			this.Lw1 = lw1;
			this.AirVolumeFlowrate = q;
			this.SilencerType = SilencerType.Round;
			this.SilencerModel = SilencerModel.AGS;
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
			sb.Append("AGS");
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
			// 10^(2·log10 v + c) equals v²·10^c; e.g. v = 5, d = 100, L = 1000 gives 25 · 0.205 ·
			// 1 + 1 ≈ 6.13, and a zero velocity collapses the drop to 1 since log10(0) is negative
			// infinity.
			this.PressureDrop = Math.Pow(10, 2 * Math.Log10(this.FaceVelocity) - 0.0034 * this.Props.Dimensions.d - 0.3478) * this.Props.L * 0.001 + 1;
		}
	}
}
