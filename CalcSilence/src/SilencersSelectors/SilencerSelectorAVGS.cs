/*
 * Selects round silencers with an internal insert from a fixed catalogue. GetSilencersList filters
 * by diameter and length and rejects entries whose face velocity is over 6. It then derives
 * channel velocity from the section left after removing the insert area and checks it against both
 * channel limits. Only after that does it run the acoustic calculation and the pressure,
 * attenuation and A-weighted level checks. Rejected entries stay in the list with their ErrorCode.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorAVGS : SilencerSelector
	{
		/// <summary>
		/// Ordered by diameter, with the 1200 length before the 900 for each, which fixes the order
		/// of results and which ones an early stop keeps.
		/// </summary>
		private readonly System.Collections.Generic.List<AVGS_props> AllSilencers = new System.Collections.Generic.List<AVGS_props>
		                                                                            {
				                                                                            SilencerDataAVGS.d315l1200, SilencerDataAVGS.d315l900, 
				                                                                            SilencerDataAVGS.d400l1200, SilencerDataAVGS.d400l900,
				                                                                            SilencerDataAVGS.d500l1200, SilencerDataAVGS.d500l900,
				                                                                            SilencerDataAVGS.d630l1200, SilencerDataAVGS.d630l900,
				                                                                            SilencerDataAVGS.d710l1200, SilencerDataAVGS.d710l900, 
				                                                                            SilencerDataAVGS.d800l1200, SilencerDataAVGS.d800l900
		                                                                            };

		public SilencerSelectorAVGS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			throw new System.NotImplementedException();
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersAVGS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			foreach (var silencer in AllSilencers.Where(silencer => silencer.Dimensions.d <= sp.d_max && silencer.Dimensions.d >= sp.d_min))
			{
				// Face velocity is taken over the full section π·d²/4; d = 315 gives about 77,931.
				u = 1000000 * AirVolumeFlowrate / (System.Math.PI * silencer.Dimensions.d * silencer.Dimensions.d / 4);
				if (silencer.L > sp.L_max || silencer.L < sp.L_min)
					continue;
				var newS = new SilencerAVGS(silencer, Lw1, AirVolumeFlowrate);
				res.Add(newS);
				newS.FaceVelocity = u;
				if (u > 6)
				{
					newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
					continue;
				}

				// Math.Asin needs 100/d within [-1, 1], so a d below 100 would give NaN; every
				// catalogue diameter here is 315 or more. For d = 315 the angle is about 0.646.
				var arc_level = 2 * System.Math.Asin(100.0 / silencer.Dimensions.d); //central angle of the insert in radians
				var s_sec = System.Math.Pow(0.5 * silencer.Dimensions.d, 2) * System.Math.Sin(arc_level) + (arc_level * System.Math.Pow(silencer.Dimensions.d, 2) / 4); //square of the arc sector
				// For d = 315, s_sec is about 30,960, leaving about 46,970 of the 77,931 full
				// section, so channel velocity comes out roughly 1.66 times face velocity.
				newS.ChannelVelocity = 1000000 * AirVolumeFlowrate / (System.Math.PI * silencer.Dimensions.d * silencer.Dimensions.d / 4 - s_sec);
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

				// Bands with a zero or negative minimum are ignored; any other band short of its
				// minimum rejects the entry.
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
				// Exits early once accepted entries reach MaxSilencersCount; otherwise every
				// filtered entry is tried.
				if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
					return res;
			}

			return res;
		}
	}
}
