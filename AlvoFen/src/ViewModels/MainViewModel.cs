/*
 * Runs the main window of a silencer selection tool. The constructor builds every child view model
 * on one shared event aggregator and keeps one dimensions view model per silencer model;
 * HandleAsync swaps which one is shown when a SilencerModelChanged message arrives. ShowResults
 * turns the current inputs into CalcSilence parameters and a selector, then lists up to ten of the
 * cheapest error-free silencers. Projects round-trip through DataContractSerializer and
 * SilencerProjectSaver, with last.slop2 saved on close and reloaded at start. Registration and
 * locality are static flags raised through StaticPropertyChanged and set by the check that
 * OnLoaded starts.
 */
namespace AlvoFen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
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
    using AlvoFen.Models;
    using AlvoFen.Properties;

    using MahApps.Metro.Controls.Dialogs;

    using Microsoft.Win32;

    /// <inheritdoc />
    /// <summary>
    ///     Application main viewmodel.
    /// Exported as the IShell through MEF. Its dependencies arrive through the
    /// ImportingConstructor.
    /// </summary>
    [Export(typeof(IShell))]
    [DataContract]
    [KnownType(typeof(DimensionsSTSViewModel))]
    [KnownType(typeof(DimensionsSLHSViewModel))]
    [KnownType(typeof(DimensionsSLVSViewModel))]
    [KnownType(typeof(DimensionsSPSViewModel))]
    [KnownType(typeof(DimensionsAGSViewModel))]
    [KnownType(typeof(DimensionsAVGSViewModel))]
    [KnownType(typeof(DimensionsALGSViewModel))]
    [KnownType(typeof(DimensionsASTSViewModel))]
    [KnownType(typeof(DimensionsAVSGSViewModel))]
    internal class MainViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>
    {
        /// <summary>
        /// Static, so other classes share it. The constructor takes it from the first merged
        /// application dictionary, and SetLanguage takes it again after that dictionary's source is
        /// swapped, so key lookups such as dict["Error"] read the language currently loaded.
        /// ShowInstructions also slices its Source URI to find the language code.
        /// </summary>
        internal static ResourceDictionary dict;
        private readonly IDialogCoordinator _dialogCoordinator;

        /// <summary>
        /// Backing field of DimensionsView. In this class it is only assigned one of the nine
        /// per-model instances below, never a new object. Values typed into one model's dimensions
        /// therefore survive a switch to another model and back.
        /// </summary>
        private IDimensions dimensionsView;

        /// <summary>
        /// Set once in the constructor. An instance built by DataContractSerializer never runs that
        /// constructor, so this field is null there; SetLanguage and PublishPriceChanged test for
        /// that case.
        /// </summary>
        private readonly IEventAggregator events;

        /// <summary>
        /// Holds the code the user types for Register. It is sent encrypted to the registration
        /// service and, on success, becomes the first line of the profile file.
        /// </summary>
        private string regCode;
        /// <summary>
        /// The three flyout flags are toggled by SetSettings, ShowHistory and OpenTools.
        /// SetLanguage also closes the settings flyout.
        /// </summary>
        private bool settingsFlyout;
        private bool historyFlyout;
        private bool toolsFlyout;
        /// <summary>
        /// stsCode and width are the inputs of the STS decoder. Each of their setters reruns
        /// DecodeSts before notifying.
        /// </summary>
        private string stsCode;
        private int width;
        /// <summary>
        /// Results of DecodeSts, taken from the four items of the tuple that SilencerSTS.Decode
        /// returns, in order A, C, D, N.
        /// </summary>
        private int stsDecodedA;
        private int stsDecodedC;
        private double stsDecodedD;
        private int stsDecodedN;
        /// <summary>
        /// Each code-for-price setter recalculates its matching price field, so the price follows
        /// the code the user enters.
        /// </summary>
        private string silencerCodeForPrice;
        private double silencerPriceCalculated;
        private string curvedSilencerCodeForPrice;
        private double curvedSilencerPriceCalculated;
        /// <summary>
        /// The three tab flags drive the two visibility fields below. Selecting input hides both
        /// later tabs, and selecting results hides printout. Selecting printout only shows
        /// printout.
        /// </summary>
        private bool inputTabIsSelected;
        private bool resultsTabIsSelected;
        private bool printoutTabIsSelected;
        private Visibility resultsTabVisibility;
        private Visibility printoutTabVisibility;
        /// <summary>
        /// True while the background PDF report thread runs. The thread's second delegate clears
        /// it.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// One instance per silencer model, created once in the constructor and kept for the life
        /// of the window. NuskaitomFaila copies saved values into these, and HandleAsync chooses
        /// which of them DimensionsView points to. They carry no DataMember, so only the instance
        /// currently exposed as DimensionsView is saved.
        /// </summary>
        private IDimensions DimensionsSTSView { get; set; }
        private IDimensions DimensionsSLHSView { get; set; }
        private IDimensions DimensionsSLVSView { get; set; }
        private IDimensions DimensionsSPSView { get; set; }
        private IDimensions DimensionsAGSView { get; set; }
        private IDimensions DimensionsAVGSView { get; set; }
        private IDimensions DimensionsALGSView { get; set; }
        private IDimensions DimensionsASTSView { get; set; }
        private IDimensions DimensionsAVSGSView { get; set; }

        /// <summary>
        /// Saved as its concrete dimensions type, which is why the class lists all nine dimensions
        /// view models as KnownType. NuskaitomFaila casts it back according to the saved silencer
        /// model. The private setter raises the change so the dimensions area rebinds when
        /// HandleAsync swaps models.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public IDimensions DimensionsView
        {
            get => this.dimensionsView;

            private set
            {
                this.dimensionsView = value;
                this.NotifyOfPropertyChange(() => this.DimensionsView);
            }
        }

        /// <summary>
        /// The Order values fix the element order in a saved project: usage data 0, silencer type
        /// 1, STS options 2, integrated silencer 3, dimensions 4. EmitDefaultValue false leaves out
        /// null members.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public UsageDataViewModel UsageDataView { get; private set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public SilencerTypeViewModel SilencerTypeView { get; private set; }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public IntegratedSilencerViewModel IntegratedSilencerView { get; private set; }

        /// <summary>
        /// ResultsView, ProjectInfoView, PriceView and RevitView carry no DataMember, so they are
        /// not part of a saved project. After a load they keep whatever they held before.
        /// </summary>
        public ResultsViewModel ResultsView { get; private set; }

        public ProjectInfoViewModel ProjectInfoView { get; private set; }

        public PriceViewModel PriceView { get; private set; }

        public RevitViewModel RevitView { get; private set; }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public OptionsSTSViewModel OptionsSTSView { get; private set; }

        /// <summary>
        /// Holds the task OnLoaded starts so that CheckRegistration begins on a pool thread instead
        /// of the UI thread.
        /// </summary>
        private static Task CheckRegistrationTask;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MainViewModel" /> class.
        /// </summary>
        /// <param name="events">Event aggregator.</param>
        /// <param name="dialogCoordinator">Dialog coordinator.</param>
        /// <param name="windowManager">Window manager.</param>
        [ImportingConstructor]
        public MainViewModel(IEventAggregator events, IDialogCoordinator dialogCoordinator, IWindowManager windowManager)
        {
            // Comes first because later steps, including the error dialog in NuskaitomFaila, read
            // their message texts from dict.
            dict = Application.Current.Resources.MergedDictionaries[0];
            this.events = events;
            // With SubscribeOnPublishedThread, HandleAsync runs on whichever thread publishes a
            // SilencerModelChanged message.
            events.SubscribeOnPublishedThread(this);
            this._dialogCoordinator = dialogCoordinator;
            // Every child view model receives the same aggregator as this class, so they all
            // publish and subscribe on one channel. IntegratedSilencerView also gets the window
            // manager.
            this.UsageDataView = new UsageDataViewModel(events);
            this.SilencerTypeView = new SilencerTypeViewModel(events);
            this.DimensionsSTSView = new DimensionsSTSViewModel(events);
            this.OptionsSTSView = new OptionsSTSViewModel(events);
            this.IntegratedSilencerView = new IntegratedSilencerViewModel(windowManager, events);
            this.DimensionsSLHSView = new DimensionsSLHSViewModel(events);
            this.DimensionsSLVSView = new DimensionsSLVSViewModel(events);
            this.DimensionsSPSView = new DimensionsSPSViewModel(events);
            this.DimensionsAGSView = new DimensionsAGSViewModel(events);
            this.DimensionsAVGSView = new DimensionsAVGSViewModel(events);
            this.DimensionsALGSView = new DimensionsALGSViewModel(events);
            this.DimensionsASTSView = new DimensionsASTSViewModel(events);
            this.DimensionsAVSGSView = new DimensionsAVSGSViewModel(events);
            // STS is the dimensions view shown at start, until a SilencerModelChanged message
            // selects another model.
            this.DimensionsView = this.DimensionsSTSView;
            this.ResultsView = new ResultsViewModel(events);
            this.ProjectInfoView = new ProjectInfoViewModel(events);
            this.PriceView = new PriceViewModel(events);
            this.RevitView = new RevitViewModel(events);
            // Runs after all child view models exist and after events is set, which SetLanguage
            // needs so that it does not return early. It reloads the stored language file,
            // publishes LanguageChanged and saves the setting again.
            this.SetLanguage(Settings.Default.Language);
            // Setting this to true through the property also hides the results and printout tabs.
            this.InputTabIsSelected = true;
            // The first command-line argument after the executable path is read as a project file.
            // Without one, the auto-saved last.slop2 beside the executable is loaded.
            // NuskaitomFaila returns quietly for a missing file, so a first run keeps the
            // defaults.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                this.NuskaitomFaila(Environment.GetCommandLineArgs()[1]);
            }
            else
            {
                this.NuskaitomFaila(AppDomain.CurrentDomain.BaseDirectory + "last.slop2");
            }

            // Cleared at every start. In this class nothing sets it back to true, and it is not
            // part of a saved project.
            DontCodeStsSilencers = false;
        }

        /// <summary>
        ///     Saves data when closing.
        /// </summary>
        public void OnClose(CancelEventArgs b)
        {
            // Auto-saves the whole state to last.slop2 beside the executable, the same path the
            // constructor reads at the next start. The CancelEventArgs is not used, so this method
            // never cancels the close. A write failure is not caught here.
            this.IssaugomFaila(AppDomain.CurrentDomain.BaseDirectory + "last.slop2");
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Started from the loaded event, so the window appears before the ping and the web
            // requests of the registration check run.
            CheckRegistrationTask = Task.Run(() => this.CheckRegistration());
        }

        /// <summary>
        ///     Open file.
        /// </summary>
        public void OpenFile()
        {
            // The dialog opens on a fresh instance each time. Only .slop2 files are offered.
            var openFileDialog = new OpenFileDialog
            {
                Filter = "AlvoFen Files|*.slop2",
                Title = "Open AlvoFen project",
                RestoreDirectory = true,
            };
            var result = openFileDialog.ShowDialog();
            // ShowDialog returns null or false when the dialog is dismissed, and GetValueOrDefault
            // turns null into false, so only a confirmed, non-empty file name is read.
            if (result.GetValueOrDefault() && openFileDialog.FileName != string.Empty)
            {
                this.NuskaitomFaila(openFileDialog.FileName);
            }

            // Runs whether or not a file was chosen. It puts the current directory back to the
            // program folder, against which the relative Help.pdf and instruction PDF names are
            // resolved.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        ///     Read saved file.
        /// </summary>
        /// <param name="failas">File name.</param>
        private void NuskaitomFaila(string failas)
        {
            // A missing file is not an error, because the constructor calls this with last.slop2
            // even on a first run.
            if (!File.Exists(failas))
                return;

            try
            {
                // Deserializes a whole SilencerProjectSaver, whose MainViewModel is a separate
                // instance that DataContractSerializer fills without running any constructor.
                // Values are copied from it field by field into this live instance instead of
                // replacing the child view models, so existing bindings keep pointing at the same
                // objects.
                var serializer = new DataContractSerializer(typeof(SilencerProjectSaver));
                SilencerProjectSaver savedProject;
                using (Stream stream = File.OpenRead(failas))
                {
                    savedProject = (SilencerProjectSaver)serializer.ReadObject(stream);
                }

                // Without the slaptas setting, the integrated flag read from the file is cleared
                // before copying, so the integrated section below is skipped for such users.
                if (!Settings.Default.slaptas)
                {
                    savedProject.MainViewModel.IntegratedSilencerView.IsIntegrated = false;
                }

                // Usage data is copied first. In the loop, LwIn and SuppInput are copied entry by
                // entry over indexes 0 to 7 into the existing collections rather than replacing
                // them.
                this.UsageDataView.SelectedFlowDimensionIndex = savedProject.MainViewModel.UsageDataView.SelectedFlowDimensionIndex;
                this.UsageDataView.AirFlowrate = savedProject.MainViewModel.UsageDataView.AirFlowrate;
                this.UsageDataView.MaxAllowedPressure = savedProject.MainViewModel.UsageDataView.MaxAllowedPressure;
                this.UsageDataView.SelectedSilencerSetpointIndex = savedProject.MainViewModel.UsageDataView.SelectedSilencerSetpointIndex;
                for (var i = 0; i < 8; i++)
                {
                    this.UsageDataView.LwIn[i] = savedProject.MainViewModel.UsageDataView.LwIn[i];
                    this.UsageDataView.SuppInput[i] = savedProject.MainViewModel.UsageDataView.SuppInput[i];
                }

                this.UsageDataView.SuppInputTotalA = savedProject.MainViewModel.UsageDataView.SuppInputTotalA;
                this.SilencerTypeView.SelectedSilencerTypeIndex = savedProject.MainViewModel.SilencerTypeView.SelectedSilencerTypeIndex;
                // A project saved with type index 0 and model index 3 stops loading here. Usage
                // data and the type index are restored, while the model index, options, integrated
                // data and dimensions keep their current values.
                if (savedProject.MainViewModel.SilencerTypeView.SelectedSilencerTypeIndex == 0 && savedProject.MainViewModel.SilencerTypeView.SelectedSilencerModelIndex == 3)
                    return;
                this.SilencerTypeView.SelectedSilencerModelIndex = savedProject.MainViewModel.SilencerTypeView.SelectedSilencerModelIndex;
                // The four STS option indices are restored for every model, because SLHS and SLVS
                // also read the metal and stuffing indices in ShowResults.
                this.OptionsSTSView.SelectedCleaningOptionIndex = savedProject.MainViewModel.OptionsSTSView.SelectedCleaningOptionIndex;
                this.OptionsSTSView.SelectedSplitterMetalIndex = savedProject.MainViewModel.OptionsSTSView.SelectedSplitterMetalIndex;
                this.OptionsSTSView.SelectedSplitterStuffingIndex = savedProject.MainViewModel.OptionsSTSView.SelectedSplitterStuffingIndex;
                this.OptionsSTSView.SelectedSplitterCoatingIndex = savedProject.MainViewModel.OptionsSTSView.SelectedSplitterCoatingIndex;
                // IsDeserializing stays true for the whole copy into the integrated view and is
                // reset afterwards. Fan 1 levels are always copied; fan 2 levels and the three
                // element lists only when the second acoustic path was saved.
                if (savedProject.MainViewModel.IntegratedSilencerView.IsIntegrated)
                {
                    this.IntegratedSilencerView.IsDeserializing = true;
                    this.IntegratedSilencerView.IsIntegrated = true;
                    this.IntegratedSilencerView.InputPowerLevelsFan1 = savedProject.MainViewModel.IntegratedSilencerView.InputPowerLevelsFan1;
                    if (savedProject.MainViewModel.IntegratedSilencerView.AcoustPath2)
                    {
                        this.IntegratedSilencerView.AcoustPath2 = true;
                        this.IntegratedSilencerView.InputPowerLevelsFan2 = savedProject.MainViewModel.IntegratedSilencerView.InputPowerLevelsFan2;
                        // Add appends to the existing lists without clearing them first, so
                        // loading into a view that already holds elements adds the saved ones
                        // after them.
                        foreach (var element in savedProject.MainViewModel.IntegratedSilencerView.AhuElements1)
                        {
                            this.IntegratedSilencerView.AhuElements1.Add(element);
                        }

                        foreach (var element in savedProject.MainViewModel.IntegratedSilencerView.AhuElements2)
                        {
                            this.IntegratedSilencerView.AhuElements2.Add(element);
                        }

                        foreach (var element in savedProject.MainViewModel.IntegratedSilencerView.AhuElements3)
                        {
                            this.IntegratedSilencerView.AhuElements3.Add(element);
                        }
                    }

                    this.IntegratedSilencerView.IsDeserializing = false;
                }

                // Branches on the saved model, casts the saved DimensionsView to that model's
                // concrete type and copies into the matching per-model instance, not into whatever
                // DimensionsView currently shows. Within each case the index is set before the
                // value it goes with.
                switch (savedProject.MainViewModel.SilencerTypeView.SelectedSilencerModel)
                {
                    case SilencerModel.AGS:
                        // If the saved DimensionsView is not of the type this model implies, the
                        // cast throws InvalidCastException, and the catch below shows its message.
                        var savedAGS = (DimensionsAGSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedDiameterIndex = savedAGS.SelectedDiameterIndex;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedLengthIndex = savedAGS.SelectedLengthIndex;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedInsulationIndex = savedAGS.SelectedInsulationIndex;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedSilencerConnectionDiameter = savedAGS.SelectedSilencerConnectionDiameter;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedSilencerLength = savedAGS.SelectedSilencerLength;
                        ((DimensionsAGSViewModel)this.DimensionsAGSView).SelectedSilencerInsulation = savedAGS.SelectedSilencerInsulation;
                        break;
                    case SilencerModel.ALGS:
                        var savedALGS = (DimensionsALGSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsALGSViewModel)this.DimensionsALGSView).SelectedDiameterIndex = savedALGS.SelectedDiameterIndex;
                        ((DimensionsALGSViewModel)this.DimensionsALGSView).SelectedSilencerConnectionDiameter = savedALGS.SelectedSilencerConnectionDiameter;
                        break;
                    case SilencerModel.ASTS:
                        var savedASTS = (DimensionsASTSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsASTSViewModel)this.DimensionsASTSView).SelectedDiameterIndex = savedASTS.SelectedDiameterIndex;
                        ((DimensionsASTSViewModel)this.DimensionsASTSView).SelectedSilencerConnectionDiameter = savedASTS.SelectedSilencerConnectionDiameter;
                        ((DimensionsASTSViewModel)this.DimensionsASTSView).SelectedLengthIndex = savedASTS.SelectedLengthIndex;
                        ((DimensionsASTSViewModel)this.DimensionsASTSView).SelectedSilencerLength = savedASTS.SelectedSilencerLength;
                        break;
                    case SilencerModel.AVGS:
                        var savedAVGS = (DimensionsAVGSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsAVGSViewModel)this.DimensionsAVGSView).SelectedDiameterIndex = savedAVGS.SelectedDiameterIndex;
                        ((DimensionsAVGSViewModel)this.DimensionsAVGSView).SelectedSilencerConnectionDiameter = savedAVGS.SelectedSilencerConnectionDiameter;
                        ((DimensionsAVGSViewModel)this.DimensionsAVGSView).SelectedLengthIndex = savedAVGS.SelectedLengthIndex;
                        ((DimensionsAVGSViewModel)this.DimensionsAVGSView).SelectedSilencerLength = savedAVGS.SelectedSilencerLength;
                        break;
                    case SilencerModel.AVSGS:
                        var savedAVSGS = (DimensionsAVSGSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsAVSGSViewModel)this.DimensionsAVSGSView).SelectedDiameterIndex = savedAVSGS.SelectedDiameterIndex;
                        ((DimensionsAVSGSViewModel)this.DimensionsAVSGSView).SelectedSilencerConnectionDiameter = savedAVSGS.SelectedSilencerConnectionDiameter;
                        ((DimensionsAVSGSViewModel)this.DimensionsAVSGSView).SelectedLengthIndex = savedAVSGS.SelectedLengthIndex;
                        ((DimensionsAVSGSViewModel)this.DimensionsAVSGSView).SelectedSilencerLength = savedAVSGS.SelectedSilencerLength;
                        break;
                    case SilencerModel.SLHS:
                        var savedSLHS = (DimensionsSLHSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsSLHSViewModel)this.DimensionsSLHSView).SelectedWidthIndex = savedSLHS.SelectedWidthIndex;
                        ((DimensionsSLHSViewModel)this.DimensionsSLHSView).SilencerWidth = savedSLHS.SilencerWidth;
                        ((DimensionsSLHSViewModel)this.DimensionsSLHSView).SelectedHeightIndex = savedSLHS.SelectedHeightIndex;
                        ((DimensionsSLHSViewModel)this.DimensionsSLHSView).SilencerHeight = savedSLHS.SilencerHeight;
                        break;
                    case SilencerModel.SLVS:
                        var savedSLVS = (DimensionsSLVSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsSLVSViewModel)this.DimensionsSLVSView).SelectedWidthIndex = savedSLVS.SelectedWidthIndex;
                        ((DimensionsSLVSViewModel)this.DimensionsSLVSView).SilencerWidth = savedSLVS.SilencerWidth;
                        ((DimensionsSLVSViewModel)this.DimensionsSLVSView).SelectedHeightIndex = savedSLVS.SelectedHeightIndex;
                        ((DimensionsSLVSViewModel)this.DimensionsSLVSView).SilencerHeight = savedSLVS.SilencerHeight;
                        break;
                    case SilencerModel.SPS:
                        var savedSPS = (DimensionsSPSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedWidthIndex = savedSPS.SelectedWidthIndex;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedSilencerWidth = savedSPS.SelectedSilencerWidth;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedHeightIndex = savedSPS.SelectedHeightIndex;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedSilencerHeight = savedSPS.SelectedSilencerHeight;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedLengthIndex = savedSPS.SelectedLengthIndex;
                        ((DimensionsSPSViewModel)this.DimensionsSPSView).SelectedSilencerLength = savedSPS.SelectedSilencerLength;
                        break;
                    case SilencerModel.STS:
                        var savedSTS = (DimensionsSTSViewModel)savedProject.MainViewModel.DimensionsView;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedWidthIndex = savedSTS.SelectedWidthIndex;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SilencerWidth = savedSTS.SilencerWidth;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedHeightIndex = savedSTS.SelectedHeightIndex;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SilencerHeight = savedSTS.SilencerHeight;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedLengthIndex = savedSTS.SelectedLengthIndex;
                        ((DimensionsSTSViewModel)this.DimensionsSTSView).SilencerLength = savedSTS.SilencerLength;
                        // Element width and element count come from the file only when IsLocal is
                        // set. Otherwise they are forced to index 0, width 100, automatic count
                        // mode and zero suppressed elements. During the constructor's load,
                        // CheckLocality has not yet run from OnLoaded, so the static holds its
                        // earlier value, false unless set elsewhere.
                        if (IsLocal)
                        {
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedElementWidthIndex = savedSTS.SelectedElementWidthIndex;
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedSuppressElementWidth = savedSTS.SelectedSuppressElementWidth;
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedElementsCount = savedSTS.SelectedElementsCount;
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SuppressElementsCount = savedSTS.SuppressElementsCount;
                        }
                        else
                        {
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedElementWidthIndex = 0;
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedSuppressElementWidth = 100;
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SelectedElementsCount = new ElementsCountModel { Mode = Enums.ElementsCount.Auto };
                            ((DimensionsSTSViewModel)this.DimensionsSTSView).SuppressElementsCount = 0;
                        }

                        break;
                }

            }
            catch (Exception exception)
            {
                // Any failure in reading, casting or copying shows the exception text under the
                // localized error title. The dialog task is not awaited, and values copied before
                // the failure stay in place.
                this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), exception.Message);
            }
        }

        /// <summary>
        ///     Save file.
        /// </summary>
        public void SaveFile()
        {
            // Mirrors OpenFile: a confirmed, non-empty name is written, and the current directory
            // is then reset to the program folder.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "AlvoFen Files|*.slop2",
                Title = "Save AlvoFen project",
                RestoreDirectory = true,
            };
            var result = saveFileDialog.ShowDialog();
            if (result.GetValueOrDefault() && saveFileDialog.FileName != string.Empty)
            {
                this.IssaugomFaila(saveFileDialog.FileName);
            }

            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        ///     Writes file.
        /// </summary>
        /// <param name="filename"></param>
        private void IssaugomFaila(string filename)
        {
            // SilencerProjectSaver wraps this instance, and only the DataMember members are
            // written, in their Order. File.Create truncates an existing file, so saving over a
            // project replaces it. Exceptions are not caught here, so they reach OnClose or
            // SaveFile.
            var issaugomiamFaila = new SilencerProjectSaver(this);
            var serializer = new DataContractSerializer(typeof(SilencerProjectSaver));
            using (Stream stream = File.Create(filename))
            {
                serializer.WriteObject(stream, issaugomiamFaila);
            }
        }

        /// <summary>
        ///     Open help pdf file.
        /// </summary>
        public void OpenHelp()
        {
            // The relative name resolves against the current directory, which OpenFile and
            // SaveFile put back to the program folder. A missing file does nothing.
            if (File.Exists("Help.pdf"))
                Process.Start("Help.pdf");
        }

        /// <summary>
        ///     Open Instruction pdf file.
        /// </summary>
        public void ShowInstructions()
        {
            try
            {
                // Takes the two characters that start seven from the end of the dictionary source.
                // For ..\Resources\Languages\EN.xaml, the length minus 7 lands on E and gives EN.
                // A language file name must be two letters before .xaml for this to match; any
                // other code opens no PDF.
                var lang = dict.Source.OriginalString.Substring(dict.Source.OriginalString.Length - 7, 2);
                if (lang == "EN")
                {
                    Process.Start("InstrukcijaEN.pdf");
                }
                else if (lang == "LT")
                {
                    Process.Start("InstrukcijaLT.pdf");
                }
                else if (lang == "RU")
                {
                    Process.Start("InstrukcijaRU.pdf");
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        ///     Show history flyout.
        /// </summary>
        public void ShowHistory()
        {
            // Each call flips the flyout, so the same command opens and closes it.
            this.HistoryFlyout = !this.HistoryFlyout;
        }

        /// <summary>
        ///     Show tools flyout.
        /// </summary>
        public void OpenTools()
        {
            // Toggles the tools flyout in the same way ShowHistory toggles the history flyout.
            this.ToolsFlyout = !this.ToolsFlyout;
        }

        /// <summary>
        ///     Set application language.
        /// </summary>
        public void SetLanguage(string language)
        {
            // Swaps the source of the first merged dictionary to the chosen language file, which
            // is the same dictionary that dict and the instruction lookup read. The relative path
            // means the language name must match a file name in Resources\Languages.
            Application.Current.Resources.MergedDictionaries[0].Source = new Uri($@"..\Resources\Languages\{language}.xaml", UriKind.Relative);
            // Calls the parameterless overload, which refreshes dict, publishes LanguageChanged
            // and closes the settings flyout.
            this.SetLanguage();
            // Persisted so the constructor restores this language at the next start.
            Settings.Default.Language = language;
            Settings.Default.Save();
        }


        public void ClientManagement()
        {
            // UseShellExecute lets the address be started as a process, which opens it in the
            // default browser.
            var url = $"http://info.vendor.example/Slopintuvai/index.php";
            new System.Diagnostics.Process
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo(url)
                {
                    UseShellExecute = true
                }
            }.Start();
        }

        /// <summary>
        ///     Registers software.
        /// </summary>
        public async void Register()
        {
            // Register sends the typed code, the GlobVar.Value() result and the app version, each
            // encrypted with mykey, as form fields. It then reads a dash-separated reply whose
            // fifth field is a status number. Status 0 writes a new profile file beside the
            // executable, and every status ends in a dialog and a fresh CheckRegistration.
            var response = string.Empty;
            var mykey = "REGISTRATION-KEY-PLACEHOLDER";
            var regCode = RegCode;
            var software = GlobVar.Value();

            // The system proxy and the logged-on user's default credentials are used for both the
            // proxy and the server.
            using (var wb = new WebClient())
            {
                wb.Proxy = WebRequest.DefaultWebProxy;
                wb.Credentials = CredentialCache.DefaultCredentials;
                wb.Proxy.Credentials = CredentialCache.DefaultCredentials;
                var data = new NameValueCollection
                {
                    ["kodas"] = GlobVar.EncryptDecrypt(true, regCode, mykey),
                    ["vartotojoId"] = GlobVar.EncryptDecrypt(true, software, mykey),
                    ["versija"] = GlobVar.EncryptDecrypt(true, AppVersion, mykey),
                };

                var regaddress = "https://www.vendor.example/Update/Slopintuvai/Registracija2.php";
                try
                {
                    // A HEAD request with redirects turned off shows whether the address answers
                    // 302 Found. If it does, the POST is sent to the Location header instead.
                    // WebClient would otherwise follow the redirect itself and turn the POST into
                    // a GET.
                    var httpWebRequest = WebRequest.Create(regaddress) as HttpWebRequest;
                    httpWebRequest.AllowAutoRedirect = false;
                    httpWebRequest.Method = "HEAD";
                    if (httpWebRequest.GetResponse() is HttpWebResponse httpWebResponse)
                    {
                        httpWebResponse.Close();
                        if (httpWebResponse.StatusCode == HttpStatusCode.Found)
                        {
                            regaddress = httpWebResponse.GetResponseHeader("Location");
                        }
                    }

                    // Posts the three fields as form data and blocks until the whole reply
                    // arrives.
                    var result = wb.UploadValues(regaddress, "POST", data);
                    response = Encoding.UTF8.GetString(result);
                    // Every non-ASCII character is removed before decrypting. The reply key is the
                    // encrypted vartotojoId field passed back through EncryptDecrypt in decrypt
                    // mode with mykey.
                    response = Regex.Replace(response, @"[^\u0000-\u007F]", string.Empty);
                    response = GlobVar.EncryptDecrypt(false, response, GlobVar.EncryptDecrypt(false, data["vartotojoId"], mykey));
                }
                catch (Exception exception)
                {
                    // A network or server error ends the method after the dialog, and no profile
                    // is written.
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), exception.Message);
                    return;
                }
            }

            // A usable reply has exactly five dash-separated fields. Anything else, including an
            // empty reply that splits into one field, shows a fixed English error.
            var sp = response.Split(new[] { '-' });
            if (sp.Length != 5)
            {
                await this._dialogCoordinator.ShowMessageAsync(this, "Error", "Bad response from the server.");
                return;
            }

            // The fifth field picks the outcome: 0 registers, 1 to 5 map to localized messages,
            // and any other number to a generic message.
            int.TryParse(sp[4], out var serverResponse);

            string error;
            string message;

            // Profile files live in the folder of the process's main module, so they are found
            // even when the current directory is elsewhere.
            var exeDir = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            switch (serverResponse)
            {
                case 0:
                    string profile;
                    // Builds profile_<random>.ksreg by replacing the dot of a random file name
                    // with the second character of another random name. It repeats until no file
                    // with that name exists in the folder.
                    do
                    {
                        profile = "profile_" + Path.GetRandomFileName().Replace('.', Path.GetRandomFileName()[1]) + ".ksreg";
                    }
                    while (File.Exists(exeDir + "\\" + profile));

                    var stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine(regCode);
                    stringBuilder.AppendLine(software);
                    stringBuilder.AppendLine(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString());
                    stringBuilder.Append(sp[1]);
                    // The whole text is encrypted with mykey before it is written. The writer is
                    // closed before the stream.
                    var fs = new FileStream(exeDir + "\\" + profile, FileMode.Create);
                    var w = new StreamWriter(fs);
                    w.Write(GlobVar.EncryptDecrypt(true, stringBuilder.ToString(), mykey));
                    w.Close();
                    fs.Close();
                    error = dict["regCong"].ToString();
                    message = dict["regOk"].ToString();
                    break;
                case 1:
                    error = dict["Error"].ToString();
                    message = dict["regAlready"].ToString();
                    break;
                case 2:
                    error = dict["Error"].ToString();
                    message = dict["regDeactivated"].ToString();
                    break;
                case 3:
                    error = dict["Error"].ToString();
                    message = dict["regWrong"].ToString();
                    break;
                case 4:
                    error = dict["Error"].ToString();
                    message = dict["regUsed"].ToString();
                    break;
                case 5:
                    error = dict["Error"].ToString();
                    message = dict["regSomething"].ToString();
                    break;
                default:
                    error = dict["Error"].ToString();
                    message = "Something else goes wrong.";
                    break;
            }

            await this._dialogCoordinator.ShowMessageAsync(this, error, message);

            // Re-runs the check right after the dialog so that IsRegistered and
            // IsAllowedToSeeDecoder reflect the new profile or its absence. The call is not
            // awaited.
            this.CheckRegistration();
        }

        /// <summary>
        ///     Checks whether software is launched in the local network.
        /// </summary>
        internal async Task CheckLocality()
        {
            // Both flags are cleared first, so a failure, a timeout or an unexpected reply leaves
            // the program treated as not local. DimensionsSTSViewModel keeps its own static copy,
            // which is set together with this one.
            IsLocal = false;
            DimensionsSTSViewModel.IsLocal = false;

            using (var ping = new Ping())
            {
                try
                {
                    // Sends a ping with a 70 ms timeout to the host named here. The run counts as
                    // local only when the ping succeeds and the reply comes from the one fixed
                    // address compared below. Exceptions, such as a name that cannot be resolved,
                    // are ignored.
                    var reply = await ping.SendPingAsync("info.vendor.example", 70);
                    if (reply.Status == IPStatus.Success && reply.Address.ToString() == "192.168.10.15")
                    {
                        IsLocal = true;
                        DimensionsSTSViewModel.IsLocal = true;
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        ///     Check software registration.
        /// </summary>
        internal async void CheckRegistration()
        {
            // Awaited first so IsAllowedToSeeDecoder starts from the fresh IsLocal value. A local
            // run can therefore see the decoder without any registration.
            await CheckLocality();
            IsRegistered = false;
            IsAllowedToSeeDecoder = IsLocal;
            // Only the first profile_*.ksreg in the executable's folder is used. With none, the
            // method ends with IsRegistered false.
            var files = Directory.GetFiles(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "profile_*.ksreg", SearchOption.TopDirectoryOnly);
            string profile;
            if (files.Length != 0)
            {
                profile = files[0];
            }
            else
            {
                return;
            }

            var reader = new StreamReader(profile);
            var profilis = reader.ReadToEnd();
            reader.Close();
            const string mykey = "REGISTRATION-KEY-PLACEHOLDER";
            // Decrypts the profile with the same key Register used and splits it by line: 0 code,
            // 1 GlobVar.Value() at registration, 2 time, 3 the server field.
            var dekod = GlobVar.EncryptDecrypt(false, profilis, mykey);
            var dekodLines = dekod.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            if (GlobVar.Value() != dekodLines[1])
            {
                await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(),
                    "Program cannot identify you are running it from registered PC. Please contact your manager to reregister your program.");
                return;
            }

            // Set as soon as the local profile matches. The server answer below may clear it
            // again. If the server cannot be reached, the method returns with it still true.
            IsRegistered = true;
            var response = string.Empty;
            var regaddress = "https://www.vendor.example/Update/Slopintuvai/Registracija2.php";
            var httpWebRequest = WebRequest.Create(regaddress) as HttpWebRequest;
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = "HEAD";
            try
            {
                // The same HEAD-then-Location lookup as in Register, but awaited, so the pool
                // thread is not blocked.
                if (await httpWebRequest.GetResponseAsync() is HttpWebResponse httpWebResponse)
                {
                    httpWebResponse.Close();
                    if (httpWebResponse.StatusCode == HttpStatusCode.Found)
                    {
                        regaddress = httpWebResponse.GetResponseHeader("Location");
                    }
                }
            }
            catch (Exception)
            {
                return;
            }

            using (var wb = new WebClient())
            {
                wb.Proxy = WebRequest.DefaultWebProxy;
                wb.Credentials = CredentialCache.DefaultCredentials;
                wb.Proxy.Credentials = CredentialCache.DefaultCredentials;
                // Resends the code and value stored in the profile, not the RegCode property, so
                // this check needs no user input.
                var data = new NameValueCollection
                {
                    ["kodas"] = GlobVar.EncryptDecrypt(true, dekodLines[0], mykey),
                    ["vartotojoId"] = GlobVar.EncryptDecrypt(true, dekodLines[1], mykey),
                    ["versija"] = GlobVar.EncryptDecrypt(true, AppVersion, mykey),
                };
                try
                {
                    var result = wb.UploadValues(regaddress, "POST", data);
                    response = Encoding.UTF8.GetString(result);
                    response = Regex.Replace(response, @"[^\u0000-\u007F]", string.Empty);
                    response = GlobVar.EncryptDecrypt(false, response, GlobVar.EncryptDecrypt(false, data["vartotojoId"], mykey));
                }
                catch (Exception)
                {
                    return;
                }
            }

            // Replies without exactly five fields leave the state as set above.
            var split = response.Split(new[] { '-' });
            if (split.Length != 5) return;
            int.TryParse(split[4], out var serverResponse);
            switch (serverResponse)
            {
                // Status 1 rewrites the profile with the same code, value and server field but a
                // new timestamp, overwriting the file. A fourth reply field of "1" adds decoder
                // access on top of IsLocal through |=, so this branch never removes local access.
                case 1:
                    var stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine(dekodLines[0]);
                    stringBuilder.AppendLine(dekodLines[1]);
                    stringBuilder.AppendLine(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString());
                    stringBuilder.Append(dekodLines[3]);
                    var fs = new FileStream(profile, FileMode.Create);
                    var w = new StreamWriter(fs);
                    w.Write(GlobVar.EncryptDecrypt(true, stringBuilder.ToString(), mykey));
                    w.Close();
                    fs.Close();
                    IsRegistered = true;
                    IsAllowedToSeeDecoder |= (split[3] == "1");
                    break;
                // Statuses 2, 3 and 4 delete the profile, so the next start finds none and stays
                // unregistered until Register runs again. Status 5 keeps the file and clears the
                // flag only for this session.
                case 2:
                    File.Delete(profile);
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["regDeactivated"].ToString());
                    IsRegistered = false;
                    break;
                case 3:
                    File.Delete(profile);
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["regWrong"].ToString());
                    IsRegistered = false;
                    break;
                case 4:
                    File.Delete(profile);
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["regUsed"].ToString());
                    IsRegistered = false;
                    break;
                case 5:
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["regSomething"].ToString());
                    IsRegistered = false;
                    break;
                // Status 0 changes nothing, so IsRegistered stays true from the profile match.
                case 0:
                    break;
                default:
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), "Something else goes wrong.");
                    IsRegistered = false;
                    break;
            }
        }

        /// <summary>
        ///     Gets the version of a program.
        /// </summary>
        public static string AppVersion
        {
            get
            {
                // Reads ProductVersion from the executing assembly's file. This is the string both
                // registration calls send as versija.
                return FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductVersion;
            }
        }

        /// <summary>
        ///     Gets the history of a program.
        /// </summary>
        public string AppHistory => Resources.ChangeLog;

        /// <summary>
        ///     Gets or sets the registration code.
        /// </summary>
        public string RegCode
        {
            get => this.regCode;

            set
            {
                this.regCode = value;
                this.NotifyOfPropertyChange(() => this.RegCode);
            }
        }

        /// <summary>
        ///     Show settings flyout.
        /// </summary>
        public void SetSettings()
        {
            this.SettingsFlyout = !this.SettingsFlyout;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether settings flyout is visible.
        /// </summary>
        public bool SettingsFlyout
        {
            get => this.settingsFlyout;

            set
            {
                this.settingsFlyout = value;
                this.NotifyOfPropertyChange(() => this.SettingsFlyout);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether history flyout is visible.
        /// </summary>
        public bool HistoryFlyout
        {
            get => this.historyFlyout;

            set
            {
                this.historyFlyout = value;
                this.NotifyOfPropertyChange(() => this.HistoryFlyout);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether tools flyout is visible.
        /// </summary>
        public bool ToolsFlyout
        {
            get => this.toolsFlyout;

            set
            {
                this.toolsFlyout = value;
                this.NotifyOfPropertyChange(() => this.ToolsFlyout);
            }
        }

        /// <summary>
        ///     Gets or sets STS code.
        /// </summary>
        public string StsCode
        {
            get => this.stsCode;

            set
            {
                // The decoder runs before the notification, so bindings see the decoded values
                // updated before the code itself is reported as changed.
                this.stsCode = value;
                this.DecodeSts();
                this.NotifyOfPropertyChange(() => this.StsCode);
            }
        }

        /// <summary>
        ///     Gets or sets width.
        /// </summary>
        public int Width
        {
            // This width is a decoder input passed to SilencerSTS.Decode. It is not a window size,
            // and any change reruns the decoding.
            get => this.width;

            set
            {
                this.width = value;
                this.DecodeSts();
                this.NotifyOfPropertyChange(() => this.Width);
            }
        }

        /// <summary>
        ///     Gets or sets decoded STS attribute A.
        /// </summary>
        public int StsDecodedA
        {
            get => this.stsDecodedA;

            set
            {
                this.stsDecodedA = value;
                this.NotifyOfPropertyChange(() => this.StsDecodedA);
            }
        }

        /// <summary>
        ///     Gets or sets decoded STS attribute C.
        /// </summary>
        public int StsDecodedC
        {
            get => this.stsDecodedC;

            set
            {
                this.stsDecodedC = value;
                this.NotifyOfPropertyChange(() => this.StsDecodedC);
            }
        }

        /// <summary>
        ///     Gets or sets decoded STS attribute D.
        /// </summary>
        public double StsDecodedD
        {
            get => this.stsDecodedD;

            set
            {
                this.stsDecodedD = value;
                this.NotifyOfPropertyChange(() => this.StsDecodedD);
            }
        }

        /// <summary>
        ///     Gets or sets decoded STS attribute N.
        /// </summary>
        public int StsDecodedN
        {
            get => this.stsDecodedN;

            set
            {
                this.stsDecodedN = value;
                this.NotifyOfPropertyChange(() => this.StsDecodedN);
            }
        }

        /// <summary>
        ///     Returns values from the string.
        /// Recomputes the four decoded values from the current code and width.
        /// </summary>
        private void DecodeSts()
        {
            // Upper-cases the code, with a null code staying null through ?., and passes it with
            // Width to SilencerSTS.Decode. The four tuple items go to A, C, D and N in order.
            var decPar = SilencerSTS.Decode(this.StsCode?.ToUpper(), this.Width);
            this.StsDecodedA = decPar.Item1;
            this.StsDecodedC = decPar.Item2;
            this.StsDecodedD = decPar.Item3;
            this.StsDecodedN = decPar.Item4;
        }

        /// <summary>
        ///     Gets or sets silencer code which pricing showed.
        /// </summary>
        public string SilencerCodeForPrice
        {
            get => this.silencerCodeForPrice;

            set
            {
                // Storing the code triggers the price lookup, so the shown price follows each
                // edit.
                this.silencerCodeForPrice = value;
                this.CalculatePrice();
                this.NotifyOfPropertyChange(() => this.SilencerCodeForPrice);
            }
        }

        /// <summary>
        ///     Calcula silencer price.
        /// </summary>
        private void CalculatePrice()
        {
            // The price is first zeroed and then set from SilencerSTS.GetPrice, which raises two
            // change notifications.
            this.SilencerPriceCalculated = 0.0;
            this.SilencerPriceCalculated = SilencerSTS.GetPrice(this.SilencerCodeForPrice);
        }

        /// <summary>
        ///     Gets or sets STS silencer calculated price.
        /// </summary>
        public double SilencerPriceCalculated
        {
            get => this.silencerPriceCalculated;

            set
            {
                this.silencerPriceCalculated = value;
                this.NotifyOfPropertyChange(() => this.SilencerPriceCalculated);
            }
        }

        /// <summary>
        ///     Gets or sets silencer code which pricing showed.
        /// </summary>
        public string CurvedSilencerCodeForPrice
        {
            get => this.curvedSilencerCodeForPrice;

            set
            {
                // Same pattern as SilencerCodeForPrice, but CalculateCurvedPrice decides which
                // pricing class applies.
                this.curvedSilencerCodeForPrice = value;
                this.CalculateCurvedPrice();
                this.NotifyOfPropertyChange(() => this.CurvedSilencerCodeForPrice);
            }
        }

        /// <summary>
        ///     Calcula silencer price.
        /// </summary>
        private void CalculateCurvedPrice()
        {
            // Codes containing neither SLHS nor SLVS leave the price at 0. SLHS is tested first,
            // so a code containing both is priced as SLHS. The code must not be null, because
            // Contains is called on it.
            CurvedSilencerPriceCalculated = 0.0;
            if (CurvedSilencerCodeForPrice.Contains("SLHS"))
            {
                CurvedSilencerPriceCalculated = SilencerSLHS.GetPrice(CurvedSilencerCodeForPrice);
            }
            else if (CurvedSilencerCodeForPrice.Contains("SLVS"))
            {
                CurvedSilencerPriceCalculated = SilencerSLVS.GetPrice(CurvedSilencerCodeForPrice);
            }
        }

        /// <summary>
        ///     Gets or sets curved silencer calculated price.
        /// </summary>
        public double CurvedSilencerPriceCalculated
        {
            get => this.curvedSilencerPriceCalculated;

            set
            {
                this.curvedSilencerPriceCalculated = value;
                this.NotifyOfPropertyChange(() => this.CurvedSilencerPriceCalculated);
            }
        }

        /// <summary>
        ///     Gets shows if tab is selected.
        /// </summary>
        public bool InputTabIsSelected
        {
            get => this.inputTabIsSelected;

            set
            {
                // The flag is stored and notified whether true or false, but only true changes
                // visibility. Choosing input hides both later tabs, and in this class they come
                // back through ShowResults, BackToResults and ShowPrintout.
                this.inputTabIsSelected = value;
                this.NotifyOfPropertyChange(() => this.InputTabIsSelected);

                if (value)
                {
                    this.ResultsTabVisibility = Visibility.Hidden;
                    this.PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        ///     Gets shows if tab is selected.
        /// </summary>
        public bool ResultsTabIsSelected
        {
            get => this.resultsTabIsSelected;

            set
            {
                this.resultsTabIsSelected = value;
                this.NotifyOfPropertyChange(() => this.ResultsTabIsSelected);

                // Showing results hides the printout tab and makes the results tab visible.
                if (value)
                {
                    this.ResultsTabVisibility = Visibility.Visible;
                    this.PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        ///     Gets or sets shows if tab is selected.
        /// </summary>
        public bool PrintoutTabIsSelected
        {
            get => this.printoutTabIsSelected;

            set
            {
                // The PriceChanged message is queued before the flag changes and the printout tab
                // appears. It reads ResultsView.SelectedSilencersList for the price.
                if (value)
                {
                    this.PublishPriceChanged();
                }

                this.printoutTabIsSelected = value;
                this.NotifyOfPropertyChange(() => this.PrintoutTabIsSelected);

                // Printout leaves ResultsTabVisibility as it is, so the results tab stays visible
                // as well.
                if (value)
                {
                    this.PrintoutTabVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        ///     Gets or sets shows if results tab is visible.
        /// </summary>
        public Visibility ResultsTabVisibility
        {
            get => this.resultsTabVisibility;

            set
            {
                this.resultsTabVisibility = value;
                this.NotifyOfPropertyChange(() => this.ResultsTabVisibility);
            }
        }

        /// <summary>
        ///     Gets or sets shows if print window is visible.
        /// </summary>
        public Visibility PrintoutTabVisibility
        {
            get => this.printoutTabVisibility;

            set
            {
                this.printoutTabVisibility = value;
                this.NotifyOfPropertyChange(() => this.PrintoutTabVisibility);
            }
        }

        /// <summary>
        /// The static backing fields are internal, so other classes could assign them without
        /// raising StaticPropertyChanged. Only the public static properties notify.
        /// </summary>
        internal static bool isLocal;

        /// <summary>
        ///     Gets or sets a value indicating whether software is launched localy.
        /// </summary>
        public static bool IsLocal
        {
            // Static, so the value is shared by every instance, including the ones created by
            // deserialization. The setter raises StaticPropertyChanged for bindings on the static
            // property.
            get => isLocal;

            set
            {
                isLocal = value;
                NotifyStaticPropertyChanged("IsLocal");
            }
        }

        internal static bool isRegistered;

        /// <summary>
        ///     Gets or sets a value indicating whether software is registered.
        /// </summary>
        public static bool IsRegistered
        {
            // Set by the registration code of this class and read by ShowPrintout to decide
            // whether prices are shown.
            get => isRegistered;

            set
            {
                isRegistered = value;
                NotifyStaticPropertyChanged("IsRegistered");
            }
        }

        internal static bool isAllowedToSeeDecoder;

        /// <summary>
        ///     Gets or sets a value indicating whether decoder is visible to users.
        /// </summary>
        public static bool IsAllowedToSeeDecoder
        {
            // Starts from IsLocal in CheckRegistration and can be widened by the server's fourth
            // reply field.
            get => isAllowedToSeeDecoder;

            set
            {
                isAllowedToSeeDecoder = value;
                NotifyStaticPropertyChanged("IsAllowedToSeeDecoder");
            }
        }

        internal static bool dontCodeStsSilencers;

        /// <summary>
        ///     Gets or sets a value indicating whether STS silencers coding is disabled.
        /// </summary>
        public static bool DontCodeStsSilencers
        {
            get => dontCodeStsSilencers;

            set
            {
                dontCodeStsSilencers = value;
                NotifyStaticPropertyChanged("DontCodeStsSilencers");
            }
        }

        /// <summary>
        ///     Finds silencer.
        /// </summary>
        public async void ShowResults()
        {

            // Raises a change notification for MaxAllowedPressure on the usage data view before
            // validation runs.
            this.UsageDataView.NotifyOfPropertyChange(@"MaxAllowedPressure");

            var silencerSelector = default(SilencerSelector);
            var parameters = default(SilencerParameters);

            // CheckInputData shows its own dialog, so a non-zero code simply ends the search here.
            if (this.CheckInputData() != 0)
            {
                return;
            }

            // These locals are reused with different roles per model. Each pair takes a fixed
            // constant when its Type is 0 and the selected size otherwise. For example, AGS with
            // DiameterType 0 and connection 250 passes 100 and 250, and with another type passes
            // 250 and 250.
            int width, height, length, baseDiameter, connectionDiameter, baseHeight, baseLength;
            switch (this.SilencerTypeView.SelectedSilencerModel)
            {
                case SilencerModel.AGS:
                    connectionDiameter = ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    baseDiameter = (int)((DimensionsAGSViewModel)this.DimensionsView).DiameterType == 0
                        ? 100
                        : ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    baseHeight = (int)((DimensionsAGSViewModel)this.DimensionsView).LengthType == 0
                        ? 600
                        : ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    // For AGS and ALGS, height takes the selected insulation and width takes 50 or
                    // that same insulation, depending on InsulationType.
                    height = ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerInsulation;
                    width = (int)((DimensionsAGSViewModel)this.DimensionsView).InsulationType == 0
                        ? 50
                        : ((DimensionsAGSViewModel)this.DimensionsView).SelectedSilencerInsulation;
                    parameters = new ParametersAGS(baseDiameter, connectionDiameter, baseHeight, length, width, height);
                    // Every selector gets the flow rate, the LwInNotNull levels and the maximum
                    // allowed pressure. Missing minimum attenuations and a missing MaxTotalLwA
                    // become 0.
                    silencerSelector = new SilencerSelectorAGS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.ALGS:
                    connectionDiameter = ((DimensionsALGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    baseDiameter = (int)((DimensionsALGSViewModel)this.DimensionsView).DiameterType == 0
                        ? 100
                        : ((DimensionsALGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    height = ((DimensionsALGSViewModel)this.DimensionsView).SelectedSilencerInsulation;
                    width = (int)((DimensionsALGSViewModel)this.DimensionsView).InsulationType == 0
                        ? 50
                        : ((DimensionsALGSViewModel)this.DimensionsView).SelectedSilencerInsulation;
                    parameters = new ParametersALGS(baseDiameter, connectionDiameter, width, height);
                    silencerSelector = new SilencerSelectorALGS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.ASTS:
                    connectionDiameter = ((DimensionsASTSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    baseDiameter = (int)((DimensionsASTSViewModel)this.DimensionsView).DiameterType == 0
                        ? 100
                        : ((DimensionsASTSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsASTSViewModel)this.DimensionsView).SelectedSilencerLength;
                    baseHeight = (int)((DimensionsASTSViewModel)this.DimensionsView).LengthType == 0
                        ? 315
                        : ((DimensionsASTSViewModel)this.DimensionsView).SelectedSilencerLength;
                    parameters = new ParametersASTS(baseDiameter, connectionDiameter, baseHeight, length, 140, 730, 200, 830);
                    silencerSelector = new SilencerSelectorASTS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.AVGS:
                    connectionDiameter = ((DimensionsAVGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    baseDiameter = (int)((DimensionsAVGSViewModel)this.DimensionsView).DiameterType == 0
                        ? 315
                        : ((DimensionsAVGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAVGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    baseHeight = (int)((DimensionsAVGSViewModel)this.DimensionsView).LengthType == 0
                        ? 900
                        : ((DimensionsAVGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    parameters = new ParametersAVGS(baseDiameter, connectionDiameter, baseHeight, length);
                    silencerSelector = new SilencerSelectorAVGS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.AVSGS:
                    connectionDiameter = ((DimensionsAVSGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    baseDiameter = (int)((DimensionsAVSGSViewModel)this.DimensionsView).DiameterType == 0
                        ? 315
                        : ((DimensionsAVSGSViewModel)this.DimensionsView).SelectedSilencerConnectionDiameter;
                    length = ((DimensionsAVSGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    baseHeight = (int)((DimensionsAVSGSViewModel)this.DimensionsView).LengthType == 0
                        ? 900
                        : ((DimensionsAVSGSViewModel)this.DimensionsView).SelectedSilencerLength;
                    parameters = new ParametersAVSGS(baseDiameter, connectionDiameter, baseHeight, length);
                    silencerSelector = new SilencerSelectorAVSGS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.SLHS:
                    width = ((DimensionsSLHSViewModel)this.DimensionsView).SilencerWidth;
                    baseDiameter = (int)((DimensionsSLHSViewModel)this.DimensionsView).WidthType == 0
                        ? 200
                        : ((DimensionsSLHSViewModel)this.DimensionsView).SilencerWidth;
                    height = ((DimensionsSLHSViewModel)this.DimensionsView).SilencerHeight;
                    baseHeight = (int)((DimensionsSLHSViewModel)this.DimensionsView).HeightType == 0
                        ? 200
                        : ((DimensionsSLHSViewModel)this.DimensionsView).SilencerHeight;
                    // SLHS and SLVS reuse the STS options' metal and stuffing indices, cast to
                    // CasingMaterial and SuppElementMaterial. Those option lists must therefore
                    // follow the enum order.
                    parameters = new ParametersSLHS(baseDiameter, width, baseHeight, height, 100, 200, 1, 0, (CasingMaterial)this.OptionsSTSView.SelectedSplitterMetalIndex, (SuppElementMaterial)this.OptionsSTSView.SelectedSplitterStuffingIndex);
                    silencerSelector = new SilencerSelectorSLHS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.SLVS:
                    width = ((DimensionsSLVSViewModel)this.DimensionsView).SilencerWidth;
                    baseDiameter = (int)((DimensionsSLVSViewModel)this.DimensionsView).WidthType == 0
                        ? 200
                        : ((DimensionsSLVSViewModel)this.DimensionsView).SilencerWidth;
                    height = ((DimensionsSLVSViewModel)this.DimensionsView).SilencerHeight;
                    baseHeight = (int)((DimensionsSLVSViewModel)this.DimensionsView).HeightType == 0
                        ? 200
                        : ((DimensionsSLVSViewModel)this.DimensionsView).SilencerHeight;
                    parameters = new ParametersSLVS(baseDiameter, width, baseHeight, height, 100, 200, 1, 0, (CasingMaterial)this.OptionsSTSView.SelectedSplitterMetalIndex, (SuppElementMaterial)this.OptionsSTSView.SelectedSplitterStuffingIndex);
                    silencerSelector = new SilencerSelectorSLVS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.SPS:
                    width = ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerWidth;
                    // SPS with WidthType 0 starts from the smallest entry of the SilencerWidth
                    // list rather than a constant. Min throws if that list is empty.
                    baseDiameter = (int)((DimensionsSPSViewModel)this.DimensionsView).WidthType == 0
                        ? ((DimensionsSPSViewModel)this.DimensionsView).SilencerWidth.Min()
                        : ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerWidth;
                    height = ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerHeight;
                    baseHeight = (int)((DimensionsSPSViewModel)this.DimensionsView).HeightType == 0
                        ? 150
                        : ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerHeight;
                    length = ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerLength;
                    baseLength = (int)((DimensionsSPSViewModel)this.DimensionsView).LengthType == 0
                        ? 650
                        : ((DimensionsSPSViewModel)this.DimensionsView).SelectedSilencerLength;
                    parameters = new ParametersSPS(baseDiameter, width, baseHeight, height, baseLength, length);
                    silencerSelector = new SilencerSelectorSPS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
                case SilencerModel.STS:
                    width = ((DimensionsSTSViewModel)this.DimensionsView).SilencerWidth;
                    baseDiameter = (int)((DimensionsSTSViewModel)this.DimensionsView).WidthType == 0
                        ? 200
                        : ((DimensionsSTSViewModel)this.DimensionsView).SilencerWidth;
                    height = ((DimensionsSTSViewModel)this.DimensionsView).SilencerHeight;
                    baseHeight = (int)((DimensionsSTSViewModel)this.DimensionsView).HeightType == 0
                        ? 200
                        : ((DimensionsSTSViewModel)this.DimensionsView).SilencerHeight;
                    length = ((DimensionsSTSViewModel)this.DimensionsView).SilencerLength;
                    // With LengthType 0, the STS length constant depends on the cleaning option:
                    // index 0 gives 500 and any other index gives 700.
                    baseLength = (int)((DimensionsSTSViewModel)this.DimensionsView).LengthType == 0
                        ? (this.OptionsSTSView.SelectedCleaningOptionIndex == 0 ? 500 : 700)
                        : ((DimensionsSTSViewModel)this.DimensionsView).SilencerLength;

                    int elementWidthMin, elementWidthMax, elementsCountMin;
                    // Element width mode 0 passes the range 100 to 200. Any other mode passes the
                    // chosen width as both ends; for example, 150 gives 150 and 150.
                    if ((int)((DimensionsSTSViewModel)this.DimensionsView).SelectedElementWidth.Mode == 0)
                    {
                        elementWidthMin = 100;
                        elementWidthMax = 200;
                    }
                    else
                    {
                        elementWidthMin = ((DimensionsSTSViewModel)this.DimensionsView).SelectedSuppressElementWidth;
                        elementWidthMax = ((DimensionsSTSViewModel)this.DimensionsView).SelectedSuppressElementWidth;
                    }

                    // Count mode 0 passes 1 and 0. Any other mode passes the suppressed count in
                    // both positions, with the connectionDiameter local reused to carry it.
                    if ((int)((DimensionsSTSViewModel)this.DimensionsView).SelectedElementsCount.Mode == 0)
                    {
                        elementsCountMin = 1;
                        connectionDiameter = 0;
                    }
                    else
                    {
                        elementsCountMin = ((DimensionsSTSViewModel)this.DimensionsView).SuppressElementsCount;
                        connectionDiameter = ((DimensionsSTSViewModel)this.DimensionsView).SuppressElementsCount;
                    }

                    // Cleaning index 1 becomes the boolean argument, and IsIntegrated is passed
                    // last, so the integrated-silencer state changes the STS search.
                    parameters = new ParametersSTS(baseDiameter, width, baseHeight, height, baseLength, length,
                                                   elementWidthMin, elementWidthMax, elementsCountMin, connectionDiameter,
                                                   this.OptionsSTSView.SelectedCleaningOptionIndex == 1,
                                                   (CasingMaterial)this.OptionsSTSView.SelectedSplitterMetalIndex,
                                                   (SuppElementMaterial)this.OptionsSTSView.SelectedSplitterStuffingIndex,
                                                   (CoatingMaterial)this.OptionsSTSView.SelectedSplitterCoatingIndex,
                                                   this.IntegratedSilencerView.IsIntegrated);
                    silencerSelector = new SilencerSelectorSTS(this.UsageDataView.AirFlowratems, this.UsageDataView.LwInNotNull, this.UsageDataView.MaxAllowedPressure)
                    {
                        MinAttenuations = this.UsageDataView.MinAttenuation.Select(s => s ?? 0).ToArray(),
                        MaxLwA = this.UsageDataView.MaxTotalLwA ?? 0,
                    };
                    break;
            }

            // Stays null only when the selected model matches none of the cases, and then no
            // search is run.
            if (silencerSelector == null)
            {
                return;
            }

            // Starts as an empty list so that, if GetSilencersList throws, the code below finds no
            // silencers and shows NoSilencerFound after the exception dialog.
            var silencers = new List<Silencer>();
            try
            {
                silencers = silencerSelector.GetSilencersList(parameters);
            }
            catch (Exception u)
            {
                await this._dialogCoordinator.ShowMessageAsync(this, "Exception", "Message: " + u.Message + " Inner message: " + u.InnerException?.Message);
            }

            // When no result is error-free, a single returned silencer is read as a diagnosis, and
            // its ErrorCode picks the message. Several failures, or an empty list, give the
            // generic message. Error codes without a case show nothing.
            if (silencers.Where(s => s.ErrorCode == ErrorCode.NoError).Count() == 0)
            {
                if (silencers.Count == 1)
                {
                    switch (silencers[0].ErrorCode)
                    {
                        case ErrorCode.NoError:
                            break;
                        case ErrorCode.NoSilencers:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["NoSilencerFound"].ToString());
                            break;
                        case ErrorCode.TooHighFaceVelocity:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["TooHighFaceVelocity"].ToString());
                            break;
                        case ErrorCode.TooHighChannelVelocity:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["TooHighChannelVelocity"].ToString());
                            break;
                        case ErrorCode.TooLowChannelVelocity:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["TooLowChannelVelocity"].ToString());
                            break;
                        case ErrorCode.TooHighPressureDrop:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["TooHighPressureDrop"].ToString());
                            break;
                        case ErrorCode.TooHighDesirableAttenuation:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["TooHighPrefAttenuation"].ToString());
                            break;
                        case ErrorCode.BadSTSgap:
                            await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["IncorrectStsDimensions"].ToString());
                            break;

                    }
                }
                else
                {
                    await this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["NoSilencerFound"].ToString());
                }
            }
            else
            {
                // Drops failed entries, sorts by price ascending and keeps at most ten. For
                // example, 25 valid silencers show the 10 cheapest. Selecting the results tab then
                // makes it visible.
                silencers.RemoveAll(s => s.ErrorCode != ErrorCode.NoError);
                this.ResultsView.SilencersList = silencers.OrderBy(s => s.Price).Take(10).ToList();
                this.ResultsTabIsSelected = true;
            }
        }

        /// <summary>
        ///     Checks input data.
        /// </summary>
        /// <returns>Status code.</returns>
        private int CheckInputData()
        {
            // Every LwIn entry must be filled, whatever the model.
            if (this.UsageDataView.LwIn.Contains(null))
            {
                // The dialog is not awaited, so the error code returns immediately while the
                // message is still showing.
                this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["MissingLwin"].ToString());
                return 1;
            }

            // A flow rate is required only for STS, SLHS, SLVS and SPS. The round models pass this
            // check without it.
            if (this.UsageDataView.AirFlowrate == null && (this.SilencerTypeView.SelectedSilencerModel == SilencerModel.STS || this.SilencerTypeView.SelectedSilencerModel == SilencerModel.SLHS || this.SilencerTypeView.SelectedSilencerModel == SilencerModel.SLVS || this.SilencerTypeView.SelectedSilencerModel == SilencerModel.SPS))
            {
                this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), dict["MissingFlowrate"].ToString());
                return 1;
            }

            return 0;
        }

        /// <summary>
        ///     Returns to input page.
        /// </summary>
        public void BackToInput()
        {
            this.InputTabIsSelected = true;
        }

        /// <summary>
        ///     Shows print preview window
        /// </summary>
        public void ShowPrintout()
        {
            // Prices appear in the printout only for local or registered runs. The project date is
            // stamped each time the printout opens.
            this.PriceView.PriceVisibility = IsLocal || IsRegistered ? Visibility.Visible : Visibility.Hidden;
            this.PrintoutTabIsSelected = true;
            this.ProjectInfoView.ProjectDate = DateTime.Now;
        }

        /// <summary>
        ///     Returns to results page.
        /// </summary>
        public void BackToResults()
        {
            this.ResultsTabIsSelected = true;
        }

        /// <summary>
        ///     Creates pdf report in a background thread.
        /// </summary>
        public void ShowPrintoutPdf()
        {
            // Set on the calling thread before the worker starts, so the busy state shows at once.
            this.IsActive = true;

            var myThreadDelegate = new ThreadStart(() =>
            {
                // A failing report, e.g. a locked file, is shown to the user; the delegate still
                // returns, so the process goes on and IsActive is reset below.
                try
                {
                    // Runs on the worker thread and takes the project info, the price view and the
                    // silencers selected in the results.
                    Report.CreatePdf(this.ProjectInfoView, this.PriceView, this.ResultsView.SelectedSilencersList);
                }
                catch (Exception exception)
                {
                    this._dialogCoordinator.ShowMessageAsync(this, dict["Error"].ToString(), exception.Message);
                }
            });
            // The += builds a multicast delegate, and the thread runs its parts in order. IsActive
            // therefore goes false only after CreatePdf returns or its error dialog has been
            // requested. This setter runs on the worker thread.
            myThreadDelegate += () =>
            {
                this.IsActive = false;
            };

            var myThread = new Thread(myThreadDelegate) { IsBackground = true };
            // The worker runs in a single-threaded apartment. As a background thread, it does not
            // keep the process alive when the window closes.
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.Start();
        }

        /// <summary>
        /// Gets a value that indicates whether application is active (calculations or report writting is taking place).
        /// </summary>
        public bool IsActive
        {
            get => this.isActive;

            set
            {
                this.isActive = value;
                this.NotifyOfPropertyChange(() => this.IsActive);
            }
        }

        /// <inheritdoc />
        public void SetLanguage()
        {
            // Returns for an instance without an aggregator, such as one that
            // DataContractSerializer built without running the constructor.
            if (events == null)
            {
                return;
            }

            // Re-reads the first merged dictionary so dict matches a source swapped just before.
            // LanguageChanged is queued to the UI thread without waiting, and the settings flyout
            // is closed.
            dict = Application.Current.Resources.MergedDictionaries[0];
            this.events.PublishOnUIThreadAsync(new LanguageChanged());
            this.SettingsFlyout = false;
        }

        /// <inheritdoc />
        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {
            // Points DimensionsView at the stored instance for the announced model. A model
            // without a case leaves the current view unchanged.
            switch (message.SilencerModel)
            {
                case SilencerModel.AGS:
                    this.DimensionsView = this.DimensionsAGSView;
                    break;
                case SilencerModel.ALGS:
                    this.DimensionsView = this.DimensionsALGSView;
                    break;
                case SilencerModel.ASTS:
                    this.DimensionsView = this.DimensionsASTSView;
                    break;
                case SilencerModel.AVGS:
                    this.DimensionsView = this.DimensionsAVGSView;
                    break;
                case SilencerModel.AVSGS:
                    this.DimensionsView = this.DimensionsAVSGSView;
                    break;
                case SilencerModel.SLHS:
                    this.DimensionsView = this.DimensionsSLHSView;
                    break;
                case SilencerModel.SLVS:
                    this.DimensionsView = this.DimensionsSLVSView;
                    break;
                case SilencerModel.SPS:
                    this.DimensionsView = this.DimensionsSPSView;
                    break;
                case SilencerModel.STS:
                    this.DimensionsView = this.DimensionsSTSView;
                    break;
            }

            // Returns an already completed task, because the switch does all the work
            // synchronously.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Publish price.
        /// </summary>
        public void PublishPriceChanged()
        {
            // Returns for an instance without an aggregator. Otherwise it queues the price of the
            // selected silencers list to the UI thread.
            if (events == null)
            {
                return;
            }

            this.events.PublishOnUIThreadAsync(new PriceChanged { Price = this.ResultsView.SelectedSilencersList.Price });
        }

        #region Static properties notifications

        /// <summary>
        ///     Occurs when property change.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        ///     Notifies all subscribers of static property change.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        private static void NotifyStaticPropertyChanged(string propertyName)
        {
            // The sender is null, as it is for a static member. WPF bindings to static properties
            // listen for a static event with exactly this name and this
            // EventHandler<PropertyChangedEventArgs> signature.
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Method to count silencers weights.
        /// </summary>
        private void GetStandardWeights()
        {
            // Calls the standard-weight routine of the STS, SLHS and SLVS classes in turn, with no
            // input or output of its own here.
            SilencerSTS.GetStandardSilencersWeights();
            SilencerSLHS.GetStandardSilencersWeights();
            SilencerSLVS.GetStandardSilencersWeights();
        }

        /// <summary>
        /// Method to count silencers suppessions.
        /// </summary>
        private void GetStandardSuppressions()
        {
            // Reads code lists from STS.txt, SLHS.txt and SLVS.txt in the current directory. For
            // each list it writes a matching _result.txt with one line per code: the code, a tab,
            // then each attenuation value of a fixed silencer built from it, tab-separated. A
            // missing input file throws before any output is written.
            var stsCodes = File.ReadAllLines("STS.txt");
            var slhsCodes = File.ReadAllLines("SLHS.txt");
            var slvsCodes = File.ReadAllLines("SLVS.txt");
            using (var stsOut = new StreamWriter("STS_result.txt"))
            {
                foreach (var stsCode in stsCodes)
                {
                    // Each code is split on dashes. Fields 1 and 2 give m and n, field 3 the
                    // width, field 4 the height, and for STS field 5 the length. int.Parse throws
                    // on a non-numeric field or a short code.
                    var split = stsCode.Split('-');
                    var wh = int.Parse(split[3]);
                    var h = int.Parse(split[4]);
                    var l = int.Parse(split[5]);
                    var m = int.Parse(split[1]);
                    var n = int.Parse(split[2]);
                    // Integer division: wh 1200 with m 4 and n 2 gives 1200 / 6 = 200. An m + n of
                    // 0 throws DivideByZeroException.
                    var b = wh / (m + n);
                    // Flow is 2 × wh × h / 1,000,000. For example, wh 1200 and h 600 give
                    // 1,440,000 / 1,000,000 = 1.44.
                    var flow = (2 * wh * h) / 1000000.0;
                    var parameters = new ParametersSTS(wh, wh, h, h, l, l, m, m, b, b, false, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool, CoatingMaterial.GlassFibre, false);
                    // Each code is evaluated with eight levels of 90 and 50 as the third argument.
                    // GetFixedSilencer builds the silencer for exactly these parameters instead of
                    // searching a list.
                    var silencer = new SilencerSelectorSTS(flow, new double[] { 90, 90, 90, 90, 90, 90, 90, 90 }, 50).GetFixedSilencer(parameters);
                    stsOut.Write(stsCode + "\t");
                    foreach (var att in silencer.SilencerAttenuation)
                    {
                        stsOut.Write(att + "\t");
                    }

                    stsOut.Write("\r\n");
                }
            }

            using (var slhsOut = new StreamWriter("SLHS_result.txt"))
            {
                foreach (var stsCode in slhsCodes)
                {
                    // Same steps as the STS loop, but SLHS codes have no length field, and the
                    // parameters take only casing and stuffing materials.
                    var split = stsCode.Split('-');
                    var wh = int.Parse(split[3]);
                    var h = int.Parse(split[4]);
                    var m = int.Parse(split[1]);
                    var n = int.Parse(split[2]);
                    var b = wh / (m + n);
                    var flow = (2 * wh * h) / 1000000.0;
                    var parameters = new ParametersSLHS(wh, wh, h, h, m, m, b, b, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool);
                    var silencer = new SilencerSelectorSLHS(flow, new double[] { 90, 90, 90, 90, 90, 90, 90, 90 }, 50).GetFixedSilencer(parameters);
                    slhsOut.Write(stsCode + "\t");
                    foreach (var att in silencer.SilencerAttenuation)
                    {
                        slhsOut.Write(att + "\t");
                    }

                    slhsOut.Write("\r\n");
                }
            }

            using (var slvsOut = new StreamWriter("SLVS_result.txt"))
            {
                foreach (var stsCode in slvsCodes)
                {
                    // Same steps as the SLHS loop, using the SLVS parameter and selector classes
                    // and writing to SLVS_result.txt.
                    var split = stsCode.Split('-');
                    var wh = int.Parse(split[3]);
                    var h = int.Parse(split[4]);
                    var m = int.Parse(split[1]);
                    var n = int.Parse(split[2]);
                    var b = wh / (m + n);
                    var flow = (2 * wh * h) / 1000000.0;
                    var parameters = new ParametersSLVS(wh, wh, h, h, m, m, b, b, CasingMaterial.ZinkBody, SuppElementMaterial.RockWool);
                    var silencer = new SilencerSelectorSLVS(flow, new double[] { 90, 90, 90, 90, 90, 90, 90, 90 }, 50).GetFixedSilencer(parameters);
                    slvsOut.Write(stsCode + "\t");
                    foreach (var att in silencer.SilencerAttenuation)
                    {
                        slvsOut.Write(att + "\t");
                    }

                    slvsOut.Write("\r\n");
                }
            }
        }
    }
}
