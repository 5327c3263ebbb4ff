/*
 * Holds the SPS width, height and length as entries of fixed lists, each with an index that
 * WidthType, HeightType and LengthType read as Max or Fixed. The constructor preselects the
 * largest entry of each list, and after that the setters only store and notify. Selected values
 * and indices are serialized by data contract. A value and its index are kept apart, and neither
 * updates the other.
 */
using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Width, height and length of SPS, from CalcSilence's SPS catalogue: B 200..1200 in the
    /// selector's 50 mm steps, H 150..500 and L 650, 950 and 1250.
    /// </summary>
    [DataContract]
    public class DimensionsSPSViewModel : PropertyChangedBase, IShell, IDimensions
    {
        private int selectedWidthIndex;
        private int selectedSilencerWidth;
        private int selectedHeightIndex;
        private int selectedSilencerHeight;
        private int selectedLengthIndex;
        private int selectedSilencerLength;

        [ImportingConstructor]
        public DimensionsSPSViewModel(IEventAggregator events)
        {
            // Last() gives 1200, 500 and 1250.
            SelectedSilencerWidth = SilencerWidth.Last();
            SelectedSilencerHeight = SilencerHeight.Last();
            SelectedSilencerLength = SilencerLength.Last();
        }

        /// <summary>
        /// Index 0 (Max) is not written, and it reads back as 0 when absent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedWidthIndex
        {
            get => selectedWidthIndex;
            set
            {
                selectedWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedWidthIndex);
            }
        }

        /// <summary>
        /// Range(0, 21) gives i = 0..20, so the last entry is 200 + 50 * 20 = 1200; each read
        /// builds a new list.
        /// </summary>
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

        [DataMember(EmitDefaultValue = false)]
        public int SelectedHeightIndex
        {
            get => selectedHeightIndex;
            set
            {
                selectedHeightIndex = value;
                NotifyOfPropertyChange(() => SelectedHeightIndex);
            }
        }

        /// <summary>
        /// The steps are 50 mm up to 400, then 500; 450 is not offered.
        /// </summary>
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

        [DataMember(EmitDefaultValue = false)]
        public int SelectedLengthIndex
        {
            get => selectedLengthIndex;
            set
            {
                selectedLengthIndex = value;
                NotifyOfPropertyChange(() => SelectedLengthIndex);
            }
        }

        /// <summary>
        /// Three lengths, 300 mm apart.
        /// </summary>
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

        /// <summary>
        /// 0 is Max and 1 is Fixed; any other index gives an undefined DimensionType value without
        /// error.
        /// </summary>
        public DimensionType WidthType => (DimensionType)SelectedWidthIndex;

        public DimensionType HeightType => (DimensionType)SelectedHeightIndex;

        public DimensionType LengthType => (DimensionType)SelectedLengthIndex;
    }
}
