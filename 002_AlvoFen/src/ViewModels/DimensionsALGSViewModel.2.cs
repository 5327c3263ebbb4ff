using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Only members marked DataMember are serialized, so SelectedSilencerConnectionDiameter is not
    /// saved and goes back to 315 on each construction.
    /// </summary>
    [DataContract]
    public class DimensionsALGSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private int selectedDiameterIndex;
        private List<string> maxFixD;
        private string selectedMaxFixD;
        private int selectedSilencerConnectionDiameter;

        [ImportingConstructor]
        public DimensionsALGSViewModel(IEventAggregator events)
        {
            this.events = events;
            this.events.SubscribeOnPublishedThread(this);

            // Index 4 of the standard list is 315, the default diameter.
            SelectedSilencerConnectionDiameter = SilencerConnectionDiameter[4];
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedDiameterIndex
        {
            get => selectedDiameterIndex;
            set
            {
                // A list control reports -1 while its items are being replaced, as SetLabels does,
                // so ignoring it keeps the last real choice.
                if (value == -1) return;

                selectedDiameterIndex = value;
                NotifyOfPropertyChange(() => SelectedDiameterIndex);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public List<string> MaxFixD
        {
            get => maxFixD;
            set
            {
                maxFixD = value;
                NotifyOfPropertyChange(() => MaxFixD);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string SelectedMaxFixD
        {
            get => selectedMaxFixD;
            set
            {
                selectedMaxFixD = value;
                NotifyOfPropertyChange(() => SelectedMaxFixD);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public List<int> SilencerConnectionDiameter { get => new List<int> { 125, 160, 200, 250, 315, 400, 500, 630 }; }

        public int SelectedSilencerConnectionDiameter
        {
            get => selectedSilencerConnectionDiameter;
            set
            {
                selectedSilencerConnectionDiameter = value;
                NotifyOfPropertyChange(() => SelectedSilencerConnectionDiameter);
            }
        }

        /// <summary>
        /// The cast relies on index 0 and 1 matching the DimensionType values in the same order as
        /// the maxD and fixedD labels.
        /// </summary>
        public DimensionType DiameterType => (DimensionType)SelectedDiameterIndex;

        private void SetLabels()
        {
            MaxFixD = new List<string> { MainViewModel.dict["maxD"].ToString(), MainViewModel.dict["fixedD"].ToString() };
            // SelectedDiameterIndex must be 0 or 1 here, or the indexer throws.
            SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            // The handler does synchronous work only, so it returns an already completed task.
            return Task.FromResult(false);
        }
    }
}
