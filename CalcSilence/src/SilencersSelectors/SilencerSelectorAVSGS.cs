/*
 * Selects round silencers from a fixed catalogue of four diameters in two lengths.
 * GetSilencersList filters by diameter and length and checks face velocity against 10. It then
 * computes channel velocity from the catalogue's B, b, H and h dimensions. Finally it runs the
 * acoustic calculation and the pressure, attenuation and A-weighted level checks. Failing entries
 * remain in the list with their ErrorCode.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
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
			// Replaces the base lower channel-velocity bound with 1 for this type.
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
			foreach (var silencer in AllSilencers.Where(silencer => silencer.Dimensions.d <= sp.d_max && silencer.Dimensions.d >= sp.d_min))
			{
				// Face velocity still uses the circular section π·d²/4, while the channel velocity
				// below uses rectangular dimensions.
				u = 1000000 * AirVolumeFlowrate / (System.Math.PI * silencer.Dimensions.d * silencer.Dimensions.d / 4);
				if (silencer.L > sp.L_max || silencer.L < sp.L_min)
					continue;
				var newS = new SilencerAVSGS(silencer, Lw1, AirVolumeFlowrate);
				res.Add(newS);
				newS.FaceVelocity = u;
				// This type allows face velocity up to 10, above the 6 used by the other round
				// selectors.
				if (newS.FaceVelocity > 10)
				{
					newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
					continue;
				}

				// Passes B − 2b and H − 2h in the width and height positions, with 100 as the a
				// argument and 1 as n, in the (flow, a, b, n, h) order the rectangular selectors
				// use. For example, B = 500 and b = 50 give 400.
				newS.ChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, 100, silencer.Dimensions.B - 2 * silencer.Dimensions.b, 1,
				                                                                   silencer.Dimensions.H - 2 * silencer.Dimensions.h);

				if (newS.ChannelVelocity < MinAirChannelVelocity)
				{
					newS.ErrorCode = ErrorCode.TooLowChannelVelocity;
					continue;
				}

				if (newS.ChannelVelocity > MaxAirChannelVelocity)
				{
					newS.ErrorCode = ErrorCode.TooHighChannelVelocity;
					continue;
				}

				newS.Calculate();
				if (newS.PressureDrop > MaxPressure)
				{
					newS.ErrorCode = ErrorCode.TooHighPressureDrop;
					continue;
				}

				// Rejects the entry when any band with a positive minimum falls short of it.
				if (newS.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
				{
					newS.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				if (MaxLwA > 0 && newS.LwA2total > MaxLwA)
				{
					newS.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				newS.SetResults();
				// Stops once MaxSilencersCount entries have passed every check.
				if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
					return res;
			}

			return res;
		}
	}
}
