/*
 * Works out the size, caption, price, option costs and mass of an SLHS rectangular silencer, and
 * its acoustic results. The constructor fixes Radius, MiddleLineLength and Length from the gap.
 * SetResults then calls SetDimensions, SetCaption, SetPrice, SetOptionsPrice and SetMass in that
 * order. The later price and mass steps read static fields that SetDimensions writes, and
 * SetOptionsPrice adds to the Price that SetPrice leaves. Calculate turns the gap and the
 * inherited airflow values into pressure drop, attenuation and outlet sound power. GetPrice parses
 * a caption, rebuilds the silencer through SilencerSelectorSLHS and returns its price only when
 * the rebuilt caption matches; GetStandardSilencersWeights lists the mass of every row in
 * slhskainos.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using CalcSilence.SilencerParameters;
using CalcSilence.Enums;

namespace CalcSilence.SilencersModels
{
    /// <summary>
    /// Fills Lw1, AirVolumeFlowrate, Price, Mass, CaptionPublic and the acoustic arrays of its
    /// Silencer base, and reads that base's price constants and database path.
    /// </summary>
    public class SilencerSLHS : Silencer
    {
        public int Radius { get; set; }
        /// <summary>
        /// Set only in the constructor from Radius and STS_Gap.B, so assigning Radius later changes
        /// neither this nor Length. SetPrice compares it with a reference arc length when it scales
        /// a table price.
        /// </summary>
        private double MiddleLineLength { get; set; }
        public int Length { get; set; }
        public int Height { get; private set; }
        public int Flange { get; private set; }
        public STS_SilencerGap STS_Gap { get; private set; }
        public double ResistanceCoefficient { get; set; }

        // The options this silencer is selected with; the selector sets them before Calculate.
        internal ParametersSLHS ParametersSLHS { get; set; }

        /// <summary>
        /// SetDimensions writes all six of these, and SetOptionsPrice and SetMass read them. Being
        /// static, they hold whatever the most recent SetDimensions call on any SLHS instance
        /// wrote.
        /// </summary>
        static CasingMetalThick casingMetalThick;
        static int rivetsCount;
        static double silencerCasingSurface;
        static double elementCasingSurface;
        static double stuffingVolume;
        static double l_flanges;

        /// <summary>
        /// lw1 and q are stored as Lw1 and AirVolumeFlowrate. Calculate uses both for the
        /// self-generated noise and the outlet levels.
        /// </summary>
        public SilencerSLHS(STS_SilencerGap silencerGap, int height, double[] lw1, double q)
        {
            STS_Gap = silencerGap;
            Height = height;
            Lw1 = lw1;
            AirVolumeFlowrate = q;

            Radius = 300; // Standartinis posūkio spindulys (tarp per tarpo pusių!)
            // Quarter arc at radius Radius + B/2, less 50. With B = 1000: π × 800 × 0.5 = 1256.6,
            // minus 50 gives 1206.6.
            MiddleLineLength = Math.PI * (Radius + 0.5 * STS_Gap.B) * 0.5 - 50; // trumpinam ilgį kad pasikeitus spinduliui būtų vienodas ilgis vienodai net apvalinant iki 50
            // Rounds 1.2 times the middle line to a multiple of 50 using Math.Round's default
            // midpoint-to-even rule. Continuing the example: 1.2 × 1206.6 = 1447.9, and 1447.9 /
            // 50 = 28.96, which rounds to 29 and gives 1450.
            Length = (int)Math.Round((1.2 * MiddleLineLength / 50.0), 0) * 50;

            SilencerType = SilencerType.Rectangular;
            SilencerModel = SilencerModel.SLHS;
        }

        /// <summary>
        /// SetOptionsPrice and SetMass read what SetDimensions writes, so it must run first.
        /// SetOptionsPrice must follow SetPrice, because it adds to Price and takes 5 % of it for
        /// stainless bodies. ParametersSLHS must be set before this call, since SetCaption,
        /// SetOptionsPrice and SetMass read it.
        /// </summary>
        internal void SetResults()
        {
            SetDimensions();
            SetCaption();
            SetPrice();
            SetOptionsPrice();
            SetMass();
        }

        /// <summary>
        /// Picks the casing sheet thickness and the flange size from the larger of STS_Gap.B and
        /// Height. It then derives the surfaces, stuffing volume and rivet count from the
        /// quarter-arc length through the element pack.
        /// </summary>
        private void SetDimensions()
        {
            // The thickness thresholds are 1499 and 499, while the flange thresholds below are
            // 2000 and 1500. A side of exactly 1500 therefore already gets the 1 mm sheet but
            // keeps Flange 20; for example, B = 1500 with Height = 400 gives mm1 and 20.
            if (STS_Gap.B > 1499 || Height > 1499)
            {
                casingMetalThick = CasingMetalThick.mm1;
            }
            else if (STS_Gap.B > 499 || Height > 499) 
            {
                casingMetalThick = CasingMetalThick.mm07;
            }
            else { casingMetalThick = CasingMetalThick.mm05; }

            // Flange length in metres: the millimetre perimeter minus 240. For B = 1000 and Height
            // = 600, 4 × 1600 − 240 = 6160 mm, which gives 6.16.
            l_flanges = 0.001 * (4 * (STS_Gap.B + Height) - 240);

            if (STS_Gap.B > 2000 || Height > 2000)
            {
                Flange = 40;
            }
            else if (STS_Gap.B > 1500 || Height > 1500)
            {
                Flange = 30;
            }
            else { Flange = 20; }

            // Quarter-circle length (π/2 times the radius) at radius Radius + D + A/2 + (A + C)(N
            // − 1)/2. With N = 1 the last term drops out.
            double MiddleAirLineLength = Math.PI / 2 * (Radius + STS_Gap.D + STS_Gap.A * 0.5 + (STS_Gap.A + STS_Gap.C) * (STS_Gap.N - 1) * 0.5);

            // Outer casing area in square metres, where 1e-6 converts from mm². The first term is
            // the two flat quarter-annulus sides, π(B² + 2RB)/2; the second is the two curved
            // walls, π/2 · Height · (2R + B).
            silencerCasingSurface = 1e-6 * (Math.PI *
                 (STS_Gap.B * STS_Gap.B + 2 * Radius * STS_Gap.B) * 0.5 + // direkai
                 Math.PI / 2 * Height * (2 * Radius + STS_Gap.B)); // nuolajos

            // Per element, with L′ = arc length − 50, the area is 2 · (Height + L′) · (A + 40) +
            // Height · (L′ + 160). This is multiplied by N and converted from mm² to m².
            elementCasingSurface = 1e-6 * ((2 * (Height + (MiddleAirLineLength - 50)) * (STS_Gap.A + 40) + Height * (MiddleAirLineLength - 50 + 160)) * STS_Gap.N);
            // Stuffing volume in cubic metres: Height × N × L′ × A in mm³, times 1e-9, using the
            // same L′ = arc − 50.
            stuffingVolume = 1e-9 * (Height * STS_Gap.N * (MiddleAirLineLength - 50) * STS_Gap.A);
            // The int cast truncates toward zero. For N = 2, L′ = 1000 and Height = 600: 0.004 × 2
            // × (5 × 1300 + 3000) = 76.
            rivetsCount = (int)(0.004 * STS_Gap.N * (5.0 * (MiddleAirLineLength - 50 + 0.5 * Height) + 3000));
        }

        /// <summary>
        /// The caption is SLHS plus a material letter, then A, then C (with D in brackets), B,
        /// Height, Radius, and a last field. The last field is D for Dacron followed by M, plus the
        /// AISI grade for stainless bodies. A painted rock-wool unit with A = 100, C = 100, D = 50,
        /// B = 1000 and Height = 600 gives SLHSC-100-100-1000-600-300-M. GetPrice parses exactly
        /// this layout.
        /// </summary>
        private void SetCaption()
        {
            StringBuilder CaptionBuilder = new StringBuilder();
            CaptionBuilder.Append("SLHS");

            switch (ParametersSLHS.CasingMaterial)
            {
                case CasingMaterial.PaintedBody:
                    CaptionBuilder.Append("C");
                    break;
                case CasingMaterial.StainlessBody304:
                case CasingMaterial.StainlessBody316:
                    CaptionBuilder.Append("N");
                    break;
                case CasingMaterial.ZinkBody:
                default:
                    break;
            }

            CaptionBuilder.Append("-");
            CaptionBuilder.Append(STS_Gap.A);
            CaptionBuilder.Append("-");
            CaptionBuilder.Append(STS_Gap.C);
            // D is written only when it is not half of C. GetPrice takes half of C when the
            // bracket is missing, so both places must keep this rule.
            if (STS_Gap.D * 2 != STS_Gap.C)
            {
                CaptionBuilder.Append("(" + STS_Gap.D + ")");
            }
            CaptionBuilder.Append("-");
            CaptionBuilder.Append(STS_Gap.B);
            CaptionBuilder.Append("-");
            CaptionBuilder.Append(Height);

            CaptionBuilder.Append("-");
            CaptionBuilder.Append(Radius);
            CaptionBuilder.Append("-");
            if (ParametersSLHS.SuppElementMaterial == SuppElementMaterial.Dacron)
            {
                CaptionBuilder.Append("D");
            }
            CaptionBuilder.Append("M");

            // Only the grade suffix is added here. Painted and zinc bodies add nothing, so their
            // last field is just M or DM.
            switch (ParametersSLHS.CasingMaterial)
            {
                case CasingMaterial.StainlessBody304:
                    CaptionBuilder.Append(" (AISI304)");
                    break;
                case CasingMaterial.StainlessBody316:
                    CaptionBuilder.Append(" (AISI316)");
                    break;
                case CasingMaterial.ZinkBody:
                    break;
                case CasingMaterial.PaintedBody:
                    break;
            }

            CaptionPublic = CaptionBuilder.ToString();
        }

        /// <summary>
        /// Returns 0 for any caption it cannot read or price, or whose rebuilt caption differs. Any
        /// exception while parsing or rebuilding also becomes 0, such as indexing a missing grade
        /// suffix on an SLHSN caption.
        /// </summary>
        static public double GetPrice(string publicCaption)
        {
            string[] splittedCaption = publicCaption.Split(new char[] { '-' });

            // Seven '-' fields are expected: model with material, A, C with optional (D), width,
            // height, radius, and the last field. The radius field is never parsed; only the
            // caption comparison at the end checks it.
            if (splittedCaption.Count() != 7) { return 0; }

            string lastWord = splittedCaption[6];

            try
            {
                CasingMaterial material = CasingMaterial.ZinkBody;

                switch (splittedCaption[0])
                {
                    case "SLHSC":
                        material = CasingMaterial.PaintedBody;
                        break;
                    case "SLHSN":
                        // For SLHSN, the word after the space in the last field decides the grade.
                        // A stainless caption without a recognised grade returns 0.
                        if (lastWord.Split(' ')[1] == "(AISI304)")
                        {
                            material = CasingMaterial.StainlessBody304;
                            break;
                        }
                        if (lastWord.Split(' ')[1] == "(AISI316)")
                        {
                            material = CasingMaterial.StainlessBody316;
                            break;
                        }
                        return 0;
                    case "SLHS":
                        break;
                    default:
                        return 0;
                }

                int a;
                int width;

                // TryParse leaves 0 on failure, and the range check then rejects it; the height
                // check below works the same way.
                int.TryParse(splittedCaption[3], out width);
                if (width < 200 || width > 6000)
                {
                    return 0;
                }

                int.TryParse(splittedCaption[1], out a);

                // Only A values of 100, 150 and 200 are priced. The same value is also passed as
                // both A bounds to ParametersSLHS.
                switch (a)
                {
                    case 100:
                    case 150:
                    case 200:
                        int height;
                        int.TryParse(splittedCaption[4], out height);
                        if (height < 200 || height > 4000)
                        {
                            return 0;
                        }

                        // The first word of the last field must be M (rock wool) or DM (Dacron),
                        // matching what SetCaption writes.
                        if (lastWord.Split(' ')[0] != "M" && lastWord.Split(' ')[0] != "DM")
                        {
                            return 0;
                        }

                        // A painted or zinc caption must not carry a grade suffix in its last
                        // field.
                        if (material == CasingMaterial.ZinkBody || material == CasingMaterial.PaintedBody)
                        {
                            if (lastWord.Split(' ').Length > 1)
                            {
                                return 0;
                            }
                        }

                        int gap;
                        int n;
                        double N;

                        SuppElementMaterial elementMaterial = SuppElementMaterial.RockWool;

                        if (lastWord.Split(' ')[0] == "DM")
                        {
                            elementMaterial = SuppElementMaterial.Dacron;
                        }

                        string gapText = splittedCaption[2];

                        // Without a bracket, N is half of C truncated to an integer, which is the
                        // value SetCaption leaves out. With a bracket, C is the text before '('
                        // and N is the number inside it.
                        if (int.TryParse(gapText, out gap))
                        {
                            N = (int)(0.5 * gap);
                        }
                        else
                        {
                            int.TryParse(gapText.Split('(')[0], out gap);
                            double.TryParse(gapText.Split('(')[1].Replace(")", string.Empty), out N);
                        }

                        if (gap > 0 && N > 0)
                        {
                            // Element count from the width, truncated by the cast. For width 1000,
                            // A = 100, C = 100 and N = 50: (1000 − 100 + 100) / (100 + 100) = 5.
                            n = (int)((width - (2 * N) + gap) / (gap + a));
                        }
                        else
                        {
                            return 0;
                        }

                        ParametersSLHS neededParameters = new ParametersSLHS(width, width, height, height, a, a, n, n, material, elementMaterial);

                        // Uses the same selector arguments as GetStandardSilencersWeights; the
                        // rebuilt silencer carries its own caption and price.
                        Silencer newSilencer = new SilencersSelectors.SilencerSelectorSLHS(1, new double[] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50).GetFixedSilencer(neededParameters);
                        
                        // Round-trip check. Anything not taken from the caption, such as the
                        // radius, or any change from truncating the count, must still reproduce
                        // the caption exactly.
                        if (newSilencer.CaptionPublic != publicCaption) { return 0; }

                        return newSilencer.Price;

                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
            
        }

        /// <summary>
        /// Queries slhskainos and returns at the first hit. First it tries an exact match on A, B,
        /// C, N and Height. Then it tries a scaled reference row: C snapped to 100, 150 or 200, N
        /// capped at the largest stored count, B set to the smallest stored width, Height rounded
        /// to a multiple of 300. Last, it tries the same with that height clamped into the stored
        /// range. Price stays 0 when the path is empty or no row is found.
        /// </summary>
        private void SetPrice()
        {
            if (PathToFenrarixSilenceDb == String.Empty)
            {
                Price = 0;
                return;
            }

            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + PathToFenrarixSilenceDb))
            {
                con.Open();
                // tafutojimo parametrai
                double b;
                int n;
                double nEFF;
                double bEFF;
                double h;

                // patikrinam ar yra šitoje konsolydacijoje
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM slhskainos WHERE a = @a AND b = @b AND c = @c AND n = @n AND h = @h", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@b", STS_Gap.B.ToString());
                    cmd.Parameters.AddWithValue("@c", STS_Gap.C.ToString());
                    cmd.Parameters.AddWithValue("@n", STS_Gap.N.ToString());
                    cmd.Parameters.AddWithValue("@h", Height.ToString());
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        //ieškoma elementų masyve su tokiais pačiais izoliacijos storio, pločio ir n parametrais
                        if (dr.Read())
                        {
                            // An exact match takes kaina unchanged; SetOptionsPrice adds the
                            // material and option costs afterwards.
                            this.Price = Convert.ToDouble(dr["kaina"]);
                            return;
                        }
                    }
                }
                // pasirenkam artimiausią B
                if (STS_Gap.A == 100 || STS_Gap.C < 125)
                {
                    // b holds the reference C class, not a width: A = 100 or C < 125 gives 100, A
                    // = 200 with C > 175 gives 200, and anything else gives 150. It is bound to @c
                    // in every query below.
                    b = 100;
                }
                else if (STS_Gap.A == 200 && STS_Gap.C > 175)
                {
                    b = 200;
                }
                else
                {
                    b = 150;
                }
                // gaunam maksimalų n kiek turim DB
                n = 0;
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT MAX(n) FROM slhskainos WHERE a = @a AND c = @c", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@c", b.ToString());
                    // When no row matches, ExecuteScalar returns DBNull, whose string is empty, so
                    // TryParse leaves n at 0.
                    Int32.TryParse(cmd.ExecuteScalar().ToString(), out n);
                }
                // jei > tai nEEf = n , jei n > tai nEFF = maxN
                nEFF = Math.Min(STS_Gap.N, n);

                // gaunam B
                bEFF = 0;
                // nEFF, set just above, is the smaller of the requested N and the largest stored
                // count. A request beyond the table is priced from its last count and scaled by
                // the kn factor.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT MIN(b) FROM slhskainos WHERE a = @a AND c = @c AND n = @n", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@c", b.ToString());
                    cmd.Parameters.AddWithValue("@n", nEFF.ToString());
                    // bEFF is the width B of the reference row and serves as the base for the kb
                    // width scaling.
                    Double.TryParse(cmd.ExecuteScalar().ToString(), out bEFF);
                }
                // Rounds Height to the nearest multiple of 300, with ties going down. Heights 451
                // to 750 give 600, and 751 gives 900.
                h = Math.Ceiling((Height - 150) / 300.0) * 300;
                // H
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM slhskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@c", b.ToString());
                    cmd.Parameters.AddWithValue("@n", nEFF.ToString());
                    cmd.Parameters.AddWithValue("@h", h.ToString());
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            // Reference middle arc for the row's width bEFF, lengthened by 50. It
                            // is compared below with this silencer's MiddleLineLength.
                            double MiddleAirLineLength = Math.PI * (Radius + 0.5 * bEFF) * 0.5 + 50;

                            // Each factor scales the table price linearly by the relative
                            // difference from the reference row, weighted by kb, kh, kl and kn,
                            // and equals 1 when the values match. If kb were 0.5, then B = 1200
                            // against bEFF = 1000 would give a width factor of 1 + 0.5 × 0.2 =
                            // 1.1.
                            this.Price = Convert.ToDouble(dr["kaina"]) * (1 + kb * ((STS_Gap.B - bEFF) / bEFF)) * (1 + kh * ((Height - h) / h)) * (1 + kl * ((MiddleLineLength - MiddleAirLineLength) / MiddleAirLineLength)) * (1 + kn * ((STS_Gap.N - nEFF) / nEFF));
                            return;
                        }
                    }
                }

                // iš likusių variantų dar: B, N
                // h - per mažai, bet fiksuotas N

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT MIN(h) AS minh, MAX(h) AS maxh FROM slhskainos WHERE a = @a AND c = @c AND n = @n", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@c", b.ToString());
                    cmd.Parameters.AddWithValue("@n", nEFF.ToString());
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read() && !dr.IsDBNull(0))
                        {
                            // Clamps h into the stored range for this A, C class and nEFF. When no
                            // rows exist, MIN and MAX come back null, IsDBNull skips the clamp,
                            // and h is kept.
                            h = Math.Max(h, Convert.ToInt32(dr["minh"]));
                            h = Math.Min(h, Convert.ToInt32(dr["maxh"]));
                        }
                    }
                }
                // Same lookup and scaling as before, now with the clamped height, so the Height
                // factor measures the distance to the nearest stored height.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM slhskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", con))
                {
                    cmd.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    cmd.Parameters.AddWithValue("@c", b.ToString());
                    cmd.Parameters.AddWithValue("@n", nEFF.ToString());
                    cmd.Parameters.AddWithValue("@h", h.ToString());
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            double MiddleAirLineLength = Math.PI * (Radius + 0.5 * bEFF) * 0.5 + 50;

                            this.Price = Convert.ToDouble(dr["kaina"]) * (1 + kb * ((STS_Gap.B - bEFF) / bEFF)) * (1 + kh * ((Height - h) / h)) * (1 + kl * ((MiddleLineLength - MiddleAirLineLength) / MiddleAirLineLength)) * (1 + kn * ((STS_Gap.N - nEFF) / nEFF));
                            return;
                        }
                    }
                }
                con.Close();
            }

            // Reached only when no lookup found a row, because every hit returns inside the using
            // blocks.
            Price = 0;
            
        }

        /// <summary>
        /// Adds material and option costs to the base Price. Zinc bodies add only any Dacron
        /// difference, and painted bodies add painting of both surfaces. Stainless bodies add
        /// sheet, flange and fixation costs plus 5 % of Price. The sum is tripled before it is
        /// added, using the surfaces, thickness and flange length from SetDimensions.
        /// </summary>
        private void SetOptionsPrice()
        {
            // kaina priklausomai nuo medžiagos
            double casingPrice = 0;
            double flangesPrice = 0;
            double fixationPrice = 0;
            double resistancePrice = 0;

            // kaina pagal metalo rūšį
            if (ParametersSLHS.CasingMaterial == CasingMaterial.PaintedBody)
            {
                casingPrice = PaintingCost * (silencerCasingSurface + elementCasingSurface);
            }
            else if (ParametersSLHS.CasingMaterial == CasingMaterial.StainlessBody304)
            {
                // The element surface is charged at a fixed rate whatever the thickness. Only the
                // outer casing rate depends on casingMetalThick, and the 0.5 mm case uses the
                // difference between the steel and plain sheet prices.
                casingPrice += 9.232 * elementCasingSurface; // gamybos kaina bendra, neišskiriant nuo korpuso plotų

                switch (casingMetalThick)
                {
                    case CasingMetalThick.mm05:
                        casingPrice += (Steel30405Price - Sheet05Price) * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm07:
                        casingPrice += 9.232 * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm1:
                        casingPrice += 13.092 * silencerCasingSurface;
                        break;
                    default:
                        break;
                }

                casingPrice *= 1.30; // 1/0.7 -0.7 maržos išvedimas

                switch (Flange)
                {
                    case 20:
                        flangesPrice = 3.052 * l_flanges;
                        break;
                    case 30:
                        flangesPrice = (L30Aisi304Price - L30SheetPrice) * l_flanges;
                        break;
                    case 40:
                        flangesPrice = (L40Aisi304Price - L40SheetPrice) * l_flanges;
                        break;
                    default:
                        break;
                }

                flangesPrice *= 1.1; // 1/0.9 -0.7 maržos išvedimas

                // With Length = 1450 and N = 5: 0.04 × 1450 / 300 × 5 × 2 ≈ 1.93.
                fixationPrice = 0.04 * Length / 300.0 * STS_Gap.N * 2; // 4 arba 16 tvirtinimo taškų kiekvienoje kameroje
                // Uses Price as SetPrice left it, before this method adds to it.
                resistancePrice = 0.05 * Price;
            }
            else if (ParametersSLHS.CasingMaterial == CasingMaterial.StainlessBody316)
            {
                // Same structure as the AISI 304 branch, with the 316 rates and prices.
                casingPrice += 14.512 * elementCasingSurface; // gamybos kaina bendra, neišskiriant nuo korpuso plotų
                switch (casingMetalThick)
                {
                    case CasingMetalThick.mm05:
                        casingPrice += (Steel31605Price - Sheet05Price) * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm07:
                        casingPrice += 14.512 * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm1:
                        casingPrice += 18.920 * silencerCasingSurface;
                        break;
                    default:
                        break;
                }

                casingPrice *= 1.30; // 1/0.7 -0.7 maržos išvedimas

                switch (Flange)
                {
                    case 20:
                        flangesPrice = 4.449 * l_flanges;
                        break;
                    case 30:
                        flangesPrice = (L30Aisi316Price - L30SheetPrice) * l_flanges;
                        break;
                    case 40:
                        flangesPrice = (L40Aisi316Price - L40SheetPrice) * l_flanges;
                        break;
                    default:
                        break;
                }

                flangesPrice *= 1.1; // 1/0.9 -0.7 maržos išvedimas

                fixationPrice = 0.04 * Length / 300.0 * STS_Gap.N * 2; // 4 arba 16 tvirtinimo taškų kiekvienoje kameroje
                resistancePrice = 0.05 * Price;
            }

            // kaina pagal izoliacijos medžiagos rūšį: dakroninis šilikonuotas pluoštas;
            double stuffingPrice = 0;
            if (ParametersSLHS.SuppElementMaterial == SuppElementMaterial.Dacron)
            {
                // Dividing the volume in m³ by A in metres (0.001 × A) gives an area in m², and
                // the Dacron–wool price difference is applied to that area. For example, 0.3 m³
                // with A = 100 gives 3.
                stuffingPrice = (DacronPrice - WoolPrice) * (stuffingVolume / (0.001 * STS_Gap.A));
            }

            // A zinc body with rock wool adds 0 here, so its Price stays the table value.
            Price += (casingPrice + flangesPrice + fixationPrice + stuffingPrice + resistancePrice) * 3; // montavimo kaina 3 kartai didesnė už prekės savikainą
        }

        /// <summary>
        /// Mass is built from several parts: casing and element areas times their per-square-metre
        /// masses, stuffing volume times 80, and flange length times Gf_flange. It also adds eight
        /// times Gf_slang and 0.0015 per rivet.
        /// </summary>
        private void SetMass()
        {
            // These start values equal the 0.5 mm casing and painted or zinc element values, so
            // they stand if a switch meets an unlisted value.
            double densityCasing = 3.885;
            double densityElements = 5.274;

            switch (casingMetalThick)
            {
                case CasingMetalThick.mm05: 
                    densityCasing = 3.885;// korpuso ir išorinio perforuto storis 0,5 mm
                    break;
                case CasingMetalThick.mm07:
                    densityCasing = 5.274; // korpuso ir išorinio perforuto storis 0,7 mm
                    break;
                case CasingMetalThick.mm1:
                    densityCasing = 7.71; // korpuso ir išorinio perforuto storis 1 mm
                    break;
                default:
                    break;
            }

            switch (ParametersSLHS.CasingMaterial)
            {
                case CasingMaterial.PaintedBody:
                case CasingMaterial.ZinkBody:
                    densityElements = 5.274; // vidinis perforuotas 0,5 mm 
                    break;
                case CasingMaterial.StainlessBody304:
                case CasingMaterial.StainlessBody316:
                    densityElements = 4.8; // vidinis perforuotas 0,5 mm 
                    break;
                default:
                    break;
            }

            double densityStuffing = 80; // SiF50 tankis

            double Gf_flange = 0;
            double Gf_slang = 0;

            // Same size bands as the Flange choice in SetDimensions, so Gf_flange follows the
            // flange size.
            if (STS_Gap.B > 2000 || Height > 2000)
            {
                Gf_flange = 0.912;
                Gf_slang = 0.189;
            }
            else if (STS_Gap.B > 1500 || Height > 1500)
            {
                Gf_flange = 0.684;
                Gf_slang = 0.09;
            }
            else
            {
                Gf_flange = 0.574;
                Gf_slang = 0.037;
            }

            double Gf_rivet = 0.0015;

            Mass = silencerCasingSurface * densityCasing + elementCasingSurface * densityElements + stuffingVolume * densityStuffing + l_flanges * Gf_flange + 8.0 * Gf_slang + rivetsCount * Gf_rivet; // 0.5 mm korpuso masė 3.885 kg/m2
        }

        /// <summary>
        /// Reads the standard suppression values for A and Length and takes element 9 as the mean
        /// resistance coefficient. From it and ChannelVelocity it derives the pressure drop. It
        /// then corrects the attenuation by the dB that self-generated noise adds, and forms Lw2.
        /// </summary>
        public override void Calculate()
        {
            double[] suppElements = AcousticCalculations.GetSuppressionsStandardSTS(STS_Gap.A, Length);

            double vidutinisPasipriesinimoKoef = suppElements[9];

            // Pressure drop grows with the square of ChannelVelocity and with the square of
            // Koeficientasf for B, A and N; doubling the velocity multiplies it by four.
            PressureDrop = vidutinisPasipriesinimoKoef * Math.Pow(ChannelVelocity, 2) * Math.Pow(AcousticCalculations.Koeficientasf(STS_Gap.B, STS_Gap.A, STS_Gap.N), 2);
            PressureDrop *= 0.63; // popaper išvestas koeficientas - 1000/1600

            SilencerAttenuation = AcousticCalculations.GetSuppressionsCustomSTS(STS_Gap.A, STS_Gap.B, STS_Gap.N, suppElements);
            SilencerSelfGeneration = AcousticCalculations.GetSTSGeneratedNoise(AirVolumeFlowrate, STS_Gap.A, STS_Gap.B, Height, STS_Gap.N, vidutinisPasipriesinimoKoef);
            double[] addedDbOwingToGeneration = AcousticCalculations.NoiseGenerationImpact(Lw1, SilencerAttenuation, SilencerSelfGeneration);

            // Net attenuation per band is the plain attenuation minus the dB added by
            // self-generated noise; Zip stops at the shorter array.
            SilencerAttenuationWithGeneration = Enumerable.ToArray(Enumerable.Zip(SilencerAttenuation, addedDbOwingToGeneration, (x, y) => x - y));
            // Caps each band at 50; lower values, negatives included, pass through unchanged.
            SilencerAttenuationWithGeneration = Enumerable.ToArray(Enumerable.Select(SilencerAttenuationWithGeneration, a => a = Math.Min(a, 50)));

            // Outlet levels are the inlet Lw1 minus the net attenuation, band by band.
            Lw2 = Enumerable.ToArray(Enumerable.Zip(Lw1, SilencerAttenuationWithGeneration, (x, y) => x - y));

        }

        /// <summary>
        /// Writes one line per slhskainos row, caption and mass separated by a tab, to
        /// SLHS_weights.txt in the working directory, overwriting it. Each row is rebuilt as a zinc
        /// body with rock wool through the same fixed-selector call as GetPrice. Nothing happens
        /// when the database path is empty.
        /// </summary>
        static public void GetStandardSilencersWeights()
        {
            if (PathToFenrarixSilenceDb == String.Empty)
            {
                return;
            }

            using (System.IO.StreamWriter sw = new System.IO.StreamWriter("SLHS_weights.txt"))
            {
                using (SQLiteConnection con = new SQLiteConnection("Data Source=" + PathToFenrarixSilenceDb))
                {
                    con.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM slhskainos", con))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int a = Convert.ToInt32(dr["a"]);
                                int b = Convert.ToInt32(dr["b"]);
                                int c = Convert.ToInt32(dr["c"]);
                                int n = Convert.ToInt32(dr["n"]);
                                int h = Convert.ToInt32(dr["h"]);

                                ParametersSLHS pa = new ParametersSLHS(b, b, h, h, a, a, n, n, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool);
                                Silencer s = new SilencersSelectors.SilencerSelectorSLHS(1, new double[] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50).GetFixedSilencer(pa);

                                sw.Write(s.CaptionPublic + "\t" + s.Mass + "\n");
                            }
                        }
                    }
                }
            }
        }
    }
}
