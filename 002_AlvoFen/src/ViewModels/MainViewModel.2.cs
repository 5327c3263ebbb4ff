using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CalcSilence;
using CalcSilence.Enums;
using CalcSilence.SilencerParameters;
using CalcSilence.SilencersModels;
using CalcSilence.SilencersSelectors;
using Caliburn.Micro;
using AlvoFen.Events;
using AlvoFen.HelperClasses;
using AlvoFen.Interfaces;
using AlvoFen.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Exported as the IShell through MEF. Its dependencies arrive through the
    /// ImportingConstructor.
    /// </summary>
    [Export(typeof(IShell))]
    internal class MainViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>
    {
        internal static ResourceDictionary dict;
        private readonly IDialogCoordinator _dialogCoordinator;
        private IDimensions dimensionsView;
        private readonly IEventAggregator events;
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        private bool settingsFlyout;
        private bool historyFlyout;
        private bool toolsFlyout;
        private int stsWidth;
        private string stsCode;
        private int width;
        private int stsDecodedA;
        private int stsDecodedC;
        private double stsDecodedD;
        private int stsDecodedN;
        private bool inputTabIsSelected;
        private bool resultsTabIsSelected;
        private bool printoutTabIsSelected;
        private Visibility resultsTabVisibility;
        private Visibility printoutTabVisibility;
        internal static bool localUsers;
        private bool isActive;
        private string appHistory = Resources.ChangeLog;
        private IDimensions DimensionsSTSView { get; set; }
        private IDimensions DimensionsSLHSView { get; set; }
        private IDimensions DimensionsSLVSView { get; set; }
        private IDimensions DimensionsSPSView { get; set; }
        private IDimensions DimensionsAGSView { get; set; }
        private IDimensions DimensionsAVGSView { get; set; }
        private IDimensions DimensionsALGSView { get; set; }
        private IDimensions DimensionsASGSView { get; set; }
        private IDimensions DimensionsAVSGSView { get; set; }

        public IDimensions DimensionsView
        {
            get { return dimensionsView; }
            private set
            {
                dimensionsView = value;
                NotifyOfPropertyChange(() => DimensionsView);
            }
        }

        public UsageDataViewModel UsageDataView { get; private set; }
        public SilencerTypeViewModel SilencerTypeView { get; private set; }
        public IntegratedSilencerViewModel IntegratedSilencerView { get; private set; }
        public ResultsViewModel ResultsView { get; private set; }
        public ProjectInfoViewModel ProjectInfoView { get; private set; }
        public PriceViewModel PriceView { get; private set; }
        public OptionsSTSViewModel OptionsSTSView { get; private set; }

        [ImportingConstructor]
        public MainViewModel(IEventAggregator events, IDialogCoordinator dialogCoordinator, IWindowManager windowManager)
        {
            // Merged dictionary 0 is treated as the language dictionary. SetLanguage(string) swaps
            // its Source, and dict is re-read from the same slot afterwards.
            dict = Application.Current.Resources.MergedDictionaries[0];
            this.events = events;
            // Subscribes before the child view models are built, so this handler is registered
            // first.
            events.SubscribeOnPublishedThread(this);
            _dialogCoordinator = dialogCoordinator;

            UsageDataView = new UsageDataViewModel(events);
            SilencerTypeView = new SilencerTypeViewModel(events);
            DimensionsSTSView = new DimensionsSTSViewModel(events);
            OptionsSTSView = new OptionsSTSViewModel(events);
            IntegratedSilencerView = new IntegratedSilencerViewModel(windowManager, events);
            DimensionsSLHSView = new DimensionsSLHSViewModel(events);
            DimensionsSLVSView = new DimensionsSLVSViewModel(events);
            DimensionsSPSView = new DimensionsSPSViewModel(events);
            DimensionsAGSView = new DimensionsAGSViewModel(events);
            DimensionsAVGSView = new DimensionsAVGSViewModel(events);
            DimensionsALGSView = new DimensionsALGSViewModel(events);
            DimensionsASGSView = new DimensionsASGSViewModel(events);
            DimensionsAVSGSView = new DimensionsAVSGSViewModel(events);
            // Starts on the STS dimensions, so DimensionsView is set before any
            // SilencerModelChanged message arrives.
            DimensionsView = DimensionsSTSView;
            ResultsView = new ResultsViewModel(events);
            ProjectInfoView = new ProjectInfoViewModel();
            PriceView = new PriceViewModel(events);

            SetLanguage();

            // Setting this flag hides the results and printout tabs at start-up.
            InputTabIsSelected = true;
        }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OpenFile()
        {
        }

        public void SaveFile()
        {
        }

        public void OpenHelp()
        {
            if (File.Exists("Help.pdf"))
            {
                Process.Start("Help.pdf");
            }
        }

        public void ShowInstructions()
        {
            // A path shorter than seven characters, or a failing Process.Start, is swallowed here.
            // Any code other than EN, LT or RU opens nothing.
            try
            {
                // The language code is read from the current dictionary's file name. It is the two
                // characters just before ".xaml": "..\Resources\Languages\EN.xaml" ends in
                // "EN.xaml", so Substring(Length - 7, 2) gives "EN". This only works when
                // dictionary files are named with a two-letter code plus ".xaml".
                string language = dict.Source.OriginalString.Substring(dict.Source.OriginalString.Length - 7, 2);
                if (language == "EN")
                {
                    Process.Start("InstrukcijaEN.pdf");
                }
                else if (language == "LT")
                {
                    Process.Start("InstrukcijaLT.pdf");
                }
                else if (language == "RU")
                {
                    Process.Start("InstrukcijaRU.pdf");
                }
            }
            catch (Exception)
            {
            }
        }

        public void ShowHistory()
        {
            HistoryFlyout = !HistoryFlyout;
        }

        public void OpenTools()
        {
            ToolsFlyout = !ToolsFlyout;
        }

        public void SetLanguage(string language)
        {
            // Only slot 0 is replaced. The language name must match a file in Resources\Languages,
            // because the Uri is built by plain concatenation.
            Application.Current.Resources.MergedDictionaries[0].Source =
                new Uri(@"..\Resources\Languages\" + language + ".xaml", UriKind.Relative);
            SetLanguage();
        }

        public string AppVersion
        {
            get
            {
                // The version is read from the file of the executing assembly on every get.
                string runningPath = Assembly.GetExecutingAssembly().Location;
                FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(runningPath);
                return fvInfo.ProductVersion;
            }
        }

        public string AppHistory
        {
            // The getter always returns the resource text. Values assigned through the setter are
            // stored and notified but never read back.
            get { return Resources.ChangeLog; }
            set
            {
                appHistory = value;
                NotifyOfPropertyChange(() => AppHistory);
            }
        }

        public void SetSettings()
        {
            SettingsFlyout = !SettingsFlyout;
        }

        public bool SettingsFlyout
        {
            get { return settingsFlyout; }
            set
            {
                settingsFlyout = value;
                NotifyOfPropertyChange(() => SettingsFlyout);
            }
        }

        public bool HistoryFlyout
        {
            get { return historyFlyout; }
            set
            {
                historyFlyout = value;
                NotifyOfPropertyChange(() => HistoryFlyout);
            }
        }

        public bool ToolsFlyout
        {
            get { return toolsFlyout; }
            set
            {
                toolsFlyout = value;
                NotifyOfPropertyChange(() => ToolsFlyout);
            }
        }

        public int StsWidth
        {
            get { return stsWidth; }
            set
            {
                stsWidth = value;
                DecodeSts();
                NotifyOfPropertyChange(() => StsWidth);
            }
        }

        public string StsCode
        {
            get { return stsCode; }
            set
            {
                stsCode = value;
                DecodeSts();
                NotifyOfPropertyChange(() => StsCode);
            }
        }
        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                DecodeSts();
                NotifyOfPropertyChange(() => Width);
            }
        }

        public int StsDecodedA
        {
            get { return stsDecodedA; }
            set
            {
                stsDecodedA = value;
                NotifyOfPropertyChange(() => StsDecodedA);
            }
        }

        public int StsDecodedC
        {
            get { return stsDecodedC; }
            set
            {
                stsDecodedC = value;
                NotifyOfPropertyChange(() => StsDecodedC);
            }
        }

        public double StsDecodedD
        {
            get { return stsDecodedD; }
            set
            {
                stsDecodedD = value;
                NotifyOfPropertyChange(() => StsDecodedD);
            }
        }

        public int StsDecodedN
        {
            get { return stsDecodedN; }
            set
            {
                stsDecodedN = value;
                NotifyOfPropertyChange(() => StsDecodedN);
            }
        }

        /// <summary>
        /// Recomputes the four decoded values from the current code and width.
        /// </summary>
        private void DecodeSts()
        {
            // This runs from the StsWidth, StsCode and Width setters, so StsCode must already hold
            // a string whenever any of them is set. The four tuple items map in order to A, C, D
            // and N.
            var stsParams = SilencerSTS.Decode(StsCode.ToUpper(), Width);
            StsDecodedA = stsParams.Item1;
            StsDecodedC = stsParams.Item2;
            StsDecodedD = stsParams.Item3;
            StsDecodedN = stsParams.Item4;
        }

        public bool InputTabIsSelected
        {
            get { return inputTabIsSelected; }
            set
            {
                inputTabIsSelected = value;
                NotifyOfPropertyChange(() => InputTabIsSelected);
                // Selecting the input tab hides both later tabs. Going back to input therefore
                // forces the user through ShowResults again before results or printout can be
                // reached.
                if (value)
                {
                    ResultsTabVisibility = Visibility.Hidden;
                    PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }
        public bool ResultsTabIsSelected
        {
            get { return resultsTabIsSelected; }
            set
            {
                resultsTabIsSelected = value;
                NotifyOfPropertyChange(() => ResultsTabIsSelected);
                // Selecting results hides the printout tab. The printout only becomes visible
                // again through ShowPrintout.
                if (value)
                {
                    ResultsTabVisibility = Visibility.Visible;
                    PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }
        public bool PrintoutTabIsSelected
        {
            get { return printoutTabIsSelected; }
            set
            {
                // The price is published before the flag is stored and notified, so PriceChanged
                // subscribers already have the current selection's price when the printout tab
                // appears.
                if (value)
                {
                    PublishPriceChanged();
                }
                printoutTabIsSelected = value;
                NotifyOfPropertyChange(() => PrintoutTabIsSelected);
                // Selecting the printout does not touch ResultsTabVisibility, so the results tab
                // stays reachable from the printout.
                if (value)
                {
                    PrintoutTabVisibility = Visibility.Visible;
                }
            }
        }
        public Visibility ResultsTabVisibility
        {
            get { return resultsTabVisibility; }
            set
            {
                resultsTabVisibility = value;
                NotifyOfPropertyChange(() => ResultsTabVisibility);
            }
        }
        public Visibility PrintoutTabVisibility
        {
            get { return printoutTabVisibility; }
            set
            {
                printoutTabVisibility = value;
                NotifyOfPropertyChange(() => PrintoutTabVisibility);
            }
        }

        public static bool LocalUsers
        {
            get { return localUsers; }
            set
            {
                localUsers = value;
                NotifyStaticPropertyChanged("LocalUsers");
            }
        }

        public void ShowResults()
        {
            var check = CheckInputData();
            // Any non-zero result means CheckInputData has already shown its own error message, so
            // this returns quietly.
            if (check != 0)
            {
                return;
            }

            SilencerSelector selector;
            SilencerParameters parameters;
            int width;
            int length;
            int suppressElemW;
            int elementWidth;
            int suppressElemCount;
            int elementsCount;
            int height;
            int throatDiameter;

            switch (SilencerTypeView.SelectedSilencerModel)
            {
                case SilencerModel.SilencerAGS:
                    throatDiameter = ((DimensionsAGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    // When DiameterType is mode 0, a fixed value replaces the selected diameter as
                    // the first argument. The selected diameter is still passed separately as
                    // throatDiameter. The same pattern, mode 0 giving a fixed value and otherwise
                    // the selection, repeats for every dimension below.
                    var diameter = (int)((DimensionsAGSViewModel)DimensionsView).DiameterType == 0 ? 100 : ((DimensionsAGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAGSViewModel)DimensionsView).SelectedSilencerLength;
                    // Length mode 0 gives a fixed length of 600, while the selected length is
                    // still passed as the second length argument.
                    var silLength = (int)((DimensionsAGSViewModel)DimensionsView).LengthType == 0 ? 600 : ((DimensionsAGSViewModel)DimensionsView).SelectedSilencerLength;

                    parameters = new ParametersAGS(diameter,
                        throatDiameter,
                        silLength,
                        length,
                        50,
                        100);

                    selector = new SilencerSelectorAGS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };

                    break;
                case SilencerModel.SilencerALGS:
                    throatDiameter = ((DimensionsALGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    parameters = new ParametersALGS((int)((DimensionsALGSViewModel)DimensionsView).DiameterType == 0 ? 100 : ((DimensionsALGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter,
                        throatDiameter,
                        50,
                        100);

                    selector = new SilencerSelectorALGS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerASGS:
                    throatDiameter = ((DimensionsASGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    var diameterASGS = (int)((DimensionsASGSViewModel)DimensionsView).DiameterType == 0 ? 100 : ((DimensionsASGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsASGSViewModel)DimensionsView).SelectedSilencerLength;
                    silLength = (int)((DimensionsASGSViewModel)DimensionsView).LengthType == 0 ? 600 : ((DimensionsASGSViewModel)DimensionsView).SelectedSilencerLength;

                    parameters = new ParametersASGS(diameterASGS,
                        throatDiameter,
                        silLength,
                        length,
                        140,
                        730,
                        200,
                        830);

                    selector = new SilencerSelectorASGS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerAVGS:
                    throatDiameter = ((DimensionsAVGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    // The AVGS and AVSGS fixed fallbacks (315 and 900) differ from those used for
                    // AGS and ASGS.
                    var diameterAVGS = (int)((DimensionsAVGSViewModel)DimensionsView).DiameterType == 0 ? 315 : ((DimensionsAVGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAVGSViewModel)DimensionsView).SelectedSilencerLength;
                    silLength = (int)((DimensionsAVGSViewModel)DimensionsView).LengthType == 0 ? 900 : ((DimensionsAVGSViewModel)DimensionsView).SelectedSilencerLength;

                    parameters = new ParametersAVGS(diameterAVGS,
                        throatDiameter,
                        silLength,
                        length);

                    selector = new SilencerSelectorAVGS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerAVSGS:
                    throatDiameter = ((DimensionsAVSGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    var diameterAVSGS = (int)((DimensionsAVSGSViewModel)DimensionsView).DiameterType == 0 ? 315 : ((DimensionsAVSGSViewModel)DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAVSGSViewModel)DimensionsView).SelectedSilencerLength;
                    silLength = (int)((DimensionsAVSGSViewModel)DimensionsView).LengthType == 0 ? 900 : ((DimensionsAVSGSViewModel)DimensionsView).SelectedSilencerLength;

                    parameters = new ParametersAVSGS(diameterAVSGS,
                        throatDiameter,
                        silLength,
                        length);

                    selector = new SilencerSelectorAVSGS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerSLHS:
                    width = ((DimensionsSLHSViewModel)DimensionsView).SilencerWidth;
                    var silencerWidthSLHS = (int)((DimensionsSLHSViewModel)DimensionsView).WidthType == 0 ? 200 : ((DimensionsSLHSViewModel)DimensionsView).SilencerWidth;
                    height = ((DimensionsSLHSViewModel)DimensionsView).SilencerHeight;
                    var silencerHeight = (int)((DimensionsSLHSViewModel)DimensionsView).HeightType == 0 ? 200 : ((DimensionsSLHSViewModel)DimensionsView).SilencerHeight;

                    parameters = new ParametersSLHS(silencerWidthSLHS,
                        width,
                        silencerHeight,
                        height,
                        100,
                        200,
                        1,
                        0,
                        (CasingMaterial)OptionsSTSView.SelectedSplitterMetalIndex,
                        (SuppElementMaterial)OptionsSTSView.SelectedSplitterStuffingIndex);

                    selector = new SilencerSelectorSLHS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerSLVS:
                    width = ((DimensionsSLVSViewModel)DimensionsView).SilencerWidth;
                    var silencerWidthSLVS = (int)((DimensionsSLVSViewModel)DimensionsView).WidthType == 0 ? 200 : ((DimensionsSLVSViewModel)DimensionsView).SilencerWidth;
                    height = ((DimensionsSLVSViewModel)DimensionsView).SilencerHeight;
                    var silencerHeightSLVS = (int)((DimensionsSLVSViewModel)DimensionsView).HeightType == 0 ? 200 : ((DimensionsSLVSViewModel)DimensionsView).SilencerHeight;

                    parameters = new ParametersSLVS(silencerWidthSLVS,
                        width,
                        silencerHeightSLVS,
                        height,
                        100,
                        200,
                        1,
                        0,
                        (CasingMaterial)OptionsSTSView.SelectedSplitterMetalIndex,
                        (SuppElementMaterial)OptionsSTSView.SelectedSplitterStuffingIndex);

                    selector = new SilencerSelectorSLVS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerSPS:
                    width = ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerWidth;
                    // SPS width mode 0 takes the smallest width on offer rather than a fixed
                    // constant. The SilencerWidth list must therefore be non-empty, or Min()
                    // throws.
                    int silencerWidth = (int)((DimensionsSPSViewModel)DimensionsView).WidthType == 0 ? ((DimensionsSPSViewModel)DimensionsView).SilencerWidth.Min() : ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerWidth;
                    height = ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerHeight;
                    var silencerHeightSPS = (int)((DimensionsSPSViewModel)DimensionsView).HeightType == 0 ? 150 : ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerHeight;
                    length = ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerLength;
                    var silencerLength = (int)((DimensionsSPSViewModel)DimensionsView).LengthType == 0 ? 650 : ((DimensionsSPSViewModel)DimensionsView).SelectedSilencerLength;

                    parameters = new ParametersSPS(silencerWidth,
                        width,
                        silencerHeightSPS,
                        height,
                        silencerLength,
                        length);

                    // MaxPressure 80 is set only for SPS and STS. The other selectors keep their
                    // own default.
                    selector = new SilencerSelectorSPS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MaxPressure = 80,
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                case SilencerModel.SilencerSTS:
                    width = ((DimensionsSTSViewModel)DimensionsView).SilencerWidth;
                    var silencerWidthSTS = (int)((DimensionsSTSViewModel)DimensionsView).WidthType == 0 ? 200 : ((DimensionsSTSViewModel)DimensionsView).SilencerWidth;
                    height = ((DimensionsSTSViewModel)DimensionsView).SilencerHeight;
                    var silencerHeightSTS = (int)((DimensionsSTSViewModel)DimensionsView).HeightType == 0 ? 200 : ((DimensionsSTSViewModel)DimensionsView).SilencerHeight;
                    length = ((DimensionsSTSViewModel)DimensionsView).SilencerLength;
                    // This is a nested conditional. Length mode 0 gives 500 when cleaning option
                    // index 0 is selected and 700 otherwise; any other length mode gives the
                    // selected length.
                    silLength = (int)((DimensionsSTSViewModel)DimensionsView).LengthType == 0 ? OptionsSTSView.SelectedCleaningOptionIndex == 0 ? 500 : 700 : ((DimensionsSTSViewModel)DimensionsView).SilencerLength;
                    // Element width mode 0 passes 100 and 200 as the pair. Otherwise the selected
                    // element width is passed for both.
                    if ((int)((DimensionsSTSViewModel)DimensionsView).SelectedElementWidth.Mode == 0)
                    {
                        suppressElemW = 100;
                        elementWidth = 200;
                    }
                    else
                    {
                        suppressElemW = ((DimensionsSTSViewModel)DimensionsView).SelectedSuppressElementWidth;
                        elementWidth = ((DimensionsSTSViewModel)DimensionsView).SelectedSuppressElementWidth;
                    }
                    // Count mode 0 passes 1 and 0. Otherwise the chosen count is passed for both.
                    if ((int)((DimensionsSTSViewModel)DimensionsView).SelectedElementsCount.Mode == 0)
                    {
                        suppressElemCount = 1;
                        elementsCount = 0;
                    }
                    else
                    {
                        suppressElemCount = ((DimensionsSTSViewModel)DimensionsView).SuppressElementsCount;
                        elementsCount = ((DimensionsSTSViewModel)DimensionsView).SuppressElementsCount;
                    }

                    parameters = new ParametersSTS(silencerWidthSTS,
                        width,
                        silencerHeightSTS,
                        height,
                        silLength,
                        length,
                        suppressElemW,
                        elementWidth,
                        suppressElemCount,
                        elementsCount,
                        OptionsSTSView.SelectedCleaningOptionIndex == 1,
                        (CasingMaterial)OptionsSTSView.SelectedSplitterMetalIndex,
                        (SuppElementMaterial)OptionsSTSView.SelectedSplitterStuffingIndex,
                        (CoatingMaterial)OptionsSTSView.SelectedSplitterCoatingIndex,
                        IntegratedSilencerView.IsIntegrated);

                    selector = new SilencerSelectorSTS(UsageDataView.AirFlowratems,
                        UsageDataView.LwInNotNull)
                    {
                        MaxPressure = 80,
                        MinAttenuations = UsageDataView.MinAttenuation.Select(s => s.GetValueOrDefault()).ToArray(),
                        MaxLwA = UsageDataView.MaxTotalLwA.GetValueOrDefault()
                    };
                    break;
                // A model with no case here produces no selector, and the method returns without
                // any message.
                default:
                    selector = null;
                    parameters = null;
                    break;
            }

            if (selector == null)
            {
                return;
            }

            // parameters is non-null here, because every case that sets a selector also sets
            // parameters.
            var silencers = selector.GetSilencersList(parameters);
            if (silencers.Count == 0)
            {
                // The dialog is not awaited. The method returns at once and the results tab is not
                // opened.
                _dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["NoSilencerFound"].ToString(), MessageDialogStyle.Affirmative, null);
                return;
            }
            // The list holds at most ten entries, cheapest first. OrderBy is stable, so models
            // with equal prices keep the selector's order.
            ResultsView.SilencersList = silencers.OrderBy(s => s.Price).Take(10).ToList();
            // Switching to the results tab also hides the printout tab through the setter.
            ResultsTabIsSelected = true;
        }

        private int CheckInputData()
        {
            // A single missing band level blocks selection. The selectors receive LwInNotNull,
            // which relies on this check.
            if (UsageDataView.LwIn.Contains(null))
            {
                _dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["MissingLwin"].ToString(), MessageDialogStyle.Affirmative, null);
                return 1;
            }

            // Airflow is required only for STS, SLHS, SLVS and SPS. The other models go on without
            // it, using AirFlowratems as the UsageDataView supplies it.
            if (!UsageDataView.AirFlowrate.HasValue)
            {
                if (SilencerTypeView.SelectedSilencerModel == SilencerModel.SilencerSTS ||
                    SilencerTypeView.SelectedSilencerModel == SilencerModel.SilencerSLHS ||
                    SilencerTypeView.SelectedSilencerModel == SilencerModel.SilencerSLVS ||
                    SilencerTypeView.SelectedSilencerModel == SilencerModel.SilencerSPS)
                {
                    _dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["MissingFlowrate"].ToString(), MessageDialogStyle.Affirmative, null);
                    return 1;
                }
            }

            return 0;
        }

        public void BackToInput()
        {
            InputTabIsSelected = true;
        }

        public void ShowPrintout()
        {
            // The price panel follows the static LocalUsers flag, which is shared by all
            // instances.
            PriceView.PriceVisibility = LocalUsers ? Visibility.Visible : Visibility.Hidden;
            PrintoutTabIsSelected = true;
            // The project date is taken each time the printout is shown, not when the PDF is
            // built.
            ProjectInfoView.ProjectDate = DateTime.Now;
        }

        public void BackToResults()
        {
            ResultsTabIsSelected = true;
        }

        public void ShowPrintoutPdf()
        {
            // IsActive is raised on the UI thread before the worker starts, so the busy indicator
            // is already on when the report begins.
            IsActive = true;
            // Two ThreadStart delegates are combined into one multicast delegate. On the worker
            // thread they run in order, so IsActive goes back to false only after Report.CreatePdf
            // has returned.
            var th = new Thread(new ThreadStart(() => Report.CreatePdf(ProjectInfoView, PriceView, ResultsView.SelectedSilencersList)) + new ThreadStart(() => IsActive = false)) { IsBackground = true };
            // The apartment state can only be set before Start. The PDF thread is made STA here,
            // and IsBackground lets the process exit while it is still running.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
        }


        public bool IsActive
        {
            get
            {
                return isActive;
            }

            set
            {
                isActive = value;
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        public void SetLanguage()
        {
            // The constructor calls this after events is assigned. The guard covers any call made
            // when no aggregator is present.
            if (events == null)
            {
                return;
            }

            // dict is refreshed before publishing, so LanguageChanged handlers read strings from
            // the new dictionary.
            dict = Application.Current.Resources.MergedDictionaries[0];

            // Published asynchronously on the UI thread, so handlers may run after this method
            // returns.
            events.PublishOnUIThreadAsync(new LanguageChanged());
            SettingsFlyout = false;
        }

        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {
            // A model with no case here leaves DimensionsView unchanged. ShowResults casts
            // DimensionsView to the type that matches the selected model, so these two switches
            // must stay in step.
            switch (message.SilencerModel)
            {
                case SilencerModel.SilencerAGS:
                    DimensionsView = DimensionsAGSView;
                    break;
                case SilencerModel.SilencerALGS:
                    DimensionsView = DimensionsALGSView;
                    break;
                case SilencerModel.SilencerASGS:
                    DimensionsView = DimensionsASGSView;
                    break;
                case SilencerModel.SilencerAVGS:
                    DimensionsView = DimensionsAVGSView;
                    break;
                case SilencerModel.SilencerAVSGS:
                    DimensionsView = DimensionsAVSGSView;
                    break;
                case SilencerModel.SilencerSLHS:
                    DimensionsView = DimensionsSLHSView;
                    break;
                case SilencerModel.SilencerSLVS:
                    DimensionsView = DimensionsSLVSView;
                    break;
                case SilencerModel.SilencerSPS:
                    DimensionsView = DimensionsSPSView;
                    break;
                case SilencerModel.SilencerSTS:
                    DimensionsView = DimensionsSTSView;
                    break;
                default:
                    break;
            }
            // The work is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private static void NotifyStaticPropertyChanged(string propertyName)
        {
            // Static properties have no instance, so the sender is null.
            if (StaticPropertyChanged != null)
                StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName));
        }

        public void PublishPriceChanged()
        {
            if (events == null)
            {
                return;
            }

            events.PublishOnUIThreadAsync(new PriceChanged
                                          {
                                              Price = ResultsView.SelectedSilencersList.Price
                                          });
        }
    }
}
