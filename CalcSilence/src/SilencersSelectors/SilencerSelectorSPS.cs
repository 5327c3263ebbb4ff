/*
 * Selects silencers whose height and length come from a catalogue and whose width is swept. For
 * each catalogue model, GetSilencersList tries widths from B_min to B_max in steps of 50. Each
 * width is checked for face velocity, then against the model's allowed width and the requested
 * size ranges, then for channel velocity, pressure drop, attenuation and A-weighted level. Only
 * entries passing every check are added, so rejected entries are not returned.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersData;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorSPS : SilencerSelector
	{
		/// <summary>
		/// Scanned model by model in this order, with all widths of one model tried before the
		/// next.
		/// </summary>
		private readonly System.Collections.Generic.List<SPS_props> AllSilencers = new System.Collections.Generic.List<SPS_props>
		                                                                           {
				                                                                           SilencerDataSPS.h150l1250, SilencerDataSPS.h150l650, SilencerDataSPS.h150l950, 
				                                                                           SilencerDataSPS.h200l1250, SilencerDataSPS.h200l650, SilencerDataSPS.h200l950, 
				                                                                           SilencerDataSPS.h250l1250, SilencerDataSPS.h250l650, SilencerDataSPS.h250l950, 
				                                                                           SilencerDataSPS.h300l1250, SilencerDataSPS.h300l650, SilencerDataSPS.h300l950, 
				                                                                           SilencerDataSPS.h350l1250, SilencerDataSPS.h350l650, SilencerDataSPS.h350l950, 
				                                                                           SilencerDataSPS.h400l1250, SilencerDataSPS.h400l650, SilencerDataSPS.h400l950, 
				                                                                           SilencerDataSPS.h500l1250, SilencerDataSPS.h500l650, SilencerDataSPS.h500l950 
		                                                                           };

		public SilencerSelectorSPS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
			AirVolumeFlowrate = q;
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			throw new System.NotImplementedException();
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersSPS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			foreach (var silencer in AllSilencers)
			{
				for (var i = sp.B_min; i <= sp.B_max; i += 50)
				{
					var newS = new SilencerSPS(silencer, Lw1, AirVolumeFlowrate, i);
					// Face velocity is taken over an i × H face: i = 600, H = 300 and a flow of
					// 0.5 give about 2.78. Larger i lowers it.
					u = 1000000 * AirVolumeFlowrate / (i * silencer.Dimensions.H);
					newS.FaceVelocity = u;
					if (newS.FaceVelocity > 6)
					{
						newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
						continue;
					}
					// Widths outside the model's own B_min to B_max, and models outside the
					// requested length and height ranges, are skipped.
					if (silencer.Dimensions.B_max < i ||
					    silencer.Dimensions.B_min > i ||
					    silencer.L > sp.L_max || silencer.L < sp.L_min ||
					    silencer.Dimensions.H > sp.H_max || silencer.Dimensions.H < sp.H_min)
						continue;
					
					// Channel velocity is taken as twice face velocity; with u = 2.78 it is 5.56.
					newS.ChannelVelocity = 2 * u;
					// Widths only increase, so later widths give a lower velocity still; a too-low
					// channel velocity therefore ends this model's width loop.
					if (newS.ChannelVelocity < MinAirChannelVelocity)
					{
						newS.ErrorCode = ErrorCode.TooLowChannelVelocity;
						break;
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
					// The entry is added only after every check passes.
					res.Add(newS);
					// Stops once MaxSilencersCount entries have been accepted.
					if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
						return res;
				}
			}
			return res;
		}
	}
}
