using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CalcSilence.Enums;
using AlvoFen.Events;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// View model for the silencer construction options. Each option is kept as a localized label
    /// list, the selected label and the selected index. The index is the state that decides
    /// behaviour; the labels are rebuilt from it whenever the language changes.
    /// </summary>
    [DataContract]
    public class OptionsSTSViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private List<string> cleaningOption;
        private string selectedCleaningOption;
        private int selectedCleaningOptionIndex;
        private List<string> splitterMetal;
        private string selectedSplitterMetal;
        private int selectedSplitterMetalIndex;
        private List<string> splitterStuffing;
        private string selectedSplitterStuffing;
        private int selectedSplitterStuffingIndex;
        private int selectedSplitterCoatingIndex;
        private bool isCoatingGlassFabric;
        
        [ImportingConstructor]
        public OptionsSTSViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribes to model and language changes. Handlers run on whichever thread published
            // the message, so the property notifications they raise happen on that thread.
            this.events.SubscribeOnPublishedThread(this);
        }

        [DataMember(EmitDefaultValue = false)]
        public List<string> CleaningOption
        {
            get { return cleaningOption; }
            set
            {
                cleaningOption = value;
                NotifyOfPropertyChange(() => CleaningOption);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string SelectedCleaningOption
        {
            get { return selectedCleaningOption; }
            set
            {
                selectedCleaningOption = value;
                NotifyOfPropertyChange(() => SelectedCleaningOption);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedCleaningOptionIndex
        {
            get { return selectedCleaningOptionIndex; }
            set
            {
                // A combo box reports -1 while its item list is being replaced (as SetLabels
                // does). Ignoring it keeps the last real choice, so SetLabels can index the new
                // list with it.
                if (value == -1)
                    return;

                selectedCleaningOptionIndex = value;
                // The clean/no-clean state is published before AllowGlassFabric runs. Subscribers
                // therefore learn of the new cleaning choice even if the coating is reset
                // afterwards.
                PublishCleanableChanged();
                NotifyOfPropertyChange(() => SelectedCleaningOptionIndex);
                // Cleaning affects whether glass fabric coating is allowed, so the coating must be
                // checked again here.
                AllowGlassFabric();
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public List<string> SplitterMetal
        {
            get { return splitterMetal; }
            set
            {
                splitterMetal = value;
                NotifyOfPropertyChange(() => SplitterMetal);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string SelectedSplitterMetal
        {
            get { return selectedSplitterMetal; }
            set
            {
                selectedSplitterMetal = value;
                NotifyOfPropertyChange(() => SelectedSplitterMetal);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSplitterMetalIndex
        {
            get { return selectedSplitterMetalIndex; }
            set
            {
                if (value == -1)
                    return;

                selectedSplitterMetalIndex = value;
                NotifyOfPropertyChange(() => SelectedSplitterMetalIndex);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public List<string> SplitterStuffing
        {
            get { return splitterStuffing; }
            set
            {
                splitterStuffing = value;
                NotifyOfPropertyChange(() => SplitterStuffing);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string SelectedSplitterStuffing
        {
            get { return selectedSplitterStuffing; }
            set
            {
                selectedSplitterStuffing = value;
                NotifyOfPropertyChange(() => SelectedSplitterStuffing);
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSplitterStuffingIndex
        {
            get { return selectedSplitterStuffingIndex; }
            set
            {
                if (value == -1)
                    return;

                selectedSplitterStuffingIndex = value;
                NotifyOfPropertyChange(() => SelectedSplitterStuffingIndex);
                // Stuffing is the other input to the glass fabric rule, so it is checked again
                // after every stuffing change.
                AllowGlassFabric();
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int SelectedSplitterCoatingIndex
        {
            get { return selectedSplitterCoatingIndex; }
            set
            {
                if (value == -1)
                    return;
                selectedSplitterCoatingIndex = value;
                NotifyOfPropertyChange(() => SelectedSplitterCoatingIndex);
            }
        }

        public bool IsCoatingGlassFabric
        {
            get { return isCoatingGlassFabric; }
            set
            {
                isCoatingGlassFabric = value;
                NotifyOfPropertyChange(() => IsCoatingGlassFabric);
            }
        }

        /// <summary>
        /// Glass fabric coating (coating index 1) is allowed only with cleaning (index 1) and the
        /// first stuffing (index 0). For example, switching the stuffing to index 1 while the
        /// coating is 1 drops the coating back to 0.
        /// </summary>
        private void AllowGlassFabric()
        {
            IsCoatingGlassFabric = 
                SelectedCleaningOptionIndex == 1 && 
                SelectedSplitterStuffingIndex == 0;

            if (SelectedSplitterCoatingIndex == 1 && !IsCoatingGlassFabric)
                SelectedSplitterCoatingIndex = 0;
        }

        private void SetLabels()
        {
            CleaningOption = new List<string>
            {
                MainViewModel.dict["WithoutCleaning"].ToString(),
                MainViewModel.dict["WithCleaning"].ToString()
            };
            // The stored index must stay within the new list: 0..1 here, 0..3 for metal and 0..1
            // for stuffing. A larger index throws ArgumentOutOfRangeException.
            SelectedCleaningOption = CleaningOption[SelectedCleaningOptionIndex];

            SplitterMetal = new List<string>
            {
                MainViewModel.dict["ZinkBody"].ToString(),
                MainViewModel.dict["PaintedBody"].ToString(),
                MainViewModel.dict["StainlessBody304"].ToString(),
                MainViewModel.dict["StainlessBody316"].ToString()
            };
            SelectedSplitterMetal = SplitterMetal[SelectedSplitterMetalIndex];

            SplitterStuffing = new List<string>
            {
                MainViewModel.dict["RockWool"].ToString(),
                MainViewModel.dict["Dacron"].ToString()
            };
            SelectedSplitterStuffing = SplitterStuffing[SelectedSplitterStuffingIndex];
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        private bool isSTS = true;
        public bool IsSTS
        {
            get { return isSTS; }
            set
            {
                isSTS = value;
                NotifyOfPropertyChange(() => IsSTS);
            }
        }

        /// <summary>
        /// STS shows the full option set. UMI and UAR show the panel without the STS-only parts,
        /// and any other model hides it.
        /// </summary>
        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {
            if (message.SilencerModel == SilencerModel.STS)
            {
                IsVisible = true;
                IsSTS = true;
            }
            else if (message.SilencerModel == SilencerModel.UMI || 
                     message.SilencerModel == SilencerModel.UAR)
            {
                IsVisible = true;
                IsSTS = false;
            }
            else
            {
                IsVisible = false;
                IsSTS = false;
            }
            // The handler works synchronously and returns a completed task.
            return Task.FromResult(false);
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }

        public void PublishCleanableChanged()
        {
            // Publishing is skipped when there is no aggregator, so the index setter still works
            // without one.
            if (events == null)
                return;

            events.PublishOnUIThreadAsync(new CleanableChanged
            {
                IsCleanable = SelectedCleaningOptionIndex == 1
            });
        }
    }
}
