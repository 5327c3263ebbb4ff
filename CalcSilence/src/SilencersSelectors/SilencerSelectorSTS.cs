/*
 * Builds STS silencer candidates for a flow rate and inlet levels, either one fixed size or a list
 * over size ranges. GetSilencersList walks height, width, length, channel width and channel count.
 * Each candidate is added to the list before it is checked, and rejected ones are tagged with an
 * ErrorCode. Only those that pass get Calculate and SetResults, and the walk stops once
 * MaxSilencersCount entries are error-free. Velocities are assigned before Calculate, which reads
 * them.
 */
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcSilence.SilencersSelectors
{
	public class SilencerSelectorSTS : SilencerSelector
	{
		public SilencerSelectorSTS(double q, double[] lw1, Int32 maxPressure = 50) : base(q, lw1, maxPressure)
		{
			// Candidates whose channel velocity falls below 1 are tagged TooLowChannelVelocity.
			MinAirChannelVelocity = 1;
		}
		public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
		{
			// Any other parameters type throws InvalidCastException here.
			ParametersSTS sp = (ParametersSTS)silencerParameters;
			STS_SilencerGap gap = new STS_SilencerGap(sp.B_min, sp.A_min, sp.N_min);
			gap.Calc();
			if (gap.GapState == GapState.Impossible)
			{
				// An impossible gap returns at once, tagged, without Calculate or SetResults.
				return new SilencerSTS(gap, sp.L_min, sp.H_min, this.Lw1, AirVolumeFlowrate) { ErrorCode = ErrorCode.BadSTSgap };
			}
			// e.g. q = 0.5, B = 500, H = 500 gives 1,000,000 · 0.5 / 250,000 = 2.
			Double faceVelocity = 1000000 * this.AirVolumeFlowrate / (sp.B_min * sp.H_min);
			Double channelVelocity = AcousticCalculations.GetChannelVelocity(this.AirVolumeFlowrate, sp.A_min, sp.B_min, sp.N_min, sp.H_min);
			SilencerSTS silencer = new SilencerSTS(gap, sp.L_min, sp.H_min, this.Lw1, this.AirVolumeFlowrate) { ChannelVelocity = channelVelocity, FaceVelocity = faceVelocity };
			silencer.ParametersSTS = sp;

			silencer.Calculate();
			silencer.SetResults();

			return silencer;
		}
		public override List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
		{
			ParametersSTS sp = (ParametersSTS)silencerParameters;
			List<Silencer> list = new List<Silencer>();
			Int32 minN, maxN;
			STS_SilencerGap silencerGap;
			Int32 B_step = 50;//skersmuo
			Int32 H_step = 50;//Ilgis
			Int32 A_step = 50;//Plotis
			for (Int32 h = sp.H_min; h <= sp.H_max; h += H_step)
			{
				for (Int32 b = sp.B_min; b <= sp.B_max; b += B_step)
				{
					Int32 l = sp.L_min;
					Double faceVelocity = 1000000 * this.AirVolumeFlowrate / (b * h);
					while (l <= sp.L_max)
					{
						for (Int32 a = sp.A_min; a <= sp.A_max; a += A_step)
						{
							// Integer division: b = 500, a = 100 gives 470 / 130 = 3 channels at
							// most.
							Int32 maxCount = (b - 30) / (a + 30);
							// An N_max of 0 leaves the count capped only by what fits; minN is at
							// least 1.
							maxN = sp.N_max == 0 ? maxCount : Math.Min(sp.N_max, maxCount);
							minN = Math.Max(sp.N_min, 1);
							// No channel count fits, so a single tagged candidate records the
							// attempt.
							if (minN > maxN)
							{
								silencerGap = new STS_SilencerGap(b, a, minN);
								silencerGap.Calc();
								Silencer s1 = new SilencerSTS(silencerGap, l, h, this.Lw1, this.AirVolumeFlowrate);
								list.Add(s1);
								s1.ErrorCode = ErrorCode.BadSTSgap;
							}
							else
							{
								for (Int32 n = minN; n <= maxN; n++)
								{
									silencerGap = new STS_SilencerGap(b, a, n);
									silencerGap.Calc();
									SilencerSTS silencer = new SilencerSTS(silencerGap, l, h, this.Lw1, this.AirVolumeFlowrate);
									list.Add(silencer);
									silencer.FaceVelocity = faceVelocity;
									silencer.ParametersSTS = sp;
									// Face velocity depends only on b and h, so forcing n, a and l
									// to their limits ends the count, channel-width and length
									// loops, and the b loop moves on to the next width.
									if (silencer.FaceVelocity > 6)
									{
										silencer.ErrorCode = ErrorCode.TooHighFaceVelocity;
										n = maxN;// ends loop for
										a = sp.A_max;//ends loop for
										l = sp.L_max;// ends while loop
										break;
									}
									if (silencerGap.GapState == GapState.Impossible || silencerGap.ErrorCode != (int)ErrorCode.NoError)
									{
										silencer.ErrorCode = ErrorCode.BadSTSgap;
										continue;// go to next silencer
									}
									silencer.ChannelVelocity = AcousticCalculations.GetChannelVelocity(this.AirVolumeFlowrate, a, b, n, h);

									if (silencer.ChannelVelocity < this.MinAirChannelVelocity)
									{
										silencer.ErrorCode = ErrorCode.TooLowChannelVelocity;
										continue;
									}
									// This ends the count loop for this channel width and moves on
									// to the next a.
									if (silencer.ChannelVelocity > this.MaxAirChannelVelocity)
									{
										silencer.ErrorCode = ErrorCode.TooHighChannelVelocity;
										n = maxN;
										break;
									}
									silencer.Calculate();

									// An excess pressure drop also ends the count loop for this
									// channel width.
									if (silencer.PressureDrop > this.MaxPressure)
									{
										silencer.ErrorCode = ErrorCode.TooHighPressureDrop;
										n = maxN;
										break;
									}
									// Fails when any band with a positive required minimum falls
									// below it; bands whose minimum is zero or less are ignored.
									if (silencer.SilencerAttenuation.Where((x, index) => x < base.MinAttenuations[index] && base.MinAttenuations[index] > 0).Count() > 0)
									{
										silencer.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
										continue;
									}
									// A MaxLwA of zero or less turns this limit off.
									if (MaxLwA > 0 && silencer.LwA2total > MaxLwA)
									{
										silencer.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
										continue;
									}
									silencer.SetResults();
									// Counts entries still at NoError after each success; rejected
									// ones stay in the list with their codes.
									if (list.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == MaxSilencersCount)
									{
										return list;
									}
								}
							}
						}
						// Length advances in steps of 50.
						l += A_step;
					}
				}
			}
			return list;
		}
	}
}
