/*
 * Describes one element of a unit by its type, eight suppression values in Suppressions and a
 * short ElementName label. Each constructor accepts only the element types it can fill and
 * otherwise returns early, leaving Suppressions and ElementName null. Table-based types share an
 * array from ElementsSuppressions, and bag filters interpolate between two tables chosen by
 * FilterClass and scaled by Length. Fans carry caller-supplied LwIn and LwOut arrays with all-zero
 * suppressions, and custom elements take caller-supplied values.
 */
using CalcSilence.Enums;
using CalcSilence.SilencersData;
using System.Runtime.Serialization;

namespace CalcSilence.SilencerModels
{
    /// <summary>
    /// Only DataMember members are serialized. DataContractSerializer creates instances without
    /// running a constructor, so the type and length checks below are not applied to deserialized
    /// objects.
    /// </summary>
    [DataContract]
    public class AhuElement
    {
        /// <summary>
        /// Not a DataMember, so it is left out of serialized data and reads 0 after
        /// deserialization.
        /// </summary>
        public int ID;

        /// <summary>
        /// Holds eight values whenever a constructor succeeds. The private setter still lets
        /// DataContractSerializer restore it.
        /// </summary>
        [DataMember]
        public double[] Suppressions { get; private set; }

        [DataMember]
        public ElementType ElementType;

        [DataMember]
        public FilterClass FilterClass;

        [DataMember]
        public int Length;

        [DataMember]
        public double[] LwIn { get; private set; }

        [DataMember]
        public double[] LwOut { get; private set; }

        [DataMember]
        public string ElementName { get; private set; }

        public AhuElement(ElementType elementType)
        {
            // These three types need extra data: a filter class and length, LwIn/LwOut arrays, or
            // custom values. They must use their own constructors, and passing one here returns
            // with Suppressions null.
            if (elementType == ElementType.BagFilter || elementType == ElementType.Fan || elementType == ElementType.Custom)
                return;
            
            this.ElementType = elementType;
            // ElementType has to be assigned before this call because SetSuppressions switches on
            // it.
            this.SetSuppressions();
        }

        public AhuElement(ElementType elementType, FilterClass filterClass, int length)
        {
            if (elementType != ElementType.BagFilter)
                return;

            this.ElementType = elementType;
            this.FilterClass = filterClass;
            this.Length = length;
            // FilterClass and Length are assigned first because SetSuppressions routes BagFilter
            // to CalcBagFilter, which reads both.
            this.SetSuppressions();
        }

        public AhuElement(ElementType elementType, double[] lwIn, double[] lwOut)
        {
            if (elementType != ElementType.Fan)
                return;

            // Both arrays must hold exactly eight entries. A null array throws
            // NullReferenceException here, and a wrong length returns with nothing assigned.
            if (lwIn.Length != 8 || lwOut.Length != 8)
                return;

            // The caller's arrays are stored by reference, so later changes to them show through
            // LwIn and LwOut.
            this.LwIn = lwIn;
            this.LwOut = lwOut;
            this.ElementType = elementType;
            // Eight zeros: a fan adds no suppression of its own but still has the same eight-entry
            // Suppressions as every other type.
            this.Suppressions = new double[8];
            this.ElementName = "Vent.";
        }

        public AhuElement(ElementType elementType, double[] supressions)
        {
            if (elementType != ElementType.Custom)
                return;

            // The same eight-entry rule as for fans applies, and the accepted array is kept by
            // reference, not copied.
            if (supressions.Length != 8)
                return;

            this.ElementType = elementType;
            this.Suppressions = supressions;
            this.ElementName = "kita";
        }

