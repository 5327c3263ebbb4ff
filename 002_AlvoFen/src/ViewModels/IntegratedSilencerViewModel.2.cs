using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using AlvoFen.Events;
using System.Collections.ObjectModel;
using System.Linq;
using CalcSilence;
using CalcSilence.Enums;
using CalcSilence.SilencerModels;
using Caliburn.Micro;

namespace AlvoFen.ViewModels
{
    [DataContract]
    public class IntegratedSilencerViewModel : Screen, IShell, IHandle<SilencerModelChanged>
    {
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator events;

        [ImportingConstructor]
        public IntegratedSilencerViewModel(IWindowManager windowManager, IEventAggregator events)
        {
            _windowManager = windowManager;
            this.events = events;
            // Subscribing here lets SilencerModelChanged messages reach HandleAsync.
            events.SubscribeOnPublishedThread(this);

            AhuElements1 = new ObservableCollection<AhuElement>();
            AhuElements2 = new ObservableCollection<AhuElement>();
            AhuElements3 = new ObservableCollection<AhuElement>();

            // One entry per octave band, eight in all, starting at zero until a fan dialog is
            // confirmed.
            InputPowerLevelsFan1 = new double[8];
            InputPowerLevelsFan2 = new double[8];   
        }

        private bool isIntegrated;

        [DataMember(EmitDefaultValue = false)]
        public bool IsIntegrated
        {
            set
            {
                isIntegrated = value;
                NotifyOfPropertyChange(() => IsIntegrated);
                // Turning the option on immediately asks for the fan 1 levels.
                if (IsIntegrated)
                {
                    SetFan(1);
                }
            }

            get { return isIntegrated; }

        }

        private bool integratedOptionEnabled = true;

        [DataMember(EmitDefaultValue = false)]
        public bool IntegratedOptionEnabled
        {
            set
            {
                integratedOptionEnabled = value;
                NotifyOfPropertyChange(() => IntegratedOptionEnabled);
            }

            get { return integratedOptionEnabled; }

        }   

        /// <summary>
        /// The integrated option is only offered for the CE_V model. Any other model disables it
        /// and clears the current selection.
        /// </summary>
        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {

            if (message.SilencerModel == SilencerModel.CE_V)
            {
                IntegratedOptionEnabled = true;
            }
            else
            {
                IntegratedOptionEnabled = false;
                IsIntegrated = false;
            }
            
            return Task.FromResult(false);
        }

        private bool acoustPath2;
        public bool AcoustPath2
        {
            set
            {
                acoustPath2 = value;
                NotifyOfPropertyChange(() => AcoustPath2);
                // SetFan returns at its first await, so CalcOutput below runs with the previous
                // fan 2 levels. It runs again once the dialog is confirmed.
                if (AcoustPath2)
                {    
                    SetFan(2);
                }
                // Recalculating here makes switching path 2 off drop it from the output at once.
                CalcOutput();
            }
            get { return acoustPath2; }
        }

        public ObservableCollection<AhuElement> AhuElements1 { get; set; }

        public ObservableCollection<AhuElement> AhuElements2 { get; set; }

        public ObservableCollection<AhuElement> AhuElements3 { get; set; }


        private double[] outputPowerLevels; 

        public double[] OutputPowerLevels
        {
            set
            {
                outputPowerLevels = value;

                NotifyOfPropertyChange(() => OutputPowerLevels);
            }
            get { return outputPowerLevels; }
        }

        private double[] InputPowerLevelsFan1;

        private double[] InputPowerLevelsFan2;

        /// <summary>
        /// Opens the fan dialog preloaded with the current levels of fan 1 or 2. Only a confirmed
        /// dialog replaces them and triggers a recalculation. Any n other than 1 or 2 passes a null
        /// view model to the dialog.
        /// </summary>
        public async void SetFan(int n)
        {
            FanElementViewModel fanElementViewModel = null;
            switch (n)
            {
                case 1:
                    fanElementViewModel = new FanElementViewModel(InputPowerLevelsFan1);
                    break;
                case 2:
                    fanElementViewModel = new FanElementViewModel(InputPowerLevelsFan2);
                    break;
            }

            var result = await _windowManager.ShowDialogAsync(fanElementViewModel);

            if (result.HasValue && result.Value)
            {
                switch (n)
                {
                    case 1:
                        // Copying via ToArray keeps the stored levels separate from the dialog's
                        // collection.
                        InputPowerLevelsFan1 = fanElementViewModel.PowerLevels.ToArray();
                        break;
                    case 2:
                        InputPowerLevelsFan2 = fanElementViewModel.PowerLevels.ToArray();
                        break;
                }

                CalcOutput();
            }
        }

