/*
 * Keeps the noise paths of an integrated silencer setup and turns them into one set of output
 * levels. Fan levels and path elements are edited in dialogs opened by SetFan, AddElementToPath
 * and OpenElement. Each confirmed change, and each removal, ends in CalcOutput. CalcOutput
 * attenuates fan 1 through path 1; when AcoustPath2 is on, it also attenuates fan 2 through path
 * 2, sums both, and attenuates the sum through path 3. The result is published as
 * NoiseLevelsChanged, and IsIntegrated changes are published as IntegratedChanged. While
 * IsDeserializing is set, setting IsIntegrated or AcoustPath2 opens no fan dialog and CalcOutput
 * does nothing.
 */
using Caliburn.Micro;
using CalcSilence;
using CalcSilence.Enums;
using CalcSilence.SilencerModels;
using AlvoFen.Events;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    #region Data Contract
    /// <summary>
    /// The element collections, fan arrays and the two flags are serialized. OutputPowerLevels is
    /// not stored.
    /// </summary>
    [DataContract]
    public class IntegratedSilencerViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>
    {
        #region Variables
        readonly IWindowManager _windowManager;
        readonly IEventAggregator events;

        /// <summary>
        /// Set true by OnDeserializing on a restored object; the constructor sets it false.
        /// </summary>
        bool isDeserializing;
        bool isIntegrated;
        bool acoustPath2;
        #endregion Variables

        #region Constructor
        [ImportingConstructor]
        public IntegratedSilencerViewModel(IWindowManager windowManager, IEventAggregator events)
        {
            _windowManager = windowManager;
            this.events = events;
            events.SubscribeOnPublishedThread(this);

            // Creates three empty paths and two zero-filled eight-value fan arrays, so the dialogs
            // and CalcOutput find no null collections on a constructed object.
            Initialize();
            IsDeserializing = false;
        }
        #endregion

        #region Deserialization
        /// <summary>
        ///     Called when this object is being deserialize.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Deserialization does not run the constructor, so the collections and arrays are
            // created here before the stored members are read in. The flag stops the IsIntegrated
            // and AcoustPath2 setters from opening dialogs, and keeps CalcOutput from running,
            // while members arrive.
            Initialize();
            IsDeserializing = true;
        }

        void Initialize()
        {
            AhuElements1 = new();
            AhuElements2 = new();
            AhuElements3 = new();
            InputPowerLevelsFan1 = new double[8];
            InputPowerLevelsFan2 = new double[8];
        }
        #endregion Deserialization

        #region Properties
        public bool IsDeserializing
        {
            get { return isDeserializing; }
            set { isDeserializing = value; }
        }

        [DataMember(EmitDefaultValue = false)]
        public bool IsIntegrated
        {
            get { return isIntegrated; }
            set
            {
                isIntegrated = value;
                NotifyOfPropertyChange(() => IsIntegrated);

                // Only turning the option on asks for fan 1 levels; turning it off opens nothing.
                // SetFan returns at its first await, so the message below goes out before the
                // dialog closes.
                if (IsIntegrated && !isDeserializing)
                    SetFan(1);

                // On an object restored by deserialization no constructor ran, so events is null
                // and the message is skipped. Otherwise it goes out on every set, even when the
                // value did not change.
                events?.PublishOnUIThreadAsync(new IntegratedChanged() { IsIntegrated = this.IsIntegrated });
            }
        }

        public bool IntegratedOptionEnabled
        {
            get { return integratedOptionEnabled; }
            set
            {
                integratedOptionEnabled = value;
                NotifyOfPropertyChange(() => IntegratedOptionEnabled);
            }
        }
        bool integratedOptionEnabled = true;

        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {
            // STS only re-enables the option and leaves the current IsIntegrated value as it is.
            if (message.SilencerModel == SilencerModel.STS)
            {
                IntegratedOptionEnabled = true;
            }
            else
            {
                // Models other than STS cannot be integrated, so the option is disabled and any
                // integrated state is cleared.
                IntegratedOptionEnabled = false;
                IsIntegrated = false;
            }

            return Task.FromResult(false);
        }

        [DataMember(EmitDefaultValue = false)]
        public bool AcoustPath2
        {
            get { return acoustPath2; }
            set
            {
                acoustPath2 = value;
                NotifyOfPropertyChange(() => AcoustPath2);

                // Turning path 2 on asks for fan 2 levels. Turning it off still recalculates, so
                // the output falls back to path 1.
                // SetFan returns at its first await, so CalcOutput below runs with the previous
                // fan 2 levels. It runs again once the dialog is confirmed.
                if (AcoustPath2 && !isDeserializing)
                    SetFan(2);

                CalcOutput();
            }
        }

        /// <summary>
        /// Eight values per fan, from Initialize. On confirmation SetFan replaces the whole array
        /// rather than editing it.
        /// </summary>
        [DataMember]
        public double[] InputPowerLevelsFan1
        {
            get { return inputPowerLevelsFan1; }
            set
            {
                inputPowerLevelsFan1 = value;
                NotifyOfPropertyChange(() => InputPowerLevelsFan1);
            }
        }
        double[] inputPowerLevelsFan1;

        [DataMember]
        public double[] InputPowerLevelsFan2
        {
            get { return inputPowerLevelsFan2; }
            set
            {
                inputPowerLevelsFan2 = value;
                NotifyOfPropertyChange(() => InputPowerLevelsFan2);
            }
        }
        double[] inputPowerLevelsFan2;

        /// <summary>
        /// Plain properties, so replacing a collection raises no notification; adding or removing
        /// items notifies through the collection itself. Each element's ID equals its position, and
        /// OpenElement relies on that.
        /// </summary>
        [DataMember]
        public ObservableCollection<AhuElement> AhuElements1 { get; set; }
        [DataMember]
        public ObservableCollection<AhuElement> AhuElements2 { get; set; }
        [DataMember]
        public ObservableCollection<AhuElement> AhuElements3 { get; set; }

        /// <summary>
        /// CalcOutput overwrites this with the path 1 result, then with the combined result when
        /// path 2 is on.
        /// </summary>
        public double[] OutputPowerLevels
        {
            get { return outputPowerLevels; }
            set
            {
                outputPowerLevels = value;
                NotifyOfPropertyChange(() => OutputPowerLevels);
            }
        }
        double[] outputPowerLevels;
        #endregion Properties

        #region Events
        public async void SetFan(int n)
        {
            // Open windows
            FanElementViewModel fanElementViewModel = default;
            // Only 1 and 2 name a fan. The dialog gets a copy of the current levels, so cancelling
            // leaves the stored array untouched.
            switch (n)
            {
                case 1:
                    fanElementViewModel = new(InputPowerLevelsFan1);
                    break;
                case 2:
                    fanElementViewModel = new(InputPowerLevelsFan2);
                    break;
            }

            // With no window manager, nothing opens and nothing is recalculated.
            if (_windowManager is not null)
            {
                bool? result = await _windowManager.ShowDialogAsync(fanElementViewModel);
                if (result == true)
                {
                    switch (n)
                    {
                        case 1:
                            // ToArray builds a fresh array, so the setter raises its change and
                            // the dialog's collection stays separate.
                            InputPowerLevelsFan1 = fanElementViewModel.PowerLevels.ToArray();
                            break;
                        case 2:
                            InputPowerLevelsFan2 = fanElementViewModel.PowerLevels.ToArray();
                            break;
                    }
                    CalcOutput();
                }
            }
        }

        public async void AddElementToPath(int n)
        {
            // If the dialog is cancelled, nothing is added and no recalculation runs.
            SupressionElementViewModel supressionElement = new();
            if (_windowManager is not null)
            {
                bool? result = await _windowManager.ShowDialogAsync(supressionElement);

                if (result is true)
                {
                    switch (n)
                    {
                        case 1:
                            // The ID is set to the current count, so after Add it equals the
                            // element's index. For example, the third element added to an empty
                            // path gets ID 2.
                            supressionElement.AhuElement.ID = AhuElements1.Count;
                            AhuElements1.Add(supressionElement.AhuElement);
                            break;
                        case 2:
                            supressionElement.AhuElement.ID = AhuElements2.Count;
                            AhuElements2.Add(supressionElement.AhuElement);
                            break;
                        case 3:
                            supressionElement.AhuElement.ID = AhuElements3.Count;
                            AhuElements3.Add(supressionElement.AhuElement);
                            break;

                    }
                    // Recalculates so the published levels include the new element.
                    CalcOutput();
                }
            }
        }

        public void RemoveElementFromPath(int n)
        {
            // Removes only the last element, which keeps every remaining ID equal to its index. An
            // empty path is left alone.
            switch (n)
            {
                case 1:
                    if (AhuElements1.Count > 0)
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
            // Recalculates even when nothing was removed, for example on an empty path.
            CalcOutput();
        }

        public async void OpenElement(AhuElement ahuElement, int n)
        {
            SupressionElementViewModel supressionElement = new(ahuElement);
            // As in SetFan and AddElementToPath, no dialog opens on an instance restored by
            // deserialization, where no constructor set the window manager.
            if (_windowManager is null)
                return;
            bool? result = await _windowManager.ShowDialogAsync(supressionElement);

            if (result is true)
            {
                var element = supressionElement.AhuElement;
                // If the four compared fields match, the edit counts as no change, and neither the
                // path nor the output is touched.
                if (element.ElementType == ahuElement.ElementType
                    && element.FilterClass == ahuElement.FilterClass
                    && element.Length == ahuElement.Length
                    && element.Suppressions == ahuElement.Suppressions)
                    //ignore changes
                    return;

                // The edited element takes over the old ID and goes back at that index. RemoveAt
                // then Insert replaces it in place and raises collection changes for the view.
                // This depends on IDs equalling positions, which AddElementToPath and
                // RemoveElementFromPath keep.
                element.ID = ahuElement.ID;
                switch (n)
                {
                    case 1:
                        AhuElements1.RemoveAt(element.ID);
                        AhuElements1.Insert(element.ID, element);
                        break;
                    case 2:
                        AhuElements2.RemoveAt(element.ID);
                        AhuElements2.Insert(element.ID, element);
                        break;
                    case 3:
                        AhuElements3.RemoveAt(element.ID);
                        AhuElements3.Insert(element.ID, element);
                        break;
                }
                CalcOutput();
            }
        }

        void CalcOutput()
        {
            // Returning here leaves OutputPowerLevels as it was and publishes nothing.
            if (IsDeserializing)
                return;

            double[] LwPath1 = AcousticCalculations.AttenuateNoise(InputPowerLevelsFan1, AhuElements1.ToArray());
            OutputPowerLevels = LwPath1;

            // With path 2 off, paths 2 and 3 take no part, so elements in them have no effect on
            // the output.
            if (AcoustPath2)
            {
                double[] LwPath2 = AcousticCalculations.AttenuateNoise(InputPowerLevelsFan2, AhuElements2.ToArray());

                // Fan 2 goes through path 2 on its own. The two path results are summed as two
                // sources, and path 3 then acts on the sum, so its elements apply to both fans.
                double[] LwPathSummed = AcousticCalculations.SumTwoSources(LwPath1, LwPath2);
                double[] LwResult = AcousticCalculations.AttenuateNoise(LwPathSummed, AhuElements3.ToArray());
                OutputPowerLevels = LwResult;
            }
            
            // The publish is not awaited; the method returns as soon as it has started.
            events.PublishOnUIThreadAsync(new NoiseLevelsChanged() { LwLevels = OutputPowerLevels });
        }
        #endregion Events
    }
}
#endregion
