/*
 * Lets the user pick a unit component, its variant and, for bag filters, a pocket length, and
 * keeps an AhuElement built for the current choice together with an editable copy of its
 * suppression values. Choices cascade through property setters. SelectedSupressionElement sets
 * _baseElement and calls SetOptions, which either builds the element directly or replaces Options,
 * whose setter picks the first option. SelectedOption calls SetLength, which either builds the
 * element or fills Length and a default SelectedLength, whose setter calls SetBagSuppress. Each
 * AhuElement assignment refreshes SuppValues from the new element; the second constructor replays
 * these setters to restore a stored element, and AddElement closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CalcSilence.Enums;
using CalcSilence.SilencerModels;
using AlvoFen.Enums;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Element slopinimo vertes pasirinkimo modelis
    /// </summary>
    [DataContract]
    internal class SupressionElementViewModel : Screen, IShell
    {

        #region Fields

        /// <summary>
        /// Component group taken from the position of SelectedSupressionElement in
        /// SupressionElement; SetOptions and SetLength use it to choose their branch.
        /// </summary>
        private BaseElementType _baseElement;
        private string _selectedSupressionElement;
        private bool _optionsEnabled;
        private List<string> _options;
        private string _selectedOption;
        /// <summary>
        /// Pocket lengths for the current bag filter option; only SetLength fills it, so it keeps
        /// its last list when a non-bag option is chosen.
        /// </summary>
        private List<int> _length;
        private int _selectedLength;
        private bool _lengthEnabled;
        private bool _suppressionsEnabled;
        private ObservableCollection<double> _suppValues;
        private AhuElement _ahuElement;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts on the first component, "Filtras"; the setter cascade then selects "Panelinis
        /// G2-M5" and builds a PanelFilter element, so the screen opens with a complete element.
        /// </summary>
        public SupressionElementViewModel()
        {
            SelectedSupressionElement = SupressionElement.FirstOrDefault();
        }

        /// <summary>
        /// Restores the selection matching a stored element by setting the same properties the view
        /// would, in the order component, option, length. The given element is not kept: each step
        /// builds a new AhuElement from the chosen type, so for every type but Custom the shown
        /// suppressions come from that fresh element.
        /// </summary>
        public SupressionElementViewModel(AhuElement ahuElement)
        {
            switch (ahuElement.ElementType)
            {
                // A type with no case leaves every selection, list and AhuElement at its default.
                default:
                    return;
                case ElementType.PanelFilter:
                    SelectedSupressionElement = SupressionElement[0];
                    // The Options indices follow the filter list built in SetOptions: 0 panel, 1
                    // to 3 the bag classes, 4 Hepa, 5 carbon.
                    SelectedOption = Options[0];
                    break;
                case ElementType.BagFilter:
                    SelectedSupressionElement = SupressionElement[0];
                    switch (ahuElement.FilterClass)
                    {
                        case FilterClass.G3G4:
                            SelectedOption = Options[1];
                            // Set after SelectedOption, whose SetLength puts in a default length.
                            // This restores the stored length, which is not checked against
                            // Length.
                            // Setting the length rebuilds AhuElement for the bag filter class with
                            // this length, so the length has to come after the option.
                            SelectedLength = ahuElement.Length;
                            break;
                        case FilterClass.M5:
                            SelectedOption = Options[2];
                            SelectedLength = ahuElement.Length;
                            break;
                        case FilterClass.M6F9:
                            SelectedOption = Options[3];
                            SelectedLength = ahuElement.Length;
                            break;
                    }
                    break;
                case ElementType.HepaFilter:
                    SelectedSupressionElement = SupressionElement[0];
                    SelectedOption = Options[4];
                    break;
                case ElementType.CarbonFilter:
                    SelectedSupressionElement = SupressionElement[0];
                    SelectedOption = Options[5];
                    break;
                case ElementType.RotaryHeatExchanger:
                    SelectedSupressionElement = SupressionElement[1];
                    SelectedOption = Options[0];
                    break;
                // Setting the component already picked and built the first option; the explicit
                // option then replaces it. For a plate exchanger, a rotary exchanger is built from
                // Options[0] and then replaced by a plate exchanger from Options[1].
                case ElementType.PlateHeatExchanger:
                    SelectedSupressionElement = SupressionElement[1];
                    SelectedOption = Options[1];
                    break;
                case ElementType.WaterHeater:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[0];
                    break;
                case ElementType.ElectricHeater:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[1];
                    break;
                case ElementType.GasHeater:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[2];
                    break;
                // Cooler, drop eliminator, valve and corner section have no options, so the
                // component setter alone builds their element.
                case ElementType.WaterCooler:
                    SelectedSupressionElement = SupressionElement[3];
                    break;
                case ElementType.DropEliminator:
                    SelectedSupressionElement = SupressionElement[4];
                    break;
                case ElementType.AdiabaticHumidifier:
                    SelectedSupressionElement = SupressionElement[5];
                    SelectedOption = Options[0];
                    break;
                case ElementType.SteamHumidifier:
                    SelectedSupressionElement = SupressionElement[5];
                    SelectedOption = Options[1];
                    break;
                case ElementType.Valve:
                    SelectedSupressionElement = SupressionElement[6];
                    break;
                case ElementType.CornerSection:
                    SelectedSupressionElement = SupressionElement[7];
                    break;
                case ElementType.Custom:
                    // SuppValues is filled before the component is set because SetOptions builds
                    // the custom element from SuppValues.ToArray(); the AhuElement setter then
                    // replaces SuppValues with a copy of those same values.
                    SuppValues = new ObservableCollection<double>(ahuElement.Suppressions);
                    SelectedSupressionElement = SupressionElement[8];
                    break;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Built anew on each read. The order of these nine names is the order of BaseElementType
        /// values that the cast in SelectedSupressionElement relies on.
        /// </summary>
        public List<string> SupressionElement { get => new List<string>() { "Filtras", "Šilumokaitis", "Šildytuvas", "Aušintuvas",
            "Lašų gaudytuvas", "Drėkintuvas", "Sklendė", "Kampinė sekcija", "Kitas elementas"}; }

        public string SelectedSupressionElement
        {
            get => _selectedSupressionElement;
            set
            {
                _selectedSupressionElement = value;
                // The list position becomes the enum value, e.g. "Šildytuvas" at index 2 is cast
                // to 2, which SetOptions treats as Heater. A name not in the list gives -1, which
                // matches no case, so all inputs end up disabled and AhuElement stays as it was.
                _baseElement = (BaseElementType)SupressionElement.IndexOf(SelectedSupressionElement);
                // SetOptions runs before the change notice, so by the time the view is told of the
                // new component, its options and element have already changed.
                SetOptions();
                NotifyOfPropertyChange(() => SelectedSupressionElement);
            }
        }

        public bool OptionsEnabled
        {
            get => _optionsEnabled;
            set
            {
                _optionsEnabled = value;
                NotifyOfPropertyChange(() => OptionsEnabled);
            }
        }

        public List<string> Options
        {
            get => _options;
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
                // Replacing the list always resets the choice to its first entry, which runs
                // SetLength and builds the matching element; an empty list gives a null option,
                // which matches no case.
                SelectedOption = Options.FirstOrDefault();
            }
        }

        public string SelectedOption
        {
            get => _selectedOption;
            set
            {
                _selectedOption = value;
                // SetLength runs before the notice, so the element and length list already fit the
                // new option when the view hears of it.
                SetLength();
                NotifyOfPropertyChange(() => SelectedOption);
            }
        }

        public List<int> Length
        {
            get => _length;
            set
            {
                _length = value;
                NotifyOfPropertyChange(() => Length);
            }
        }

        public int SelectedLength
        {
            get => _selectedLength;
            set
            {
                _selectedLength = value;
                // Every length change rebuilds the bag filter element; for any other option
                // SetBagSuppress does nothing and the number is only stored.
                SetBagSuppress();
                NotifyOfPropertyChange(() => SelectedLength);
            }
        }

        public bool LengthEnabled
        {
            get => _lengthEnabled;
            set
            {
                _lengthEnabled = value;
                NotifyOfPropertyChange(() => LengthEnabled);
            }
        }

        public bool SuppressionsEnabled
        {
            get => _suppressionsEnabled;
            set
            {
                _suppressionsEnabled = value;
                NotifyOfPropertyChange(() => SuppressionsEnabled);
            }
        }

        public ObservableCollection<double> SuppValues
        {
            get => _suppValues;
            set
            {
                _suppValues = value;
                NotifyOfPropertyChange(() => SuppValues);
            }
        }

        public AhuElement AhuElement { get => _ahuElement;
            set
            {
                _ahuElement = value;
                // Replaces the shown values with a copy of the element's suppressions, so each
                // selection shows its own values.
                // Every new element copies its suppression values into a fresh collection, so
                // values edited in the view never change the element until AddElement writes them
                // back.
                SuppValues = new ObservableCollection<double>(_ahuElement.Suppressions);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called only from the SelectedSupressionElement setter.
        /// </summary>
        private void SetOptions()
        {
            // All inputs are disabled first, and each case turns on only what its component needs.
            // Everything is switched off first, and only the branch for the chosen element
            // switches its own controls back on. Elements without options build their AhuElement
            // here, because SetLength has no case for them.
            OptionsEnabled = false;
            LengthEnabled = false;
            SuppressionsEnabled = false;
            switch (_baseElement)
            {
                case BaseElementType.Filter:
                    OptionsEnabled = true;
                    // These texts must match the case labels in SetLength and SetBagSuppress
                    // exactly, and their order matches the Options indices used by the restoring
                    // constructor.
                    Options = new List<string>() { "Panelinis G2-M5", "Kišeninis G3-G4", "Kišeninis M5", "Kišeninis M6-F9", "Hepa H10-H14", "Anglinis" };
                    break;
                case BaseElementType.HeatExchanger:
                    OptionsEnabled = true;
                    Options = new List<string>() { "Rotacinis", "Plokštelinis" };
                    break;
                case BaseElementType.Heater:
                    OptionsEnabled = true;
                    Options = new List<string>() { "Vandeninis", "Elektrinis", "Dujinis" };
                    break;
                case BaseElementType.Cooler:
                    AhuElement = new AhuElement(ElementType.WaterCooler);
                    break;
                case BaseElementType.DropEliminator:
                    AhuElement = new AhuElement(ElementType.DropEliminator);
                    break;
                case BaseElementType.Humidifier:
                    OptionsEnabled = true;
                    Options = new List<string>() { "Adiabatinis", "Garinis" };
                    break;
                case BaseElementType.Valve:
                    AhuElement = new AhuElement(ElementType.Valve);
                    break;
                case BaseElementType.CornerSection:
                    AhuElement = new AhuElement(ElementType.CornerSection);
                    break;
                case BaseElementType.CustomElement:
                    SuppressionsEnabled = true;
                    // The custom element takes whatever SuppValues holds at this moment; in the
                    // restoring constructor that is the stored element's values.
                    AhuElement = new AhuElement(ElementType.Custom, SuppValues.ToArray());
                    break;
            }
        }

        /// <summary>
        /// Called from the SelectedOption setter. Turns off the length and suppression inputs, then
        /// builds the element for the chosen option; for a bag filter it only fills Length and a
        /// default SelectedLength, whose setter builds the element.
        /// </summary>
        private void SetLength()
        {
            LengthEnabled = false;
            SuppressionsEnabled = false;
            switch (_baseElement)
            {
                case BaseElementType.Filter:
                    switch (SelectedOption)
                    {
                        case "Panelinis G2-M5":
                            AhuElement = new AhuElement(ElementType.PanelFilter);
                            break;
                        case "Kišeninis G3-G4":
                            LengthEnabled = true;
                            Length = new List<int>() { 200, 300, 360 };
                            // Length is filled before the default is picked, so the list already
                            // holds it. Choosing "Kišeninis G3-G4" offers 200, 300 and 360 and
                            // selects 360, so SetBagSuppress builds a G3G4 bag filter of length
                            // 360.
                            SelectedLength = 360;
                            break;
                        case "Kišeninis M5":
                            LengthEnabled = true;
                            Length = new List<int>() { 360, 400, 450, 500, 635 };
                            // For "Kišeninis M5" the default 500 gives a BagFilter with class M5
                            // and length 500.
                            SelectedLength = 500;
                            break;
                        case "Kišeninis M6-F9":
                            LengthEnabled = true;
                            Length = new List<int>() { 360, 400, 450, 500, 635 };
                            // The M6-F9 option shares the M5 length list but defaults to the
                            // longest pocket, 635.
                            SelectedLength = 635;
                            break;
                        case "Hepa H10-H14":
                            AhuElement = new AhuElement(ElementType.HepaFilter);
                            break;
                        case "Anglinis":
                            AhuElement = new AhuElement(ElementType.CarbonFilter);
                            break;
                    }
                    break;
                case BaseElementType.HeatExchanger:
                    switch (SelectedOption)
                    {
                        case "Rotacinis":
                            AhuElement = new AhuElement(ElementType.RotaryHeatExchanger);
                            break;
                        case "Plokštelinis":
                            AhuElement = new AhuElement(ElementType.PlateHeatExchanger);
                            break;
                        default:
                            break;
                    }
                    break;
                case BaseElementType.Heater:
                    switch (SelectedOption)
                    {
                        case "Vandeninis":
                            AhuElement = new AhuElement(ElementType.WaterHeater);
                            break;
                        case "Elektrinis":
                            AhuElement = new AhuElement(ElementType.ElectricHeater);
                            break;
                        case "Dujinis":
                            AhuElement = new AhuElement(ElementType.GasHeater);
                            break;
                    }
                    break;
                case BaseElementType.Humidifier:
                    switch (SelectedOption)
                    {
                        case "Adiabatinis":
                            AhuElement = new AhuElement(ElementType.AdiabaticHumidifier);
                            break;
                        case "Garinis":
                            AhuElement = new AhuElement(ElementType.SteamHumidifier);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// tik elementui "Kišeninis Filtras"
        /// </summary>
        private void SetBagSuppress()
        {
            // Keyed on the option text rather than on _baseElement; any other option leaves
            // AhuElement untouched.
            switch (SelectedOption)
            {
                case "Kišeninis G3-G4":
                    AhuElement = new AhuElement(ElementType.BagFilter, FilterClass.G3G4, SelectedLength);
                    break;
                case "Kišeninis M5":
                    AhuElement = new AhuElement(ElementType.BagFilter, FilterClass.M5, SelectedLength);
                    break;
                case "Kišeninis M6-F9":
                    AhuElement = new AhuElement(ElementType.BagFilter, FilterClass.M6F9, SelectedLength);
                    break;
            }
        }

        /// <summary>
        /// Confirms the current choice; after the optional custom rebuild, AhuElement holds the
        /// element the user accepted.
        /// </summary>
        public async void AddElement()
        {
            // The custom element holds an array copied when it was built. Edits made since then in
            // SuppValues are copied in again before closing.
            // Only a custom element takes the values typed by the user; the other types keep the
            // values they were built with.
            if (AhuElement.ElementType == ElementType.Custom)
                AhuElement = new AhuElement(ElementType.Custom, SuppValues.ToArray());
            // Passes true as the dialog result. As the method is async void, its caller gets
            // control back at this await and sees no exception raised by the close.
            await TryCloseAsync(true);
        }
        #endregion

    }
}
