/*
 * Code-behind for the main MahApps window: on construction it warns and closes when started from a
 * particular directory, hooks a key handler, and sets the WPF language to the current culture. It
 * also lets the window be dragged from a left-button press, moves the template's title bar and
 * left commands to other grid columns, and watches typed keys for two fixed sequences that set or
 * clear the slaptas setting.
 */
using MahApps.Metro.Controls;
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : MetroWindow, IComponentConnector
    {
        /// <summary>
        /// Keys typed so far that still match the start of one of the two sequences; cleared on any
        /// mismatch or completed match.
        /// </summary>
        private string _easter;


        public MainView()
        {
            InitializeComponent();
            // Shows a warning and closes the window when the program runs from this directory.
            if (AppDomain.CurrentDomain.BaseDirectory.Contains(@"Q:\TMP\operator"))
            {
                if (MessageBox.Show("NEPALEIDINĖKITE PROGRAMOS TIESIOGIAI IŠ Q DISKO, NUSIKOPIJUOKITE SAU Į VIETINĮ DISKĄ", "LABAI PRAŠAU", MessageBoxButton.OK, MessageBoxImage.Exclamation) ==
                    MessageBoxResult.OK) Close();
                Close();
            }
            PreviewKeyDown += MainWindow_PreviewKeyDown;

            // Makes bindings and formatting in every element use the current culture instead of
            // WPF's default en-US language.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }


        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove throws unless the left button is down, hence the check.
            if (e.ButtonState == MouseButtonState.Pressed) DragMove();
        }

        public override void OnApplyTemplate()
        {
            // Puts the title bar in grid column 2 and the left window commands in column 3 of the
            // window template.
            base.OnApplyTemplate();
            (Template.FindName("PART_TitleBar", this) as UIElement).SetValue(Grid.ColumnProperty, 2);

            (Template.FindName("PART_LeftWindowCommands", this) as UIElement).SetValue(Grid.ColumnProperty, 3);
        }


        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Digit keys are mapped to "0" and "1" because their Key names are D0 or NumPad0; any
            // other key appends its enum name, e.g. Key.S adds "S", Key.D2 adds "D2".
            if (e.Key == Key.NumPad0 || e.Key == Key.D0)
            {
                _easter = _easter + "0";
            }
            else if (e.Key == Key.NumPad1 || e.Key == Key.D1)
            {
                _easter = _easter + "1";
            }
            else
            {
                _easter = _easter + e.Key;
            }

            string text = "SLOPINTUVAI0";
            string text2 = "SLOPINTUVAI1";
            // Both sequences are 12 characters, so this check also keeps Substring in range when a
            // multi-character name overflows, e.g. "SLOPINTUVAI" plus "D2" gives 13.
            if (_easter.Length > text.Length)
            {
                _easter = string.Empty;
            }
            else if (_easter != text.Substring(0, _easter.Length) &&
                     _easter != text2.Substring(0, _easter.Length))
            {
                _easter = string.Empty;
            }
            else
            {
                // The sequence ending in 1 sets the setting to true; the one ending in 0 sets it
                // to false and also turns off IsIntegrated, which requires DataContext to be a
                // MainViewModel.
                if (_easter == text2)
                {
                    _easter = string.Empty;
                    Properties.Settings.Default.slaptas = true;
                }

                if (_easter == text)
                {
                    _easter = string.Empty;
                    Properties.Settings.Default.slaptas = false;
                    ((ViewModels.MainViewModel)DataContext).IntegratedSilencerView.IsIntegrated = false;
                }
            }
        }
    }
}
