/*
 * Models one rectangular STS silencer. From a gap geometry (A, B, C, D, N), a height, a length and
 * the chosen options, it derives sheet surfaces, stuffing volume and rivet count, then a caption,
 * price, mass and code, and separately computes pressure drop and sound levels. ParametersSTS must
 * be assigned before SetResults, whose steps run in a fixed order: SetDimensions fills static
 * fields that the price and mass steps read, and SetCaption produces the private caption that
 * SetAxCode looks up. Prices come from the stskainos table in the SQLite database at
 * PathToFenrarixSilenceDb, scaled from the nearest stored row. The static GetPrice reverses the
 * caption's six-character code, rebuilds the unit and returns its price only when the rebuilt
 * caption matches.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.IO;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersSelectors;

namespace CalcSilence.SilencersModels
{
    public class SilencerSTS : Silencer
    {
        /// <summary>
        /// Overall casing length. It is part of the caption and is reduced by 200 for cleanable
        /// units in the price and acoustic steps.
        /// </summary>
        public int Length { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// Flange size class (20, 30 or 40), assigned by SetDimensions from the larger of B and
        /// Height. The option price and mass steps switch on it.
        /// </summary>
        public int Flange { get; private set; }

        public STS_SilencerGap STS_Gap { get; private set; }

        public double ResistanceCoefficient { get; set; }

        // The options this silencer is selected with; the selector sets them before Calculate.
        internal ParametersSTS ParametersSTS { get; set; }


        /// <summary>
        /// Base-36 alphabet shared by EncodeCaption and Decode. Each code character stands for its
        /// index here, so both methods depend on the same order. Reordering or resizing it makes
        /// earlier captions decode to different values.
        /// </summary>
        private static readonly char[] codeKey = {
            '8', 'B', 'I', 'M', '1', 'S',
            'D', 'C', 'Y', '5', 'O', 'V',
            'R', '3', 'E', 'X', '7', 'A',
            'H', '2', 'J', 'K', '9', 'U',
            'N', 'F', 'Z', '6', 'G', 'T',
            '0', 'P', 'L', 'Q', '4', 'W'
        };
        /// <summary>
        /// Stores geometry, sound input and flow only. ParametersSTS is not set here, and every
        /// other result stays unset until SetResults and Calculate run.
        /// </summary>
        public SilencerSTS(STS_SilencerGap silencerGap, int length, int height, double[] lw1, double q)
        {
            STS_Gap = silencerGap;
            Length = length;
            Height = height;
            Lw1 = lw1;
            AirVolumeFlowrate = q;
            SilencerType = SilencerType.Rectangular;
            SilencerModel = SilencerModel.STS;
        }

        /// <summary>
        /// Intermediate geometry is held in static fields, so it reflects the most recent
        /// SetDimensions call on any instance. SetPrice, SetOptionsPrice and SetMass must run right
        /// after it, as SetResults does.
        /// </summary>
        private static CasingMetalThick casingMetalThick;
        private static int l_element;
        private static int rivetsCount;
        private static double silencerCasingSurface;
        private static double elementCasingSurface;
        private static double stuffingVolume;
        private static double l_flanges;

        /// <summary>
        /// The order matters. SetOptionsPrice scales and adds to the Price that SetPrice left, and
        /// SetAxCode reads the CaptionPrivate that SetCaption wrote.
        /// </summary>
        internal void SetResults()
        {
            SetDimensions();
            SetCaption();
            SetPrice();
            SetOptionsPrice();
            SetMass();
            SetAxCode();
        }
        private void SetDimensions()
        {
            // Sheet thickness steps up at 500 and 1500 on the larger side. For example, B = 1500
            // with Height = 800 gives mm1, while B = 1499 gives mm07.
            if (STS_Gap.B > 1499 || Height > 1499) { casingMetalThick = CasingMetalThick.mm1; }
            else if (STS_Gap.B > 499 || Height > 499) { casingMetalThick = CasingMetalThick.mm07; }
            else casingMetalThick = CasingMetalThick.mm05;

            // Element length leaves 250 for cleanable units and 50 otherwise. For example, Length
            // 1200 gives 950 or 1150.
            l_element = ParametersSTS.IsCleanable ? (Length - 250) : (Length - 50);

            // Flange length around the perimeter. For B = 1000 and Height = 1000: 0.001 * (8000 -
            // 240) = 7.76.
            l_flanges = 0.001 * (4 * (STS_Gap.B + Height) - 240);

            // Flange thresholds are strict (> 2000, > 1500) and differ from the thickness
            // thresholds. B = 1500 therefore gets mm1 sheet but a 20 flange.
            if (STS_Gap.B > 2000 || Height > 2000) { Flange = 40; }
            else if (STS_Gap.B > 1500 || Height > 1500) { Flange = 30; }
            else Flange = 20;

            // Outer casing surface from the two casing side pairs. For Length 1000 and B + Height
            // = 2000, this is 1e-6 * 2 * 1000 * 2000 = 4.
            silencerCasingSurface = 0.000001 * 2 * Length * (STS_Gap.B + Height);
            // Integrated units have no outer casing or flanges. Zeroing these removes those terms
            // from the option cost and mass.
            if (ParametersSTS.IsIntegrated) { silencerCasingSurface = 0; l_flanges = 0; }

            // Casing surface per element (sides of width A + 40 plus a Height by l_element + 160
            // face), multiplied by the element count N.
            elementCasingSurface = 0.000001 * (2 * (Height + l_element) * (STS_Gap.A + 40) + Height * (l_element + 160)) * STS_Gap.N;

            // Stuffing volume is Height * l_element * A per element, times N. For example, 1000 *
            // 950 * 100 * 4 * 1e-9 = 0.38.
            stuffingVolume = 0.000000001 * Height * STS_Gap.N * l_element * STS_Gap.A;

            // The rivet estimate is truncated toward zero by the int cast.
            rivetsCount = (int)(0.004 * STS_Gap.N * (5 * (l_element + 0.5 * Height) + 3000));
        }
        /// <summary>
        /// Builds two captions. The public one hides A, C and D in an encoded segment; the private
        /// one shows them as plain numbers.
        /// </summary>
        private void SetCaption()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("STS");

            // Prefix letters follow a fixed order: I (integrated), then C or N (material), then P
            // (cleanable). For example, integrated, painted and cleanable gives "STSICP". GetPrice
            // accepts only these orders.
            if (ParametersSTS.IsIntegrated) { sb.Append("I"); }

            switch (ParametersSTS.CasingMaterial)
            {
                case CasingMaterial.PaintedBody: sb.Append("C"); break;
                case CasingMaterial.StainlessBody304: case CasingMaterial.StainlessBody316: sb.Append("N"); break;
                default: break;
            }
            if (ParametersSTS.IsCleanable) { sb.Append("P"); }

            sb.Append("-");
            // The encoded segment is different on each call because EncodeCaption picks a random
            // key, so the public caption is not stable across runs.
            sb.Append(EncodeCaption(STS_Gap.A, STS_Gap.C, STS_Gap.D));
            sb.Append("-");
            sb.Append(STS_Gap.B);
            sb.Append("-");
            sb.Append(Height);
            sb.Append("-");
            sb.Append(Length);
            sb.Append("-");

            // The last dash segment is an optional D followed by S or W. If neither coating
            // matches, the segment can be empty or just "D".
            if (ParametersSTS.SuppElementMaterial == SuppElementMaterial.Dacron) { sb.Append("D"); }

            switch (ParametersSTS.CoatingMaterial)
            {
                case CoatingMaterial.GlassFibre: sb.Append("S"); break;
                case CoatingMaterial.GlassFabric: sb.Append("W"); break;
                default: break;
            }
            switch (ParametersSTS.CasingMaterial)
            {
                // The stainless grade is appended to the last segment after a space. GetPrice
                // reads it back by splitting that segment on ' '.
                case CasingMaterial.StainlessBody304: sb.Append(" (AISI304)"); break;
                case CasingMaterial.StainlessBody316: sb.Append(" (AISI316)"); break;
                default: break;
            }
            CaptionPublic = sb.ToString();

            StringBuilder sb1 = new StringBuilder();
            sb1.Append(STS_Gap.A);
            sb1.Append("-");
            sb1.Append(STS_Gap.C);
            // D appears only when it differs from half of C. A = 100, C = 125, D = 62.5 gives
            // "100-125", while D = 60 gives "100-125(60)". A decimal comma is written as a dot.
            if (STS_Gap.D * 2 != STS_Gap.C) { sb1.Append("(" + STS_Gap.D.ToString().Replace(',', '.') + ")"); }
            // Replaces the encoded segment with "A-C", so the private caption has one more dash
            // segment than the public one, which is how GetPrice tells them apart.
            CaptionPrivate = CaptionPublic.Replace(CaptionPublic.Split('-')[1], sb1.ToString());
        }
        /// <summary>
        /// Packs C and D into two base-36 digits each and A into one, all offset by a random key k
        /// from 1 to 33 stored in the middle character. Example with c = 125 and k = 5: c1 = 125 -
        /// 30 + 1 + 5 = 101, so the digits are the key entries at indices (101 - 1) / 36 = 2 and
        /// (101 - 1) % 36 = 28.
        /// </summary>
        private static string EncodeCaption(int a, int c, double d)
        {
            StringBuilder sb = new StringBuilder();
            Random r = new Random();
            // Random.Next's upper bound is exclusive, so k runs from 1 to 33.
            int k = r.Next(1, 34);

            char kc = codeKey[k - 1];

            int c1 = (int)(c - 30 + 1 + k);
            char c1s = codeKey[(int)Math.Floor((c1 - 1) / 36d)];
            char c1r = codeKey[(c1 - 1) % 36];

            // a / 50 is integer division, and only the remainder digit is kept. Decode undoes this
            // as (index - k + 2) * 50.
            int a1 = (int)(a / 50 - 1 + k);
            char a1r = codeKey[(a1 - 1) % 36];

            // D is doubled before encoding, so half steps such as 62.5 survive as whole numbers.
            // For example, (62.5 - 30) * 2 = 65.
            int d1 = (int)(((double)d - 30) * 2 + 1 + k);
            char d1s = codeKey[(int)Math.Floor((d1 - 1) / 36d)];
            char d1r = codeKey[(d1 - 1) % 36];

            sb.Append(c1s).Append(c1r).Append(kc).Append(a1r).Append(d1s).Append(d1r);
            return sb.ToString();
        }
        /// <summary>
        /// Reverses EncodeCaption and returns (A, C, D, count) as Item1 to Item4. Item4 is the
        /// element count that fits the given width: (width - 2D + C) / (A + C), truncated. For
        /// width 1000, A = 100, C = 125 and D = 62.5, that gives 1000 / 225, which is 4. Any
        /// exception, including a wrong length, yields all zeros.
        /// </summary>
        public static Tuple<int, int, double, int> Decode(string encodedPart, int width)
        {
            int a, b, c;
            double d;
            try
            {
                if (encodedPart.Length != 6) throw new Exception();

                char kc = encodedPart[2];
                // Array.IndexOf returns -1 for a character outside the key. No error is raised
                // here, so such input just yields shifted numbers.
                int k = Array.IndexOf(codeKey, kc) + 1;

                char c1s = encodedPart[0];
                char c1r = encodedPart[1];
                // This inverts the C digits: index_s * 36 + index_r equals c1 - 1, and subtracting
                // k and adding 30 returns C.
                b = Array.IndexOf(codeKey, c1s) * 36 + 1 + Array.IndexOf(codeKey, c1r) - k - 1 + 30;
                // Decoded C values above 979 and D values above 499.5 are reported as 0.
                if (b > 979) b = 0;

                char a1 = encodedPart[3];
                a = (Array.IndexOf(codeKey, a1) - k + 2) * 50;

                char d1s = encodedPart[4];
                char d1r = encodedPart[5];
                d = ((Array.IndexOf(codeKey, d1s) * 36 + 1 + Array.IndexOf(codeKey, d1r) - k - 1) / 2d) + 30d;
                if (d > 499.5) d = 0d;

                // A width of zero or less, or a negative result, gives a count of 0.
                if (width > 0) c = (int)((width - 2 * d + b) / (a + b));
                else c = 0;
                if (c < 0) c = 0;
            }
            catch (Exception)
            {
                a = 0; b = 0; d = 0; c = 0;
            }
            return Tuple.Create(a, b, d, c);
        }


        /// <summary>
        /// Returns the price for a caption, or 0 for anything it cannot parse or validate. A public
        /// caption has 6 dash segments; a private one has 7 and is re-encoded first. The method
        /// rebuilds the silencer through SilencerSelectorSTS and compares captions, so a price is
        /// returned only for a consistent, buildable unit.
        /// </summary>
        public static double GetPrice(string Caption)
        {
            string[] words = Caption.Split('-');
            if (words.Count() != 6)
            {
                // The private form gives A in segment 1 and C, with optional "(D)", in segment 2.
                // Without parentheses, D is taken as C / 2, matching SetCaption. The segments are
                // then replaced by a fresh code and the method recurses once.
                if (words.Count() == 7)
                {
                    try
                    {
                        int c = int.Parse(words[1]);
                        int d; double e;
                        if (words[2].Contains('('))
                        {
                            d = int.Parse(words[2].Remove(words[2].IndexOf('(')));
                            // Takes the text between the parentheses, written with '.' as
                            // SetCaption writes it.
                            e = double.Parse(words[2].Substring(words[2].IndexOf('(') + 1, words[2].Length - words[2].IndexOf('(') - 2), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            d = int.Parse(words[2]);
                            e = 0.5 * d;
                        }
                        string f = EncodeCaption(c, d, e);
                        return GetPrice(Caption.Replace(words[1] + "-" + words[2], f));
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
                else return 0;
            }
            string lastWord = words[5];
            try
            {
                bool Integrated = false, Cleanable = false;
                // Without a material letter in the prefix, the casing defaults to zinc.
                CasingMaterial cm = CasingMaterial.ZinkBody;

                switch (words[0])
                {
                    case "STSI": Integrated = true; goto case "STS";
                    case "STSC": cm = CasingMaterial.PaintedBody; goto case "STS";
                    case "STSN":
                        // N prefixes need the grade after a space in the last segment. Without a
                        // space, Split(' ')[1] throws, and the outer catch returns 0.
                        if (lastWord.Split(' ')[1] == "(AISI304)") { cm = CasingMaterial.StainlessBody304; goto case "STS"; }
                        else if (lastWord.Split(' ')[1] == "(AISI316)") { cm = CasingMaterial.StainlessBody316; goto case "STS"; }
                        else return 0;
                    case "STSP": Cleanable = true; goto case "STS";
                    case "STSIC": Integrated = true; cm = CasingMaterial.PaintedBody; goto case "STS";
                    case "STSIN":
                        Integrated = true;
                        if (lastWord.Split(' ')[1] == "(AISI304)") { cm = CasingMaterial.StainlessBody304; goto case "STS"; }
                        else if (lastWord.Split(' ')[1] == "(AISI316)") { cm = CasingMaterial.StainlessBody316; goto case "STS"; }
                        else return 0;
                    case "STSIP": Integrated = true; Cleanable = true; goto case "STS";
                    case "STSCP": cm = CasingMaterial.PaintedBody; Cleanable = true; goto case "STS";
                    case "STSNP":
                        if (lastWord.Split(' ')[1] == "(AISI304)") cm = CasingMaterial.StainlessBody304;
                        else if (lastWord.Split(' ')[1] == "(AISI316)") cm = CasingMaterial.StainlessBody316;
                        else return 0;
                        Cleanable = true;
                        goto case "STS";
                    case "STSICP": Integrated = true; cm = CasingMaterial.PaintedBody; Cleanable = true; goto case "STS";
                    case "STSINP":
                        Integrated = true;
                        if (lastWord.Split(' ')[1] == "(AISI304)") cm = CasingMaterial.StainlessBody304;
                        else if (lastWord.Split(' ')[1] == "(AISI316)") cm = CasingMaterial.StainlessBody316;
                        else return 0;
                        Cleanable = true;
                        goto case "STS";
                    // Any prefix not listed returns 0, including letter orders that SetCaption
                    // never writes.
                    default: return 0;
                    case "STS":
                        string encodedPart = words[1];

                        // The code must be exactly six upper-case letters or digits. The character
                        // set is not checked against the key here.
                        if (encodedPart.Length != 6 || encodedPart.Contains(' ') || encodedPart.Any(char.IsLower) || !encodedPart.All(char.IsLetterOrDigit)) return 0;

                        // Segment 2 is B. Failed parsing leaves 0, which the range check rejects.
                        // Every option combination requires B from 200 to 6000.
                        int.TryParse(words[2], out int q);
                        if (!Integrated && !Cleanable) { if (q < 200 || q > 6000) return 0; }
                        if (Integrated) { if (q < 200 || q > 6000) return 0; }
                        if (Cleanable) { if (q < 200 || q > 6000) return 0; }

                        // B is passed as the width, so the decoded count is how many elements fit
                        // into B.
                        Tuple<int, int, double, int> decodedPart = Decode(encodedPart, q);

                        int a = decodedPart.Item1;
                        // Only A values of 100, 150 and 200 are priced; other values return 0.
                        switch (a)
                        {
                            case 100:
                            case 150:
                            case 200:
                                int n = decodedPart.Item4;

                                // Segment 3 is Height (200 to 4000), and segment 4 below is
                                // Length.
                                int.TryParse(words[3], out int L);
                                if (!Integrated && !Cleanable) { if (L < 200 || L > 4000) return 0; }
                                if (Integrated) { if (L < 200 || L > 4000) return 0; }
                                if (Cleanable) { if (L < 200 || L > 4000) return 0; }

                                int.TryParse(words[4], out int h);
                                if (!Integrated && !Cleanable) { if (h < 500 || h > 2500) return 0; }
                                if (Integrated) { if (h < 500 || h > 2500) return 0; }
                                // Cleanable units allow lengths of 700..2700; other units allow
                                // 500..2500.
                                if (Cleanable) { if (h < 700 || h > 2700) return 0; }

                                // The last segment must start with S, DS or W, the combinations
                                // that SetCaption can write for the coatings it knows.
                                if (!(lastWord.Split(' ')[0] == "S" || lastWord.Split(' ')[0] == "DS" || lastWord.Split(' ')[0] == "W")) return 0;

                                // Zinc or painted bodies must not carry a grade suffix.
                                if ((cm == CasingMaterial.ZinkBody || cm == CasingMaterial.PaintedBody) && lastWord.Split(' ').Length > 1) return 0;

                                SuppElementMaterial sem = SuppElementMaterial.RockWool;
                                CoatingMaterial cg = CoatingMaterial.GlassFibre;
                                if (lastWord.Split(' ')[0] == "DS") sem = SuppElementMaterial.Dacron;
                                else if (lastWord.Split(' ')[0] == "W") cg = CoatingMaterial.GlassFabric;

                                // Arguments follow the caption order B, Height, Length, A, count,
                                // as GetStandardSilencersWeights also does, each passed twice.
                                ParametersSTS p = new ParametersSTS(q, q, L, L, h, h, a, a, n, n, Cleanable, cm, sem, cg, Integrated);

                                Silencer s = new SilencerSelectorSTS(1, new double[8] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50).GetFixedSilencer(p);

                                StringBuilder sb = new StringBuilder();
                                sb.Append(a);
                                sb.Append("-");
                                sb.Append(decodedPart.Item2);
                                // The private caption is rebuilt from the decoded values exactly
                                // as SetCaption writes it. A tampered or inconsistent code then
                                // fails the comparison with the rebuilt unit's caption and returns
                                // 0.
                                if (decodedPart.Item3 * 2 != decodedPart.Item2) { sb.Append("(" + decodedPart.Item3.ToString().Replace(',', '.') + ")"); }
                                string c = Caption.Replace(Caption.Split('-')[1], sb.ToString());
                                if (s.CaptionPrivate != c) return 0;
                                return s.Price;
                            default: return 0;
                        }
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Sets the base Price before options. Integrated units use a material formula. Other units
        /// look up stskainos in three steps, each scaling a stored price "kaina" by relative size
        /// differences: an exact match, then the nearest size class, then the height clamped into
        /// the table. Price stays 0 when nothing is found.
        /// </summary>
        private void SetPrice()
        {
            if (ParametersSTS.IsIntegrated)
            {
                // Integrated price is stuffing in units of 0.05, plus assembly and element sheet
                // cost, all multiplied by 3. The database is not used.
                Price = ((stuffingVolume / 0.05) * WoolPrice + StsiAssembling + Sheet07Price * elementCasingSurface) * 3d;
                return;
            }
            // Cleanable units are priced by their length minus 200.
            double l = ParametersSTS.IsCleanable ? Length - 200 : Length;
            if (PathToFenrarixSilenceDb == string.Empty)
            {
                Price = 0;
                return;
            }
            using (SQLiteConnection connection = new SQLiteConnection(@"Data Source=" + PathToFenrarixSilenceDb))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM stskainos WHERE a = @a AND b = @b AND c = @c AND n = @n AND h = @h", connection))
                {
                    command.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    command.Parameters.AddWithValue("@b", STS_Gap.B.ToString());
                    command.Parameters.AddWithValue("@c", STS_Gap.C.ToString());
                    command.Parameters.AddWithValue("@n", STS_Gap.N.ToString());
                    command.Parameters.AddWithValue("@h", Height.ToString());
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // An exact row differs only in length. For example, kaina 100, l1 =
                            // 1000, l = 1200 and kl = 0.5 give 100 * (1 + 0.5 * 0.2) = 110.
                            double l1 = Convert.ToDouble(reader["l"]);
                            Price = Convert.ToDouble(reader["kaina"]) *
                                (1 +
                                (kl * ((l - l1) / l1)));
                            return;
                        }
                    }
                }

                int c;
                // C is snapped to a table class. A of 100 or C below 125 gives 100, A of 200 with
                // C above 175 gives 200, and everything else gives 150.
                if (STS_Gap.A == 100 || STS_Gap.C < 125) c = 100;
                else if (STS_Gap.A == 200 && STS_Gap.C > 175) c = 200;
                else c = 150;

                // The largest stored count for (A, class). With no rows, MAX is NULL, its text is
                // empty, and n stays 0.
                int n = 0; using (SQLiteCommand nc1 = new SQLiteCommand("SELECT MAX(n) FROM stskainos WHERE a = @a AND c = @c", connection)) { nc1.Parameters.AddWithValue("@a", STS_Gap.A.ToString()); nc1.Parameters.AddWithValue("@c", c.ToString()); int.TryParse(nc1.ExecuteScalar().ToString(), out n); }

                // The count is capped at the largest stored one, and the narrowest stored B for
                // that count becomes the width reference b1.
                double n1 = Math.Min(STS_Gap.N, n);

                double b1 = 0; using (SQLiteCommand nc2 = new SQLiteCommand("SELECT MIN(b) FROM stskainos WHERE a = @a AND c = @c AND n = @n", connection)) { nc2.Parameters.AddWithValue("@a", STS_Gap.A.ToString()); nc2.Parameters.AddWithValue("@c", c.ToString()); nc2.Parameters.AddWithValue("@n", n1.ToString()); double.TryParse(nc2.ExecuteScalar().ToString(), out b1); }

                // Height is rounded up to a multiple of 300 after subtracting 150. For example,
                // 1000 gives ceil(850 / 300) * 300 = 900, and 600 gives 600.
                double h2 = Math.Ceiling(((double)Height - 150) / 300) * 300;

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM stskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", connection))
                {
                    command.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    command.Parameters.AddWithValue("@c", c.ToString());
                    command.Parameters.AddWithValue("@n", n1.ToString());
                    command.Parameters.AddWithValue("@h", h2.ToString());
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            double l1 = Convert.ToDouble(reader["l"]);
                            // Each of B, Height, length and count adds its own relative
                            // difference, weighted by kb, kh, kl or kn, and the factors multiply
                            // together.
                            Price = Convert.ToDouble(reader["kaina"]) *
                                    (1 + (kb * ((STS_Gap.B - b1) / b1))) *
                                    (1 + (kh * ((Height - h2) / h2))) *
                                    (1 + (kl * ((l - l1) / l1))) *
                                    (1 + (kn * ((STS_Gap.N - n1) / n1)));
                            return;
                        }
                    }
                }

                // If the rounded height is not stored, it is clamped between the smallest and
                // largest stored heights for (A, class, count) and the lookup is retried.
                using (SQLiteCommand command = new SQLiteCommand("SELECT MIN(h) AS minh, MAX(h) AS maxh FROM stskainos WHERE a = @a AND c = @c AND n = @n", connection))
                {
                    command.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    command.Parameters.AddWithValue("@c", c.ToString());
                    command.Parameters.AddWithValue("@n", n1.ToString());
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0)) { h2 = Math.Max(h2, Convert.ToInt32(reader["minh"])); h2 = Math.Min(h2, Convert.ToInt32(reader["maxh"])); }
                    }
                }
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM stskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", connection))
                {
                    command.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    command.Parameters.AddWithValue("@c", c.ToString());
                    command.Parameters.AddWithValue("@n", n1.ToString());
                    command.Parameters.AddWithValue("@h", h2.ToString());
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            double l1 = Convert.ToDouble(reader["l"]);
                            Price = Convert.ToDouble(reader["kaina"]) *
                                    (1 + (kb * ((STS_Gap.B - b1) / b1))) *
                                    (1 + (kh * ((Height - h2) / h2))) *
                                    (1 + (kl * ((l - l1) / l1))) *
                                    (1 + (kn * ((STS_Gap.N - n1) / n1)));
                            // Units shorter than the table row get an extra 15% on this fallback
                            // only.
                            if (l < l1) Price *= 1.15;
                            return;
                        }
                    }
                }
            }
            Price = 0;
        }
        /// <summary>
        /// Applies option costs on top of the base Price, so it must follow SetPrice. The cleanable
        /// factor is applied first, and the stainless surcharge is 5% of the already scaled Price.
        /// The option costs are summed and multiplied by 3 before being added.
        /// </summary>
        private void SetOptionsPrice()
        {
            // The cleanable factor falls as the volume grows. Length 1200, Height 1000 and B 1000
            // give 1e-9 * 1000^3 = 1, ln 1 = 0, so Price is multiplied by 1.25.
            if (ParametersSTS.IsCleanable) Price *= -0.0326 * Math.Log(0.000000001 * (Length - 200) * Height * STS_Gap.B) + 1.25;

            double paintingCost = 0, sheetCost = 0, assemblingCost = 0, flangeCost = 0, stainlessCost = 0;
            // Zinc bodies add no casing cost here. Painting covers both the outer and the element
            // surfaces.
            switch (ParametersSTS.CasingMaterial)
            {
                case CasingMaterial.PaintedBody:
                    paintingCost = PaintingCost * (silencerCasingSurface + elementCasingSurface);
                    break;
                case CasingMaterial.StainlessBody304:
                    sheetCost += 9.232 * elementCasingSurface;
                    switch (casingMetalThick)
                    {
                        case CasingMetalThick.mm05:
                            sheetCost += (Steel30405Price - Sheet05Price) * silencerCasingSurface;
                            break;
                        case CasingMetalThick.mm07:
                            sheetCost += 9.232 * silencerCasingSurface;
                            break;
                        case CasingMetalThick.mm1:
                            sheetCost += 13.092 * silencerCasingSurface;
                            break;
                    }
                    // Stainless sheet and flange costs get markups of 1.3 and 1.1. Assembly grows
                    // with Length / 300 and with the element count.
                    sheetCost *= 1.3;
                    switch (Flange)
                    {
                        case 20:
                            flangeCost = 3.052 * l_flanges;
                            break;
                        case 30:
                            flangeCost = (L30Aisi304Price - L30SheetPrice) * l_flanges;
                            break;
                        case 40:
                            flangeCost = (L40Aisi304Price - L40SheetPrice) * l_flanges;
                            break;
                    }
                    flangeCost *= 1.1;
                    assemblingCost = 0.04 * ((double)Length / 300) * STS_Gap.N * 2;
                    stainlessCost = 0.05 * Price;
                    break;
                case CasingMaterial.StainlessBody316:
                    sheetCost += 14.512 * elementCasingSurface;
                    switch (casingMetalThick)
                    {
                        case CasingMetalThick.mm05:
                            sheetCost += (Steel31605Price - Sheet05Price) * silencerCasingSurface;
                            break;
                        case CasingMetalThick.mm07:
                            sheetCost += 14.512 * silencerCasingSurface;
                            break;
                        case CasingMetalThick.mm1:
                            sheetCost += 18.92 * silencerCasingSurface;
                            break;
                    }
                    sheetCost *= 1.3;
                    switch (Flange)
                    {
                        case 20:
                            flangeCost = 4.449 * l_flanges;
                            break;
                        case 30:
                            flangeCost = (L30Aisi316Price - L30SheetPrice) * l_flanges;
                            break;
                        case 40:
                            flangeCost = (L40Aisi316Price - L40SheetPrice) * l_flanges;
                            break;
                    }
                    flangeCost *= 1.1;
                    assemblingCost = 0.04 * ((double)Length / 300) * STS_Gap.N * 2;
                    stainlessCost = 0.05 * Price;
                    break;
            }

            double glassFabricCost = 0;
            // Glass fabric and Dacron are charged per 0.05 of stuffing volume. Dacron is charged
            // as the difference from wool.
            if (ParametersSTS.CoatingMaterial == CoatingMaterial.GlassFabric) glassFabricCost = GlassFabricPriceIncrease * (stuffingVolume / 0.05);

            double dacronCost = 0;
            if (ParametersSTS.SuppElementMaterial == SuppElementMaterial.Dacron) dacronCost = (DacronPrice - WoolPrice) * (stuffingVolume / 0.05);

            Price += (paintingCost + flangeCost + assemblingCost + glassFabricCost + dacronCost + stainlessCost + sheetCost) * 3;
        }

        /// <summary>
        /// Mass is a weighted sum of the geometry from SetDimensions: casing and element surfaces
        /// times sheet weights, stuffing times 80, flange length times a flange weight, eight
        /// corner pieces, and rivets. Integrated units keep only the element sheet and stuffing
        /// terms.
        /// </summary>
        private void SetMass()
        {
            // The initial values cover materials outside the listed cases. Each switch also
            // assigns f on every path, as the compiler requires before it is used.
            double s = 3.885, L = 5.274, f, a, w, c;

            switch (ParametersSTS.CasingMaterial)
            {
                case CasingMaterial.ZinkBody:
                case CasingMaterial.PaintedBody:
                    switch (casingMetalThick)
                    {
                        case CasingMetalThick.mm05:
                            s = 3.885;
                            break;
                        case CasingMetalThick.mm07:
                            s = 5.274;
                            break;
                        case CasingMetalThick.mm1:
                            s = 7.71;
                            break;
                    }
                    switch (Flange)
                    {
                        case 20:
                            f = 0.574;
                            break;
                        case 30:
                            f = 0.684;
                            break;
                        case 40:
                            f = 0.912;
                            break;
                        default: goto case 20;
                    }
                    L = 5.274;
                    break;
                case CasingMaterial.StainlessBody304: case CasingMaterial.StainlessBody316:
                    switch (casingMetalThick)
                    {
                        case CasingMetalThick.mm05:
                            s = 4;
                            break;
                        case CasingMetalThick.mm07:
                            s = 4.8;
                            break;
                        case CasingMetalThick.mm1:
                            s = 6.4;
                            break;
                    }
                    switch (Flange)
                    {
                        case 20:
                            f = 0.6371;
                            break;
                        case 30:
                            f = 0.76;
                            break;
                        case 40:
                            f = 1.01;
                            break;
                        default: goto case 20;
                    }
                    L = 4.8;
                    break;
                default:
                    f = 0.574;
                    break;
            }
            a = 80;
            // Corner weight uses the same thresholds as the flange size.
            if (STS_Gap.B > 2000 || Height > 2000) w = 0.189;
            else if (STS_Gap.B > 1500 || Height > 1500) w = 0.09;
            else w = 0.037;
            c = 0.0015;
            Mass = (silencerCasingSurface * s) + (elementCasingSurface * L) + (stuffingVolume * a) + (l_flanges * f) + (8 * w) + (rivetsCount * c);
            if (ParametersSTS.IsIntegrated) { Mass = (elementCasingSurface * L) + (stuffingVolume * a); }

        }
        /// <summary>
        /// Looks up the item code by CaptionPrivate, so SetCaption must run first. It returns "0"
        /// when there is no database or no row.
        /// </summary>
        private void SetAxCode()
        {
            string unknown = "0";
            if (PathToFenrarixSilenceDb == string.Empty) { AxCode = unknown; return; }
            using (SQLiteConnection connection = new SQLiteConnection(@"Data Source=" + PathToFenrarixSilenceDb))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM AxCodes WHERE SilencerName = @name", connection))
                {
                    command.Parameters.AddWithValue("@name", CaptionPrivate);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            AxCode = Convert.ToString(reader["AxCode"]);
                            return;
                        }
                    }
                }
            }
            AxCode = unknown;
        }
        /// <summary>
        /// Computes pressure drop and sound levels. It needs ParametersSTS, ChannelVelocity and Lw1
        /// set beforehand.
        /// </summary>
        public override void Calculate()
        {
            // Standard attenuation is taken for A and the effective length, which for cleanable
            // units is Length minus 200.
            int q = ParametersSTS.IsCleanable ? (Length - 200) : Length;
            double[] Kstd = AcousticCalculations.GetSuppressionsStandardSTS(STS_Gap.A, q);

            // Element 8 of the standard result serves as the loss coefficient for both pressure
            // drop and self noise.
            double zetaStd = Kstd[8];
            // Pressure drop is zeta * v² * f², where f comes from B, A and the count, then scaled
            // by 0.63.
            PressureDrop = zetaStd * Math.Pow(ChannelVelocity, 2) * Math.Pow(AcousticCalculations.Koeficientasf(STS_Gap.B, STS_Gap.A, STS_Gap.N), 2);
            PressureDrop *= 0.63;

            SilencerAttenuation = AcousticCalculations.GetSuppressionsCustomSTS(STS_Gap.A, STS_Gap.B, STS_Gap.N, Kstd);

            SilencerSelfGeneration = AcousticCalculations.GetSTSGeneratedNoise(AirVolumeFlowrate, STS_Gap.A, STS_Gap.B, Height, STS_Gap.N, zetaStd);
            double[] NoiseGeneration = AcousticCalculations.NoiseGenerationImpact(Lw1, SilencerAttenuation, SilencerSelfGeneration);

            // Self-generated noise reduces the attenuation band by band, and each result is capped
            // at 50. Zip stops at the shorter array.
            SilencerAttenuationWithGeneration = SilencerAttenuation.Zip(NoiseGeneration, (x, y) => x - y).ToArray();
            SilencerAttenuationWithGeneration = SilencerAttenuationWithGeneration.Select((a) => a = Math.Min(a, 50)).ToArray();

            // Outlet sound is inlet sound minus the net attenuation in each band.
            Lw2 = Lw1.Zip(SilencerAttenuationWithGeneration, (x, y) => x - y).ToArray();
        }
        /// <summary>
        /// Writes STS_weights.txt in the working directory, replacing any previous file, with one
        /// "private caption&lt;TAB&gt;mass" line per stskainos row. Each row is rebuilt as a plain
        /// zinc, rock wool, glass fibre unit. Nothing is written without a database path.
        /// </summary>
        public static void GetStandardSilencersWeights()
        {
            if (PathToFenrarixSilenceDb == string.Empty) return;
            using (StreamWriter sw = new StreamWriter(@"STS_weights.txt"))
            using (SQLiteConnection connection = new SQLiteConnection(@"Data Source=" + PathToFenrarixSilenceDb))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM stskainos", connection))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int a = Convert.ToInt32(reader["a"]);
                            int b = Convert.ToInt32(reader["b"]);
                            int c = Convert.ToInt32(reader["c"]);
                            int n = Convert.ToInt32(reader["n"]);
                            int h = Convert.ToInt32(reader["h"]);
                            int l = Convert.ToInt32(reader["l"]);

                            ParametersSTS p = new ParametersSTS(b, b, h, h, l, l, a, a, n, n, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false);
                            Silencer s = new SilencerSelectorSTS(1, new double[8] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50).GetFixedSilencer(p);

                            sw.Write(s.CaptionPrivate + "\t" + s.Mass.ToString() + "\n");

                        }
                    }
                }
            }
        }
    }
}
