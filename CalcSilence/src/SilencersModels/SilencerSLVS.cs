/*
 * Models a bent rectangular splitter silencer whose centreline is a quarter arc. The constructor
 * fixes Radius at 150 and derives MiddleLineLength and Length from Height. Calculate turns the gap
 * sizes and Length into pressure drop, attenuation and outlet levels. SetResults must run after
 * ParametersSLVS is set; it fills sizes, caption, database price, option surcharges and mass in
 * that order, passing geometry between steps through static fields. GetPrice parses a caption back
 * into parameters, rebuilds the silencer through SilencerSelectorSLVS and returns its price only
 * if the caption round-trips. GetStandardSilencersWeights writes the mass of every price-table row
 * to a text file.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.SQLite;
using System.IO;

using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersSelectors;

namespace CalcSilence.SilencersModels
{
    /// <summary>
    /// Класс, моделирующий глушитель
    /// типа СТВС
    /// </summary>
    public class SilencerSLVS : Silencer
    {
        /// <summary>
        /// Геометрические параметры
        /// </summary>
        public int Radius { get; set; }
        /// <summary>
        /// Set once in the constructor as the quarter arc at radius Radius + Height/2, less 50;
        /// SetPrice compares it with the arc for the table's height to scale the price.
        /// </summary>
        private double MiddleLineLength { get; set; }    //Длина осевой леины глушителя

        /// <summary>
        /// Set in the constructor as a multiple of 50. Calculate passes it to the acoustic lookup,
        /// and SetOptionsPrice counts mountings per 300 of it.
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// Also sets the centreline radius Radius + Height/2, and with STS_Gap.B drives every size
        /// threshold in SetDimensions and SetMass.
        /// </summary>
        public int Height { get; private set; }

        
        /// <summary>
        /// Always 20, 30 or 40, chosen in SetDimensions; SetOptionsPrice keys flange rates on
        /// exactly these three values.
        /// </summary>
        public int Flange { get; private set; }    //Габарит фланцев
      

        // Аэродинамическое сопротивление
        public double ResistanceCoefficient { get; set; }

        /// <summary>
        /// Стандартный внутренний габарит глушителя (зазор)
        /// </summary>
        public STS_SilencerGap STS_Gap { get; private set; }

        // The options this silencer is selected with; the selector sets them before Calculate.
        internal ParametersSLVS ParametersSLVS { get; set; }

        /// <summary>
        /// This and the fields below are static: SetDimensions writes them and SetOptionsPrice and
        /// SetMass read them, so they hold the values of whichever instance last ran SetDimensions.
        /// </summary>
        private static CasingMetalThick casingMetalThick;

        /// <summary>
        /// Units as SetDimensions computes them: a truncated rivet count, both surfaces in m²,
        /// stuffing in m³ and flange length in m.
        /// </summary>
        private static int rivetsCount;
        private static double silencerCasingSurface;
        private static double elementCasingSurface;
        private static double stuffingVolume;
        private static double l_flanges;

        /// <summary>
        /// Создает экземпляр класса-модели глушителя типа СТС сильфон.
        /// </summary>
        /// <param name="silencerGap">Стандартный внутренний габарит глушителя (зазор)</param>
        /// <param name="height">Высота глушителя</param>
        /// <param name="lw1">Уровни шума, производимого вентилятором</param>
        /// <param name="q">Номинальный воздушный поток</param>
        public SilencerSLVS(STS_SilencerGap silencerGap, int height, double[] lw1, double q) : base()
        {
            STS_Gap = silencerGap;
            Height = height;
            Lw1 = lw1;
            AirVolumeFlowrate = q;

            // The two lines below derive from this radius and from Height, so Height must already
            // be assigned.
            Radius = 150;
            MiddleLineLength = Math.PI * (Radius + 0.5 * Height) * 0.5 - 50;
            // Math.Round with 0 digits rounds halves to even. Example with Height = 300:
            // MiddleLineLength = π·300·0.5 − 50 ≈ 421.2, 1.2·421.2/50 ≈ 10.1 → 10, so Length =
            // 500.
            Length = (int)Math.Round(1.2 * MiddleLineLength / 50.0, 0) * 50;
            SilencerType = SilencerType.Rectangular;
            SilencerModel = SilencerModel.SLVS;
        }

        /// <summary>
        /// Выбирает и устанавливает размеры, цену и вес глушителя
        /// на основе рассчитанной стандартной модели-заготовки
        /// </summary>
        internal void SetResults()
        {
            // The order matters. SetDimensions fills the static geometry read by SetOptionsPrice
            // and SetMass. SetOptionsPrice adds to the Price just set by SetPrice and takes 5 % of
            // it for stainless delivery. SetCaption and SetOptionsPrice read ParametersSLVS.
            SetDimensions();//Установить размеры глушителя
            SetCaption();   //Установка типа глушителя
            SetPrice();     //Установка цены глушителя
            SetOptionsPrice();  //Установка стоимости доп. опций глушителя
            SetMass();  //Установка массы глушителя
        }

        /// <summary>
        /// Устанавливает параметры типоразмеров элементов
        /// на основе размеров из забора на глушитель
        /// </summary>
        private void SetDimensions()
        {
            // The sheet thickness steps on the larger of STS_Gap.B and Height: above 1499 gives
            // mm1, above 499 gives mm07, otherwise mm05.
            if (STS_Gap.B > 1499 || Height > 1499)
            {
                casingMetalThick = CasingMetalThick.mm1;
            }
            else if (STS_Gap.B > 499 || Height > 499)
            {
                casingMetalThick = CasingMetalThick.mm07;
            }
            else
            {
                casingMetalThick = CasingMetalThick.mm05;
            }

            // The flange perimeter in metres from sizes in mm. Example: B = 600 and Height = 300
            // give 4·900 − 240 = 3360, so 3.36.
            l_flanges = 0.001 * (4 * (STS_Gap.B + Height) - 240); //m

            // These steps use 2000 and 1500 rather than the 1499 and 499 bounds above. For
            // example, B = 1500 gets mm1 casing but Flange 20.
            if (STS_Gap.B > 2000 || Height > 2000)
            {
                Flange = 40;
            }
            else if (STS_Gap.B > 1500 || Height > 1500)
            {
                Flange = 30;
            }
            else
            {
                Flange = 20;
            }

            // The quarter arc length of the centreline at radius Radius + Height/2, in the same
            // units as the sizes; the element, stuffing and rivet terms below use it less 50.
            double middleCircumferenceLenght = Math.PI * (Radius + 0.5 * Height) * 0.5;//m

            // Area in m² of the two quarter-ring side walls plus the curved walls, with sizes
            // taken in mm.
            silencerCasingSurface = 0.000001 * (Math.PI * (Height * Height + 2 * Radius * Height) * 0.5 +
                Math.PI / 2 * STS_Gap.B * (2 * Radius + Height));//m2

            // The per-element sheet area multiplied by the STS_Gap.N elements, converted from mm²
            // to m².
            elementCasingSurface = 0.000001 * (2 * (Height + (middleCircumferenceLenght - 50)) * (STS_Gap.A + 40)
                + Height * (middleCircumferenceLenght - 50 + 160)) * STS_Gap.N; //m2
            
            // Height × element length (arc − 50) × STS_Gap.A × N, in mm³ converted to m³. Example:
            // Height 300, arc 471.2, A 100, N 3 give 300·421.2·100·3·1e−9 ≈ 0.038.
            stuffingVolume = 0.000000001 * Height * STS_Gap.N * (middleCircumferenceLenght - 50) * STS_Gap.A;//m3

            // The int cast truncates. Example: arc 471.2, Height 300, N 3 give 5·571.2 + 3000 ≈
            // 5856, then ×0.004·3 ≈ 70.3 → 70.
            rivetsCount = (int)(0.004 * STS_Gap.N * (5 * (middleCircumferenceLenght - 50 + 0.5 * Height) + 3000));
        }

        /// <summary>
        /// Устанавливает обозначение глушителя
        /// </summary>
        private void SetCaption()
        {
            // Builds SLVS[C|N]-A-C[(D)]-B-Height-Radius-[D]M[ (AISI304|AISI316)], which is seven
            // dash-separated words for non-negative sizes; GetPrice splits it back apart. Example:
            // zinc casing, rock wool, A 100, C 100, D 50, B 600, Height 300 give
            // SLVS-100-100-600-300-150-M.
            StringBuilder caption = new StringBuilder();

            caption.Append(@"SLVS");

            switch (ParametersSLVS.CasingMaterial)
            {
                case CasingMaterial.PaintedBody:
                    caption.Append(@"C");
                    break;
                case CasingMaterial.StainlessBody304:
                case CasingMaterial.StainlessBody316:
                    caption.Append(@"N");
                    break;
                default:
                    break;
            }

            caption.Append(@"-");
            caption.Append(STS_Gap.A);
            caption.Append(@"-");
            caption.Append(STS_Gap.C);
            // D is shown only when it is not exactly half of C. For example, C 125 with D 60 gives
            // 125(60), while a bare C is read by GetPrice as D = C/2.
            if (STS_Gap.D * 2 != STS_Gap.C)
            {
                caption.Append(@"(" + STS_Gap.D.ToString() + ")");
            }
            caption.Append(@"-");
            caption.Append(STS_Gap.B);
            caption.Append(@"-");
            caption.Append(Height);
            caption.Append(@"-");
            caption.Append(Radius);
            caption.Append(@"-");
            // Dacron puts D before M, giving DM; any other filling gives M alone.
            if (ParametersSLVS.SuppElementMaterial == SuppElementMaterial.Dacron)
            {
                caption.Append(@"D");
            }
            caption.Append(@"M");
            switch (ParametersSLVS.CasingMaterial)
            {
                case CasingMaterial.StainlessBody304:
                    caption.Append(@" (AISI304)");
                    break;
                case CasingMaterial.StainlessBody316:
                    caption.Append(@" (AISI316)");
                    break;
                default:
                    break;
            }

            CaptionPublic = caption.ToString();
        }

        /// <summary>
        /// Reverses SetCaption. It parses a caption, rebuilds the silencer through
        /// SilencerSelectorSLVS and returns its Price only if the rebuilt caption equals the input
        /// exactly. Every rejection returns 0, including a thrown exception.
        /// </summary>
        public static double GetPrice(string publicCaption)
        {
            string[] words = publicCaption.Split('-');
            // The word positions follow SetCaption: prefix, A, C(D), B, Height, Radius, then the M
            // part.
            if (words.Count() != 7)
            {
                return 0;
            }

            //parse casing description or number
            string lastWord = words[6];

            // Index lookups such as lastWord.Split(' ')[1] throw when the part is absent, for
            // example SLVSN with no grade after M; the catch turns that into 0.
            try
            {
                // ZinkBody stays for the bare SLVS prefix. The break inside each if leaves the
                // switch.
                CasingMaterial casingMat = CasingMaterial.ZinkBody;
                switch (words[0])
                {
                    case ("SLVSC"):
                        casingMat = CasingMaterial.PaintedBody;
                        break;
                    case ("SLVSN"):
                        if (lastWord.Split(' ')[1] == "(AISI304)")
                        {
                            casingMat = CasingMaterial.StainlessBody304;
                            break;
                        }
                        else if (lastWord.Split(' ')[1] == "(AISI316)")
                        {
                            casingMat = CasingMaterial.StainlessBody316;
                            break;
                        }
                        else
                        {
                            return 0;
                        }
                    case ("SLVS"):
                        break;
                    default:
                        return 0;
                }

                //parse size
                int length;
                // On failure TryParse leaves 0, which this range check rejects. words[3] is where
                // SetCaption puts STS_Gap.B.
                int.TryParse(words[3], out length);
                if (length < 200 || length > 6000)
                {
                    return 0;
                }

                int height;
                int.TryParse(words[1], out height);

                int radius;
                int gap;
                int noDividers;
                double dividerWidth;

                // words[1], the caption's A position, must be exactly 100, 150 or 200.
                switch (height)
                {
                    case 100:
                        break;
                    case 150:
                        break;
                    case 200:
                        break;
                    default:
                        return 0;
                }

                // words[4] is the caption's Height position. words[5], the radius text, is not
                // parsed; only the final caption comparison checks it.
                int.TryParse(words[4], out radius);
                if (radius < 200 || radius > 4000)
                {
                    return 0;
                }

                // The first token of the last word must be M or DM. Zinc and painted captions with
                // anything after a space are rejected just below.
                if (lastWord.Split(' ')[0] != "M" && lastWord.Split(' ')[0] != "DM")
                {
                    return 0;
                }

                if (casingMat == CasingMaterial.ZinkBody ||
                    casingMat == CasingMaterial.PaintedBody)
                {
                    if (lastWord.Split(' ').Count() > 1)
                    {
                        return 0;
                    }
                }

                SuppElementMaterial suppElMat = SuppElementMaterial.RockWool;
                if (lastWord.Split(' ')[0] == "DM")
                {
                    suppElMat = SuppElementMaterial.Dacron;
                }

                {
                    string tempString = words[2];
                    // A bare number means D was left out for being half of C, so the width is C/2
                    // truncated; for example, 100 gives 50. Otherwise 125(60) gives gap 125 and
                    // width 60.
                    if (int.TryParse(tempString, out gap))//закончилось числом
                    {
                        dividerWidth = (int)(0.5 * gap);
                    }
                    else //закончилось числом в скобках
                    {
                        int.TryParse(tempString.Split('(')[0], out gap);//натуральное число
                        double.TryParse(tempString.Split('(')[1].Replace(@")", string.Empty), out dividerWidth);
                        
                    }

                    if (gap > 0 && dividerWidth > 0)
                    {
                        // Example: length 600, width 50, gap 100, height 100 give (600 − 100 +
                        // 100)/(100 + 100) = 3 after truncation.
                        noDividers = (int)((length - (2 * dividerWidth) + gap) / (gap + height));
                    }
                    else
                    {
                        return 0;
                    }

                    var parameters = new ParametersSLVS(length, length, radius, radius, height, height,
                    noDividers, noDividers, casingMat, suppElMat);

                    // Only CaptionPublic and Price of the result are read. SetPrice and
                    // SetOptionsPrice use none of the flow or spectrum values passed here.
                    var ssp = new SilencerSelectorSLVS(1, new double[] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50);
                    Silencer silencer = ssp.GetFixedSilencer(parameters);
                    // This rejects any spelling that SetCaption would not produce from the parsed
                    // values, so a parsed but non-matching caption still returns 0.
                    if (silencer.CaptionPublic != publicCaption)
                    {
                        return 0;
                    }
                    return silencer.Price;
                }

            }
            catch (Exception)
            {
                return 0;
            }
        }


        private void SetPrice()
        {
            // Without a database path no query runs; Price stays 0 and SetOptionsPrice then adds
            // only the option costs.
            if (PathToFenrarixSilenceDb == string.Empty)
            {
                Price = 0;
                return;
            }

            using (SQLiteConnection dbase = new SQLiteConnection(@"Data Source=" + Silencer.PathToFenrarixSilenceDb))
            {
                dbase.Open();
                // First tries an exact row for (A, B, C, N, Height), with the values bound as
                // text; column kaina is the base price.
                using (SQLiteCommand selectCommand = new SQLiteCommand(@"SELECT * FROM slvskainos WHERE a = @a AND b = @b AND c = @c AND n = @n AND h = @h", dbase))
                {
                    selectCommand.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    selectCommand.Parameters.AddWithValue("@b", STS_Gap.B.ToString());
                    selectCommand.Parameters.AddWithValue("@c", STS_Gap.C.ToString());
                    selectCommand.Parameters.AddWithValue("@n", STS_Gap.N.ToString());
                    selectCommand.Parameters.AddWithValue("@h", Height.ToString());
                    using (SQLiteDataReader reader = selectCommand.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            Price = Convert.ToDouble(reader[@"kaina"]);
                            return;
                        }
                    }
                }

                //если не нашлось - т.е (a,b,c)-(n,h) - не в базе
                double dividerWidth;
                // Fallback: C is snapped to a table width of 100, 150 or 200. Examples: A 100
                // gives 100 for any C; A 150 with C 150 gives 150; A 200 with C 180 gives 200.
                if (STS_Gap.A == 100 || STS_Gap.C < 125)
                {
                    dividerWidth = 100;
                }
                else
                {
                    if (STS_Gap.A == 200 && STS_Gap.C > 175)
                    {
                        dividerWidth = 200;
                    }
                    else
                    {
                        dividerWidth = 150;
                    }
                }

                //определить число перегородок
                int maxDividers = 0;
                // The table's largest element count for this A and width caps N. The count stays N
                // when the table allows it.
                using (SQLiteCommand maxNCommand = new SQLiteCommand(@"SELECT MAX(n) FROM slvskainos WHERE a = @a AND c = @c", dbase))
                {
                    maxNCommand.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    maxNCommand.Parameters.AddWithValue("@c", dividerWidth.ToString());
                    int.TryParse(maxNCommand.ExecuteScalar().ToString(), out maxDividers);
                }
                double noDividers = Math.Min(STS_Gap.N, maxDividers);

                double B2 = 0.0;
                // The smallest listed B for this A, width and count becomes B2, the base from
                // which the real B is scaled.
                using (SQLiteCommand minBCommand = new SQLiteCommand(@"SELECT MIN(b) FROM slvskainos WHERE a = @a AND c = @c AND n = @n", dbase))
                {
                    minBCommand.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    minBCommand.Parameters.AddWithValue("@c", dividerWidth.ToString());
                    minBCommand.Parameters.AddWithValue("@n", noDividers.ToString());
                    double.TryParse(minBCommand.ExecuteScalar().ToString(), out B2);
                }
                

                //определить высоту
                double height = Math.Ceiling(((Height - 150) / 300.0)) * 300;
                // The lower-case height above is Height moved to a multiple of 300: ceil((Height −
                // 150)/300)·300. So 400 → 300, 460 → 600 and 150 → 0.
                using (SQLiteCommand selectCommand2 = new SQLiteCommand(@"SELECT * FROM slvskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", dbase))
                {
                    selectCommand2.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    selectCommand2.Parameters.AddWithValue("@c", dividerWidth.ToString());
                    selectCommand2.Parameters.AddWithValue("@n", noDividers.ToString());
                    selectCommand2.Parameters.AddWithValue("@h", height.ToString());
                    using (SQLiteDataReader reader = selectCommand2.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The arc length for the table height, like MiddleLineLength but with
                            // +50 instead of −50.
                            double l = Math.PI * (Radius + 0.5 * height) * 0.5 + 50;

                            // The table price gets one factor (1 + k·(actual − table)/table) per
                            // size: B against B2, Height against height, centreline against l, and
                            // N against the capped count. Example: B 900 against B2 600 gives 1 +
                            // kb·0.5, and equal sizes give 1.
                            Price = Convert.ToDouble(reader[@"kaina"]) * (1 + kb * ((STS_Gap.B - B2) / B2)) * (1 + kh * ((Height - height) / height)) * (1 + kl * ((MiddleLineLength - l) / l)) * (1 + kn * ((STS_Gap.N - noDividers) / noDividers));
                            return;
                        }
                    }
                }

                // Такой высоты нету.
                using (SQLiteCommand heightCommand = new SQLiteCommand(@"SELECT MIN(h) AS minh, MAX(h) AS maxh FROM slvskainos WHERE a = @a AND c = @c AND n = @n", dbase))
                {
                    heightCommand.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    heightCommand.Parameters.AddWithValue("@c", dividerWidth.ToString());
                    heightCommand.Parameters.AddWithValue("@n", noDividers.ToString());

                    using (SQLiteDataReader reader = heightCommand.ExecuteReader())
                    {
                        // An aggregate query without GROUP BY returns one row, with NULLs when
                        // nothing matches, hence the IsDBNull check. Height is then clamped into
                        // the listed range; for example, 900 with 300–600 listed becomes 600.
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            height = Math.Max(height, Convert.ToInt32(reader["minh"]));
                            height = Math.Min(height, Convert.ToInt32(reader["maxh"]));                        
                        }
                    }
                }

                //делать как выше
                using (SQLiteCommand selectCommand3 = new SQLiteCommand(@"SELECT * FROM slvskainos WHERE a = @a AND c = @c AND n = @n AND h = @h", dbase))
                {
                    // Repeats the same lookup and scaling with the clamped height. If this also
                    // finds nothing, Price ends as 0.
                    selectCommand3.Parameters.AddWithValue("@a", STS_Gap.A.ToString());
                    selectCommand3.Parameters.AddWithValue("@c", dividerWidth.ToString());
                    selectCommand3.Parameters.AddWithValue("@n", noDividers.ToString());
                    selectCommand3.Parameters.AddWithValue("@h", height.ToString());
                    using (SQLiteDataReader reader = selectCommand3.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            double l = Math.PI * (Radius + 0.5 * height) * 0.5 + 50;

                            Price = Convert.ToDouble(reader["kaina"]) * (1 + kb * ((STS_Gap.B - B2) / B2)) * (1 + kh * ((Height - height) / height)) * (1 + kl * ((MiddleLineLength - l) / l)) * (1 + kn * ((STS_Gap.N - noDividers) / noDividers));
                            return;
                        }
                    }
                }
                dbase.Close();
                Price = 0;
            }
        }

        private void SetOptionsPrice()
        {
            // Each cost starts at 0, so zinc casing with rock wool adds nothing. Painting uses
            // both surfaces, stainless adds sheet, flange, mounting and delivery costs, and Dacron
            // adds filling.
            double casingPainting = 0;
            double casingStainless = 0;
            double stuffingElementCost = 0;
            double flangeCost = 0;
            double mountingsCost = 0;
            double deliveryCost = 0;
            
            //Покраска
            if (ParametersSLVS.CasingMaterial == CasingMaterial.PaintedBody)
            {
                casingPainting = Silencer.PaintingCost * (silencerCasingSurface + elementCasingSurface);
            }

            //корпуса/перегородки из нержавейки
            if (ParametersSLVS.CasingMaterial == CasingMaterial.StainlessBody304)
            {
                // Example for 304 and mm07 with element 1.0 m² and casing 0.848 m²: 9.232 +
                // 9.232·0.848 ≈ 17.06, then ×1.3 ≈ 22.18.
                casingStainless += 9.232 * elementCasingSurface;
                switch (casingMetalThick)
                {
                    case CasingMetalThick.mm05:
                        casingStainless += 8.031 * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm07:
                        casingStainless += 9.232 * silencerCasingSurface;
                        break; ;
                    case CasingMetalThick.mm1:
                        casingStainless += 13.092 * silencerCasingSurface;
                        break;
                    default:
                        break;
                }

                casingStainless *= 1.3;

                // The rate per metre of l_flanges is keyed on Flange. Example: Flange 20 and 3.36
                // m give 3.052·3.36 ≈ 10.25, then ×1.1 ≈ 11.28.
                switch (Flange)
                {
                    case 20:
                        flangeCost = 3.052 * l_flanges;
                        break;
                    case 30:
                        flangeCost = 3.66 * l_flanges;
                        break;
                    case 40:
                        flangeCost = 5.986 * l_flanges;
                        break;
                    default:
                        break;
                }

                flangeCost *= 1.1;

                // Two parts per element for each 300 of Length. Example: Length 500 and N 3 give
                // 0.04·(500/300)·3·2 = 0.4.
                mountingsCost = 0.04 * (Length / 300.0) * STS_Gap.N * 2;// Корпусные детали
                // This is 5 % of the Price from SetPrice, taken before any options are added.
                deliveryCost = 0.05 * Price; //Доставка
            }
            
            if (ParametersSLVS.CasingMaterial == CasingMaterial.StainlessBody316)
            {
                // Same structure as the 304 branch with other rates. Only one branch runs, since
                // CasingMaterial holds one value.
                casingStainless += 14.512 * elementCasingSurface;
                switch (casingMetalThick)
                {
                    case CasingMetalThick.mm05:
                        casingStainless += 12.431 * silencerCasingSurface;
                        break;
                    case CasingMetalThick.mm07:
                        casingStainless += 14.512 * silencerCasingSurface;
                        break; ;
                    case CasingMetalThick.mm1:
                        casingStainless += 18.92 * silencerCasingSurface;
                        break;
                    default:
                        break;
                }

                casingStainless *= 1.3;

                switch (Flange)
                {
                    case 20:
                        flangeCost = 4.449 * l_flanges;
                        break;
                    case 30:
                        flangeCost = 6.751 * l_flanges;
                        break;
                    case 40:
                        flangeCost = 6.767 * l_flanges;
                        break;
                    default:
                        break;
                }

                flangeCost *= 1.1;

                mountingsCost = 0.04 * (Length / 300.0) * STS_Gap.N * 2;// Корпусные детали
                deliveryCost = 0.05 * Price; //Доставка
            }

            //Дакроновый элемент
            if (ParametersSLVS.SuppElementMaterial == SuppElementMaterial.Dacron)
            {
                // stuffingVolume is divided by A in metres. Example: 0.0379 m³ and A 100 give
                // 0.379, then ×1.1 ≈ 0.417.
                stuffingElementCost = 1.1 * (stuffingVolume / (0.001 * STS_Gap.A));
            }

            double optionsPrice = 0;
            optionsPrice += casingPainting + casingStainless + mountingsCost + stuffingElementCost + deliveryCost + flangeCost;

            // The summed option cost is added at three times its value.
            Price += optionsPrice * 3;
        }
        /// <summary>
        /// Устанавливает массу глушителя
        /// </summary>
        private void SetMass()
        {
            //Пометры: 0 - по толщине; 1- по типу покрытия;
            double cSurweight_0 = 3.885;
            double eSurweight = 5.274;

            double stuWeight = 80;
            double flangeWeight;
            double optionsWeight;

            double rivetW = 0.0015;

            // The casing sheet weight per m² follows the thickness from SetDimensions. The element
            // sheet weight stays 5.274 unless the casing is stainless, which uses 4.8.
            switch (casingMetalThick)
            {
                case CasingMetalThick.mm05:
                    cSurweight_0 = 3.885;
                    break;
                case CasingMetalThick.mm07:
                    cSurweight_0 = 5.274;
                    break;
                case CasingMetalThick.mm1:
                    cSurweight_0 = 7.71;
                    break;
                default:
                    break;
            }

            switch (ParametersSLVS.CasingMaterial)
            {
                case CasingMaterial.ZinkBody:
                    break;
                case CasingMaterial.PaintedBody:
                    break;
                case CasingMaterial.StainlessBody304:
                case CasingMaterial.StainlessBody316:
                    eSurweight = 4.8;
                    break;
                default:
                    break;
            }

            // These are the same 2000 and 1500 bounds as Flange, so flangeWeight pairs with the
            // Flange value already set.
            if (STS_Gap.B > 2000 || Height > 2000)
            {
                flangeWeight = 0.912;
            }
            else if (STS_Gap.B > 1500 || Height > 1500)
            {
                flangeWeight = 0.684;
            }
            else
            {
                flangeWeight = 0.574;
            }

            if (STS_Gap.B > 2000 || Height > 2000)
            {
                optionsWeight = 0.189;
            }
            else if (STS_Gap.B > 1500 || Height > 1500)
            {
                optionsWeight = 0.09;
            }
            else
            {
                optionsWeight = 0.037;
            }

            // Surfaces times their per-m² weights, stuffing m³ × 80, flange metres × rate, eight
            // option parts, and rivets at 0.0015 each. Example rivet term: 70 × 0.0015 = 0.105.
            Mass = silencerCasingSurface * cSurweight_0 + elementCasingSurface
                * eSurweight + stuffingVolume * stuWeight +
                l_flanges * flangeWeight + 8 * optionsWeight + rivetsCount * rivetW;
        }

        /// <summary>
        /// Рассчитывает глушитель
        /// и устанавливает основные его параметры
        /// </summary>
        public override void Calculate()
        {
            #region acoustics
            // The standard lookup takes A and Length. Element 9 of the result is read as the
            // resistance coefficient, so the array must hold at least ten entries.
            double[] suppressions = AcousticCalculations.GetSuppressionsStandardSTS(STS_Gap.A, Length);

            ResistanceCoefficient = suppressions[9];

            // ζ · v² · Koeficientasf(B, A, N)², then scaled by 0.63 below.
            PressureDrop = ResistanceCoefficient * Math.Pow(ChannelVelocity, 2) *
                Math.Pow(AcousticCalculations.Koeficientasf(STS_Gap.B, STS_Gap.A, STS_Gap.N), 2);

            PressureDrop *= 0.63;

            SilencerAttenuation = AcousticCalculations.GetSuppressionsCustomSTS(STS_Gap.A, STS_Gap.B, STS_Gap.N, suppressions);
            SilencerSelfGeneration = AcousticCalculations.GetSTSGeneratedNoise(AirVolumeFlowrate, STS_Gap.A, STS_Gap.B, Height, STS_Gap.N, ResistanceCoefficient);
            double[] noiseAfterImpact = AcousticCalculations.NoiseGenerationImpact(Lw1, SilencerAttenuation, this.SilencerSelfGeneration);
            // Net attenuation per band is attenuation minus the self-noise impact, and Zip stops
            // at the shorter array. The next line caps each band at 50; for example, 60 − 1 = 59
            // becomes 50.
            SilencerAttenuationWithGeneration = SilencerAttenuation.Zip(noiseAfterImpact, (x, y) => x - y).ToArray();
            SilencerAttenuationWithGeneration = SilencerAttenuationWithGeneration.Select(a => a = Math.Min(a, 50)).ToArray();

            // The outlet level per band is Lw1 minus the capped net attenuation.
            Lw2 = Lw1.Zip(SilencerAttenuationWithGeneration, (x, y) => x - y).ToArray();
            #endregion
        }
        #region Techprocess
        /// <summary>
        /// Writes SLVS_weights.txt in the working directory, one caption-tab-mass line per
        /// price-table row, each rebuilt as a zinc, rock-wool silencer. It returns without writing
        /// when no database path is set.
        /// </summary>
        public static void GetStandardSilencersWeights()
        {
            if (PathToFenrarixSilenceDb == string.Empty)
            {
                return;
            }

            using (StreamWriter sw = new StreamWriter(@"SLVS_weights.txt"))
            {
                using (SQLiteConnection dbase = new SQLiteConnection(@"Data Source=" + Silencer.PathToFenrarixSilenceDb))
                {
                    dbase.Open();
                    using (SQLiteCommand selectCommand = new SQLiteCommand(@"SELECT * FROM slvskainos", dbase))
                    {
                        using (SQLiteDataReader reader = selectCommand.ExecuteReader())
                        {

                            while (reader.Read())
                            {
                                int A = Convert.ToInt32(reader["a"]);
                                int b = Convert.ToInt32(reader["b"]);
                                int c = Convert.ToInt32(reader["c"]);
                                int n = Convert.ToInt32(reader["n"]);
                                int h = Convert.ToInt32(reader["h"]);
                                // The argument positions match GetPrice: b goes where GetPrice
                                // passes length, h where it passes radius, and a where it passes
                                // height.
                                ParametersSLVS parameters = new ParametersSLVS(b, b, h, h, A, A, n, n, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool);
                                var ssp = new SilencerSelectorSLVS(1, new double[] { 50, 50, 50, 50, 50, 50, 50, 50 }, 50);
                                Silencer silencer = ssp.GetFixedSilencer(parameters);

                                // Lines end with \n whatever the platform.
                                sw.Write(silencer.CaptionPublic + "\t" + silencer.Mass.ToString() + "\n");
                            }
                        }
                    }
                }
            }
        }


        #endregion
    }
}
