/*
 * Computes octave-band sound levels for air-handling unit layouts and silencers. It builds
 * per-band suppression arrays from a table or a polynomial fit, estimates the noise a silencer
 * generates from the channel velocity, and combines levels energetically or into one total that
 * can be weighted. Attenuation passes a level array through AhuElement suppressions in list order,
 * and each step produces a new array. The AhuAttenuation overloads split element lists at the
 * first Fan. When a MixingSection is present they also route part of the other airflow's noise
 * into the mixing point before continuing. All methods are static and share only read-only band
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalcSilence.SilencerModels;
using CalcSilence.HelperClasses;
using CalcSilence.Enums;

namespace CalcSilence
{
    /// <summary>
    /// The eight-band methods index their inputs 0 to 7 in one fixed order, which the weighting and
    /// offset tables share.
    /// </summary>
    public class AcousticCalculations
    {
        /// <summary>
        /// Per-band offsets that TotalLwx adds when A weighting is chosen; index i lines up with
        /// band i of the eight-band arrays here.
        /// </summary>
        static readonly double[] weightingsA = { -26.22, -16.19, -8.68, -3.25, 0, 1.2, 0.96, -1.14};
        /// <summary>
        /// Per-band offsets with the same role, used for C weighting.
        /// </summary>
        static readonly double[] weightingsC = { -0.82, -0.17, 0, 0.03, 0, -0.1, -0.83, -3.04 };
        /// <summary>
        /// Per-band offsets added to the broadband Lt + Lg in GetSTSGeneratedNoise to spread it
        /// over eight bands.
        /// </summary>
        static readonly int[] PataisaOktavoms = {3, -5, -9, -7, -6, -11, -16, -20};

        /// <summary>
        /// Picks a table by a: 100 and 150 select their own tables, and any other value falls back
        /// to the 200 table. Each of ten rows is read as a straight line in l, with slope [i,0] and
        /// intercept [i,1]; for example, slope 2 and intercept 5 with l = 3 give 11. The table must
        /// have at least ten rows and two columns.
        /// </summary>
        public static double[] GetSuppressionsStandardSTS(int a, int l)
        {
            double[] suppList = new double[10];
            double[,] silencerList;
            if (a == 100)
            {
                silencerList = SilencerDataSTS.STS100_100;
            }
            else if (a == 150)
            {
                silencerList = SilencerDataSTS.STS150_150;
            }
            else 
            {
                silencerList = SilencerDataSTS.STS200_200;
            }

            for (int i = 0; i < 10; i++)
            {
                suppList[i] = silencerList[i, 0] * l + silencerList[i, 1];
            }
            return suppList;
        }

        /// <summary>
        /// Scales each of the first eight entries of ad by a quadratic in the factor from
        /// Koeficientasf. For b = 500, a = 100 and elkiekis = 2 the factor is about 0.833 and the
        /// quadratic about 0.683, so every ad value shrinks to 68.3 %. ad needs at least eight
        /// entries.
        /// </summary>
        public static double[] GetSuppressionsCustomSTS(int a, int b, int elkiekis, double[] ad)
        {
            double[] suppList = new double[8];

            double x = Koeficientasf(b, a, elkiekis);

            for (int i = 0; i < 8; i++)
            {
                suppList[i] = ad[i] * (0.265395 * Math.Pow(x, 2) + 0.691172 * x - 0.07701);
            }

            return suppList;
        }

        /// <summary>
        /// Returns 0.5 divided by the fraction of b left after subtracting a * elkiekis: b = 500, a
        /// = 100 and elkiekis = 2 leave 300/500 = 0.6, giving 0.833. When a * elkiekis equals b the
        /// result is positive infinity, and larger products give a negative value.
        /// </summary>
        public static double Koeficientasf(double b, int a, int elkiekis)
        {
            return 0.5 / ((b - a * elkiekis) / b);
        }

        /// <summary>
        /// Builds an eight-band spectrum from a velocity term Lt plus a cross-section term Lg, then
        /// adds a per-band offset. Lt uses the natural log of k and grows exponentially with the
        /// velocity from GetChannelVelocity. It is NaN for negative k and negative infinity for k =
        /// 0.
        /// </summary>
        public static double[] GetSTSGeneratedNoise(double q, int a, int b, int h, int n, double k)
        {
            double u = GetChannelVelocity(q, a, b, n, h);
            double Lt = (7.2135 * Math.Log(k) + 23) * Math.Exp(0.09158 * u);
            // b and h are each scaled by 0.001 before the log, so b = h = 500 give ln(0.25) ≈
            // -1.386 and Lg ≈ -5.96; either one being zero makes Lg negative infinity.
            double Lg = 4.3262 * Math.Log(b * 0.001 * h * 0.001) + 0.0408;

            double[] octaveBands = new double[8];

            for (int i = 0; i < 8; i++)
            {
                octaveBands[i] = Lt + Lg + PataisaOktavoms[i];
            }

            return octaveBands;
        }

        /// <summary>
        /// Divides 1,000,000 * q by h times the free width (b minus a * n). With q = 0.5, h = 500,
        /// b = 500, a = 100 and n = 2 the denominator is 150000 and the result 3.33. The
        /// denominator is an int product, so a zero free width yields infinity (NaN if q is also
        /// zero), and very large dimensions wrap around in int arithmetic.
        /// </summary>
        public static double GetChannelVelocity(double q, int a, int b, int n, int h)
        {
            return 1000000 * q / (h * (b - a * n));
        }

        /// <summary>
        /// Per band, returns 10*log10(1 + 10^(0.1*(mg - Lp1 + md))), which is always above zero. A
        /// difference of 0 dB gives 3.01, -10 dB gives 0.41, and large negative differences
        /// approach 0. All three arrays need at least eight entries.
        /// </summary>
        public static double[] NoiseGenerationImpact(double[] Lp1, double[] md, double[] mg)
        {
            double[] octaveBands = new double[8];
            for (int i = 0; i < 8; i++)
            {
                octaveBands[i] = 10 * Math.Log10(1 + Math.Pow(10, 0.1 * (mg[i] - Lp1[i] + md[i])));
            }
            return octaveBands;
        }

        /// <summary>
        /// Adds each band's weighting offset, converts to energy, sums and converts back to
        /// decibels. Eight bands at 70 dB with no weighting give 70 + 10*log10(8) ≈ 79.03. Any
        /// array whose length is not eight returns 0 instead of a level, and a null array throws on
        /// the Length check.
        /// </summary>
        public static double TotalLwx(double[] octaveBands, WeightingType wt)
        {
            if (octaveBands.Length != 8 || Array.IndexOf(octaveBands, null) != -1)
            {
                return 0;
            }
            double[] weightings;

            switch (wt)
            {
                case WeightingType.A:
                    weightings = weightingsA;
                    break;
                case WeightingType.C:
                    weightings = weightingsC;
                    break;
                // none and any unlisted enum value apply zero offsets, so the levels stay
                // unweighted.
                case WeightingType.none:
                default:
                    weightings = new double[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                    break;
            }
            double sum = 0;
            for (int i = 0; i < 8; i++)
            {
                sum = sum + Math.Pow(10, 0.1 * (octaveBands[i] + weightings[i]));
            }

            sum = 10 * Math.Log10(sum);

            return sum;
        }

        /// <summary>
        /// Sums two spectra energetically band by band. Two equal 80 dB bands give 83.01, while an
        /// 80 dB and a 70 dB band give only 80.41. Both arrays need at least eight entries.
        /// </summary>
        public static double[] SumTwoSources(double[] s1PowerLevels, double[] s2PowerLevels)
        {
            double[] result = new double[8];

            for (int i = 0; i < 8; i++)
            {
                result[i] = 10 * Math.Log10(Math.Pow(10,0.1*s1PowerLevels[i]) + Math.Pow(10,0.1*s2PowerLevels[i]));
            }

            return result;
        }

        /// <summary>
        /// Scales each level by 1 - suppression/90 instead of subtracting, so 80 with a suppression
        /// of 9 gives 72. Zip stops at the shorter array, so fewer suppressions than levels shorten
        /// the result.
        /// </summary>
        public static double[] AttenuateNoiseSingle(double[] inputLevels, double[] suppressions)
        {
            return inputLevels.Zip(suppressions, (x, y) => x * (1 - 0.011111111111111112 * y)).ToArray();
        }

        /// <summary>
        /// Applies the elements in array order, feeding each output into the next, and an empty
        /// array returns the input array itself. Every step multiplies, so element order does not
        /// change the final values. Each element's Suppressions must be non-null, and a shorter one
        /// truncates the levels for all later steps.
        /// </summary>
        public static double[] AttenuateNoise(double[] inputLevels, AhuElement[] ahuElements)
        {
            foreach (var element in ahuElements)
            {
                inputLevels = AttenuateNoiseSingle(inputLevels, element.Suppressions);
            }
            return inputLevels;
        }

        /// <summary>
        /// Uses the first Fan element and returns two arrays in this order: its LwIn attenuated
        /// through every element before it, and its LwOut attenuated through every element after
        /// it. First throws InvalidOperationException when no Fan is present. Any later Fan counts
        /// as an ordinary element after the first.
        /// </summary>
        public static Tuple<double[],double[]> AhuAttenuation(List<AhuElement> supplyElements)
        {
            double[] source = supplyElements.Where(e => e.ElementType == ElementType.Fan).First().LwIn;
            double[] destination = supplyElements.Where(e => e.ElementType == ElementType.Fan).First().LwOut;

            double[] supplyToFan = AttenuateNoise(source, supplyElements.TakeWhile(e => e.ElementType != ElementType.Fan).ToArray());
            double[] fanToSupply = AttenuateNoise(destination, supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1).ToArray());

            return new Tuple<double[], double[]>(supplyToFan, fanToSupply);
        }

        /// <summary>
        /// Returns the streams built from supply LwIn, supply LwOut, exhaust LwIn and exhaust
        /// LwOut, in that order. Both lists need a Fan or First throws. Only the supply list
        /// decides whether mixing applies: without a MixingSection there, both lists are handled as
        /// in the single-list overload, even if the exhaust list holds one.
        /// </summary>
        public static Tuple<double[], double[],double[],double[]> AhuAttenuation(List<AhuElement> supplyElements, List<AhuElement> exhaustElements)
        {
            double[] supplySource = supplyElements.Where(e => e.ElementType == ElementType.Fan).First().LwIn;
            double[] supplyDestination = supplyElements.Where(e => e.ElementType == ElementType.Fan).First().LwOut;
            double[] exhaustSource = exhaustElements.Where(e => e.ElementType == ElementType.Fan).First().LwIn;
            double[] exhaustDestination = exhaustElements.Where(e => e.ElementType == ElementType.Fan).First().LwOut;
            

            double[] suppOut = new double[8];
            double[] suppIn = new double[8];
            double[] exOut = new double[8];
            double[] exIn = new double[8];


            if(!supplyElements.Any(e => e.ElementType == ElementType.MixingSection))
            {
                double[] supplyToFan = AttenuateNoise(supplySource, supplyElements.TakeWhile(e => e.ElementType != ElementType.Fan).ToArray());
                suppOut = supplyToFan;
                double[] fanToSupply = AttenuateNoise(supplyDestination, supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1).ToArray());
                suppIn = fanToSupply;

                double[] exhaustToFan = AttenuateNoise(exhaustSource, exhaustElements.TakeWhile(e => e.ElementType != ElementType.Fan).ToArray());
                exOut = exhaustToFan;
                double[] fanToExhaust = AttenuateNoise(exhaustDestination, exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1).ToArray());
                exIn = fanToExhaust;
            }
            else
            {
                // With mixing before the supply fan, supply LwIn passes only the elements between
                // the mixing section and the fan. The exhaust noise reaching the mixing section is
                // then added, and the sum passes the supply elements before the mixing section.
                // For supply [Filter, Mixing, Coil, Fan] that means Coil, then the sum, then
                // Filter.
                if (supplyElements.TakeWhile(e => e.ElementType != ElementType.Fan).Any(e => e.ElementType == ElementType.MixingSection))
                {
                    double[] supplyToMixing = AttenuateNoise(supplySource, supplyElements.TakeWhile(e => e.ElementType != ElementType.Fan)
                        .SkipWhile(e => e.ElementType != ElementType.MixingSection).Skip(1).ToArray());
                    // Takes the exhaust elements between its first Fan or MixingSection and the
                    // next element of either type. It then appends corner, mixing and corner
                    // elements, whose Suppressions apply like any other element's. For exhaust
                    // [Fan, Silencer, Mixing, Filter] this gives Silencer plus the three added
                    // elements.
                    List<AhuElement> exhaustToMixingPlusCorners = exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan && e.ElementType != ElementType.MixingSection)
                        .Skip(1).TakeWhile(e => e.ElementType != ElementType.MixingSection && e.ElementType != ElementType.Fan).ToList();
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.MixingSection));
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    double[]  exhaustToMixing;
                    if (exhaustElements.IndexOf(e => e.ElementType == ElementType.Fan) < exhaustElements.IndexOf(e => e.ElementType == ElementType.MixingSection))
                    {
                        exhaustToMixing = AttenuateNoise(exhaustDestination, exhaustToMixingPlusCorners.ToArray());
                    }
                    else
                    {
                        exhaustToMixing = AttenuateNoise(exhaustSource, exhaustToMixingPlusCorners.ToArray());
                    }
                    
                    // The two streams are summed before the elements upstream of the mixing
                    // section apply, so both share that attenuation.
                    double[] mixingToSupply = AttenuateNoise(SumTwoSources(supplyToMixing,exhaustToMixing),
                                                            supplyElements.TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    suppOut = mixingToSupply;
                }
                else
                {
                    // With no mixing section before the supply fan, this side is handled as in the
                    // plain case.
                    double[] supplyToFan = AttenuateNoise(supplySource, supplyElements.TakeWhile(e => e.ElementType != ElementType.Fan).ToArray());
                    suppOut = supplyToFan;
                }
               

                //---fan to mixing && exhaust to mixing----
                if (supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1)
                    .Any(e => e.ElementType == ElementType.MixingSection))
                {
                    // With mixing after the supply fan, LwOut passes the elements up to the mixing
                    // section and is summed with the exhaust contribution built as above. The
                    // total then passes the supply elements after the mixing section.
                    double[] fanToMixing = AttenuateNoise(supplyDestination, supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1).TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    List<AhuElement> exhaustToMixingPlusCorners = exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan && e.ElementType != ElementType.MixingSection)
                        .Skip(1).TakeWhile(e => e.ElementType != ElementType.MixingSection && e.ElementType != ElementType.Fan).ToList();
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.MixingSection));
                    exhaustToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    double[]  exhaustToMixing;
                    // As in the supply-inlet branch above: fan before mixing takes
                    // exhaustDestination, otherwise exhaustSource.
                    if (exhaustElements.IndexOf(e => e.ElementType == ElementType.Fan) < exhaustElements.IndexOf(e => e.ElementType == ElementType.MixingSection))
                    {
                        exhaustToMixing = AttenuateNoise(exhaustDestination, exhaustToMixingPlusCorners.ToArray());
                    }
                    else
                    {
                        exhaustToMixing = AttenuateNoise(exhaustSource, exhaustToMixingPlusCorners.ToArray());
                    }
                    double[] mixingToSupply = AttenuateNoise(SumTwoSources(fanToMixing,exhaustToMixing),
                    supplyElements.SkipWhile(e => e.ElementType != ElementType.MixingSection)
                        .Skip(1).ToArray());
                    suppIn = mixingToSupply;
                }
                else
                {
                    // With no mixing section after the fan, TakeWhile never stops early, so this
                    // covers every element after the fan.
                    double[] fanToMixing = AttenuateNoise(supplyDestination, supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1)
                        .TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    suppIn = fanToMixing;
                }

                // The exhaust side mirrors the supply logic with the roles swapped. Exhaust LwIn
                // and LwOut are the main streams, and the supply segment next to its fan or mixing
                // section, plus the added corner, mixing and corner elements, is the cross
                // contribution.
                if (exhaustElements.TakeWhile(e => e.ElementType != ElementType.Fan).Any(e => e.ElementType == ElementType.MixingSection))
                {
                    double[] exhaustToMixing = AttenuateNoise(exhaustSource, exhaustElements.TakeWhile(e => e.ElementType != ElementType.Fan)
                        .SkipWhile(e => e.ElementType != ElementType.MixingSection).Skip(1).ToArray());
                    List<AhuElement> supplyToMixingPlusCorners = supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan && e.ElementType != ElementType.MixingSection)
                        .Skip(1).TakeWhile(e => e.ElementType != ElementType.MixingSection && e.ElementType != ElementType.Fan).ToList();
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.MixingSection));
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    double[] supplyToMixing;
                    // Whether the supply fan comes before its mixing section picks LwOut or LwIn,
                    // as it does for the exhaust above.
                    if (supplyElements.IndexOf(e => e.ElementType == ElementType.Fan) < supplyElements.IndexOf(e => e.ElementType == ElementType.MixingSection))
                    {
                        supplyToMixing = AttenuateNoise(supplyDestination, supplyToMixingPlusCorners.ToArray());
                    }
                    else
                    {
                        supplyToMixing = AttenuateNoise(supplySource, supplyToMixingPlusCorners.ToArray());
                    }


                    double[] mixingToExhaust = AttenuateNoise(SumTwoSources(exhaustToMixing, supplyToMixing), 
                        exhaustElements.TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    exOut = mixingToExhaust;
                }
                else
                {
                    double[] exhaustToFan = AttenuateNoise(exhaustSource, exhaustElements.TakeWhile(e => e.ElementType != ElementType.Fan).ToArray());
                    exOut = exhaustToFan;
                }

                // With mixing after the exhaust fan, exhaust LwOut goes through the elements up to
                // the mixing section and joins the supply contribution. The sum then continues
                // through the exhaust elements after the mixing section.
                if (exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1).Any(e => e.ElementType == ElementType.MixingSection))
                {
                    double[] fanToMixing = AttenuateNoise(exhaustDestination,exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1)
                        .TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    List<AhuElement> supplyToMixingPlusCorners = supplyElements.SkipWhile(e => e.ElementType != ElementType.Fan && e.ElementType != ElementType.MixingSection)
                        .Skip(1).TakeWhile(e => e.ElementType != ElementType.MixingSection && e.ElementType != ElementType.Fan).ToList();
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.MixingSection));
                    supplyToMixingPlusCorners.Add(new AhuElement(ElementType.CornerSection));
                    double[] supplyToMixing;
                    if (supplyElements.IndexOf(e => e.ElementType == ElementType.Fan) < supplyElements.IndexOf(e => e.ElementType == ElementType.MixingSection))
                    {
                        supplyToMixing = AttenuateNoise(supplyDestination, supplyToMixingPlusCorners.ToArray());
                    }
                    else
                    {
                        supplyToMixing = AttenuateNoise(supplySource, supplyToMixingPlusCorners.ToArray());
                    }
                    double[] mixingToExhaust = AttenuateNoise(SumTwoSources(fanToMixing,supplyToMixing), 
                        exhaustElements.SkipWhile(e => e.ElementType != ElementType.MixingSection).Skip(1).ToArray());
                    exIn = mixingToExhaust;
                }
                else
                {
                    // An exhaust list with no MixingSection after its fan ends here, the same as
                    // in the plain case.
                    double[] fanToMixing = AttenuateNoise(exhaustDestination, exhaustElements.SkipWhile(e => e.ElementType != ElementType.Fan).Skip(1)
                        .TakeWhile(e => e.ElementType != ElementType.MixingSection).ToArray());
                    exIn = fanToMixing;
                }
            }

            return new Tuple<double[], double[], double[], double[]>(suppOut, suppIn, exOut, exIn);
        }
    }
}
