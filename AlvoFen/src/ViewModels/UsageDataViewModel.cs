/*
 * Holds the usage inputs for a silencer: an air flow shown in one of two units, a maximum
 * pressure, eight input levels in LwIn, and eight values in SuppInput. SuppInput means minimum
 * attenuation when SelectedSilencerSetpointIndex is 0 and maximum level after the silencer when it
 * is 1. Changes to either collection pass through its CollectionChanged handler into A-weighted
 * totals from TotalLwx and into the per-band arrays MinAttenuation and MaxPowerAfterSilencer,
 * which are kept as complements against LwIn. Aggregator events refresh the setpoint labels or
 * overwrite LwIn, and data-contract hooks rebuild defaults because deserialization skips the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using AlvoFen.Events;
using static CalcSilence.AcousticCalculations;
using CalcSilence.Enums;

namespace AlvoFen.ViewModels
{
    [DataContract]
    public class UsageDataViewModel : PropertyChangedBase, IShell,
        IHandle<LanguageChanged>,
        IHandle<NoiseLevelsChanged>
    {
        private readonly IEventAggregator events;
        private double? airFlowrate;
        private int maxAllowedPressure;
        /// <summary>
        /// Both collections are serialized as fields, so restoring them bypasses any setter and its
        /// recalculation. Orders 4 and 5 place them after every property.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 4)]
        private BindableCollection<double?> _LwIn;
        [DataMember(EmitDefaultValue = false, Order = 5)]
        private BindableCollection<double?> suppInput;
        private double lwInTotalA;
        private double? suppInputTotalA;
        private double? minTotalSuppression;
        private double? maxTotalLwA;
        private List<string> silencerSetpoint;
        private string selectedSilencerSetpoint;
        private int selectedSilencerSetpointIndex;
        private int selectedFlowDimensionIndex;
        [ImportingConstructor]
        public UsageDataViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribing on the published thread runs the HandleAsync methods on the thread that
            // publishes the message.
            events.SubscribeOnPublishedThread(this);

            Initialize();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The deserializer replaces both collections after Initialize, so the handlers are
            // attached again to the restored ones.
            LwIn.CollectionChanged += LwIn_CollectionChanged;
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;
        }

        private void Initialize()
        {
            // Eight null slots mean no value has been entered yet; CalculateTotalLwa keeps
            // LwInTotalA at 0 while any slot is null.
            _LwIn = new BindableCollection<double?> { null, null, null, null, null, null, null, null };
            LwIn.CollectionChanged += LwIn_CollectionChanged;

            suppInput = new BindableCollection<double?> { null, null, null, null, null, null, null, null };
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;

            // Assigning a slot raises CollectionChanged, so LwIn_CollectionChanged fills
            // LwInNotNull and the per-band arrays. This must come before setting
            // SelectedSilencerSetpointIndex, whose SwitchAttenuation builds SuppInput from
            // MinAttenuation.
            LwIn[0] = null;
            SelectedSilencerSetpointIndex = 0;
            // Index 0 resets the flow through SwitchDimensions to 0 in the first unit.
            SelectedFlowDimensionIndex = 0;

            MaxAllowedPressure = 50; 
        }

        private void SuppInput_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => SuppInput);
            CalculateTotalSuppression();
        }

        private void LwIn_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => LwIn);
            // Empty bands count as 0 in this copy, but the total stays 0 until every band is
            // filled. RecalculateSuppression then refreshes the per-band arrays against the new
            // levels.
            LwInNotNull = Array.ConvertAll(LwIn.ToArray(), x => x ?? 0);
            CalculateTotalLwa();
            RecalculateSuppression();
        }

        /// <summary>
        /// On restore, members are set in Order sequence. The flow unit index comes before
        /// AirFlowrate so that CalcFlows uses the restored unit, and the setpoint index comes
        /// before SuppInputTotalA so that CalcMaxLwa routes the total to the right field.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public double? AirFlowrate
        {
            get
            {
                return airFlowrate;
            }
            set
            {
                airFlowrate = value;
                NotifyOfPropertyChange(() => AirFlowrate);
                CalcFlows();
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int MaxAllowedPressure
        {
            get
            {
                return maxAllowedPressure;
            }
            set
            {
                // Values are clamped to 0..200, so 250 becomes 200 and -5 becomes 0, and the
                // notification shows the clamped number.
                value = Math.Max(value, 0);
                value = Math.Min(value, 200);

                maxAllowedPressure = value;
                NotifyOfPropertyChange(() => MaxAllowedPressure);
            }
        }

        /// <summary>
        /// Only CalcFlows sets these two, and AirFlowratemh always equals AirFlowratems times 3600.
        /// </summary>
        public double AirFlowratems { get; private set; }
        public double AirFlowratemh { get; private set; }

        public BindableCollection<double?> LwIn
        {
            get
            {
                return _LwIn;
            }
        }
        /// <summary>
        /// A copy of LwIn with nulls replaced by 0, refreshed on every LwIn change so it can be
        /// passed to TotalLwx.
        /// </summary>
        public double[] LwInNotNull { get; private set; }

        public BindableCollection<double?> SuppInput
        {
            get
            {
                return suppInput;
            }
            // The setter does not attach SuppInput_CollectionChanged; SwitchAttenuation attaches
            // it after assigning.
            set
            {
                suppInput = value;
                NotifyOfPropertyChange(() => SuppInput);
            }
        }
        /// <summary>
        /// RecalculateSuppression fills both arrays. The one matching the current mode copies
        /// SuppInput, and the other is LwIn minus SuppInput, with null for any band where either
        /// input is null.
        /// </summary>
        public double?[] MinAttenuation { get; set; }
        public double?[] MaxPowerAfterSilencer { get; set; }

        public double LwInTotalA
        {
            get
            {
                return lwInTotalA;
            }
            set
            {
                lwInTotalA = value;
                NotifyOfPropertyChange(() => LwInTotalA);
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public double? SuppInputTotalA
        {
            get
            {
                return suppInputTotalA;
            }
            set
            {
                suppInputTotalA = value;
                // CalcMaxLwa runs before the notification, so bound views see the derived totals
                // already updated.
                CalcMaxLwa();
                NotifyOfPropertyChange(() => SuppInputTotalA);
            }
        }

        /// <summary>
        /// Stores the entered total in the field for the current mode and derives the other total
        /// from LwInTotalA. Example: with LwInTotalA 90, entering 25 in mode 0 gives
        /// MinTotalSuppression 25 and MaxTotalLwA 65, and entering 65 in mode 1 gives the same
        /// pair.
        /// </summary>
        private void CalcMaxLwa()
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

            // LwInTotalA stays 0 until every band is filled, so until then the other total is left
            // unchanged.
            if ((LwInTotalA > 0) && (SuppInputTotalA != null))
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

            // Clearing the entered total clears both derived totals in either mode.
            if (SuppInputTotalA == null)
            {
                MaxTotalLwA = null;
                MinTotalSuppression = null;
            }
        }

        public double? MinTotalSuppression
        {
            get
            {
                return minTotalSuppression;
            }
            set
            {
                minTotalSuppression = value;
                NotifyOfPropertyChange(() => MinTotalSuppression);
            }
        }

        public double? MaxTotalLwA
        {
            get
            {
                return maxTotalLwA;
            }
            set
            {
                maxTotalLwA = value;
                NotifyOfPropertyChange(() => MaxTotalLwA);
            }
        }

        public List<string> SilencerSetpoint
        {
            get
            {
                return silencerSetpoint;
            }
            set
            {
                silencerSetpoint = value;
                NotifyOfPropertyChange(() => SilencerSetpoint);
            }
        }

        public string SelectedSilencerSetpoint
        {
            get
            {
                return selectedSilencerSetpoint;
            }
            set
            {
                selectedSilencerSetpoint = value;
                NotifyOfPropertyChange(() => SelectedSilencerSetpoint);
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public int SelectedSilencerSetpointIndex
        {
            get
            {
                return selectedSilencerSetpointIndex;
            }
            set
            {
                // A value of -1, which a WPF selector reports when nothing is selected, is ignored
                // so the current mode is kept.
                if (value == -1)
                {
                    return;
                }

                selectedSilencerSetpointIndex = value;
                NotifyOfPropertyChange(() => SelectedSilencerSetpointIndex);
                // Every accepted value rebuilds SuppInput, even when the index has not changed.
                SwitchAttenuation();
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 0)]
        public int SelectedFlowDimensionIndex
        {
            get
            {
                return selectedFlowDimensionIndex;
            }
            set
            {
                // Follows the same -1 rule as SelectedSilencerSetpointIndex.
                if (value == -1)
                {
                    return;
                }

                selectedFlowDimensionIndex = value;

                NotifyOfPropertyChange(() => SelectedFlowDimensionIndex);

                // Converts the shown flow to the new unit. Example: 7200 in unit 0 gives
                // AirFlowratems 2, switching to unit 1 sets AirFlowrate to 2, and switching back
                // restores 7200.
                SwitchDimensions();
            }
        }

        private void CalculateTotalLwa()
        {
            // Any empty band makes the total 0 rather than summing partial data.
            if (LwIn.Contains(null))
            {
                LwInTotalA = 0;
                return;
            }

            LwInTotalA = TotalLwx(LwInNotNull, WeightingType.A);
        }

        private void SwitchDimensions()
        {
            if (SelectedFlowDimensionIndex == 0)
            {
                AirFlowrate = AirFlowratemh;
            }
            else
            {
                AirFlowrate = AirFlowratems;
            }
        }

        private void CalcFlows()
        {
            if (SelectedFlowDimensionIndex == 0)
            {
                AirFlowratemh = AirFlowrate ?? 0;
                // A null flow counts as 0 for both derived values.
                AirFlowratems = (AirFlowrate ?? 0) / 3600;
            }
            else
            {
                AirFlowratems = AirFlowrate ?? 0;
                AirFlowratemh = (AirFlowrate ?? 0) * 3600;
            }
        }

        private void SwitchAttenuation()
        {
            if (SelectedSilencerSetpointIndex == 0)
            {
                // The user's values carry over because RecalculateSuppression keeps the array for
                // the other mode current. For example, a band with LwIn 80 and attenuation 15
                // shows 65 after switching to mode 1.
                SuppInput = new BindableCollection<double?>(MinAttenuation);
                SuppInputTotalA = MinTotalSuppression;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                SuppInput = new BindableCollection<double?>(MaxPowerAfterSilencer);
                SuppInputTotalA = MaxTotalLwA;
            }
            // A fresh collection has no handler yet, so one is attached here on every mode change.
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;
        }

        private void RecalculateSuppression()
        {
            if (SelectedSilencerSetpointIndex == 0)
            {
                MinAttenuation = SuppInput.ToArray();
                // Zip pairs bands by position, and the lifted subtraction gives null when either
                // value is null.
                MaxPowerAfterSilencer = LwIn.Zip(SuppInput, (x, y) => x - y).ToArray();
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                MaxPowerAfterSilencer = SuppInput.ToArray();
                MinAttenuation = LwIn.Zip(SuppInput, (x, y) => x - y).ToArray();
            }
        }

        private void CalculateTotalSuppression()
        {
            RecalculateSuppression();

            // The totals are derived from the bands only when every after-silencer band is known,
            // which requires all of LwIn and SuppInput to be filled.
            if (MaxPowerAfterSilencer.Any(i => i == null) != true)
            {
                MaxTotalLwA = TotalLwx(Array.ConvertAll(MaxPowerAfterSilencer, x => x ?? 0), WeightingType.A);
                MinTotalSuppression = LwInTotalA - MaxTotalLwA;
            }

            if (SelectedSilencerSetpointIndex == 0)
            {
                // Sending the derived total back through SuppInputTotalA runs CalcMaxLwa, which
                // recomputes the same pair from it.
                SuppInputTotalA = MinTotalSuppression;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                SuppInputTotalA = MaxTotalLwA;
            }
        }

        private void SetLabels()
        {
            // The list is rebuilt on each language change, and its entry order matches setpoint
            // index values 0 and 1.
            SilencerSetpoint = new List<string>()
            {
                MainViewModel.dict["minSuppression"].ToString(),
                MainViewModel.dict["maxSoundAfetrSilencer"].ToString()
            };
            SelectedSilencerSetpoint = SilencerSetpoint[SelectedSilencerSetpointIndex];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }

        public Task HandleAsync(NoiseLevelsChanged message, CancellationToken cancellationToken)
        {
            // Each assignment raises CollectionChanged, so totals are recomputed after every band
            // and are final after the eighth. LwLevels needs at least eight entries.
            for (int i = 0; i < 8; i++)
            {
                LwIn[i] = message.LwLevels[i];
            }
            return Task.FromResult(false);
        }
    }
}
