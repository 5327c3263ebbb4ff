using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using AlvoFen.Models;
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
    /// Holds the silencer size limits and element settings; labels are rebuilt on LanguageChanged
    /// and the length range follows CleanableChanged.
    /// </summary>
    [DataContract]
    public class DimensionsSTSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>, IHandle<CleanableChanged>
    {
        private bool IsCleanable;
        private readonly IEventAggregator events;
        private int selectedWidthIndex;

        [DataMember(EmitDefaultValue = false)]
        public int SelectedWidthIndex
        {
            get { return selectedWidthIndex; }
            set
            {
                // A list control reports -1 while its items are replaced, as SetLabels does, so -1
                // is ignored to keep the last real choice instead of losing it.
                if (value == -1)
                    return;
                selectedWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedWidthIndex);
            }
        }

        private int silencerWidth = 600;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerWidth
        {
            get { return silencerWidth; }
            set
            {
                // Width is clamped to 200..6000 rather than rejected, so 150 is stored as 200 and
                // 7000 as 6000, and the notification carries the clamped value back to the view.
                value = Math.Max(value, 200);
                value = Math.Min(value, 6000);
                silencerWidth = value;
                NotifyOfPropertyChange(() => SilencerWidth);
            }
        }
        private List<string> maxFixB;

        [DataMember(EmitDefaultValue = false)]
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
        [DataMember(EmitDefaultValue = false)]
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
                // Height is clamped to 200..4000 in the same way, so 5000 is stored as 4000.
                value = Math.Max(value, 200);
                value = Math.Min(value, 4000);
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

        [DataMember(EmitDefaultValue = false)]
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
        [DataMember(EmitDefaultValue = false)]
        public string SelectedMaxFixH
        {

            get { return selectedMaxFixH; }
            set
            {
                selectedMaxFixH = value;
                NotifyOfPropertyChange(() => SelectedMaxFixH);
            }
        }
        private int silencerLength = 900;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerLength
        {
            get { return silencerLength; }
            set
            {
                // The range depends on IsCleanable: 500..2500 when false and 700..2700 when true.
                // For example, 600 stays 600 when not cleanable but becomes 700 when cleanable.
                value = Math.Max(value, (!IsCleanable ? 500 : 700));
                value = Math.Min(value, (!IsCleanable ? 2500 : 2700));
                silencerLength = value;
                NotifyOfPropertyChange(() => SilencerLength);
            }
        }

        private List<string> maxFixL;

        [DataMember(EmitDefaultValue = false)]
        public List<string> MaxFixL
        {
            get { return maxFixL; }
            set
            {
                maxFixL = value;
                NotifyOfPropertyChange(() => MaxFixL);
            }
        }
        private string selectedMaxFixL;
        [DataMember(EmitDefaultValue = false)]
        public string SelectedMaxFixL
        {

            get { return selectedMaxFixL; }
            set
            {
                selectedMaxFixL = value;
                NotifyOfPropertyChange(() => SelectedMaxFixL);
            }
        }
        private int selectedLengthIndex;

        [DataMember(EmitDefaultValue = false)]
        public int SelectedLengthIndex
        {
            get { return selectedLengthIndex; }
            set
            {
                if (value == -1)
                    return;
                selectedLengthIndex = value;
                NotifyOfPropertyChange(() => SelectedLengthIndex);
            }
        }

        /// <summary>
        ///     Element width.
        /// </summary>
        private List<ElementWidthModel> elementWidth;

        /// <summary>
        ///     Gets or sets the element width.
        /// </summary>
        /// <value>
        ///     The element width.
        /// </value>
        public List<ElementWidthModel> ElementWidth
        {
            get { return elementWidth; }
            set
            {
                elementWidth = value;
                NotifyOfPropertyChange(() => ElementWidth);
            }
        }

        /// <summary>
        ///     Selected element width.
        /// </summary>
        private ElementWidthModel selectedElementWidth;

        /// <summary>
        ///     Gets or sets the selected element width.
        /// </summary>
        /// <value>
        ///     The selected element width.
        /// </value>
        public ElementWidthModel SelectedElementWidth
        {
            get { return selectedElementWidth; }
            set
            {
                // Null arrives from the list control while ElementWidth is being replaced, and it
                // is ignored so the current mode survives the rebuild.
                if (value == null) return;
                selectedElementWidth = value;
                NotifyOfPropertyChange(() => SelectedElementWidth);
                // Element width can only be set when Fixed is chosen; choosing Auto switches this
                // off again.
                CanSuppressElementWidth = SelectedElementWidth.Mode == Enums.ElementWidth.Fixed;
            }
        }

        /// <summary>
        ///     Suppress element width.
        /// </summary>
        private int selectedSuppressElementWidth;

        /// <summary>
        ///     Gets the suppress element width.
        /// </summary>
        /// <value>
        ///     The suppress element width.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public List<int> SuppressElementWidth
        {
            // A new list is built on every read, so the values are always 100, 150 and 200, and
            // setting items on the returned list changes nothing.
            get { return new List<int> { 100, 150, 200 }; }
        }

        /// <summary>
        ///     Gets or sets the selected suppress element width.
        /// </summary>
        /// <value>
        ///     The selected suppress element width.
        /// </value>
        public int SelectedSuppressElementWidth
        {
            get { return selectedSuppressElementWidth; }
            set
            {
                selectedSuppressElementWidth = value;
                NotifyOfPropertyChange(() => SelectedSuppressElementWidth);
            }
        }

        /// <summary>
        ///     Can suppress element width?
        /// </summary>
        private bool canSuppressElementWidth;

        /// <summary>
        ///     Gets or sets a value indicating whether [can suppress element width].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [can suppress element width]; otherwise, <c>false</c>.
        /// </value>
        public bool CanSuppressElementWidth
        {
            get { return canSuppressElementWidth; }
            set
            {
                canSuppressElementWidth = value;
                NotifyOfPropertyChange(() => CanSuppressElementWidth);
            }
        }

        /// <summary>
        ///     Elements count.
        /// </summary>
        private List<ElementsCountModel> elementsCount;

        /// <summary>
        ///     Gets or sets the elements count.
        /// </summary>
        /// <value>
        ///     The elements count.
        /// </value>
        public List<ElementsCountModel> ElementsCount
        {
            get { return elementsCount; }
            set
            {
                elementsCount = value;
                NotifyOfPropertyChange(() => ElementsCount);
            }
        }


        /// <summary>
        ///     Selected elements count.
        /// </summary>
        private ElementsCountModel selectedElementsCount;

        /// <summary>
        ///     Gets or sets the selected elements count.
        /// </summary>
        /// <value>
        ///     The selected elements count.
        /// </value>
        public ElementsCountModel SelectedElementsCount
        {
            get { return selectedElementsCount; }
            set
            {
                // Null is ignored for the same reason as SelectedElementWidth, so the chosen count
                // mode stays through a label rebuild.
                if (value == null) return;
                selectedElementsCount = value;
                NotifyOfPropertyChange(() => SelectedElementsCount);
                // The element count can only be entered when Fixed is chosen.
                CanSuppressElementsCount = SelectedElementsCount.Mode == Enums.ElementsCount.Fixed;
            }
        }

        /// <summary>
        ///     Can suppress elements count?
        /// </summary>
        private bool canSuppressElementsCount;

        /// <summary>
        ///     Gets or sets a value indicating whether [can suppress elements count].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [can suppress elements count]; otherwise, <c>false</c>.
        /// </value>
        public bool CanSuppressElementsCount
        {
            get { return canSuppressElementsCount; }
            set
            {
                canSuppressElementsCount = value;
                NotifyOfPropertyChange(() => CanSuppressElementsCount);
            }
        }

        /// <summary>
        ///     Suppress elements count.
        /// </summary>
        private int suppressElementsCount = 1;

        [DataMember(EmitDefaultValue = false)]
        public int SuppressElementsCount
        {
            get { return suppressElementsCount; }
            set
            {
                // Values below 1 are dropped without a change, so 0 or a negative number leaves
                // the previous count.
                if (value < 1) return;
                suppressElementsCount = value;
                NotifyOfPropertyChange(() => SuppressElementsCount);
            }
        }

        [ImportingConstructor]
        public DimensionsSTSViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribing here lets the language and cleanable messages reach this instance from
            // its creation onward.
            events.SubscribeOnPublishedThread(this);

            // This gives 100, the first entry of SuppressElementWidth, since that list is never
            // empty.
            SelectedSuppressElementWidth = SuppressElementWidth.FirstOrDefault();
        }

        public DimensionType WidthType
        {
            // The index of the max/fixed choice is cast straight to DimensionType, so the order of
            // the entries built in SetLabels must match the order of the enum values.
            get { return (DimensionType)SelectedWidthIndex; }
        }

        public DimensionType HeightType
        {
            get { return (DimensionType)SelectedHeightIndex; }
        }

        public DimensionType LengthType
        {
            get { return (DimensionType)SelectedLengthIndex; }
        }

        internal static bool localUsers;

        /// <summary>
        /// Gets or sets the local users.
        /// </summary>
        /// <value>
        /// The local users.
        /// </value>
        public static bool LocalUsers
        {
            get { return localUsers; }
            set
            {
                localUsers = value;
                // Static properties have no instance PropertyChanged, so StaticPropertyChanged
                // carries the change to bindings instead.
                NotifyStaticPropertyChanged("LocalUsers");
            }
        }

        /// <summary>
        /// Rebuilds every label list in the current language while keeping each current selection,
        /// matched by index or by Mode instead of by text.
        /// </summary>
        private void SetLabels()
        {
            MaxFixB = new List<string> { MainViewModel.dict["maxB"].ToString(), MainViewModel.dict["fixedB"].ToString() };
            // The max entry must stay first and the fixed entry second, because SelectedWidthIndex
            // and WidthType depend on that order; the same holds for height and length below.
            SelectedMaxFixB = MaxFixB[SelectedWidthIndex];
            MaxFixH = new List<string> { MainViewModel.dict["maxH"].ToString(), MainViewModel.dict["fixedH"].ToString() };
            SelectedMaxFixH = MaxFixH[SelectedHeightIndex];
            MaxFixL = new List<string> { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
            SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
            ElementWidth = new List<ElementWidthModel>
            {
                new ElementWidthModel
                {
                    Mode = Enums.ElementWidth.Auto,
                    Type = MainViewModel.dict["autoElement"].ToString()
                },
                new ElementWidthModel
                {
                    Mode = Enums.ElementWidth.Fixed,
                    Type = MainViewModel.dict["fixedElement"].ToString()
                }
            };
            // The new list holds new objects, so the old selection is found again by Mode; on the
            // first call nothing is selected yet and Auto is used.
            SelectedElementWidth = SelectedElementWidth == null ? ElementWidth[0] :
                ElementWidth[ElementWidth.FindIndex(s => s.Mode == SelectedElementWidth.Mode)];
            ElementsCount = new List<ElementsCountModel>
            {
                new ElementsCountModel { Mode = Enums.ElementsCount.Auto, Type = MainViewModel.dict["autoCount"].ToString() },
                new ElementsCountModel { Mode = Enums.ElementsCount.Fixed, Type = MainViewModel.dict["fixedCount"].ToString() }
            };
            // The count mode is kept the same way, falling back to Auto on the first call.
            SelectedElementsCount = SelectedElementsCount == null ? ElementsCount[0] :
                ElementsCount[ElementsCount.FindIndex(s => s.Mode == SelectedElementsCount.Mode)];
        }

        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();

            // The work is done synchronously, so a completed task is returned.
            return Task.FromResult(false);
        }

        public Task HandleAsync(CleanableChanged message, CancellationToken cancellationToken)
        {
            IsCleanable = message.IsCleanable;
            // Assigning the length to itself runs the setter again, so the current value is
            // clamped to the range that matches the new IsCleanable.
            SilencerLength = SilencerLength;

            return Task.FromResult(false);
        }

        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

        private static void NotifyStaticPropertyChanged(string propertyName)
        {
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
