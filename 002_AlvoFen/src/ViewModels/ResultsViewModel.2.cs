using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CalcSilence;
using AlvoFen.Events;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// View model for the list of calculated silencers and the sound data of the one selected.
    /// Column headers come from the current language dictionary and are rebuilt on LanguageChanged.
    /// </summary>
    [DataContract]
    class ResultsViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private List<Silencer> silencersList = new List<Silencer>();

        private Silencer selectedSilencersList;

        /// <summary>
        /// Evaluated on each access, so the list header picks up the current language every time
        /// SetLabels runs.
        /// </summary>
        private string listLabel => MainViewModel.dict["list"].ToString();
        private string silencersNumber;
        
        private bool isFaceVelocityVisible;
        private bool isChannelVelocityVisible;
        private bool isPressureDropVisible;
        private bool isMassVisible;
        private bool isPriceVisible;

        private string columnCaption;
        private string columnLwOut;
        private string columnFaceVelocity;
        private string columnChannelVelocity;
        private string columnPressureDrop;
        private string columnMass;
        private string columnPrice;

        [ImportingConstructor]
        public ResultsViewModel(IEventAggregator events)
        {
            this.events = events;
            this.events.SubscribeOnPublishedThread(this);
        }

        /// <summary>
        /// Assigning a list resets the whole view: column visibility, the selection (the first
        /// item, or null when empty) and the labels, which include the item count. The list must
        /// not be null, because the following calls enumerate it.
        /// </summary>
        public List<Silencer> SilencersList
        {
            get { return silencersList; }
            set
            {
                silencersList = value;
                NotifyOfPropertyChange(() => SilencersList);

                SetColumnsVisibility();

                // Setting the selection also publishes SelectedSilencerChanged, so every new list
                // announces its first item, or null.
                SelectedSilencersList = SilencersList.FirstOrDefault();
                SetLabels();
            }
        }

        public Silencer SelectedSilencersList
        {
            get { return selectedSilencersList; }
            set
            {
                selectedSilencersList = value;
                NotifyOfPropertyChange(() => SelectedSilencersList);
                
                // The band and total properties below are computed from the selection, so they are
                // notified here instead of in setters of their own.
                NotifyOfPropertyChange(() => LwIn);
                NotifyOfPropertyChange(() => LwOut);
                NotifyOfPropertyChange(() => Suppressions);

                NotifyOfPropertyChange(() => LwInTotalA);
                NotifyOfPropertyChange(() => LwOutTotalA);
                NotifyOfPropertyChange(() => SuppressionTotalA);

                PublishSelectedSilencerChanged();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; bindings and charts must accept that.
        /// </summary>
        public double[] LwIn
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.Lw1 : null; }
        }

        public double[] LwOut
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.Lw2 : null; }
        }

        public double[] Suppressions
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.SilencerAttenuation : null; }
        }

        /// <summary>
        /// With no selection the totals show 0.0 rather than being left empty.
        /// </summary>
        public double LwInTotalA
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.LwA1total : 0.0; }
        }

        public double LwOutTotalA
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.LwA2total : 0.0; }
        }

        public double SuppressionTotalA
        {
            get { return SelectedSilencersList != null ? SelectedSilencersList.AttenuationTotal : 0.0; }
        }

        public string SilencersNumber
        {
            get { return silencersNumber; }
            set
            {
                silencersNumber = value;
                NotifyOfPropertyChange(() => SilencersNumber);
            }
        }

        public bool IsFaceVelocityVisible
        {
            get { return isFaceVelocityVisible; }
            set
            {
                isFaceVelocityVisible = value;
                NotifyOfPropertyChange(() => IsFaceVelocityVisible);
            }
        }
        
        public bool IsChannelVelocityVisible
        {
            get { return isChannelVelocityVisible; }
            set
            {
                isChannelVelocityVisible = value;
                NotifyOfPropertyChange(() => IsChannelVelocityVisible);
            }
        }

        public bool IsPressureDropVisible
        {
            get { return isPressureDropVisible; }
            set
            {
                isPressureDropVisible = value;
                NotifyOfPropertyChange(() => IsPressureDropVisible);
            }
        }

        public bool IsMassVisible
        {
            get { return isMassVisible; }
            set
            {
                isMassVisible = value;
                NotifyOfPropertyChange(() => IsMassVisible);
            }
        }

        public bool IsPriceVisible
        {
            get { return isPriceVisible; }
            set
            {
                isPriceVisible = value;
                NotifyOfPropertyChange(() => IsPriceVisible);
            }
        }

        public string ColumnCaption
        {
            get { return columnCaption; }
            set
            {
                columnCaption = value;
                NotifyOfPropertyChange(() => ColumnCaption);
            }
        }

        public string ColumnLwOut
        {
            get { return columnLwOut; }
            set
            {
                columnLwOut = value;
                NotifyOfPropertyChange(() => ColumnLwOut);
            }
        }

        public string ColumnFaceVelocity
        {
            get { return columnFaceVelocity; }
            set
            {
                columnFaceVelocity = value;
                NotifyOfPropertyChange(() => ColumnFaceVelocity);
            }
        }

        public string ColumnChannelVelocity
        {
            get { return columnChannelVelocity; }
            set
            {
                columnChannelVelocity = value;
                NotifyOfPropertyChange(() => ColumnChannelVelocity);
            }
        }

        public string ColumnPressureDrop
        {
            get { return columnPressureDrop; }
            set
            {
                columnPressureDrop = value;
                NotifyOfPropertyChange(() => ColumnPressureDrop);
            }
        }

        public string ColumnMass
        {
            get { return columnMass; }
            set
            {
                columnMass = value;
                NotifyOfPropertyChange(() => ColumnMass);
            }
        }

        public string ColumnPrice
        {
            get { return columnPrice; }
            set
            {
                columnPrice = value;
                NotifyOfPropertyChange(() => ColumnPrice);
            }
        }

        public void PublishSelectedSilencerChanged()
        {
            if (events == null)
                return;

            events.PublishOnUIThreadAsync(new SelectedSilencerChanged
            {
                Silencer = SelectedSilencersList
            });
        }

        private void SetLabels()
        {
            // For example, a list label of "List" with 12 silencers gives "List (12)".
            SilencersNumber = $"{listLabel} ({SilencersList.Count})";
            ColumnCaption = MainViewModel.dict["caption"].ToString();
            // Each header is the localized caption plus its unit, joined by ", ".
            ColumnLwOut = $"{MainViewModel.dict["soundPowerAfterSilencer"]}, {MainViewModel.dict["dbDim"]}";
            ColumnFaceVelocity = $"{MainViewModel.dict["FaceVelocity"]}, {MainViewModel.dict["mpsDim"]}";
            ColumnChannelVelocity = $"{MainViewModel.dict["ChannelVelocity"]}, {MainViewModel.dict["mpsDim"]}";
            ColumnPressureDrop = $"{MainViewModel.dict["PressureDrop"]}, {MainViewModel.dict["PaDim"]}";
            ColumnMass = $"{MainViewModel.dict["Mass"]}, {MainViewModel.dict["kgDim"]}";
            ColumnPrice = $"{MainViewModel.dict["Price"]}, {MainViewModel.dict["EuroDim"]}";
        }

        /// <summary>
        /// A column is shown only if at least one silencer has a nonzero value for it. An empty
        /// list therefore hides every optional column.
        /// </summary>
        private void SetColumnsVisibility()
        {
            IsFaceVelocityVisible = SilencersList.Any(s => s.FaceVelocity != 0);
            IsChannelVelocityVisible = SilencersList.Any(s => s.ChannelVelocity != 0);
            IsPressureDropVisible = SilencersList.Any(s => s.PressureDrop != 0);
            IsMassVisible = SilencersList.Any(s => s.Mass != 0);
            // Price is also gated by MainViewModel.LocalUsers, so it stays hidden for other users
            // even when prices are nonzero.
            IsPriceVisible = MainViewModel.LocalUsers && SilencersList.Any(s => s.Price != 0);
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
