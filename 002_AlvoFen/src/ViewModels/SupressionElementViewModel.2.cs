using System.Collections.Generic;
using System.Runtime.Serialization;
using Caliburn.Micro;
using AlvoFen.Enums;
using System.Collections.ObjectModel;
using System.Linq;
using CalcSilence.SilencerModels;
using CalcSilence.Enums;

namespace AlvoFen.ViewModels
{
    [DataContract]
    class SupressionElementViewModel : Screen, IShell
    {
        BaseElementType baseElement;
        private string selectedSupressionElement;

        private bool optionsEnabled;

        private List<string> options;

        private string selectedOption;

        private List<int> length;

        private int selectedLength;

        private bool lengthEnabled;

        private bool suppressionsEnabled;
        private ObservableCollection<double> suppValues;
        private AhuElement ahuElement;

        public SupressionElementViewModel()
        {
            SelectedSupressionElement = SupressionElement.FirstOrDefault();
        }

        public SupressionElementViewModel(AhuElement ahuElement)
        {
            // The indexes into SupressionElement and Options follow the order of the lists built
            // in SupressionElement and SetOptions. Setting the element first rebuilds Options, so
            // the option must be set after it, and for bag filters the length after the option. An
            // element type with no case leaves nothing selected.
            switch (ahuElement.ElementType)
            {
                case ElementType.FilterPanel:
                    SelectedSupressionElement = SupressionElement[0];
                    SelectedOption = Options[0];
                    break;
                case ElementType.FilterBag:
                    SelectedSupressionElement = SupressionElement[0];
                    switch (ahuElement.FilterClass)
                    {
                        case FilterClass.G3G4:
                            SelectedOption = Options[1];
                            // Setting the length rebuilds AhuElement for the bag filter class with
                            // this length, so the length has to come after the option.
                            SelectedLength = ahuElement.Length;
                            break;
                        case FilterClass.F5:
                            SelectedOption = Options[2];
                            SelectedLength = ahuElement.Length;
                            break;
                        case FilterClass.F9:
                            SelectedOption = Options[3];
                            SelectedLength = ahuElement.Length;
                            break;
                    }
                    break;
                case ElementType.FilterHepa:
                    SelectedSupressionElement = SupressionElement[0];
                    SelectedOption = Options[4];
                    break;
                case ElementType.FilterAngly:
                    SelectedSupressionElement = SupressionElement[0];
                    SelectedOption = Options[5];
                    break;
                case ElementType.HeatExchangerRotary:
                    SelectedSupressionElement = SupressionElement[1];
                    SelectedOption = Options[0];
                    break;
                case ElementType.HeatExchangerPlate:
                    SelectedSupressionElement = SupressionElement[1];
                    SelectedOption = Options[1];
                    break;
                case ElementType.HeaterWater:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[0];
                    break;
                case ElementType.HeaterEl:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[1];
                    break;
                case ElementType.HeaterGas:
                    SelectedSupressionElement = SupressionElement[2];
                    SelectedOption = Options[2];
                    break;
                case ElementType.Cooler:
                    SelectedSupressionElement = SupressionElement[3];
                    break;
                case ElementType.DropEliminator:
                    SelectedSupressionElement = SupressionElement[4];
                    break;
                case ElementType.HumidfierAdiabatic:
                    SelectedSupressionElement = SupressionElement[5];
                    SelectedOption = Options[0];
                    break;
                case ElementType.HumidfierSteam:
                    SelectedSupressionElement = SupressionElement[5];
                    SelectedOption = Options[1];
                    break;
                case ElementType.ValveRound:
                    SelectedSupressionElement = SupressionElement[6];
                    break;
                case ElementType.CornerSection:
                    SelectedSupressionElement = SupressionElement[7];
                    break;
                case ElementType.CustomElement:
                    SelectedSupressionElement = SupressionElement[8];
                    // The element setter already made a new custom element; its suppression values
                    // are replaced here by the ones stored in the element being edited.
                    SuppValues = new ObservableCollection<double>(ahuElement.Suppressions);
                    break;
            }
        }

