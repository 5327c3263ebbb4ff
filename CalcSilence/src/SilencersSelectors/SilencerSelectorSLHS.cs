/*
 * Builds rectangular silencers from swept dimensions rather than a catalogue. GetSilencersList
 * steps height, width and a through their ranges in increments of 50. For each combination it
 * tries every n from the allowed minimum up to the count that fits in the width, building an
 * STS_SilencerGap for each. Some failures end the inner loops instead of trying the next value.
 * GetFixedSilencer evaluates one configuration built from the minimum of each range.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorSLHS : SilencerSelector
	{
		public SilencerSelectorSLHS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersSLHS)silencerParameters;
			// Each range's minimum serves as the exact value. Only an impossible gap is rejected;
			// no velocity, pressure or attenuation limits are checked.
			var gap = new STS_SilencerGap(sp.B_min, sp.A_min, sp.N_min);
			gap.Calc();
			if (gap.GapState == GapState.Impossible)
			{
				return new SilencerSLHS(gap, sp.H_min, Lw1, AirVolumeFlowrate)
				       {
						       ErrorCode = ErrorCode.BadSTSgap
				       };
			}
			// Face velocity is taken over the full B×H face and scaled by 1,000,000: B = 600, H =
			// 300 and a flow of 0.5 give about 2.78.
			var u = 1000000 * AirVolumeFlowrate / (sp.B_min * sp.H_min);
			var AirChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, sp.A_min, sp.B_min, sp.N_min, sp.H_min);
			var silencer = new SilencerSLHS(gap, sp.H_min, Lw1, AirVolumeFlowrate)
			           {
					           ChannelVelocity = AirChannelVelocity, 
					           FaceVelocity = u
			           };
			silencer.ParametersSLHS = sp;
			silencer.Calculate();
			silencer.SetResults();

			return silencer;
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersSLHS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			const int dB = 50;
			const int dH = 50;
			const int dA = 50;
			int maxCount;

			for (var h = sp.H_min; h <= sp.H_max; h += dH)
				for (var b = sp.B_min; b <= sp.B_max; b += dB)
				{
					u = 1000000 * AirVolumeFlowrate / (b * h);
					for (var a = sp.A_min; a <= sp.A_max; a += dA)
					{
						// Integer division caps n by how many a + 30 pitches fit in b − 30: b =
						// 600 and a = 100 give 570 / 130 = 4.
						maxCount = (b - 30) / (a + 30);
						// An N_max of 0 means no user cap, and an N_min below 1 is raised to 1.
						int maxN = sp.N_max == 0 ? maxCount : System.Math.Min(sp.N_max, maxCount);
						var minN = System.Math.Max(sp.N_min, 1);
						// When the n range is empty, a single entry is recorded as BadSTSgap, with
						// no velocities or calculation.
						if (minN > maxN)
						{
							var silencerGap = new STS_SilencerGap(b, a, minN);
							silencerGap.Calc();
							var newS = new SilencerSLHS(silencerGap, h, Lw1, AirVolumeFlowrate);
							res.Add(newS);
							newS.ErrorCode = ErrorCode.BadSTSgap;
						}
						else
						{
							for (var n = minN; n <= maxN; n++)
							{
								var silencerGap = new STS_SilencerGap(b, a, n);
								silencerGap.Calc();
								var newS = new SilencerSLHS(silencerGap, h, Lw1, AirVolumeFlowrate);
								res.Add(newS);
								newS.FaceVelocity = u;
								newS.ParametersSLHS = sp;
								// Face velocity depends only on b and h, so every n and a for this
								// width fails too. Setting n to maxN and a past A_max ends both
								// loops and moves on to the next width.
								if (newS.FaceVelocity > 6)
								{
									newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
									n = maxN;
									a = sp.A_max + 1;
									continue;
								}

								// A gap that Calc marks impossible, or that carries a nonzero
								// error code, is skipped, and the next n is tried.
								if (silencerGap.GapState == GapState.Impossible || silencerGap.ErrorCode != 0)
								{
									newS.ErrorCode = ErrorCode.BadSTSgap;
									continue;
								}

								newS.ChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, a, b, n, h);

								if (newS.ChannelVelocity < MinAirChannelVelocity)
								{
									newS.ErrorCode = ErrorCode.TooLowChannelVelocity;
									continue;
								}

								// A channel velocity that is too high, like the too-high pressure
								// drop below, ends the n loop and moves on to the next a.
								if (newS.ChannelVelocity > MaxAirChannelVelocity)
								{
									newS.ErrorCode = ErrorCode.TooHighChannelVelocity;
									n = maxN;
									break;
								}

								newS.Calculate();
								if (newS.PressureDrop > MaxPressure)
								{
									newS.ErrorCode = ErrorCode.TooHighPressureDrop;
									n = maxN;
									break;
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
								// Returns as soon as accepted entries reach MaxSilencersCount,
								// even from inside the nested loops.
								if (res.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
									return res;
							}
						}
					}
				}

			return res;
		}
	}
}