        private void SetSuppressions()
        {
            // A type with no case here, including the rejected Fan and Custom, leaves Suppressions
            // and ElementName null.
            switch (this.ElementType)
            {
                case ElementType.PanelFilter:
                    // Assigns the shared static array itself. Writing into one element's
                    // Suppressions therefore changes the table for every element that uses it.
                    this.Suppressions = ElementsSuppressions.PanelFilter;
                    this.ElementName = "Filt. pan.";
                    break;
                case ElementType.BagFilter:
                    this.CalcBagFilter();
                    this.ElementName = "Filt. kiš.";
                    break;
                case ElementType.HepaFilter:
                    this.Suppressions = ElementsSuppressions.HepaFilter;
                    this.ElementName = "Filt. HEPA";
                    break;
                case ElementType.CarbonFilter:
                    this.Suppressions = ElementsSuppressions.CarbonFilter;
                    this.ElementName = "Filt. ang.";
                    break;
                case ElementType.RotaryHeatExchanger:
                    this.Suppressions = ElementsSuppressions.RotaryHeatExchanger;
                    this.ElementName = "Rotorius";
                    break;
                case ElementType.PlateHeatExchanger:
                    this.Suppressions = ElementsSuppressions.PlateHeatExchanger;
                    this.ElementName = "Rekupas";
                    break;
                case ElementType.WaterHeater:
                    this.Suppressions = ElementsSuppressions.WaterHeater;
                    this.ElementName = "HW";
                    break;
                case ElementType.ElectricHeater:
                    this.Suppressions = ElementsSuppressions.ElectricHeater;
                    this.ElementName = "El. š.";
                    break;
                case ElementType.GasHeater:
                    this.Suppressions = ElementsSuppressions.GasHeater;
                    this.ElementName = "Duj. š.";
                    break;
                case ElementType.WaterCooler:
                    this.Suppressions = ElementsSuppressions.Cooler;
                    this.ElementName = "CW";
                    break;
                case ElementType.DropEliminator:
                    this.Suppressions = ElementsSuppressions.DropEliminator;
                    this.ElementName = "L. gaud.";
                    break;
                case ElementType.AdiabaticHumidifier:
                    this.Suppressions = ElementsSuppressions.AdiabaticHumidifier;
                    this.ElementName = "Ad. drėk.";
                    break;
                case ElementType.SteamHumidifier:
                    this.Suppressions = ElementsSuppressions.SteamHumidifier;
                    this.ElementName = "Gar. drėk.";
                    break;
                case ElementType.Valve:
                    this.Suppressions = ElementsSuppressions.Valve;
                    this.ElementName = "Sklendė";
                    break;
                case ElementType.CornerSection:
                    this.Suppressions = ElementsSuppressions.CornerSection;
                    this.ElementName = "Kamp. s.";
                    break;
                case ElementType.MixingSection:
                    this.Suppressions = ElementsSuppressions.Valve;
                    this.ElementName = "Pamsiš.";
                    break;
            }
        }

        /// <summary>
        /// Interpolates each of the eight values linearly between two reference tables taken at
        /// lengths a and b, and extrapolates when Length is outside that range. Example, G3G4 with
        /// Length 280: index 3 gives (2 - 1) / (360 - 200) * (280 - 200) + 1 = 1.5, and index 0
        /// gives 1 / 160 * 80 + 0 = 0.5. A Length of 200 returns the first table exactly, and 360
        /// returns the second.
        /// </summary>
        private void CalcBagFilter()
        {
            int a = 0;
            int b = 0;
            double[] supressions1 = new double[0];
            double[] supressions2 = new double[0];
            // A fresh array, so unlike the table-based types this element owns its values.
            this.Suppressions = new double[8];

            // A FilterClass other than these three leaves both tables empty, so the loop's first
            // index throws IndexOutOfRangeException.
            switch (this.FilterClass)
            {
                case FilterClass.G3G4:
                    a = 200;
                    b = 360;
                    supressions1 = ElementsSuppressions.BagFilter200G3G4;
                    supressions2 = ElementsSuppressions.BagFilter360G3G4;
                    break;
                case FilterClass.M5:
                    a = 500;
                    b = 635;
                    supressions1 = ElementsSuppressions.BagFilter500M5;
                    supressions2 = ElementsSuppressions.BagFilter635M5;
                    break;
                case FilterClass.M6F9:
                    a = 500;
                    b = 635;
                    supressions1 = ElementsSuppressions.BagFilter500M6F9;
                    supressions2 = ElementsSuppressions.BagFilter635M6F9;
                    break;
            }

            for (int i = 0; i < 8; i++)
            {
                // The difference is a double, so dividing by the int (b - a) does not truncate the
                // slope. Short lengths extrapolate too, e.g. M5 index 4 with Length 0: (10 - 9) /
                // 135 * (0 - 500) + 9 ≈ 5.30.
                this.Suppressions[i] = ((supressions2[i] - supressions1[i]) / (b - a)) * ((double)this.Length - a) + supressions1[i];
            }
        }
    }
}