        /// <summary>
        /// The display names double as keys: the position of a name is cast to BaseElementType, so
        /// this order must match that enum.
        /// </summary>
        public List<string> SupressionElement { get { return new List<string>() { "Filtras", "Šilumokaitis", "Šildytuvas", "Aušintuvas", "Lašų gaudytuvas", "Drėkintuvas", "Sklendė", "Kampinė sekcija", "Kitas elementas" }; } }

        public string SelectedSupressionElement
        {
            get { return selectedSupressionElement; }
            set
            {
                selectedSupressionElement = value;
                // A name not found in the list gives -1, which matches no case in SetOptions, so
                // options stay off.
                baseElement = (BaseElementType)SupressionElement.IndexOf(SelectedSupressionElement);
                SetOptions();
                NotifyOfPropertyChange(() => SelectedSupressionElement);
            }
        }

        public bool OptionsEnabled
        {
            get { return optionsEnabled; }
            set
            {
                optionsEnabled = value;
                NotifyOfPropertyChange(() => OptionsEnabled);
            }
        }

        public List<string> Options
        {
            get { return options; }
            set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
                // Picking the first option at once rebuilds the element for that option through
                // SetLength.
                SelectedOption = Options.FirstOrDefault();
            }
        }

        public string SelectedOption
        {
            get { return selectedOption; }
            set
            {
                selectedOption = value;
                SetLength();
                NotifyOfPropertyChange(() => SelectedOption);
            }
        }

        public List<int> Length
        {
            get { return length; }
            set
            {
                length = value;
                NotifyOfPropertyChange(() => Length);
            }
        }
        public int SelectedLength
        {
            get { return selectedLength; }
            set
            {
                selectedLength = value;

                SetBagSuppress();
                NotifyOfPropertyChange(() => SelectedLength);
            }
        }

        public bool LengthEnabled
        {
            get { return lengthEnabled; }
            set
            {
                lengthEnabled = value;
                NotifyOfPropertyChange(() => LengthEnabled);
            }
        }
        public bool SuppressionsEnabled
        {
            get { return suppressionsEnabled; }
            set
            {
                suppressionsEnabled = value;
                NotifyOfPropertyChange(() => SuppressionsEnabled);
            }
        }

        public ObservableCollection<double> SuppValues
        {
            get
            {
                return suppValues;
            }

            set
            {
                suppValues = value;
                NotifyOfPropertyChange(() => SuppValues);
            }
        }

        public AhuElement AhuElement
        {
            get
            {
                return ahuElement;
            }

            set
            {
                ahuElement = value;
                // Every new element copies its suppression values into a fresh collection, so
                // values edited in the view never change the element until AddElement writes them
                // back.
                SuppValues = new ObservableCollection<double>(ahuElement.Suppressions);
            }
        }

