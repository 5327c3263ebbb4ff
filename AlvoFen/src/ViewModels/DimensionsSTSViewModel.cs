/*
 * Keeps the silencer width, height and length and the element width and element count choices for
 * one view. Each size setter clamps and rounds its value and raises a change notification for the
 * bound view. A language change rebuilds every label list through SetLabels. Cleanable and
 * integrated changes store the new flag and then push the current sizes back through their own
 * setters, so the clamps are applied again under the new flag. The index setters drop -1 and the
 * model-choice setters drop null, so those selections are never cleared by the view. A static
 * IsLocal flag is shared by all instances and reported through its own static change event.
 */
using Caliburn.Micro;
using AlvoFen.Enums;
using CalcSilence.SilencerModels;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Holds the silencer size and the element width and count choices as a data contract. It
    /// re-clamps sizes when the cleanable or integrated flags change.
    /// Holds the silencer size limits and element settings; labels are rebuilt on LanguageChanged
    /// and the length range follows CleanableChanged.
    /// </summary>
    [DataContract]
    public class DimensionsSTSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>, IHandle<CleanableChanged>, IHandle<IntegratedChanged> 
    {
        #region Variables    
        
        /// <summary>
        /// Starting sizes in millimetres. Each already lies inside its setter's range and on its
        /// rounding step (600 and 400 on 10, 900 on 50). They are stored directly, without passing
        /// through the setters.
        /// </summary>
        int silencerWidth = 600;
        int silencerHeight = 400;
        int silencerLength = 900;

        /// <summary>
        /// Copied from CleanableChanged and IntegratedChanged messages. Both start false, so the
        /// length range is 500..2500 until a message arrives.
        /// </summary>
        bool IsCleanable;
        bool IsIntegrated;
        readonly IEventAggregator events;

        /// <summary>
        /// Starts at 1, the smallest value the SuppressElementsCount setter accepts.
        /// </summary>
        int suppressElementsCount = 1;
        #endregion Variables    

        #region Constructor    
        [ImportingConstructor]
        public DimensionsSTSViewModel(IEventAggregator events)
        {
            this.events = events;
            // Subscribing registers the three HandleAsync methods. With SubscribeOnPublishedThread
            // they run on the publisher's thread, so the property changes they make also happen on
            // that thread.
            events.SubscribeOnPublishedThread(this);

            // SuppressElementWidth builds a fresh list on each read, so this stores its first
            // entry, 100, as the starting value.
            SelectedSuppressElementWidth = SuppressElementWidth.FirstOrDefault();
        }
        #endregion Constructor    
        #region Width properties    

        /// <summary>
        /// Index into MaxFixB: 0 picks the first label SetLabels builds and 1 the second. A -1 is
        /// ignored so the stored index survives a cleared selection; SetLabels uses this value as a
        /// list index. With EmitDefaultValue off, index 0 is left out of serialized data.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedWidthIndex
        {
            get { return selectedWidthIndex; }
            set
            {
                if (value == -1)
                    return;
                selectedWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedWidthIndex);
            }
        }
        int selectedWidthIndex;

        /// <summary>
        /// Built by SetLabels from the maxB and fixedB entries, in that order. Replacing the list
        /// raises MaxFixB so the view gets the new texts.
        /// </summary>
        public List<string> MaxFixB
        {
            get { return maxFixB; }
            set
            {
                maxFixB = value;
                NotifyOfPropertyChange(() => MaxFixB);
            }
        }
        List<string> maxFixB;
        /// <summary>
        /// SetLabels sets this to the label at SelectedWidthIndex. The setter does no checks.
        /// </summary>
        public string SelectedMaxFixB
        {
            get { return selectedMaxFixB; }
            set
            {
                selectedMaxFixB = value;
                NotifyOfPropertyChange(() => SelectedMaxFixB);
            }
        }
        string selectedMaxFixB;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerWidth
        {
            get { return silencerWidth; }
            set
            {
                // Clamps to 200..6000 before rounding to 10 mm. Both bounds are multiples of 10,
                // so rounding never leaves the range. Example: 1234 becomes 1230, and 1236 becomes
                // 1240.
                // Width is clamped to 200..6000 rather than rejected, so 150 is stored as 200 and
                // 7000 as 6000, and the notification carries the clamped value back to the view.
                value = Math.Max(value, 200);

                if (IsCleanable) { value = Math.Min(value, 6000); }
                else if (IsIntegrated) { value = Math.Min(value, 6000); }
                else { value = Math.Min(value, 6000); }
                // If not divisible by 10mm round to nearest 10 
                if (value % 10 != 0)
                    value = (int)(10 * Math.Round((0.1 * value), MidpointRounding.AwayFromZero));

                // The stored value is always the clamped and rounded one. The notification is
                // raised even when the value is unchanged, so a reassignment from HandleAsync also
                // raises it.
                silencerWidth = value;
                NotifyOfPropertyChange(() => SilencerWidth);
            }
        }
        #endregion Width properties    

        #region Height properties    
        /// <summary>
        /// Same -1 guard as SelectedWidthIndex. SetLabels indexes MaxFixH with this value, and
        /// HeightType casts it.
        /// </summary>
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
        int selectedHeightIndex;

        /// <summary>
        /// Labels from the maxH and fixedH entries, in that order, replaced on each language
        /// change.
        /// </summary>
        public List<string> MaxFixH
        {
            get { return maxFixH; }
            set
            {
                maxFixH = value;
                NotifyOfPropertyChange(() => MaxFixH);
            }
        }
        List<string> maxFixH;

        [DataMember(EmitDefaultValue = false)]
        public int SilencerHeight
        {
            get { return silencerHeight; }
            set
            {
                // Clamps to 200..4000, then rounds to 10 mm the same way as width. Example: 4150
                // clamps to 4000, and 1987 rounds to 1990.
                // Height is clamped to 200..4000 in the same way, so 5000 is stored as 4000.
                value = Math.Max(value, 200);

                // Neither IsCleanable nor IsIntegrated is read here, so the IntegratedChanged
                // reassignment keeps an in-range height as it is.
                value = Math.Min(value, 4000);

                // If not divisible by 10mm round to nearest 10
                if (value % 10 != 0)
                    value = (int)(10 * Math.Round((0.1 * value), MidpointRounding.AwayFromZero));
                silencerHeight = value;
                NotifyOfPropertyChange(() => SilencerHeight);
            }
        }
        /// <summary>
        /// SetLabels sets this to MaxFixH[SelectedHeightIndex]. The setter does no checks.
        /// </summary>
        public string SelectedMaxFixH
        {
            get { return selectedMaxFixH; }
            set
            {
                selectedMaxFixH = value;
                NotifyOfPropertyChange(() => SelectedMaxFixH);
            }
        }
        string selectedMaxFixH;
        #endregion Height properties   

        #region Length properties    
        [DataMember(EmitDefaultValue = false)]
        public int SilencerLength
        {
            get { return silencerLength; }
            set
            {
                // Cleanable units allow 700..2700, others 500..2500. All bounds are multiples of
                // 50, so the 50 mm rounding stays in range. Example: 1234 gives 24.68, which
                // rounds to 25, so 1250.
                // The range depends on IsCleanable: 500..2500 when false and 700..2700 when true.
                // For example, 600 stays 600 when not cleanable but becomes 700 when cleanable.
                value = Math.Max(value, IsCleanable ? 700 : 500);

                // Another example: 2690 with IsCleanable false is capped to 2500, which is already
                // a multiple of 50. With IsCleanable true, 2690 stays in range, and 53.8 rounds to
                // 54, giving 2700.
                value = Math.Min(value, IsCleanable ? 2700 : 2500);
                // If not divisible by 50mm round to nearest 50
                if (value % 50 != 0)
                    value = (int)(50 * Math.Round((0.02 * value), MidpointRounding.AwayFromZero));

                silencerLength = value;
                NotifyOfPropertyChange(() => SilencerLength);
            }
        }

        /// <summary>
        /// Labels from the maxL and fixedL entries, in that order.
        /// </summary>
        public List<string> MaxFixL
        {
            get { return maxFixL; }
            set
            {
                maxFixL = value;
                NotifyOfPropertyChange(() => MaxFixL);
            }
        }
        List<string> maxFixL;
        public string SelectedMaxFixL
        {
            get { return selectedMaxFixL; }
            set
            {
                selectedMaxFixL = value;
                NotifyOfPropertyChange(() => SelectedMaxFixL);
            }
        }
        string selectedMaxFixL;

        /// <summary>
        /// Same -1 guard. SetLabels indexes MaxFixL with this value, and LengthType casts it.
        /// </summary>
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
        int selectedLengthIndex;
        #endregion Length properties    

        #region Element width    
        /// <summary>
        /// Same -1 guard. SetLabels does not read this index and restores SelectedElementWidth by
        /// Mode instead.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedElementWidthIndex
        {
            get { return selectedElementWidthIndex; }
            set
            {
                if (value == -1)
                    return;

                selectedElementWidthIndex = value;
                NotifyOfPropertyChange(() => SelectedElementWidthIndex);
            }
        }
        int selectedElementWidthIndex;

        /// <summary>
        /// Holds an Auto and a Fixed entry built by SetLabels, which creates new model objects on
        /// each call. It stays null until the first LanguageChanged message.
        /// </summary>
        public List<ElementWidthModel> ElementWidth
        {
            get { return elementWidth; }
            set
            {
                elementWidth = value;
                NotifyOfPropertyChange(() => ElementWidth);
            }
        }
        List<ElementWidthModel> elementWidth;

        public ElementWidthModel SelectedElementWidth
        {
            get { return selectedElementWidth; }
            set
            {
                // Null is ignored, so the previous choice and CanSuppressElementWidth stay as they
                // were.
                if (value == null)
                    return;
                selectedElementWidth = value;
                NotifyOfPropertyChange(() => SelectedElementWidth);
                // Enables the element width input only for Fixed; Auto disables it. This runs
                // after the notification, so the view sees the new choice before the flag changes.
                CanSuppressElementWidth = SelectedElementWidth.Mode == Enums.ElementWidth.Fixed;   
            }
        }
        ElementWidthModel selectedElementWidth;

        /// <summary>
        /// A new list is built on every read. The selection is kept as the int value, not as an
        /// item reference.
        /// </summary>
        // A new list is built on every read, so the values are always 100, 150 and 200, and
        // setting items on the returned list changes nothing.
        public List<int> SuppressElementWidth => new() { 100, 150, 200 };

        /// <summary>
        /// Stores the plain int. A value other than 100, 150 or 200 is accepted as it is.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SelectedSuppressElementWidth
        {
            get { return selectedSuppressElementWidth; }
            set
            {
                selectedSuppressElementWidth = value;
                NotifyOfPropertyChange(() => SelectedSuppressElementWidth);
            }
        }
        int selectedSuppressElementWidth;

        /// <summary>
        /// Driven by SelectedElementWidth. It is false by default, so the input stays disabled
        /// until a Fixed choice is made.
        /// </summary>
        public bool CanSuppressElementWidth
        {
            get { return canSuppressElementWidth; }
            set
            {
                canSuppressElementWidth = value;
                NotifyOfPropertyChange(() => CanSuppressElementWidth);
            }
        }
        bool canSuppressElementWidth;
        #endregion Element width    

        #region Element count    
        /// <summary>
        /// Auto and Fixed entries built by SetLabels and replaced on each language change.
        /// </summary>
        public List<ElementsCountModel> ElementsCount
        {
            get { return elementsCount; }
            set
            {
                elementsCount = value;
                NotifyOfPropertyChange(() => ElementsCount);
            }
        }
        List<ElementsCountModel> elementsCount;

        /// <summary>
        /// Serialized as the model object; SelectedElementWidth has no DataMember.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ElementsCountModel SelectedElementsCount
        {
            get { return selectedElementsCount; }
            set
            {
                // Null is ignored. Otherwise CanSuppressElementsCount is set true only for the
                // Fixed mode.
                if (value == null)
                    return;
                selectedElementsCount = value;
                NotifyOfPropertyChange(() => SelectedElementsCount);
                CanSuppressElementsCount = SelectedElementsCount.Mode == Enums.ElementsCount.Fixed;
            }
        }
        ElementsCountModel selectedElementsCount;

        public bool CanSuppressElementsCount
        {
            get { return canSuppressElementsCount; }
            set
            {
                canSuppressElementsCount = value;
                NotifyOfPropertyChange(() => CanSuppressElementsCount);
            }
        }
        bool canSuppressElementsCount;

        [DataMember(EmitDefaultValue = false)]
        public int SuppressElementsCount
        {
            get { return suppressElementsCount; }
            set
            {
                // Values below 1 are dropped without a notification. For example, 0 or -3 leave
                // the count at its previous value, which is 1 at the start.
                if (value < 1)
                    return;

                suppressElementsCount = value;
                NotifyOfPropertyChange(() => SuppressElementsCount);
            }
        }
        #endregion Element count    

        #region Properties
        /// <summary>
        /// The raw index is cast, so each type follows the order of labels SetLabels builds: 0 for
        /// the max label, 1 for the fixed label.
        /// </summary>
        public DimensionType WidthType => (DimensionType)SelectedWidthIndex;
        public DimensionType HeightType => (DimensionType)SelectedHeightIndex;
        public DimensionType LengthType => (DimensionType)SelectedLengthIndex;

        /// <summary>
        /// Shared by every instance in the process. The IsLocal setter raises
        /// StaticPropertyChanged, but writing this internal field directly does not.
        /// </summary>
        internal static bool isLocal = false;
        public static bool IsLocal
        {
            get
            {
                return isLocal;
            }
            set
            {
                isLocal = value;
                NotifyStaticPropertyChanged(nameof(IsLocal));
            }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Raised with a null sender, since IsLocal belongs to the type and not to an instance.
        /// Handlers tell properties apart by the name in the arguments.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        private static void NotifyStaticPropertyChanged(string propertyName)
        {
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Events

        #region Methods
        /// <summary>
        /// Rebuilds all option lists from MainViewModel.dict in the current language. The selected
        /// indices must be 0 or 1, or the indexing throws.
        /// Rebuilds every label list in the current language while keeping each current selection,
        /// matched by index or by Mode instead of by text.
        /// </summary>
        void SetLabels()
        {
            // The order here sets what each index means: the max label is at 0 and the fixed label
            // at 1.
            MaxFixB = new() { MainViewModel.dict["maxB"].ToString(), MainViewModel.dict["fixedB"].ToString() };
            // Reselects by index in the new list. For example, index 1 gives the fixed label in
            // the new language.
            SelectedMaxFixB = MaxFixB[SelectedWidthIndex];

            MaxFixH = new() { MainViewModel.dict["maxH"].ToString(), MainViewModel.dict["fixedH"].ToString() };
            SelectedMaxFixH = MaxFixH[SelectedHeightIndex];

            MaxFixL = new() { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
            SelectedMaxFixL = MaxFixL[SelectedLengthIndex];

            ElementWidth = new()
            {
                new ElementWidthModel() { Mode = Enums.ElementWidth.Auto, Type = MainViewModel.dict["autoElement"].ToString() },
                new ElementWidthModel() { Mode = Enums.ElementWidth.Fixed, Type = MainViewModel.dict["fixedElement"].ToString() }
            };
            // On the first call the selection is null and the Auto entry at 0 is chosen. Later
            // calls find the entry with the same Mode in the new list, so Fixed stays Fixed. The
            // setter then recomputes CanSuppressElementWidth.
            SelectedElementWidth = SelectedElementWidth is null
                ? ElementWidth[0]
                : ElementWidth[ElementWidth.FindIndex(s => s.Mode == SelectedElementWidth.Mode)];

            ElementsCount = new()
                {
                    new ElementsCountModel() { Mode = Enums.ElementsCount.Auto, Type = MainViewModel.dict["autoCount"].ToString() },
                    new ElementsCountModel() { Mode = Enums.ElementsCount.Fixed, Type = MainViewModel.dict["fixedCount"].ToString() }
            };
            // Same rule for the count: Auto on first use, otherwise matched by Mode, which also
            // refreshes CanSuppressElementsCount.
            SelectedElementsCount = SelectedElementsCount is null
                ? ElementsCount[0]
                : ElementsCount[ElementsCount.FindIndex(s => s.Mode == SelectedElementsCount.Mode)];
        }
        #endregion Methods

        #region Interface implementations
        /// <summary>
        /// Rebuilds the labels and returns an already completed task, so the publisher has nothing
        /// further to wait for.
        /// </summary>
        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
        public Task HandleAsync(CleanableChanged message, CancellationToken cancellationToken)
        {
            // The flag must be stored before the reassignments below, because the setters read it
            // when clamping.
            IsCleanable = message.IsCleanable;
            

            // Feeding each size back through its own setter applies the range for the new flag.
            // For example, a length of 2700 drops to 2500 when the flag turns off.
            SilencerLength = SilencerLength;
            SilencerWidth = SilencerWidth;

            return Task.FromResult(false);
        }
        public Task HandleAsync(IntegratedChanged message, CancellationToken cancellationToken)
        {
            // Stored first for the same reason as IsCleanable. The reassignments below then rerun
            // the height and width setters, which also raise their notifications.
            IsIntegrated = message.IsIntegrated;
          
            SilencerHeight = SilencerHeight;
            SilencerWidth = SilencerWidth;

            return Task.FromResult(false);
        }
        #endregion Interface implementations
    }
}
