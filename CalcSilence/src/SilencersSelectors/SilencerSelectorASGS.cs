/*
 * Chooses rectangular-to-round silencers from a fixed catalog, filtering by diameter, length, and
 * outer width and height ranges. For each match it computes face velocity from the round diameter
 * and channel velocity from the free rectangular section. It then calls Calculate, which needs
 * ChannelVelocity for the pressure drop, and applies the pressure, per-band and A-weighted limits.
 * Rejected candidates remain in the result with an ErrorCode, and the scan ends once
 * MaxSilencersCount have passed.
 */
using CalcSilence.SilencersModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcSilence.SilencersSelectors
{
    public class SilencerSelectorASGS : SilencerSelector
    {
        readonly List<CalcSilence.SilencersData.ASGS_props> AllSilencers = new List<SilencersData.ASGS_props>()
        {
            CalcSilence.SilencersData.SilencerDataASGS.d100l600, CalcSilence.SilencersData.SilencerDataASGS.d100l900, CalcSilence.SilencersData.SilencerDataASGS.d125l600, CalcSilence.SilencersData.SilencerDataASGS.d125l900,
            CalcSilence.SilencersData.SilencerDataASGS.d125l1200, CalcSilence.SilencersData.SilencerDataASGS.d160l600, CalcSilence.SilencersData.SilencerDataASGS.d160l900,
            CalcSilence.SilencersData.SilencerDataASGS.d160l1200, CalcSilence.SilencersData.SilencerDataASGS.d200l600, CalcSilence.SilencersData.SilencerDataASGS.d200l900,
            CalcSilence.SilencersData.SilencerDataASGS.d200l1200, CalcSilence.SilencersData.SilencerDataASGS.d250l600, CalcSilence.SilencersData.SilencerDataASGS.d250l900,
            CalcSilence.SilencersData.SilencerDataASGS.d250l1200, CalcSilence.SilencersData.SilencerDataASGS.d315l600, CalcSilence.SilencersData.SilencerDataASGS.d315l900,
            CalcSilence.SilencersData.SilencerDataASGS.d315l1200, CalcSilence.SilencersData.SilencerDataASGS.d400l900, CalcSilence.SilencersData.SilencerDataASGS.d400l1200,
            CalcSilence.SilencersData.SilencerDataASGS.d500l900, CalcSilence.SilencersData.SilencerDataASGS.d500l1200, CalcSilence.SilencersData.SilencerDataASGS.d630l900,
            CalcSilence.SilencersData.SilencerDataASGS.d630l1200, 
        };
        /// <summary>
        /// This family allows a channel velocity down to 1 instead of the base default of 2.
        /// </summary>
        public SilencerSelectorASGS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure) 
        { 
            MinAirChannelVelocity = 1;
        }

        public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
        {
            throw new NotImplementedException();
        }

        public override List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
        {
            // Requires a ParametersASGS instance; another type makes the cast throw.
            var squareSp = (SilencerParameters.ParametersASGS)silencerParameters;
            var silencersList = new List<Silencer>();

            foreach (var silencer in AllSilencers)
            {
                if (silencer.Dimensions.d <= squareSp.d_max && silencer.Dimensions.d >= squareSp.d_min)
                {
                    // Flow over the area π·d²/4 in mm², scaled by 1,000,000. With a flow of 0.1
                    // and d 125 this gives about 8.15, which is under the limit of 10.
                    double p = (AirVolumeFlowrate * 1000000) / (Math.PI * silencer.Dimensions.d * silencer.Dimensions.d / 4);
                    // A candidate must lie inside every range, each inclusive at both ends.
                    if (silencer.L <= squareSp.L_max && silencer.L >= squareSp.L_min
                        && silencer.Dimensions.B <= squareSp.B_max && silencer.Dimensions.B >= squareSp.B_min
                        && silencer.Dimensions.H <= squareSp.H_max && silencer.Dimensions.H >= squareSp.H_min)
                    {
                        var newS = new SilencerASGS(silencer, Lw1, AirVolumeFlowrate);
                        silencersList.Add(newS);
                        newS.FaceVelocity = p;
                        if (newS.FaceVelocity > 10)
                        {
                            newS.ErrorCode = SilencersModels.ErrorCode.TooHighFaceVelocity;
                            continue;
                        }

                        // Channel velocity uses the inner section, with the width and height each
                        // reduced by twice their wall size (b and h). It must be set before
                        // Calculate, whose pressure formula reads it.
                        newS.ChannelVelocity = AcousticCalculations.GetChannelVelocity(AirVolumeFlowrate, 0, silencer.Dimensions.B - 2 * silencer.Dimensions.b, 0, silencer.Dimensions.H - 2 * silencer.Dimensions.h);

                        if (newS.ChannelVelocity < MinAirChannelVelocity)
                        {
                            newS.ErrorCode = SilencersModels.ErrorCode.TooLowChannelVelocity;
                            continue;
                        }

                        newS.Calculate();

                        // PressureDrop is never below 1 because of the setter, so a MaxPressure
                        // below 1 rejects every candidate.
                        if (newS.PressureDrop > MaxPressure)
                        {
                            newS.ErrorCode = ErrorCode.TooHighPressureDrop;
                            continue;
                        }

                        // Bands with a zero minimum never fail; the index assumes no more bands
                        // than MinAttenuations holds.
                        if (newS.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
                        {
                            newS.ErrorCode = ErrorCode.TooHighDesirableAttenuation;
                            continue;
                        }

                        if (MaxLwA > 0)
                        {
                            if (newS.LwA2total > MaxLwA)
                            {
                                newS.ErrorCode = SilencersModels.ErrorCode.TooHighDesirableAttenuation;
                                continue;
                            }
                        }

                        // Results are filled in only after every check has passed.
                        newS.SetResults();

                        // Stops once the number of candidates with an untouched ErrorCode equals
                        // the cap, so later catalog entries are neither listed nor checked.
                        if (silencersList.Where(s => s.ErrorCode == SilencersModels.ErrorCode.NoError).Count() == MaxSilencersCount)
                        {
                            return silencersList;
                        }
                    }
                }
            }
            return silencersList;
        }
    }
}
