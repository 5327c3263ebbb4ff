using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	/// <summary>
	/// Selects rectangular silencers from a fixed catalogue list, filtered by diameter and length.
	/// </summary>
	public class SilencerSelectorAVSGS : SilencerSelector
	{
		private readonly System.Collections.Generic.List<AVSGS_props> AllSilencers = new System.Collections.Generic.List<AVSGS_props>
		                                                                            {
				                                                                            SilencerDataAVSGS.d315l1200, SilencerDataAVSGS.d315l900,
				                                                                            SilencerDataAVSGS.d400l1200, SilencerDataAVSGS.d400l900,
				                                                                            SilencerDataAVSGS.d500l1200, SilencerDataAVSGS.d500l900,
				                                                                            SilencerDataAVSGS.d630l1200, SilencerDataAVSGS.d630l900 
		                                                                            };

		public SilencerSelectorAVSGS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
			// Raises the lower channel velocity limit for this family to 1.
			MinAirChannelVelocity = 1;
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			throw new System.NotImplementedException();
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersAVSGS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			foreach (var m_silencer in AllSilencers.Where(m_silencer => m_silencer.Dimensions.d <= sp.d_max && m_silencer.Dimensions.d >= sp.d_min))
			{
				// Face velocity is taken over a round area of diameter d, scaled from mm² by
				// 1000000.
				u = 1000000 * AirVolumeFlowrate / (System.Math.PI * m_silencer.Dimensions.d * m_silencer.Dimensions.d / 4);
				if (m_silencer.L > sp.L_max || m_silencer.L < sp.L_min)
					continue;
				var var_duct = new SilencerAVSGS(m_silencer, Lw1, AirVolumeFlowrate);
				// Rejected sizes remain in the result with their ErrorCode as the reason.
				res.Add(var_duct);
				var_duct.FaceVelocity = u;
				// This family allows a face velocity up to 10, higher than the 6 used by the other
				// selectors.
				if (var_duct.FaceVelocity > 10)
				{
					var_duct.ErrorCode = ErrorCode.TooHighFaceVelocity;
					continue;
				}

				// Channel velocity through one passage of width 100, with the free width and
				// height being B and H less twice b and h.
				var_duct.ChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, 100, m_silencer.Dimensions.B - 2 * m_silencer.Dimensions.b, 1,
				                                                                   m_silencer.Dimensions.H - 2 * m_silencer.Dimensions.h);

				if (var_duct.ChannelVelocity < MinAirChannelVelocity)
				{
					var_duct.ErrorCode = ErrorCode.TooLowChannelVelocity;
					continue;
				}

				if (var_duct.ChannelVelocity > MaxAirChannelVelocity)
				{
					var_duct.ErrorCode = ErrorCode.TooHighChannelVelocity;
					continue;
				}

				// Calculate must precede the pressure, attenuation and total level checks.
				var_duct.Calculate();
				if (var_duct.PressureDrop > MaxPressure)
				{
					var_duct.ErrorCode = ErrorCode.TooHighPressureDrop;
					continue;
				}

				// Bands with a minimum attenuation of 0 or less are ignored.
				if (var_duct.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
				{
					var_duct.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				// A MaxLwA of 0 or less turns off the total level check.
				if (MaxLwA > 0 && var_duct.LwA2total > MaxLwA)
				{
					var_duct.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				var_duct.SetResults();
				// Stops once MaxSilencersCount error-free candidates have been collected.
				if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
					return res;
			}

			return res;
		}
	}
}
