/*
 * Holds the fixed eight-value suppression tables that AhuElement reads by element type. readonly
 * fixes only the field reference, and AhuElement assigns most of these arrays directly to an
 * element's Suppressions, so their contents must be treated as read-only.
 */
namespace CalcSilence.SilencersData
{
    internal static class ElementsSuppressions
    {
        public static readonly double[] PanelFilter = { 0, 0, 0, 1, 1, 1, 2, 2 };

        /// <summary>
        /// Bag filter tables come in pairs whose name numbers match the reference lengths a and b
        /// in AhuElement.CalcBagFilter: 200 and 360 for G3G4, 500 and 635 for M5 and M6F9. Values
        /// for other lengths are interpolated within a pair.
        /// </summary>
        public static readonly double[] BagFilter200G3G4 = { 0, 1, 1, 1, 1, 2, 3, 3 };
        public static readonly double[] BagFilter360G3G4 = { 1, 1, 1, 2, 2, 3, 4, 4 };
        public static readonly double[] BagFilter500M5 = { 2, 2, 3, 6, 9, 13, 14, 18 };
        public static readonly double[] BagFilter635M5 = { 2, 2, 3, 6, 10, 14, 15, 19 };
        public static readonly double[] BagFilter500M6F9 = { 2, 2, 4, 6, 9, 13, 16, 19 };
        public static readonly double[] BagFilter635M6F9 = { 3, 3, 5, 7, 10, 14, 16, 20 };

        public static readonly double[] HepaFilter = { 3, 2, 4, 4, 6, 8, 11, 16 };
        public static readonly double[] CarbonFilter = { 1, 3, 4, 4, 12, 15, 20, 21 };

        public static readonly double[] RotaryHeatExchanger = { 4, 4, 4, 5, 7, 9, 11, 14 };
        public static readonly double[] PlateHeatExchanger = { 6, 7, 8, 8, 8, 13, 15, 15 };
        public static readonly double[] WaterHeater = { 1, 1, 2, 2, 2, 3, 4, 7 };
        public static readonly double[] ElectricHeater = { 1, 1, 1, 1, 2, 3, 3, 3 };
        public static readonly double[] GasHeater = { 1, 1, 2, 2, 2, 2, 3, 6 };
        public static readonly double[] Cooler = { 2, 2, 2, 2, 3, 4, 5, 7 };
        public static readonly double[] DropEliminator = { 0, 0, 0, 0, 0, 0, 1, 2 };
        public static readonly double[] AdiabaticHumidifier = { 3, 2, 2, 3, 5, 6, 8, 11 };
        public static readonly double[] SteamHumidifier = { 0, 0, 0, 0, 0, 0, 1, 2 };

        public static readonly double[] Valve = { 2, 4, 6, 5, 3, 3, 3, 3 };
        public static readonly double[] MixingValve = { 2, 4, 6, 5, 3, 3, 3, 3 };
        public static readonly double[] CornerSection = { 2, 4, 6, 5, 3, 3, 3, 3 };
    }
}
