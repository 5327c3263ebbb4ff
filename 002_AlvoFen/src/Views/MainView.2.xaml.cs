using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using MahApps.Metro.Controls;
using AlvoFen.ViewModels;
using System.Linq;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : MetroWindow
    {
        public MainView()
        {
            InitializeComponent();

            // Starting the program from this network folder shows a warning and then closes the
            // window.
            if(AppDomain.CurrentDomain.BaseDirectory.Contains(@"Q:\TMP\jdoe"))
            {
                if(MessageBox.Show("NEPALEIDINĖKITE PROGRAMOS TIESIOGIAI IŠ Q DISKO, NUSIKOPIJUOKITE SAU Į VIETINĮ DISKĄ", "LABAI PRAŠAU", MessageBoxButton.OK, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    this.Close();

                this.Close();
            }

            // Makes bindings format numbers and dates with the current culture. WPF throws if this
            // metadata is overridden again, so a second MainView would fail here.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            CheckLocality();
        }

        private async void CheckLocality()
        {
            // Features stay off unless the ping succeeds from the expected address within 50 ms. A
            // timeout or any exception leaves them false.
            MainViewModel.LocalUsers = false;
            DimensionsSTSViewModel.LocalUsers = false;

            Ping ping = new Ping();
            try
            {
                var pingReply = await ping.SendPingAsync("info.vendor.example", 50);

                if ((pingReply.Status == IPStatus.Success) && pingReply.Address.ToString() == "192.168.10.15")
                {
                    MainViewModel.LocalUsers = true;
                    DimensionsSTSViewModel.LocalUsers = true;
                }
            }
            catch (Exception)
            {

            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove throws unless the left button is down.
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// Requires both template parts; if either is missing, this throws.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            (Template.FindName("PART_TitleBar", this) as UIElement).SetValue(Grid.ColumnProperty, 2);
            (Template.FindName("PART_LeftWindowCommands", this) as UIElement).SetValue(Grid.ColumnProperty, 3);
        }

        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The numpad decimal key, comma and period all type the culture's decimal separator,
            // so typed numbers match the current culture. If the culture has no separator, the key
            // is just swallowed.
            if(e.Key == Key.Decimal || e.Key == Key.OemComma || e.Key == Key.OemPeriod)
            {
                e.Handled = true;

                if(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Count() > 0)
                {
                    Keyboard.FocusedElement.RaiseEvent(
					  new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
					  new TextComposition(InputManager.Current, Keyboard.FocusedElement, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
					{ RoutedEvent = TextCompositionManager.TextInputEvent, Handled = false }
				    );
                }
            }
        }
    }
}
