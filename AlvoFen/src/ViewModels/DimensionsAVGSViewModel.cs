using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Diameter and length of AVGS, from CalcSilence's AVGS catalogue (d 315..800, L 900 and 1200).
    /// </summary>
    [DataContract]
    public class DimensionsAVGSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
    {
        /// <summary>
        /// Event hub kept to receive LanguageChanged notifications, which drive the label rebuild
        /// in HandleAsync.
        /// </summary>
        private readonly IEventAggregator events;
        /// <summary>
        /// Position chosen in MaxFixD: 0 picks the "max" label and 1 the "fixed" label, and the
        /// same number is cast to DimensionType by DiameterType.
        /// </summary>
        private int selectedDiameterIndex;
        private List<string> maxFixD;
        private string selectedMaxFixD;
        private int selectedSilencerConnectionDiameter;
        private int selectedSilencerLength;
        private List<string> maxFixL;
        private string selectedMaxFixL;
        /// <summary>
        /// Same scheme as selectedDiameterIndex, but for MaxFixL and LengthType.
        /// </summary>
        private int selectedLengthIndex;

        [ImportingConstructor]
        public DimensionsAVGSViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribing on the published thread means HandleAsync runs on whatever thread
            // publishes LanguageChanged.
            this.events.SubscribeOnPublishedThread(this);

            // Defaults to the largest catalogue entries, 800 for diameter and 1200 for length,
            // because Last() takes the final list item.
            SelectedSilencerConnectionDiameter = SilencerConnectionDiameter.Last();
            SelectedSilencerLength = SilencerLength.Last();
        }

        /// <summary>
        /// With EmitDefaultValue false, an index of 0 is left out of the serialized data.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedDiameterIndex
        {
            get => selectedDiameterIndex;
            set
            {
                // A -1 index, which stands for no selection, is dropped so the previous index
                // stays and SetLabels never looks up MaxFixD[-1].
                if (value == -1) return;

                selectedDiameterIndex = value;
                NotifyOfPropertyChange(() => SelectedDiameterIndex);
            }
        }

        public List<string> MaxFixD
        {
            get => maxFixD;
            set
            {
                maxFixD = value;
                NotifyOfPropertyChange(() => MaxFixD);
            }
        }

        public string SelectedMaxFixD
        {
            get => selectedMaxFixD;
            set
            {
                selectedMaxFixD = value;
                NotifyOfPropertyChange(() => SelectedMaxFixD);
            }
        }

        /// <summary>
        /// A new list is built on every read; being virtual, a subclass can supply other sizes, and
        /// the constructor's default follows whatever this returns last.
        /// </summary>
        public virtual List<int> SilencerConnectionDiameter => new List<int> { 315, 400, 500, 630, 710, 800 };

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSilencerConnectionDiameter
        {
            get => selectedSilencerConnectionDiameter;
            set
            {
                selectedSilencerConnectionDiameter = value;
                NotifyOfPropertyChange(() => SelectedSilencerConnectionDiameter);
            }
        }

        public List<int> SilencerLength => new List<int> { 900, 1200 };

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSilencerLength
        {
            get => selectedSilencerLength;
            set
            {
                selectedSilencerLength = value;
                NotifyOfPropertyChange(() => SelectedSilencerLength);
            }
        }

        public List<string> MaxFixL
        {
            get => maxFixL;
            set
            {
                maxFixL = value;
                NotifyOfPropertyChange(() => MaxFixL);
            }
        }

        public string SelectedMaxFixL
        {
            get => selectedMaxFixL;
            set
            {
                selectedMaxFixL = value;
                NotifyOfPropertyChange(() => SelectedMaxFixL);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedLengthIndex
        {
            get => selectedLengthIndex;
            set
            {
                // Ignores -1 for the same reason as SelectedDiameterIndex, keeping the MaxFixL
                // lookup off a negative index.
                if (value == -1) return;

                selectedLengthIndex = value;
                NotifyOfPropertyChange(() => SelectedLengthIndex);
            }
        }

        /// <summary>
        /// Casts the raw index, so the MaxFixD order (max first, fixed second) must match the
        /// DimensionType underlying values 0 and 1.
        /// </summary>
        public DimensionType DiameterType => (DimensionType)SelectedDiameterIndex;

        public DimensionType LengthType => (DimensionType)SelectedLengthIndex;

        private void SetLabels()
        {
            // Each list is replaced before its selection is set, so the selected string comes from
            // the freshly translated list; an index above 1 would throw here.
            MaxFixD = new List<string> { MainViewModel.dict["maxD"].ToString(), MainViewModel.dict["fixedD"].ToString() };
            SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
            MaxFixL = new List<string> { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
            SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
        }

        /// <summary>
        /// The labels are only built here, on a language change, from MainViewModel.dict; the
        /// returned task is already complete.
        /// </summary>
        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
