/*
 * Picks round silencers of one family from a fixed catalog for the flow and inlet spectrum held by
 * the base selector. Each catalog entry inside the requested diameter, length and height ranges
 * becomes a model object and is added to the result before it is checked. The checks run in order:
 * face velocity, calculation, pressure drop, per-band attenuation, then A-weighted outlet level. A
 * failing candidate stays in the list with its ErrorCode set, and the loop stops once
 * MaxSilencersCount candidates have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcSilence.SilencersSelectors
{
    public class SilencerSelectorAGS : SilencerSelector
    {
        /// <summary>
        /// Iteration follows this order, so when the cap is reached it decides which entries are
        /// evaluated at all.
        /// </summary>
        readonly List<CalcSilence.SilencersData.AGS_props> AllSilencers = new List<SilencersData.AGS_props>()
        {
            CalcSilence.SilencersData.SilencerDataAGS.d100h50l600, CalcSilence.SilencersData.SilencerDataAGS.d100h50l900, CalcSilence.SilencersData.SilencerDataAGS.d125h50l600, CalcSilence.SilencersData.SilencerDataAGS.d125h50l900,
            CalcSilence.SilencersData.SilencerDataAGS.d160h50l600, CalcSilence.SilencersData.SilencerDataAGS.d160h50l900, CalcSilence.SilencersData.SilencerDataAGS.d200h100l600, CalcSilence.SilencersData.SilencerDataAGS.d200h100l900,
            CalcSilence.SilencersData.SilencerDataAGS.d200h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d200h50l600, CalcSilence.SilencersData.SilencerDataAGS.d200h50l900, CalcSilence.SilencersData.SilencerDataAGS.d250h100l600, CalcSilence.SilencersData.SilencerDataAGS.d250h100l900,
            CalcSilence.SilencersData.SilencerDataAGS.d250h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d250h50l600, CalcSilence.SilencersData.SilencerDataAGS.d250h50l900, CalcSilence.SilencersData.SilencerDataAGS.d315h100l1200,
            CalcSilence.SilencersData.SilencerDataAGS.d315h100l900, CalcSilence.SilencersData.SilencerDataAGS.d315h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d315h50l900, CalcSilence.SilencersData.SilencerDataAGS.d315h50l600,
            CalcSilence.SilencersData.SilencerDataAGS.d355h50l900, CalcSilence.SilencersData.SilencerDataAGS.d355h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d355h100l900, CalcSilence.SilencersData.SilencerDataAGS.d355h100l1200,
            CalcSilence.SilencersData.SilencerDataAGS.d400h100l1200, CalcSilence.SilencersData.SilencerDataAGS.d400h100l900, CalcSilence.SilencersData.SilencerDataAGS.d400h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d400h50l900,
            CalcSilence.SilencersData.SilencerDataAGS.d400h50l600, CalcSilence.SilencersData.SilencerDataAGS.d450h50l900, CalcSilence.SilencersData.SilencerDataAGS.d450h50l1200, CalcSilence.SilencersData.SilencerDataAGS.d450h100l900,
            CalcSilence.SilencersData.SilencerDataAGS.d450h100l1200, CalcSilence.SilencersData.SilencerDataAGS.d500h100l1200, CalcSilence.SilencersData.SilencerDataAGS.d500h100l900, CalcSilence.SilencersData.SilencerDataAGS.d500h50l1200,
            CalcSilence.SilencersData.SilencerDataAGS.d500h50l900, CalcSilence.SilencersData.SilencerDataAGS.d630h100l1200, CalcSilence.SilencersData.SilencerDataAGS.d630h100l900, CalcSilence.SilencersData.SilencerDataAGS.d630h50l1200,
            CalcSilence.SilencersData.SilencerDataAGS.d630h50l900,
        };
        public SilencerSelectorAGS(double q, double[] lw1, int maxPressure = 50) : base(q, lw1, maxPressure) { }

        /// <summary>
        /// Only list selection is supported for this family; any call throws.
        /// </summary>
        public override Silencer GetFixedSilencer(SilencerParameters.SilencerParameters silencerParameters)
        {
            throw new NotImplementedException();
        }

        public override List<Silencer> GetSilencersList(SilencerParameters.SilencerParameters silencerParameters)
        {
            // The caller must pass ParametersAGS; any other parameter type makes this cast throw
            // InvalidCastException.
            var roundSp = (SilencerParameters.ParametersAGS)silencerParameters;
            var silencersList = new List<Silencer>();

            foreach (var silencer in AllSilencers)
            {
                // All range bounds are inclusive on both ends.
                if (silencer.Dimensions.d <= roundSp.d_max && silencer.Dimensions.d >= roundSp.d_min)
                {
                    // Flow divided by the circular area of diameter d, with the factor 1,000,000
                    // converting mm² to m². With AirVolumeFlowrate 0.1 and d 200, the area is
                    // 0.0314 and the result is about 3.18.
                    double p = (4 * AirVolumeFlowrate * 1000000) / (Math.PI * silencer.Dimensions.d * silencer.Dimensions.d);
                    if (silencer.L <= roundSp.L_max && silencer.L >= roundSp.L_min)
                        if (silencer.Dimensions.h <= roundSp.h_max && silencer.Dimensions.h >= roundSp.h_min)
                        {
                            // Added before any check, so rejected candidates are returned too,
                            // each carrying its ErrorCode.
                            var newS = new SilencersModels.SilencerAGS(silencer, Lw1, AirVolumeFlowrate);
                            silencersList.Add(newS);
                            newS.FaceVelocity = p;
                            // The face velocity is checked against a fixed limit of 6 and then
                            // against the selector's minimum, so the velocity window here runs
                            // from MinAirChannelVelocity to 6.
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
                                // Calculate fills Lw2, SilencerAttenuation and PressureDrop, which
                                // the checks below need.
                                newS.Calculate();

                                if (newS.PressureDrop > MaxPressure)
                                {
                                    newS.ErrorCode = SilencersModels.ErrorCode.TooHighPressureDrop;
                                    continue;
                                }

                                // A candidate fails if any band falls short of a positive minimum;
                                // bands whose minimum is 0 are ignored. The index assumes
                                // SilencerAttenuation has no more entries than MinAttenuations.
                                if (newS.SilencerAttenuation.Where((x, index) => x < MinAttenuations[index] && MinAttenuations[index] > 0).Count() > 0)
                                {
                                    newS.ErrorCode = SilencersModels.ErrorCode.TooHighDesirableAttenuation;
                                    continue;
                                }

                                // Skipped while MaxLwA is 0, which is the default.
                                if (MaxLwA > 0)
                                {
                                    if (newS.LwA2total > MaxLwA)
                                    {
                                        newS.ErrorCode = SilencersModels.ErrorCode.TooHighDesirableAttenuation;
                                        continue;
                                    }
                                }

                                // Caption, price and mass are filled in only for candidates that
                                // passed every check.
                                newS.SetResults();
                                // Counts candidates whose ErrorCode was never set. The equality
                                // test fires exactly when the newest pass reaches the cap.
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
