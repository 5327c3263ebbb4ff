/*
 * Holds the SLHS width and height in millimetres with a max/fixed choice for each, bound to its
 * view and serialized by data contract. The size setters clamp each value to its range and round
 * it to 10 mm. WidthType and HeightType read the choice indices as DimensionType. On
 * LanguageChanged, SetLabels rebuilds both label lists and reselects the entries at the stored
 * indices.
 */
using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Width and height limits of SLHS, in the ranges of ParametersSLHS (B 200..2450, H 200..2400).
    /// </summary>
    [DataContract]
    public class DimensionsSLHSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private int selectedWidthIndex;

        /// <summary>
        /// Index 0 (Max) is not written, and reading a contract that lacks it leaves 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedWidthIndex
        {
            get { return selectedWidthIndex; }
            set
            {
                // -1 is what a WPF selector reports when it has no selection, as when its items
                // are replaced; ignoring it keeps the last choice.
                if (value == -1)
                    return;
                selectedWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedWidthIndex);
            }
        }

        /// <summary>
        /// The initializer bypasses the setter, so a default here must already lie in range and on
        /// a 10 mm step.
        /// </summary>
        private int silencerWidth = 600;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerWidth
        {
            get { return silencerWidth; }
            set
            {
                // Clamping comes before rounding, and both limits are multiples of 10, so rounding
                // stays in range. For example, 2447 gives 244.7, which rounds to 245, so 2450;
                // 1995 gives 199.5, which rounds away from zero, so 2000.
                value = Math.Max(value, 200);
                value = Math.Min(value, 2450);
                // If not divisible by 10mm round to nearest 10
                if (value % 10 != 0)
                    value = (int)(10 * Math.Round((0.1 * value), MidpointRounding.AwayFromZero));
                silencerWidth = value;
                NotifyOfPropertyChange(() => SilencerWidth);
            }
        }
        private List<string> maxFixB;

        public List<string> MaxFixB
        {
            get { return maxFixB; }
            set
            {
                maxFixB = value;
                NotifyOfPropertyChange(() => MaxFixB);
            }
        }
        private string selectedMaxFixB;
        public string SelectedMaxFixB
        {
            get { return selectedMaxFixB; }
            set
            {
                selectedMaxFixB = value;
                NotifyOfPropertyChange(() => SelectedMaxFixB);
            }
        }
        private int silencerHeight = 400;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerHeight
        {
            get { return silencerHeight; }
            set
            {
                // Same steps as the width within 200..2400: 2395 gives 239.5, which rounds up, so
                // 2400.
                value = Math.Max(value, 200);
                value = Math.Min(value, 2400);
                // If not divisible by 10mm round to nearest 10
                if (value % 10 != 0)
                    value = (int)(10 * Math.Round((0.1 * value), MidpointRounding.AwayFromZero));
                silencerHeight = value;
                NotifyOfPropertyChange(() => SilencerHeight);
            }
        }

        private int selectedHeightIndex;

        [DataMember(EmitDefaultValue = false)]
        public int SelectedHeightIndex
        {
            get { return selectedHeightIndex; }
            set
            {
                if (value == -1)
                    return;
                selectedHeightIndex = value;
                NotifyOfPropertyChange(() => SelectedHeightIndex);
            }
        }
        private List<string> maxFixH;

        public List<string> MaxFixH
        {
            get { return maxFixH; }
            set
            {
                maxFixH = value;
                NotifyOfPropertyChange(() => MaxFixH);
            }
        }
        private string selectedMaxFixH;
        public string SelectedMaxFixH
        {
            get { return selectedMaxFixH; }
            set
            {
                selectedMaxFixH = value;
                NotifyOfPropertyChange(() => SelectedMaxFixH);
            }
        }

        /// <summary>
        /// The label lists stay null until the first LanguageChanged arrives; handlers run on the
        /// publishing thread.
        /// </summary>
        [ImportingConstructor]
        public DimensionsSLHSViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);
        }

        /// <summary>
        /// 0 is Max and 1 is Fixed, the order of the label lists.
        /// </summary>
        public DimensionType WidthType
        {
            get { return (DimensionType)SelectedWidthIndex; }
        }

        public DimensionType HeightType
        {
            get { return (DimensionType)SelectedHeightIndex; }
        }

        /// <summary>
        /// Each list is set before its selected text, so the text is among the items; an index
        /// above 1 would throw on the lookup.
        /// </summary>
        private void SetLabels()
        {
            MaxFixB = new List<string> { MainViewModel.dict["maxB"].ToString(), MainViewModel.dict["fixedB"].ToString() };
            SelectedMaxFixB = MaxFixB[SelectedWidthIndex];
            MaxFixH = new List<string> { MainViewModel.dict["maxH"].ToString(), MainViewModel.dict["fixedH"].ToString() };
            SelectedMaxFixH = MaxFixH[SelectedHeightIndex];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
