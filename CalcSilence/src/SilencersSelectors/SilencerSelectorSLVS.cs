/*
 * Generates rectangular silencer configurations by sweeping rather than from a catalogue.
 * GetSilencersList walks height, width and a in steps of 50 and, inside that, every n that fits,
 * creating an STS_SilencerGap and a SilencerSLVS per combination. Each one is checked for face
 * velocity, gap validity, channel velocity, pressure drop, attenuation and A-weighted level in
 * turn. GetFixedSilencer evaluates one configuration taken from the range minimums.
 */
using System.Linq;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersModels;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorSLVS : SilencerSelector
	{
		public SilencerSelectorSLVS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure)
		{
		}

		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersSLVS)silencerParameters;
			// Only the minimum of each range is used. A gap that Calc marks impossible is returned
			// at once with BadSTSgap and no velocities set.
			var gap = new STS_SilencerGap(sp.B_min, sp.A_min, sp.N_min);
			gap.Calc();
			if (gap.GapState == GapState.Impossible)
			{
				return new SilencerSLVS(gap, sp.H_min, Lw1, AirVolumeFlowrate)
				       {
						       ErrorCode = ErrorCode.BadSTSgap
				       };
			}
			// B = 500, H = 400 and a flow of 0.6 give 1,000,000 × 0.6 / 200,000 = 3.
			var u = 1000000 * AirVolumeFlowrate / (sp.B_min * sp.H_min);
			var AirChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, sp.A_min, sp.B_min, sp.N_min, sp.H_min);
			var silencer = new SilencerSLVS(gap, sp.H_min, Lw1, AirVolumeFlowrate)
			               {
					               ChannelVelocity = AirChannelVelocity,
					               FaceVelocity = u
			               };
			silencer.ParametersSLVS = sp;
			// No velocity, pressure or attenuation limits are applied to this single result.
			silencer.Calculate();
			silencer.SetResults();

			return silencer;
		}

		public override System.Collections.Generic.List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			var sp = (ParametersSLVS)silencerParameters;
			var res = new System.Collections.Generic.List<Silencer>();
			double u;
			const int dB = 50;
			const int dH = 50;
			const int dA = 50;
			int maxCount;

			// All three sweeps start at their minimum and step by 50 up to the maximum; a span
			// that is not a multiple of 50 never reaches its exact maximum.
			for (var h = sp.H_min; h <= sp.H_max; h += dH)
				for (var b = sp.B_min; b <= sp.B_max; b += dB)
				{
					u = 1000000 * AirVolumeFlowrate / (b * h);
					for (var a = sp.A_min; a <= sp.A_max; a += dA)
					{
						// b = 1000 and a = 50 give 970 / 80 = 12 by integer division, the largest
						// n this width takes.
						maxCount = (b - 30) / (a + 30);
						int maxN = sp.N_max == 0 ? maxCount : System.Math.Min(sp.N_max, maxCount);
						var minN = System.Math.Max(sp.N_min, 1);
						// An empty n range yields one BadSTSgap entry for this a, built with minN.
						if (minN > maxN)
						{
							var silencerGap = new STS_SilencerGap(b, a, minN);
							silencerGap.Calc();
							var newS = new SilencerSLVS(silencerGap, h, Lw1, AirVolumeFlowrate);
							res.Add(newS);
							newS.ErrorCode = ErrorCode.BadSTSgap;
						}
						else
						{
							for (var n = minN; n <= maxN; n++)
							{
								var silencerGap = new STS_SilencerGap(b, a, n);
								silencerGap.Calc();
								var newS = new SilencerSLVS(silencerGap, h, Lw1, AirVolumeFlowrate);
								res.Add(newS);
								newS.FaceVelocity = u;
								newS.ParametersSLVS = sp;
								// Nothing for this b and h can pass, so n and a are pushed to
								// their ends and the next width is tried.
								if (newS.FaceVelocity > 6)
								{
									newS.ErrorCode = ErrorCode.TooHighFaceVelocity;
									n = maxN;
									a = sp.A_max + 1;
									continue;
								}

								// An invalid gap skips only this n, and the loop continues with
								// the next one.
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

								// Both this branch and the pressure-drop branch leave the n loop
								// through break and go on to the next a.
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

								// Compares band by band against MinAttenuations, ignoring bands
								// whose minimum is zero or below.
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
								// This early return leaves all four loops at once.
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
