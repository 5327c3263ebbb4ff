/*
 * Filters a fixed catalog of round silencers by diameter and height range for the base selector's
 * flow and spectrum. Each match is added to the result first, then checked for face velocity. It
 * is then calculated and checked for pressure drop, per-band attenuation and the optional
 * A-weighted outlet limit. Failures keep their ErrorCode in the list, and selection stops when the
 * number of passing entries reaches MaxSilencersCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcSilence.SilencersSelectors
{
    public class SilencerSelectorALGS : SilencerSelector
    {
        /// <summary>
        /// There is no length filter for this family; catalog order decides which entries are
        /// reached before the cap.
        /// </summary>
        readonly List<CalcSilence.SilencersData.ALGS_props> AllSilencers = new List<SilencersData.ALGS_props>()
        {
            CalcSilence.SilencersData.SilencerDataALGS.d125h100p, CalcSilence.SilencersData.SilencerDataALGS.d125h50p, CalcSilence.SilencersData.SilencerDataALGS.d160h100p, CalcSilence.SilencersData.SilencerDataALGS.d160h50p,
            CalcSilence.SilencersData.SilencerDataALGS.d200h100p, CalcSilence.SilencersData.SilencerDataALGS.d200h50p, CalcSilence.SilencersData.SilencerDataALGS.d250h100p, CalcSilence.SilencersData.SilencerDataALGS.d250h50p,
            CalcSilence.SilencersData.SilencerDataALGS.d315h100p, CalcSilence.SilencersData.SilencerDataALGS.d315h50p, CalcSilence.SilencersData.SilencerDataALGS.d400h100p, CalcSilence.SilencersData.SilencerDataALGS.d500h100p,
            CalcSilence.SilencersData.SilencerDataALGS.d630h100p
        };
        public SilencerSelectorALGS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure) { }

        public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
        {
            throw new NotImplementedException();
        }

        public override List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
        {
            // Throws InvalidCastException unless a ParametersALGS instance is passed.
            var roundSp = (SilencerParameters.ParametersALGS)silencerParameters;
            var silencersList = new List<Silencer>();

            foreach (var silencer in AllSilencers)
            {
                if (silencer.Dimensions.d <= roundSp.d_max && silencer.Dimensions.d >= roundSp.d_min)
                {
                    // Flow over the circular area in mm², scaled by 1,000,000; for d 160 and a
                    // flow of 0.1 this gives about 4.97, inside the limit of 6.
                    double p = (4 * AirVolumeFlowrate * 1000000) / (Math.PI * silencer.Dimensions.d * silencer.Dimensions.d);
                    if (silencer.Dimensions.h <= roundSp.h_max && silencer.Dimensions.h >= roundSp.h_min)
                    {
                        // Listed before checking, so the caller also sees rejected sizes and their
                        // reasons.
                        var newS = new SilencersModels.SilencerALGS(silencer, Lw1, AirVolumeFlowrate);
                        silencersList.Add(newS);
                        newS.FaceVelocity = p;
                        if (newS.FaceVelocity > 6)
                        {
                            newS.ErrorCode = SilencersModels.ErrorCode.TooHighFaceVelocity;
                            continue;
                        }
                        if (newS.FaceVelocity < MinAirChannelVelocity)
                        {
                            newS.ErrorCode = SilencersModels.ErrorCode.TooLowChannelVelocity;
                            continue;
                        }
                        else
                        {
                            newS.Calculate();

                            if (newS.PressureDrop > MaxPressure)
                            {
                                newS.ErrorCode = SilencersModels.ErrorCode.TooHighPressureDrop;
                                continue;
                            }

                            // Only bands with a positive required minimum can reject a candidate.
                            if (newS.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
                            {
                                newS.ErrorCode = SilencersModels.ErrorCode.TooHighDesirableAttenuation;
                                continue;
                            }

                            // The A-weighted outlet limit applies only when MaxLwA is positive.
                            if (MaxLwA > 0)
                            {
                                if (newS.LwA2total > MaxLwA)
                                {
                                    newS.ErrorCode = SilencersModels.ErrorCode.TooHighDesirableAttenuation;
                                    continue;
                                }
                            }

                            newS.SetResults();

                            // Passing candidates are those with an untouched ErrorCode; reaching
                            // the cap returns at once, leaving the rest of the catalog unchecked.
                            if (silencersList.Where(s => s.ErrorCode == SilencersModels.ErrorCode.NoError).Count() == MaxSilencersCount)
                            {
                                return silencersList;
                            }
                        }
                    }
                }                
            }
            return silencersList;
        }
    }
}
