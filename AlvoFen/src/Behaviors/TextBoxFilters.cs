/*
 * Provides two attached boolean properties that limit what a TextBox accepts as typed text.
 * Setting IsPositiveIntegerFilter to true hooks PreviewTextInput, so any input containing a
 * non-digit is discarded, and that includes a minus sign. Setting IsPositiveDecimalFilter to true
 * hooks both PreviewKeyDown and PreviewTextInput. The key handler turns the numpad decimal, comma
 * and period keys into the current culture's decimal separator. The text handler lets that
 * separator in once per box and applies the digit rule to everything else.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlvoFen.Behaviors
{
    public static class TextBoxFilters
    {

        /// <summary>
        /// Registered as attached so XAML can set it on any element; the change callback ignores
        /// targets that are not a TextBox.
        /// </summary>
        public static DependencyProperty IsPositiveIntegerFilterProperty =
            DependencyProperty.RegisterAttached("IsPositiveIntegerFilter"
                    , typeof(bool)
                    , typeof(TextBoxFilters)
                    , new PropertyMetadata(false, IsPositiveIntegerFilterChanged));

        public static bool GetIsPositiveIntegerFilter(DependencyObject src)
        {
            return (bool)src.GetValue(IsPositiveIntegerFilterProperty);
        }

        public static void SetIsPositiveIntegerFilter(DependencyObject src, bool value)
        {
            src.SetValue(IsPositiveIntegerFilterProperty, value);
        }

        public static void IsPositiveIntegerFilterChanged(DependencyObject src, DependencyPropertyChangedEventArgs args)
        {
            if (src != null && src is TextBox)
            {
                TextBox textBox = src as TextBox;
                if ((bool)args.NewValue)
                {
                    textBox.PreviewTextInput += BlockNonDigitCharacters;
                }
            }
        }

        private static void BlockNonDigitCharacters(object sender, TextCompositionEventArgs e)
        {
            // A composition with any non-digit is marked handled, so WPF drops it. char.IsDigit
            // accepts Unicode decimal digits, and empty text passes. Example: "7" passes, while
            // "7a" and "-" are rejected.
            e.Handled = e.Text.Any(ch => !char.IsDigit(ch));
        }

        public static DependencyProperty IsPositiveDecimalFilterProperty =
        DependencyProperty.RegisterAttached("IsPositiveDecimalFilter"
                , typeof(bool)
                , typeof(TextBoxFilters)
                , new PropertyMetadata(false, IsPositiveDecimalFilterChanged));

        public static bool GetIsPositiveDecimalFilter(DependencyObject src)
        {
            return (bool)src.GetValue(IsPositiveDecimalFilterProperty);
        }

        public static void SetIsPositiveDecimalFilter(DependencyObject src, bool value)
        {
            src.SetValue(IsPositiveDecimalFilterProperty, value);
        }

        public static void IsPositiveDecimalFilterChanged(DependencyObject src, DependencyPropertyChangedEventArgs args)
        {
            if (src != null && src is TextBox)
            {
                TextBox textBox = src as TextBox;
                if ((bool)args.NewValue)
                {
                    // The key handler is needed because the separator keys are rewritten before
                    // any text is composed.
                    textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
                    textBox.PreviewTextInput += BlockNonDecimalValues;
                }
            }
        }

        private static void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Example: in a culture whose separator is a comma, pressing the numpad decimal key
            // swallows the key and injects a comma, so any of the three keys yields the separator
            // the culture parses.
            if (e.Key == Key.Decimal || e.Key == Key.OemComma || e.Key == Key.OemPeriod)
            {
                e.Handled = true;
                // With an empty separator there is nothing to inject, so the key is only
                // swallowed.
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length > 0)
                {
                    // The synthetic event is raised as PreviewTextInput on the focused element, so
                    // it passes through BlockNonDecimalValues like typed text.
                    Keyboard.FocusedElement.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, 
                        new TextComposition(InputManager.Current, Keyboard.FocusedElement, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                        {
                            RoutedEvent = TextCompositionManager.PreviewTextInputEvent,
                            Handled = false
                        });
                }
            }
        }

        private static void BlockNonDecimalValues(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
            {
                // Only one separator is allowed per box; a second one is discarded.
                if ((sender as TextBox).Text.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) == true)
                {
                    e.Handled = true;
                }
                else
                {
                    // The separator is inserted by raising TextInput directly, since the
                    // PreviewTextInput raised by hand in TextBox_PreviewKeyDown is not followed by
                    // TextInput on its own.
                    Keyboard.FocusedElement.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                        new TextComposition(InputManager.Current, Keyboard.FocusedElement, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                    {
                        RoutedEvent = TextCompositionManager.TextInputEvent
                    });
                }
            }
            else
            {
                // Anything other than the separator falls back to the digit rule.
                BlockNonDigitCharacters(sender, e);
            }
        }
    }
}
