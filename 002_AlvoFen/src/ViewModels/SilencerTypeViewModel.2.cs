using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using AlvoFen.Events;
using CalcSilence.Enums;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;

namespace AlvoFen.ViewModels
{
    [DataContract]
    public class SilencerTypeViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>
    {
        private readonly IEventAggregator events;
        private int selectedSilencerTypeIndex;
        private int selectedSilencerModelIndex;
        private string silencerTypeLabel;
        private string silencerSubTypeLabel;

        private List<Border> silencerModelsImages = new List<Border>();
        private List<SilencerModel> silencerModels = new List<SilencerModel>();

        [ImportingConstructor]
        public SilencerTypeViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);
            // Setting the shape index here fills SilencerModels and selects the first model, and
            // that publishes SilencerModelChanged from the constructor, which is why events is
            // assigned first.
            SelectedSilencerTypeIndex = 0;
        }

        public List<Border> SilencerTypesImages
        {
            get
            {
                // A new list, with each picture parsed again from XAML, is built on every read; a
                // UI element can have only one parent, so sharing these Borders between two views
                // would fail.
                return new List<Border>
                {
                     new Border()
                     {
                         BorderBrush = new SolidColorBrush(Color.FromArgb(255,165,172,175)),
                         BorderThickness = new Thickness(3),
                         Width=120,
                         Height=120,
                         Child = (Viewbox)System.Windows.Markup.XamlReader.Load(new System.Xml.XmlTextReader(Application.GetResourceStream(new Uri(@"AlvoFen;component/Resources/Schemos/Forma/Staciakampis.xaml", UriKind.Relative)).Stream))
                     },
                    new Border()
                     {
                         BorderBrush = new SolidColorBrush(Color.FromArgb(255,165,172,175)),
                         BorderThickness = new Thickness(3),
                         Width=120,
                         Height=120,
                         Child = (Viewbox)System.Windows.Markup.XamlReader.Load(new System.Xml.XmlTextReader(Application.GetResourceStream(new Uri(@"AlvoFen;component/Resources/Schemos/Forma/StaciakampisApvalus.xaml", UriKind.Relative)).Stream))
                     },
                    new Border()
                     {
                         BorderBrush = new SolidColorBrush(Color.FromArgb(255,165,172,175)),
                         BorderThickness = new Thickness(3),
                         Width=120,
                         Height=120,
                         Child = (Viewbox)System.Windows.Markup.XamlReader.Load(new System.Xml.XmlTextReader(Application.GetResourceStream(new Uri(@"AlvoFen;component/Resources/Schemos/Forma/Apvalus.xaml", UriKind.Relative)).Stream))
                     }
                };
            }
        }

        [DataMember(Order = 0)]
        public int SelectedSilencerTypeIndex
        {
            get { return selectedSilencerTypeIndex; }
            set
            {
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
        public List<Border> SilencerModelsImages
        {
            get { return silencerModelsImages; }
            set
            {
                silencerModelsImages = value;
                NotifyOfPropertyChange(() => SilencerModelsImages);
            }
        }

        public List<SilencerModel> SilencerModels
        {
            get { return silencerModels; }
            set
            {
                silencerModels = value;
                NotifyOfPropertyChange(() => SilencerModels);
                // A new list is assigned instead of clearing the old one so the view gets a change
                // notification and rebinds to the rebuilt images.
                SilencerModelsImages = new List<Border>();
                foreach (var item in silencerModels)
                {
                    SilencerModelsImages.Add(new Border()
                    {
                        BorderBrush = new SolidColorBrush(Color.FromArgb(255, 165, 172, 175)),
                        BorderThickness = new Thickness(3),
                        Width = 120,
                        Height = 120,
                        Background = Brushes.White,
                        Child = new Image
                        {
                            Source = new BitmapImage(new Uri("pack://application:,,,/AlvoFen;component/Resources/Schemos/Tipas/" + item.ToString() + ".png")),
                            MaxWidth = 100,
                            MaxHeight = 100,
                            Stretch = Stretch.Uniform
                        }
                    });
                }
            }
        }

        [DataMember(Order = 1)]
        public int SelectedSilencerModelIndex
        {
            get { return selectedSilencerModelIndex; }
            set
            {
                selectedSilencerModelIndex = value;
                // A list control may push -1 while its items are being replaced; the value is
                // stored but notifications, publishing and label updates are skipped, because
                // SelectedSilencerModel would index the list with -1 and throw.
                if (selectedSilencerModelIndex == -1)
                    return;
                NotifyOfPropertyChange(() => SelectedSilencerModelIndex);
                NotifyOfPropertyChange(() => SelectedSilencerModel);
                PublishSilencerModelChanged();
                SetSubTypeBannerText();
            }
        }

        [DataMember(Order = 1)]
        public SilencerModel SelectedSilencerModel
        {
            // Depends on SelectedSilencerModelIndex being within SilencerModels; the index setter
            // never reads this while the index is -1.
            get { return SilencerModels[SelectedSilencerModelIndex]; }
        }

        private void AllowSilencerModels()
        {
            // The shape index is compared to SilencerType values, so the order of
            // SilencerTypesImages must match that enum. An index matching none of the three leaves
            // the previous model list in place.
            if (SelectedSilencerTypeIndex == (int)SilencerType.Rectangular)
                SilencerModels = new List<SilencerModel>()
                {
                    SilencerModel.STS,
                    SilencerModel.SLH,
                    SilencerModel.SLV,
                    SilencerModel.SPS
                };
            else if (SelectedSilencerTypeIndex == (int)SilencerType.CircularCircular)
                SilencerModels = new List<SilencerModel>()
                {
                    SilencerModel.ASGS,
                    SilencerModel.AVSGS
                };
            else if (SelectedSilencerTypeIndex == (int)SilencerType.CircularRectangular)
                SilencerModels = new List<SilencerModel>()
                {
                    SilencerModel.AGS,
                    SilencerModel.AVGS,
                    SilencerModel.ALGS
                };
        }

        public string SilencerTypeLabel
        {
            get { return silencerTypeLabel; }
            set
            {
                silencerTypeLabel = value;
                NotifyOfPropertyChange(() => SilencerTypeLabel);
            }
        }
        public string SilencerSubTypeLabel
        {
            get { return silencerSubTypeLabel; }
            set
            {
                silencerSubTypeLabel = value;
                NotifyOfPropertyChange(() => SilencerSubTypeLabel);
            }
        }
        private void SetTypeBannerText()
        {
            switch ((SilencerType)SelectedSilencerTypeIndex)
            {
                case SilencerType.Rectangular:
                    SilencerTypeLabel = MainViewModel.dict["RectangularLabel"].ToString();
                    break;
                case SilencerType.CircularCircular:
                    SilencerTypeLabel = MainViewModel.dict["CircularLabel"].ToString();
                    break;
                case SilencerType.CircularRectangular:
                    // Both circular shapes share the circular label.
                    SilencerTypeLabel = MainViewModel.dict["CircularLabel"].ToString();
                    break;
            }
        }

        private void SetSubTypeBannerText()
        {
            switch (SelectedSilencerModel)
            {
                case SilencerModel.AGS:
                    SilencerSubTypeLabel = MainViewModel.dict["AGSLabel"].ToString();
                    break;
                case SilencerModel.ALGS:
                    SilencerSubTypeLabel = MainViewModel.dict["ALGSLabel"].ToString();
                    break;
                case SilencerModel.ASGS:
                    SilencerSubTypeLabel = MainViewModel.dict["ASGSLabel"].ToString();
                    break;
                case SilencerModel.AVGS:
                    SilencerSubTypeLabel = MainViewModel.dict["AVGSLabel"].ToString();
                    break;
                case SilencerModel.AVSGS:
                    SilencerSubTypeLabel = MainViewModel.dict["AVSGSLabel"].ToString();
                    break;
                case SilencerModel.SLH:
                    SilencerSubTypeLabel = MainViewModel.dict["SLHSLabel"].ToString();
                    break;
                case SilencerModel.SLV:
                    SilencerSubTypeLabel = MainViewModel.dict["SLVSLabel"].ToString();
                    break;
                case SilencerModel.SPS:
                    SilencerSubTypeLabel = MainViewModel.dict["SPSLabel"].ToString();
                    break;
                case SilencerModel.STS:
                    SilencerSubTypeLabel = MainViewModel.dict["STSLabel"].ToString();
                    break;
            }
        }

        private void SetLabels()
        {
            SetTypeBannerText();
            SetSubTypeBannerText();
        }

        public void PublishSilencerModelChanged()
        {
            // With no aggregator there is nobody to notify, so the choice is kept locally.
            if (events == null)
                return;
            events.PublishOnUIThreadAsync(new SilencerModelChanged
            {
                SilencerType = (SilencerType)SelectedSilencerTypeIndex,
                SilencerModel = SelectedSilencerModel,
            });
        }

        /// <summary>
        /// Labels come from the shared dictionary, so a language switch only needs a reread; the
        /// task is already complete because the work is synchronous.
        /// </summary>
        public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
        {
            SetLabels();
            return Task.FromResult(false);
        }
    }
}
