using CalcSilence;
using CalcSilence.Enums;
using Caliburn.Micro;
using AlvoFen.Events;
using AlvoFen.HelperClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// View model for the per-band input: eight octave-band sound power levels in, plus either the
    /// minimum attenuation or the maximum sound after the silencer, with the other set and the
    /// A-weighted totals derived.
    /// </summary>
    [DataContract]
    public class UsageDataViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>, IHandle<NoiseLevelsChanged>
    {
        readonly IEventAggregator events;
        int? airFlowrate;
        [ImportingConstructor]
        public UsageDataViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);
            // Exactly eight slots, one per octave band; other code indexes 0..7 and zips against
            // this, so the count must stay in step with SuppInput.
            LwIn = new BindableCollection<double?>() { null, null, null, null, null, null, null, null, };
            LwIn.CollectionChanged += LwIn_CollectionChanged;
            SuppInput = new BindableCollection<double?>() { null, null, null, null, null, null, null, null };
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;


            // Assigning a slot raises CollectionChanged, which fills LwInNotNull and the derived
            // arrays before any binding reads them.
            LwIn[0] = null;
            // Runs SwitchAttenuation, which swaps in a new SuppInput and subscribes the handler to
            // it; the collection created above is replaced here.
            SelectedSilencerSetpointIndex = 0;
        }

        private void SuppInput_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => SuppInput);
            CalculateTotalSuppression();
        }

        private void LwIn_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => LwIn);
            // Empty bands become 0 here, so this array is only meaningful once every band is
            // entered; CalculateTotalLwa checks that first.
            LwInNotNull = Array.ConvertAll(LwIn.ToArray(), x => x.GetValueOrDefault());
            CalculateTotalLwa();
            // Must follow the total, since the derived per-band arrays depend on LwIn and the
            // current SuppInput.
            RecalculateSuppression();
        }

        [DataMember(EmitDefaultValue = false)]
        public int? AirFlowrate
        {
            get { return airFlowrate; }
            set
            {
                airFlowrate = value;
                NotifyOfPropertyChange(() => AirFlowrate);
            }
        }
        public double AirFlowratems
        {
            get
            {
                // Converts the flow from per hour to per second, e.g. 7200 gives 2.0; an empty
                // flow gives 0.
                return AirFlowrate.GetValueOrDefault() / 3600d;
            }
        }
        [DataMember(EmitDefaultValue = false)]
        public BindableCollection<double?> LwIn { get; }

        [DataMember(EmitDefaultValue = false)]
        public double[] LwInNotNull { get; private set; }
        [DataMember(EmitDefaultValue = false)]
        public BindableCollection<double?> SuppInput
        {
            get { return suppInput; }
            set
            {
                suppInput = value;
                NotifyOfPropertyChange(() => SuppInput);
            }
        }
        public double?[] MinAttenuation { get; set; }
        public double?[] MaxPowerAfterSilencer { get; set; }
        BindableCollection<double?> suppInput;

        [DataMember(EmitDefaultValue = false)]
        public double LwInTotalA
        {
            get { return lwInTotalA; }
            set
            {
                lwInTotalA = value;
                NotifyOfPropertyChange(() => LwInTotalA);
            }
        }
        public double? SuppInputTotalA
        {
            get { return suppInputTotalA; }
            set
            {
                suppInputTotalA = value;
                // Setting the total re-derives its counterpart, so callers only need to assign
                // this one value.
                CalcMaxLwa();
                
                NotifyOfPropertyChange(() => SuppInputTotalA);
            }
        }
        /// <summary>
        /// Index 0 means the user gives minimum attenuation, so the maximum after the silencer is
        /// LwInTotalA minus it; index 1 is the reverse. For example 95 in with 20 attenuation gives
        /// 75.
        /// </summary>
        void CalcMaxLwa()
        {
            if (SelectedSilencerSetpointIndex == 0)
            {
                MinTotalSuppression = SuppInputTotalA;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                MaxTotalLwA = SuppInputTotalA;
            }
            RecalculateSuppression();
            // A zero total marks incomplete band input, so no counterpart is derived from it.
            if (LwInTotalA > 0)
            {
                if (SuppInputTotalA != null)
                {
                    if (SelectedSilencerSetpointIndex == 0)
                    {
                        MaxTotalLwA = LwInTotalA - MinTotalSuppression;
                    }
                    else
                    {
                        MinTotalSuppression = LwInTotalA - MaxTotalLwA;
                    }
                }
            }
            // Clearing the input total clears both derived totals, so none is left over from an
            // earlier entry.
            if (SuppInputTotalA == null)
            {
                MaxTotalLwA = null;
                MinTotalSuppression = null;
            }
        }
        double? minTotalSuppression;
        public double? MinTotalSuppression
        {
            get { return minTotalSuppression; }
            set
            {
                minTotalSuppression = value;
                NotifyOfPropertyChange(() => MinTotalSuppression);
            }
        }
        double? maxTotalLwA;

        public double? MaxTotalLwA
        {
            get { return maxTotalLwA; }
            set
            {
                maxTotalLwA = value;
                NotifyOfPropertyChange(() => MaxTotalLwA);
            }
        }
        [DataMember(EmitDefaultValue = false)]
        public List<string> SilencerSetpoint
        {
            get { return silencerSetPoint; }
            set
            {
                silencerSetPoint = value;
                NotifyOfPropertyChange(() => SilencerSetpoint);
            }
        }
        [DataMember(EmitDefaultValue = false)]
        public string SelectedSilencerSetpoint
        {
            get { return selectedSilencerSetpoint; }
            set
            {
                selectedSilencerSetpoint = value;
                NotifyOfPropertyChange(() => SelectedSilencerSetpoint);
            }
        }
        List<string> silencerSetPoint;
        string selectedSilencerSetpoint;
        int selectedSilencerSetpointIndex;
        public int SelectedSilencerSetpointIndex
        {
            get { return selectedSilencerSetpointIndex; }
            set
            {
                // WPF reports -1 when the selection is cleared, e.g. while the item list is
                // replaced in SetLabels; ignoring it keeps the last mode.
                if (value == -1)
                    return;
                selectedSilencerSetpointIndex = value;
                NotifyOfPropertyChange(() => SelectedSilencerSetpointIndex);
                SwitchAttenuation();
            }
        }
        double lwInTotalA;
        double? suppInputTotalA;
        private void CalculateTotalLwa()
        {
            // Any missing band gives a total of 0 instead of a partial sum that would look valid.
            if(LwIn.Contains(null))
            {
                LwInTotalA = 0;
                return;
            }
            LwInTotalA = AcousticCalculations.TotalLwx(LwInNotNull);
        }
        /// <summary>
        /// Each mode keeps its own array: switching restores the values last derived for that mode,
        /// so the user sees the equivalent figures.
        /// </summary>
        void SwitchAttenuation()
        {
            if (SelectedSilencerSetpointIndex == 0)
            {
                SuppInput = new BindableCollection<double?>(MinAttenuation);
                SuppInputTotalA = MinTotalSuppression;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                SuppInput = new BindableCollection<double?>(MaxPowerAfterSilencer);
                SuppInputTotalA = MaxTotalLwA;
            }
            // The new collection needs the handler again, since the event is not carried over from
            // the old instance.
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;
        }
        void RecalculateSuppression()
        {

            if (SelectedSilencerSetpointIndex == 0)
            {
                MinAttenuation = SuppInput.ToArray();
                // Per band, in minus attenuation; a null on either side yields null for that band.
                MaxPowerAfterSilencer = LwIn.Zip(SuppInput, (x, y) => x - y).ToArray();
                return;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                MaxPowerAfterSilencer = SuppInput.ToArray();
                MinAttenuation = LwIn.Zip(SuppInput, (x, y) => x - y).ToArray();
            }
        }
        void CalculateTotalSuppression()
        {
            RecalculateSuppression();
            // The totals are recomputed only when every band after the silencer is known;
            // otherwise the previous totals stay.
            if (!MaxPowerAfterSilencer.Any(i => i == null))
            {
                MaxTotalLwA = AcousticCalculations.TotalLwx(Array.ConvertAll(MaxPowerAfterSilencer, x => x.GetValueOrDefault()));
                MinTotalSuppression = LwInTotalA - MaxTotalLwA;
            }
            if (SelectedSilencerSetpointIndex == 0)
            {
                SuppInputTotalA = MinTotalSuppression;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                SuppInputTotalA = MaxTotalLwA;
            }
        }
        void SetLabels()
        {
            SilencerSetpoint = new List<string >() 
            { 
                MainViewModel.dict["minSuppression"].ToString(),
                MainViewModel.dict["maxSoundAfetrSilencer"].ToString(),
             };
            // Keeps the selected label in the new language at the same index.
            SelectedSilencerSetpoint = SilencerSetpoint[SelectedSilencerSetpointIndex];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
        public Task HandleAsync(NoiseLevelsChanged message, CancellationToken cancellationToken)
        {
            // Copies one band at a time, so each assignment fires CollectionChanged and the totals
            // recompute eight times. LwLevels needs at least eight entries.
            for (int i = 0; i < 8; i++)
            {
                LwIn[i] = message.LwLevels[i];
            }
            return Task.FromResult(false);
        }
    }
}