        private void SetOptions()
        {
            // Everything is switched off first, and only the branch for the chosen element
            // switches its own controls back on. Elements without options build their AhuElement
            // here, because SetLength has no case for them.
            OptionsEnabled = false;
            LengthEnabled = false;
            SuppressionsEnabled = false; ;
            switch (baseElement)
            {
                case BaseElementType.Filter:
                    OptionsEnabled = true;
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
                    AhuElement = new AhuElement(ElementType.Cooler);
                    break;
                case BaseElementType.DropEliminator:
                    AhuElement = new AhuElement(ElementType.DropEliminator);
                    break;
                case BaseElementType.Humidifier:
                    OptionsEnabled = true;
                    Options = new List<string>() { "Adiabatinis", "Garinis" };
                    break;
                case BaseElementType.Valve:
                    AhuElement = new AhuElement(ElementType.ValveRound);
                    break;
                case BaseElementType.CornerSection:
                    AhuElement = new AhuElement(ElementType.CornerSection);
                    break;
                case BaseElementType.CustomElement:
                    SuppressionsEnabled = true;
                    AhuElement = new AhuElement(ElementType.CustomElement);
                    break;
            }
        }
        private void SetLength()
        {
            // Bag filters only enable the length picker here; their element is built when
            // SelectedLength is set, which runs SetBagSuppress.
            LengthEnabled = false;
            SuppressionsEnabled = false;
            switch (baseElement)
            {
                case BaseElementType.Filter:
                    // The options are matched by their displayed text, so a name changed in
                    // SetOptions must be changed here and in SetBagSuppress too.
                    switch (SelectedOption)
                    {
                        case "Panelinis G2-M5":
                            AhuElement = new AhuElement(ElementType.FilterPanel);
                            break;
                        case "Kišeninis G3-G4":
                            LengthEnabled = true;
                            Length = new List<int>() { 200, 300, 360 };
                            // Each default length is one of the values in its own list, so the
                            // picker opens with a valid entry: 360 for G3-G4, 500 for M5, 635 for
                            // M6-F9.
                            SelectedLength = 360;
                            break;
                        case "Kišeninis M5":
                            LengthEnabled = true;
                            Length = new List<int>() { 360, 400, 450, 500, 635 };
                            SelectedLength = 500;
                            break;
                        case "Kišeninis M6-F9":
                            LengthEnabled = true;
                            Length = new List<int>() { 360, 400, 450, 500, 635 };
                            SelectedLength = 635;
                            break;
                        case "Hepa H10-H14":
                            AhuElement = new AhuElement(ElementType.FilterHepa);
                            break;
                        case "Anglinis":
                            AhuElement = new AhuElement(ElementType.FilterAngly);
                            break;
                    }
                    break;
                case BaseElementType.HeatExchanger:
                    switch (SelectedOption)
                    {
                        case "Rotacinis":
                            AhuElement = new AhuElement(ElementType.HeatExchangerRotary);
                            break;
                        case "Plokštelinis":
                            AhuElement = new AhuElement(ElementType.HeatExchangerPlate);
                            break;
                    }
                    break;
                case BaseElementType.Heater:
                    switch (SelectedOption)
                    {
                        case "Vandeninis":
                            AhuElement = new AhuElement(ElementType.HeaterWater);
                            break;
                        case "Elektrinis":
                            AhuElement = new AhuElement(ElementType.HeaterEl);
                            break;
                        case "Dujinis":
                            AhuElement = new AhuElement(ElementType.HeaterGas);
                            break;
                    }
                    break;
                case BaseElementType.Humidifier:
                    switch (SelectedOption)
                    {
                        case "Adiabatinis":
                            AhuElement = new AhuElement(ElementType.HumidfierAdiabatic);
                            break;
                        case "Garinis":
                            AhuElement = new AhuElement(ElementType.HumidfierSteam);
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
            // Options that are not bag filters match no case, so a length set for them leaves the
            // element unchanged.
            switch (SelectedOption)
            {
                case "Kišeninis G3-G4":
                    AhuElement = new AhuElement(ElementType.FilterBag, FilterClass.G3G4, SelectedLength);
                    break;
                case "Kišeninis M5":
                    AhuElement = new AhuElement(ElementType.FilterBag, FilterClass.F5, SelectedLength);
                    break;
                case "Kišeninis M6-F9":
                    AhuElement = new AhuElement(ElementType.FilterBag, FilterClass.F9, SelectedLength);
                    break;
            }
        }

        public async void AddElement()
        {
            // Only a custom element takes the values typed by the user; the other types keep the
            // values they were built with.
            if (AhuElement.ElementType == ElementType.CustomElement)
                AhuElement.SetCustomSuppressions(SuppValues.ToArray());
            // Closing with true reports success to whoever opened this dialog.
            await TryCloseAsync(true);
        }
    }
}
