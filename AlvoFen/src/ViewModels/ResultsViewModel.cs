using Caliburn.Micro;
using CalcSilence;
using CalcSilence.Enums;
using AlvoFen.Events;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    // View model for ResultControl
    /// <summary>
    /// View model for the list of calculated silencers and the sound data of the one selected.
    /// Column headers come from the current language dictionary and are rebuilt on LanguageChanged.
    /// </summary>
    [DataContract]
    internal class ResultsViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;

        // List label in current user language
        /// <summary>
        /// Evaluated on each access, so the list header picks up the current language every time
        /// SetLabels runs.
        /// </summary>
        private string listLabel => MainViewModel.dict["list"].ToString();

        [ImportingConstructor]
        public ResultsViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribing here lets HandleAsync rebuild the column titles and count label when the
            // language changes.
            events.SubscribeOnPublishedThread(this);
        }

        // List of silencers updated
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
                // The value must not be null, because SetColumnsVisibility and FirstOrDefault both
                // enumerate it.
                silencersList = value;
                NotifyOfPropertyChange(() => SilencersList);

                // Flags are set before the selection changes, so the columns already match the new
                // list when its first silencer's values are announced. An empty list selects null,
                // which hides every data column and clears the per-band values.
                SetColumnsVisibility();

                // Select first silencer of list as default
                // Setting the selection also publishes SelectedSilencerChanged, so every new list
                // announces its first item, or null.
                SelectedSilencersList = SilencersList.FirstOrDefault();

                // SilencersNumber is rebuilt here because the count changes with the list;
                // otherwise labels only refresh on a language change.
                SetLabels();
            }
        }

        private List<Silencer> silencersList = new List<Silencer>();

        // Silencer selected
        public Silencer SelectedSilencersList
        {
            get { return selectedSilencersList; }
            set
            {
                // Every value below is computed from the selection, so each must be announced
                // again here. A new derived property needs its own notification in this list.
                selectedSilencersList = value;
                NotifyOfPropertyChange(() => SelectedSilencersList);

                // The band and total properties below are computed from the selection, so they are
                // notified here instead of in setters of their own.
                NotifyOfPropertyChange(() => LwIn);
                NotifyOfPropertyChange(() => LwOut);

                NotifyOfPropertyChange(() => Suppressions);
                NotifyOfPropertyChange(() => SuppressionsText);

                NotifyOfPropertyChange(() => LwInTotalA);
                NotifyOfPropertyChange(() => LwOutTotalA);
                NotifyOfPropertyChange(() => SuppressionTotalA);

                NotifyOfPropertyChange(() => SilencerSelfGeneration);
                NotifyOfPropertyChange(() => SelfGenerationTotalA);

                // Published last, after the bindings have been told. It fires on every assignment,
                // including null or the same silencer again.
                PublishSelectedSilencerChanged();
            }
        }
        private Silencer selectedSilencersList;

        /// <summary>
        /// With no selection the per-band arrays are null and the totals below are 0.
        /// Returns null when nothing is selected; bindings and charts must accept that.
        /// </summary>
        public double[] LwIn => SelectedSilencersList is not null ? SelectedSilencersList.Lw1 : null;
        public double[] LwOut => SelectedSilencersList is not null ? SelectedSilencersList.Lw2 : null;

        public double[] Suppressions => SelectedSilencersList is not null ? SelectedSilencersList.SilencerAttenuation : null;
        /// <summary>
        /// Attenuation of 50 or more is shown as "&gt;50". Lower values keep one decimal in the
        /// current culture, e.g. 12.34 gives "12.3", or "12,3" where a comma is the decimal
        /// separator.
        /// </summary>
        public string[] SuppressionsText => SelectedSilencersList is not null ? SelectedSilencersList.SilencerAttenuation.Select(s => s < 50 ? s.ToString("0.0", CultureInfo.CurrentCulture) : ">50").ToArray() : null;

        public double[] SilencerSelfGeneration => SelectedSilencersList is not null ? SelectedSilencersList.SilencerSelfGeneration : null;

        /// <summary>
        /// With no selection the totals show 0.0 rather than being left empty.
        /// </summary>
        public double LwInTotalA => SelectedSilencersList is not null ? SelectedSilencersList.LwA1total : 0;
        public double LwOutTotalA => SelectedSilencersList is not null ? SelectedSilencersList.LwA2total : 0;

        public double SuppressionTotalA => SelectedSilencersList is not null ? SelectedSilencersList.AttenuationTotal : 0;
        public double SelfGenerationTotalA => SelectedSilencersList is not null ? SelectedSilencersList.GenerationTotal : 0;

        // Number of silencers in the list
        public string SilencersNumber
        {
            get { return silencersNumber; }
            set
            {
                silencersNumber = value;
                NotifyOfPropertyChange(() => SilencersNumber);
            }
        }
        private string silencersNumber;

        // Column visibility flags
        public bool IsFaceVelocityVisible
        {
            get { return isFaceVelocityVisible; }
            set
            {
                isFaceVelocityVisible = value;
                NotifyOfPropertyChange(() => IsFaceVelocityVisible);
            }
        }
        private bool isFaceVelocityVisible;

        public bool IsChannelVelocityVisible
        {
            get { return isChannelVelocityVisible; }
            set
            {
                isChannelVelocityVisible = value;
                NotifyOfPropertyChange(() => IsChannelVelocityVisible);
            }
        }
        private bool isChannelVelocityVisible;

        public bool IsPressureDropVisible
        {
            get { return isPressureDropVisible; }
            set
            {
                isPressureDropVisible = value;
                NotifyOfPropertyChange(() => IsPressureDropVisible);
            }
        }
        private bool isPressureDropVisible;

        public bool IsMassVisible
        {
            get { return isMassVisible; }
            set
            {
                isMassVisible = value;
                NotifyOfPropertyChange(() => IsMassVisible);
            }
        }
        private bool isMassVisible;

        public bool IsPriceVisible
        {
            get { return isPriceVisible; }
            set
            {
                isPriceVisible = value;
                NotifyOfPropertyChange(() => IsPriceVisible);
            }
        }
        private bool isPriceVisible;

        public bool IsPublicNameVisible
        {
            get { return isPublicNameVisible; }
            set
            {
                isPublicNameVisible = value;
                NotifyOfPropertyChange(() => IsPublicNameVisible);
            }
        }
        private bool isPublicNameVisible;

        public bool IsRectangle
        {
            get { return isRectangle; }
            set
            {
                isRectangle = value;
                NotifyOfPropertyChange(() => IsRectangle);
            }
        }
        private bool isRectangle;

        // Column title strings
        public string ColumnCaption
        {
            get { return columnCaption; }
            set
            {
                columnCaption = value;
                NotifyOfPropertyChange(() => ColumnCaption);
            }
        }
        private string columnCaption;

        public string ColumnLwOut
        {
            get { return columnLwOut; }
            set
            {
                columnLwOut = value;
                NotifyOfPropertyChange(() => ColumnLwOut);
            }
        }
        private string columnLwOut;

        public string ColumnFaceVelocity
        {
            get { return columnFaceVelocity; }
            set
            {
                columnFaceVelocity = value;
                NotifyOfPropertyChange(() => ColumnFaceVelocity);
            }
        }
        private string columnFaceVelocity;

        public string ColumnChannelVelocity
        {
            get { return columnChannelVelocity; }
            set
            {
                columnChannelVelocity = value;
                NotifyOfPropertyChange(() => ColumnChannelVelocity);
            }
        }
        private string columnChannelVelocity;

        public string ColumnPressureDrop
        {
            get { return columnPressureDrop; }
            set
            {
                columnPressureDrop = value;
                NotifyOfPropertyChange(() => ColumnPressureDrop);
            }
        }
        private string columnPressureDrop;

        public string ColumnMass
        {
            get { return columnMass; }
            set
            {
                columnMass = value;
                NotifyOfPropertyChange(() => ColumnMass);
            }
        }
        private string columnMass;

        public string ColumnPrice
        {
            get { return columnPrice; }
            set
            {
                columnPrice = value;
                NotifyOfPropertyChange(() => ColumnPrice);
            }
        }
        private string columnPrice;

        // Silencer selection updated in list
        public void PublishSelectedSilencerChanged()
        {
            // The publish is not awaited, so subscribers run later on the UI thread.
            if (events == null) return;
            events.PublishOnUIThreadAsync(new SelectedSilencerChanged
            {
                Silencer = SelectedSilencersList
            });
        }

        // Updating labels with current language
        private void SetLabels()
        {
            // For example, a list label "List" with three silencers gives "List (3)".
            SilencersNumber = listLabel + " (" + SilencersList.Count.ToString() + ")";

            ColumnCaption = MainViewModel.dict["caption"].ToString();
            // Each header is a name and a unit joined by a comma, e.g. "Mass" and "kg" give "Mass,
            // kg".
            ColumnLwOut = MainViewModel.dict["soundPowerAfterSilencer"].ToString() + ", " + MainViewModel.dict["dbDim"].ToString();
            ColumnFaceVelocity = MainViewModel.dict["FaceVelocity"].ToString() + ", " + MainViewModel.dict["mpsDim"].ToString();
            ColumnChannelVelocity = MainViewModel.dict["ChannelVelocity"].ToString() + ", " + MainViewModel.dict["mpsDim"].ToString();
            ColumnPressureDrop = MainViewModel.dict["PressureDrop"].ToString() + ", " + MainViewModel.dict["paDim"].ToString();
            ColumnMass = MainViewModel.dict["Mass"].ToString() + ", " + MainViewModel.dict["kgDim"].ToString();
            ColumnPrice = MainViewModel.dict["Price"].ToString() + ", " + MainViewModel.dict["EuroDim"].ToString();
        }

        // Columns visibility logic
        /// <summary>
        /// A column is shown only if at least one silencer has a nonzero value for it. An empty
        /// list therefore hides every optional column.
        /// </summary>
        private void SetColumnsVisibility()
        {
            // A column is shown when at least one silencer has a non-zero value. Zero counts as no
            // data, and an empty list hides every column.
            IsFaceVelocityVisible = SilencersList.Any(s => s.FaceVelocity != 0);
            IsChannelVelocityVisible = SilencersList.Any(s => s.ChannelVelocity != 0);
            IsPressureDropVisible = SilencersList.Any(s => s.PressureDrop != 0);
            IsMassVisible = SilencersList.Any(s => s.Mass != 0);
            // Price needs a non-zero price on some silencer, and either local mode or a registered
            // user.
            IsPriceVisible = (MainViewModel.IsLocal || MainViewModel.IsRegistered) && SilencersList.Any(s => s.Price != 0);
            // Requires an STS silencer in the list, and both DontCodeStsSilencers and IsLocal.
            IsPublicNameVisible = SilencersList.Any(s => s.SilencerModel == SilencerModel.STS) && MainViewModel.DontCodeStsSilencers && MainViewModel.IsLocal;
            // True when any silencer in the list is rectangular, even if others are not.
            IsRectangle = SilencersList.Any(s => s.SilencerType == SilencerType.Rectangular);
        }

        // Update labels on language changed event
        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            // Only titles and the count label change; visibility flags are left as they were.
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
