/*
 * Selects round silencers from a fixed catalogue for a given air flow and sound power spectrum.
 * GetSilencersList narrows the catalogue by diameter, length, width and height ranges. It then
 * checks face velocity, pressure drop, per-band attenuation and total A-weighted level in that
 * order. Entries that fail those checks keep an ErrorCode and stay in the returned list.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorASTS : SilencerSelector
	{
		/// <summary>
		/// Scanned in this order, smallest diameter first, so an early stop at MaxSilencersCount
		/// keeps the smaller models.
		/// </summary>
		private readonly System.Collections.Generic.List<ASTS_props> AllSilencers = new System.Collections.Generic.List<ASTS_props>
		                                                                            {
				                                                                            SilencerDataASTS.d100l600, SilencerDataASTS.d100l900, 
				                                                                            SilencerDataASTS.d125l600, SilencerDataASTS.d125l900, SilencerDataASTS.d125l1200, 
				                                                                            SilencerDataASTS.d160l600, SilencerDataASTS.d160l900, SilencerDataASTS.d160l1200, 
				                                                                            SilencerDataASTS.d200l600, SilencerDataASTS.d200l900, SilencerDataASTS.d200l1200, 
				                                                                            SilencerDataASTS.d250l600, SilencerDataASTS.d250l900, SilencerDataASTS.d250l1200, 
				                                                                            SilencerDataASTS.d315l600, SilencerDataASTS.d315l900, SilencerDataASTS.d315l1200
		                                                                            };

		public SilencerSelectorASTS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
			// For this type the lower bound is compared with face velocity, because no channel
			// velocity is computed here.
			MinAirChannelVelocity = 1;
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			throw new System.NotImplementedException();
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersASTS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			foreach (var silencer in AllSilencers.Where(silencer => silencer.Dimensions.d <= sp.d_max && silencer.Dimensions.d >= sp.d_min))
			{
				// Flow is divided by the circular section π·d²/4 and scaled by 1,000,000: d = 200
				// gives 31,416, so a flow of 0.1 yields about 3.18.
				u = 1000000 * AirVolumeFlowrate / (System.Math.PI * silencer.Dimensions.d * silencer.Dimensions.d / 4);
				// Size failures are skipped before Add, so they never appear in the result.
				if (silencer.L > sp.L_max || silencer.L < sp.L_min ||
						silencer.Dimensions.B > sp.B_max || silencer.Dimensions.B < sp.B_min ||
						silencer.Dimensions.H > sp.H_max || silencer.Dimensions.H < sp.H_min)
					continue;
				var newS = new SilencerASTS(silencer, Lw1, AirVolumeFlowrate);
				res.Add(newS);
				newS.FaceVelocity = u;
				if (newS.FaceVelocity > 6)
				{
					newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
					continue;
				}

				if (newS.FaceVelocity < MinAirChannelVelocity)
				{
					newS.ErrorCode = ErrorCode.TooLowChannelVelocity;
					continue;
				}

				newS.Calculate();
				if (newS.PressureDrop > MaxPressure)
				{
					newS.ErrorCode = ErrorCode.TooHighPressureDrop;
					continue;
				}

				// Fails if any band is below a positive required minimum. MinAttenuations is read
				// by band index, so it must be at least as long as SilencerAttenuation.
				if (newS.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
				{
					newS.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				// A MaxLwA of zero or less turns this limit off; exceeding it reuses the
				// attenuation error code.
				if (MaxLwA > 0 && newS.LwA2total > MaxLwA)
				{
					newS.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
					continue;
				}

				newS.SetResults();
				// Returns once the count of accepted entries reaches MaxSilencersCount; otherwise
				// the whole filtered catalogue is tried.
				if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
					return res;
			}

			return res;
		}
	}
}
