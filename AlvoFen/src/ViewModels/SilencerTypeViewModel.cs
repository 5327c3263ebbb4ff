using Caliburn.Micro;
using CalcSilence;
using CalcSilence.Enums;
using AlvoFen.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace AlvoFen.ViewModels
{
    // View model for SilencerTypeControl
    [DataContract]
    public class SilencerTypeViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;

        // Silencer type combobox items
        // A new list, with each picture parsed again from XAML, is built on every read; a
        // UI element can have only one parent, so sharing these Borders between two views
        // would fail.
        public List<Border> SilencerTypesImages => new()
        {
            new Border() 
            { 
                // List position is the type index, which is cast to SilencerType and compared with
                // its int values, so the order must follow that enum. The getter builds new
                // borders and reloads the XAML on every read.
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 165, 172, 175)), 
                BorderThickness = new Thickness(3),
                Width = 120, Height = 120, 
                Child = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("AlvoFen;component/Resources/Schemos/Forma/Staciakampis.xaml", UriKind.Relative)).Stream))
            },
            new Border() 
            {
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 165, 172, 175)), 
                BorderThickness = new Thickness(3),
                Width = 120, Height = 120, 
                Child = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("AlvoFen;component/Resources/Schemos/Forma/StaciakampisApvalus.xaml", UriKind.Relative)).Stream))
            },
            new Border() 
            {
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 165, 172, 175)), 
                BorderThickness = new Thickness(3),
                Width = 120, Height = 120, 
                Child = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("AlvoFen;component/Resources/Schemos/Forma/Apvalus.xaml", UriKind.Relative)).Stream))
            },
        };

        // Save state properties
        [DataMember(Order = 0)]
        public int SelectedSilencerTypeIndex { 
            get { return selectedSilencerTypeIndex; } 
            set 
            { 
                // Order matters: the model list is replaced first, then index 0 selects and
                // publishes its first model, then the type label updates. With no equality check,
                // setting the same type again still resets the model. An index outside Rectangular, RectangularRound
                // and Round keeps the previous models and type label.
                selectedSilencerTypeIndex = value;
                NotifyOfPropertyChange(() => SelectedSilencerTypeIndex);

                AllowSilencerModels();
                // Changing the shape replaces the model list, so the model index is reset to 0,
                // which is valid for every shape's list; this must run after AllowSilencerModels
                // so SelectedSilencerModel reads the new list.
                SelectedSilencerModelIndex = 0;

                SetTypeBannerText();
            }
        }
        private int selectedSilencerTypeIndex;

        // Silencer model images
        public List<Border> SilencerModelsImages
        {
            get { return silencerModelsImages; }
            set
            {
                silencerModelsImages = value;
                NotifyOfPropertyChange(()
                    => SilencerModelsImages);
            }
        }
        private List<Border> silencerModelsImages = new();

        // Silencer models
        public List<SilencerModel> SilencerModels
        {
            get { return silencerModels; }
            set
            {
                silencerModels = value;
                NotifyOfPropertyChange(() => SilencerModels);
                // Images are rebuilt in model order, so an image's index is its model index. Each
                // model needs a png named after it, e.g. Tipas/SLHS.png.
                // A new list is built and assigned once full instead of clearing the old one, so the view
                // gets a change notification and rebinds to the rebuilt images.
                var images = new List<Border>();
                foreach (SilencerModel s in silencerModels)
                {
                    images.Add(new Border
                    {
                        BorderBrush = new SolidColorBrush(Color.FromArgb(255, 165, 172, 175)),
                        BorderThickness = new Thickness(3),
                        Width = 120,
                        Height = 120,
                        Background = Brushes.White,
                        UseLayoutRounding = true,
                        Child = new Image
                        {
                            Source = new BitmapImage(new Uri("pack://application:,,,/AlvoFen;component/Resources/Schemos/Tipas/" + s.ToString() + ".png")),
                            MaxWidth = 100,
                            MaxHeight = 100,
                            Stretch = Stretch.Uniform,
                        }
                    });

                    // Bitmaps are scaled to fit within 100 by 100 pixels, so high-quality scaling
                    // is requested.
                    RenderOptions.SetBitmapScalingMode(images.Last().Child, BitmapScalingMode.HighQuality);
                    RenderOptions.SetEdgeMode(images.Last().Child, EdgeMode.Aliased);
                }
                SilencerModelsImages = images;
            }
        }
        private List<SilencerModel> silencerModels = new();

        /// <summary>
        /// Order 1 keeps this after the type index. Restoring the type, which resets the model to
        /// 0, therefore comes before the saved model index is applied.
        /// </summary>
        [DataMember(Order = 1)]
        public int SelectedSilencerModelIndex
        {
            get { return selectedSilencerModelIndex; }
            set 
            {
                selectedSilencerModelIndex = value;
                // -1 means no selection. It is stored but not announced or published, and
                // SelectedSilencerModel must not be read until a valid index arrives.
                // A list control may push -1 while its items are being replaced; the value is
                // stored but notifications, publishing and label updates are skipped, because
                // SelectedSilencerModel would index the list with -1 and throw.
                if (selectedSilencerModelIndex == -1) return;
                NotifyOfPropertyChange(() => SelectedSilencerModelIndex);
                NotifyOfPropertyChange(() => SelectedSilencerModel);

                PublishSilencerModelChanged();
                SetSubTypeBannerText();
            }
        }
        private int selectedSilencerModelIndex;

        /// <summary>
        /// Valid only for 0 to SilencerModels.Count - 1. The constructor fills the list before the
        /// first read.
        /// </summary>
        // Depends on SelectedSilencerModelIndex being within SilencerModels; the index setter
        // never reads this while the index is -1.
        public SilencerModel SelectedSilencerModel => SilencerModels[SelectedSilencerModelIndex];

        private void AllowSilencerModels()
        {
            // The shape index is compared to SilencerType values, so the order of
            // SilencerTypesImages must match that enum. An index matching none of the three leaves
            // the previous model list in place.
            // For example, RectangularRound offers ASTS and AVSGS, so model index 1 is AVSGS.
            if (SelectedSilencerTypeIndex == (int)SilencerType.Rectangular) SilencerModels = new List<SilencerModel> { SilencerModel.STS, SilencerModel.SLHS, SilencerModel.SLVS };
            if (SelectedSilencerTypeIndex == (int)SilencerType.RectangularRound) SilencerModels = new List<SilencerModel> { SilencerModel.ASTS, SilencerModel.AVSGS };
            if (SelectedSilencerTypeIndex == (int)SilencerType.Round) SilencerModels = new List<SilencerModel> { SilencerModel.AGS, SilencerModel.AVGS, SilencerModel.ALGS };
        }

        // Silencer type and subtype images / text
        public string SilencerTypeLabel 
        { 
            get { return silencerTypeLabel; } 
            set 
            {
                silencerTypeLabel = value;
                NotifyOfPropertyChange(() => SilencerTypeLabel);
            } 
        }
        private string silencerTypeLabel;

        public string SilencerSubTypeLabel
        {
            get { return silencerSubTypeLabel; }
            set
            {
                silencerSubTypeLabel = value;
                NotifyOfPropertyChange(() => SilencerSubTypeLabel);
            }
        }
        private string silencerSubTypeLabel;

        // Updating labels based on current user language
        void SetTypeBannerText()
        {
            switch (SelectedSilencerTypeIndex)
            {
                case (int)SilencerType.Rectangular: SilencerTypeLabel = MainViewModel.dict["RectangularLabel"].ToString(); break;
                // RectangularRound and Round share the CircularLabel text.
                case (int)SilencerType.RectangularRound: SilencerTypeLabel = MainViewModel.dict["CircularLabel"].ToString(); break;
                case (int)SilencerType.Round: SilencerTypeLabel = MainViewModel.dict["CircularLabel"].ToString(); break;
            }
        }
        void SetSubTypeBannerText()
        {
            switch (SelectedSilencerModel)
            {
                case SilencerModel.AGS: SilencerSubTypeLabel = MainViewModel.dict["AGSLabel"].ToString(); break;
                case SilencerModel.ALGS: SilencerSubTypeLabel = MainViewModel.dict["ALGSLabel"].ToString(); break;
                case SilencerModel.ASTS: SilencerSubTypeLabel = MainViewModel.dict["ASTSLabel"].ToString(); break;
                case SilencerModel.AVGS: SilencerSubTypeLabel = MainViewModel.dict["AVGSLabel"].ToString(); break;
                case SilencerModel.AVSGS: SilencerSubTypeLabel = MainViewModel.dict["AVSGSLabel"].ToString(); break;
                case SilencerModel.SLHS: SilencerSubTypeLabel = MainViewModel.dict["SLHSLabel"].ToString(); break;
                case SilencerModel.SLVS: SilencerSubTypeLabel = MainViewModel.dict["SLVSLabel"].ToString(); break;
                case SilencerModel.SPS: SilencerSubTypeLabel = MainViewModel.dict["SPSLabel"].ToString(); break;
                case SilencerModel.STS: SilencerSubTypeLabel = MainViewModel.dict["STSLabel"].ToString(); break;
            }
        }

        private void SetLabels()
        {
            SetTypeBannerText();
            SetSubTypeBannerText();
        }

        [ImportingConstructor]
        public SilencerTypeViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);
            // Setting the shape index here fills SilencerModels and selects the first model, and
            // that publishes SilencerModelChanged from the constructor, which is why events is
            // assigned first.
            // Fills the models for the first type and selects its first model, so
            // SelectedSilencerModel has a list to index.
            SelectedSilencerTypeIndex = 0;
        }

        public void PublishSilencerModelChanged()
        {
            // With no aggregator there is nobody to notify, so the choice is kept locally.
            if (events == null) return;
            // The type is cast from the combobox index, which relies on the image order matching
            // the enum.
            events.PublishOnUIThreadAsync(new SilencerModelChanged
            {
                SilencerType = (SilencerType)SelectedSilencerTypeIndex,
                SilencerModel = SelectedSilencerModel
            });
        }

        #region Event handling

        // Handles language change
        /// <summary>
        /// Labels come from the shared dictionary, so a language switch only needs a reread; the
        /// task is already complete because the work is synchronous.
        /// </summary>
        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            // Re-reads both banner texts; the images carry no text to translate.
            SetLabels();
            return Task.FromResult(false);
        }

        #endregion
    }
}
