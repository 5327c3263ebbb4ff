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
        [DataMember(EmitDefaultValue = false, Order = 4)]
        private BindableCollection<double?> _LwIn;
        [DataMember(EmitDefaultValue = false, Order = 5)]
        private BindableCollection<double?> suppInput;
        private double lwInTotalA;
        private double? suppInputTotalA;
        private double? minTotalSuppression;
        private double? maxTotalLwA;
        private List<string> silencerSetPoint;
        private string selectedSilencerSetpoint;
        private int selectedSilencerSetpointIndex;
        private int selectedFlowDimensionIndex;
        [ImportingConstructor]
        public UsageDataViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);

            Initialize();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            _LwIn = new BindableCollection<double?> { null, null, null, null, null, null, null, null };
            LwIn.CollectionChanged += LwIn_CollectionChanged;

            suppInput = new BindableCollection<double?> { null, null, null, null, null, null, null, null };
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;

            LwIn[0] = null;
            SelectedSilencerSetpointIndex = 0;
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
            LwInNotNull = Array.ConvertAll(LwIn.ToArray(), x => x ?? 0);
            CalculateTotalLwa();
            RecalculateSuppression();
        }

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
                value = Math.Max(value, 0);
                value = Math.Min(value, 200);

                maxAllowedPressure = value;
                NotifyOfPropertyChange(() => MaxAllowedPressure);
            }
        }

        public double AirFlowratems { get; private set; }
        public double AirFlowratemh { get; private set; }

        public BindableCollection<double?> LwIn
        {
            get
            {
                return _LwIn;
            }
        }
        public double[] LwInNotNull { get; private set; }

        public BindableCollection<double?> SuppInput
        {
            get
            {
                return suppInput;
            }
            set
            {
                suppInput = value;
                NotifyOfPropertyChange(() => SuppInput);
            }
        }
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
                CalcMaxLwa();
                NotifyOfPropertyChange(() => SuppInputTotalA);
            }
        }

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
                return silencerSetPoint;
            }
            set
            {
                silencerSetPoint = value;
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
                if (value == -1)
                {
                    return;
                }

                selectedSilencerSetpointIndex = value;
                NotifyOfPropertyChange(() => SelectedSilencerSetpointIndex);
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
                if (value == -1)
                {
                    return;
                }

                selectedFlowDimensionIndex = value;

                NotifyOfPropertyChange(() => SelectedFlowDimensionIndex);

                SwitchDimensions();
            }
        }

        private void CalculateTotalLwa()
        {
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
                SuppInput = new BindableCollection<double?>(MinAttenuation);
                SuppInputTotalA = MinTotalSuppression;
            }
            else if (SelectedSilencerSetpointIndex == 1)
            {
                SuppInput = new BindableCollection<double?>(MaxPowerAfterSilencer);
                SuppInputTotalA = MaxTotalLwA;
            }
            SuppInput.CollectionChanged += SuppInput_CollectionChanged;
        }

        private void RecalculateSuppression()
        {
            if (SelectedSilencerSetpointIndex == 0)
            {
                MinAttenuation = SuppInput.ToArray();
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

            if (MaxPowerAfterSilencer.Any(i => i == null) != true)
            {
                MaxTotalLwA = TotalLwx(Array.ConvertAll(MaxPowerAfterSilencer, x => x ?? 0), WeightingType.A);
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

        private void SetLabels()
        {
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
            for (int i = 0; i < 8; i++)
            {
                LwIn[i] = message.LwLevels[i];
            }
            return Task.FromResult(false);
        }
    }
}
