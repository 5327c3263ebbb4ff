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
    /// Width, height and length of SPS, from CalcSilence's SPS catalogue: B 200..1200 in the
    /// selector's 50 mm steps, H 150..500 and L 650, 950 and 1250.
    /// </summary>
    [DataContract]
    public class DimensionsSPSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private int selectedWidthIndex;
        private int selectedSilencerWidth;
        private List<string> maxFixB;
        private string selectedMaxFixB;
        private int selectedHeightIndex;
        private int selectedSilencerHeight;
        private List<string> maxFixH;
        private string selectedMaxFixH;
        private int selectedLengthIndex;
        private int selectedSilencerLength;
        private List<string> maxFixL;
        private string selectedMaxFixL;

        [ImportingConstructor]
        public DimensionsSPSViewModel(IEventAggregator events)
        {
            this.events = events;
            this.events.SubscribeOnPublishedThread(this);

            SelectedSilencerWidth = SilencerWidth.Last();
            SelectedSilencerHeight = SilencerHeight.Last();
            SelectedSilencerLength = SilencerLength.Last();
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedWidthIndex
        {
            get => selectedWidthIndex;
            set
            {
                // A list control reports -1 while its items are being replaced, as SetLabels does,
                // so ignoring it keeps the last real choice.
                if (value == -1) return;

                selectedWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedWidthIndex);
            }
        }

        public List<int> SilencerWidth => Enumerable.Range(0, 21).Select(i => 200 + 50 * i).ToList();

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSilencerWidth
        {
            get => selectedSilencerWidth;
            set
            {
                selectedSilencerWidth = value;
                NotifyOfPropertyChange(() => SelectedSilencerWidth);
            }
        }

        public List<string> MaxFixB
        {
            get => maxFixB;
            set
            {
                maxFixB = value;
                NotifyOfPropertyChange(() => MaxFixB);
            }
        }

        public string SelectedMaxFixB
        {
            get => selectedMaxFixB;
            set
            {
                selectedMaxFixB = value;
                NotifyOfPropertyChange(() => SelectedMaxFixB);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedHeightIndex
        {
            get => selectedHeightIndex;
            set
            {
                if (value == -1) return;

                selectedHeightIndex = value;
                NotifyOfPropertyChange(() => SelectedHeightIndex);
            }
        }

        public List<int> SilencerHeight => new List<int> { 150, 200, 250, 300, 350, 400, 500 };

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSilencerHeight
        {
            get => selectedSilencerHeight;
            set
            {
                selectedSilencerHeight = value;
                NotifyOfPropertyChange(() => SelectedSilencerHeight);
            }
        }

        public List<string> MaxFixH
        {
            get => maxFixH;
            set
            {
                maxFixH = value;
                NotifyOfPropertyChange(() => MaxFixH);
            }
        }

        public string SelectedMaxFixH
        {
            get => selectedMaxFixH;
            set
            {
                selectedMaxFixH = value;
                NotifyOfPropertyChange(() => SelectedMaxFixH);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedLengthIndex
        {
            get => selectedLengthIndex;
            set
            {
                if (value == -1) return;

                selectedLengthIndex = value;
                NotifyOfPropertyChange(() => SelectedLengthIndex);
            }
        }

        public List<int> SilencerLength => new List<int> { 650, 950, 1250 };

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

        public DimensionType WidthType => (DimensionType)SelectedWidthIndex;

        public DimensionType HeightType => (DimensionType)SelectedHeightIndex;

        public DimensionType LengthType => (DimensionType)SelectedLengthIndex;

        private void SetLabels()
        {
            MaxFixB = new List<string> { MainViewModel.dict["maxB"].ToString(), MainViewModel.dict["fixedB"].ToString() };
            SelectedMaxFixB = MaxFixB[SelectedWidthIndex];
            MaxFixH = new List<string> { MainViewModel.dict["maxH"].ToString(), MainViewModel.dict["fixedH"].ToString() };
            SelectedMaxFixH = MaxFixH[SelectedHeightIndex];
            MaxFixL = new List<string> { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
            SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