        /// <summary>
        /// Path 1 and 2 are the two fan paths and path 3 is the shared section. An element's ID is
        /// set to its position at insertion, so IDs stay 0..Count-1 as long as removal only takes
        /// the last element.
        /// </summary>
        public async void AddElementToPath(int n)
        {
            var suppressionElementViewModel = new SupressionElementViewModel();

            var result = await _windowManager.ShowDialogAsync(suppressionElementViewModel);

            if (result.HasValue && result.Value)
            {
                switch (n)
                {
                    case 1:
                        suppressionElementViewModel.AhuElement.ID = AhuElements1.Count;
                        AhuElements1.Add(suppressionElementViewModel.AhuElement);
                        break;
                    case 2:
                        suppressionElementViewModel.AhuElement.ID = AhuElements2.Count;
                        AhuElements2.Add(suppressionElementViewModel.AhuElement);
                        break;
                    case 3:
                        suppressionElementViewModel.AhuElement.ID = AhuElements3.Count;
                        AhuElements3.Add(suppressionElementViewModel.AhuElement);
                        break;
                }

                CalcOutput();
            }
        }

        /// <summary>
        /// Removing only from the end keeps every remaining ID equal to its index, which
        /// OpenElement relies on. An empty path is left as is, but the output is still
        /// recalculated.
        /// </summary>
        public void RemoveElementFromPath(int n)
        {
            switch (n)
            {
                case 1:
                    if(AhuElements1.Count > 0)
                        AhuElements1.RemoveAt(AhuElements1.Count - 1);
                    break;
                case 2:
                    if (AhuElements2.Count > 0)
                        AhuElements2.RemoveAt(AhuElements2.Count - 1);
                    break;
                case 3:
                    if (AhuElements3.Count > 0)
                        AhuElements3.RemoveAt(AhuElements3.Count - 1);
                    break;
            }

            CalcOutput();
        }

        /// <summary>
        /// The edited element replaces the original at the index given by its ID. If none of the
        /// compared fields differ, the list and output are left unchanged.
        /// </summary>
        public async void OpenElement(AhuElement ahuElement, int n)
        {
            var suppressionElementViewModel = new SupressionElementViewModel(ahuElement);

            var result = await _windowManager.ShowDialogAsync(suppressionElementViewModel);

            if (result.HasValue && result.Value)
            {
                var newAhuElement = suppressionElementViewModel.AhuElement;
                if (newAhuElement.ElementType == ahuElement.ElementType
                    && newAhuElement.FilterClass == ahuElement.FilterClass
                    && newAhuElement.Length == ahuElement.Length
                    && newAhuElement.Suppressions == ahuElement.Suppressions)
                {
                    //ignore changes
                }
                else
                {
                    // The ID is carried over so the replacement lands in the same slot. RemoveAt
                    // then Insert keeps the order of the other elements.
                    newAhuElement.ID = ahuElement.ID;

                    switch (n)
                    {
                        case 1:
                            AhuElements1.RemoveAt(newAhuElement.ID);
                            AhuElements1.Insert(newAhuElement.ID, newAhuElement);
                            break;
                        case 2:
                            AhuElements2.RemoveAt(newAhuElement.ID);
                            AhuElements2.Insert(newAhuElement.ID, newAhuElement);
                            break;
                        case 3:
                            AhuElements3.RemoveAt(newAhuElement.ID);
                            AhuElements3.Insert(newAhuElement.ID, newAhuElement);
                            break;
                    }
                    CalcOutput();
                }
            }
        }

        /// <summary>
        /// Without path 2, the output is path 1 alone and the shared section is not applied. With
        /// path 2, both paths are attenuated separately, combined, then passed through the shared
        /// section. The result is broadcast to subscribers after every recalculation.
        /// </summary>
        private void CalcOutput()
        {
            var path1 = AcousticCalculations.AttenuateNoise(InputPowerLevelsFan1,
                AhuElements1.ToArray<AhuElement>());

            OutputPowerLevels = path1;
            if (AcoustPath2)
            {
                var path2 = AcousticCalculations.AttenuateNoise(InputPowerLevelsFan2,
                    AhuElements2.ToArray<AhuElement>());

                var outputSumPath1Path2 = AcousticCalculations.SumTwoSources(path1, path2);

                var outputSumPath12AndPath3 = AcousticCalculations.AttenuateNoise(outputSumPath1Path2,
                    AhuElements3.ToArray<AhuElement>());
              

                OutputPowerLevels = outputSumPath12AndPath3;
            }
            events.PublishOnUIThreadAsync(new NoiseLevelsChanged() { LwLevels = OutputPowerLevels});

        }
    }
}
