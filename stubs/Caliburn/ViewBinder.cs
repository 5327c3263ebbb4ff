// Stand-in for Caliburn.Micro's view location and name conventions (own code, written from the views that rely on them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    internal static class ViewBinder
    {
        // X.ViewModels.YViewModel -> X.Views.YView, looked up in the model's assembly.
        public static FrameworkElement Locate(object model)
        {
            var type = model.GetType();
            var name = type.FullName.Replace("ViewModels", "Views");
            if (name.EndsWith("ViewModel")) name = name.Substring(0, name.Length - 5);
            var viewType = type.Assembly.GetType(name);
            return viewType == null ? new TextBlock { Text = "Cannot find view for " + type } : (FrameworkElement)Activator.CreateInstance(viewType);
        }

        public static FrameworkElement Bind(object model, FrameworkElement view)
        {
            view.DataContext = model;
            foreach (var element in Named(view).ToList()) Apply(element, model);
            (model as IViewAware)?.AttachView(view, null);
            return view;
        }

        public static Window CreateWindow(object model, IDictionary<string, object> settings)
        {
            var view = Bind(model, Locate(model));
            var window = view as Window;
            if (window == null)
            {
                window = new Window { Content = view, DataContext = model, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                if (model is IHaveDisplayName) window.SetBinding(Window.TitleProperty, "DisplayName");
            }
            foreach (var setting in settings ?? new Dictionary<string, object>())
                window.GetType().GetProperty(setting.Key)?.SetValue(window, setting.Value);
            return window;
        }

        // Named elements of this view; nested views bind themselves.
        private static IEnumerable<FrameworkElement> Named(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<FrameworkElement>())
            {
                if (child is UserControl || child is Window) continue;
                if (child.Name != "") yield return child;
                foreach (var element in Named(child)) yield return element;
            }
        }

        private static void Apply(FrameworkElement element, object model)
        {
            var type = model.GetType();
            var name = element.Name;
            if (element is ButtonBase button && !(element is ToggleButton))
            {
                // Only public parameterless methods are wired here, and only on non-toggle buttons
                // through Click. Caliburn.Micro also binds methods that take parameters, and binds
                // them on other named elements through their default event.
                var method = type.GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                if (method != null && Message.GetAttach(element) == null) button.Click += (s, e) => method.Invoke(model, null);
                var guard = type.GetProperty("Can" + name);
                if (guard != null) Set(element, UIElement.IsEnabledProperty, guard, false);
                return;
            }
            var property = type.GetProperty(name);
            if (property == null) return;
            switch (element)
            {
                case ToggleButton _: Set(element, ToggleButton.IsCheckedProperty, property, true); break;
                case ContentControl _: Set(element, ContentControl.ContentProperty, property, false, new ViewConverter()); break;
                case TextBox _: Set(element, TextBox.TextProperty, property, true); break;
                case TextBlock _: Set(element, TextBlock.TextProperty, property, false); break;
                case ItemsControl _:
                    Set(element, ItemsControl.ItemsSourceProperty, property, false);
                    // As in Caliburn.Micro, the singular of the name is tried too (Options -> SelectedOption).
                    var selected = type.GetProperty("Selected" + name) ?? (name.EndsWith("s") ? type.GetProperty("Selected" + name.Substring(0, name.Length - 1)) : null);
                    if (element is Selector && selected != null) Set(element, Selector.SelectedItemProperty, selected, true);
                    break;
                case DatePicker _: Set(element, DatePicker.SelectedDateProperty, property, true); break;
                case Image _: Set(element, Image.SourceProperty, property, false); break;
            }
        }

        private static void Set(FrameworkElement element, DependencyProperty target, PropertyInfo property, bool twoWay, IValueConverter converter = null)
        {
            if (BindingOperations.GetBindingBase(element, target) != null) return;
            var binding = new Binding(property.Name) { Converter = converter, Mode = BindingMode.OneWay };
            if (twoWay && property.GetSetMethod() != null) binding.Mode = BindingMode.TwoWay;
            if (element is TextBox) binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            element.SetBinding(target, binding);
        }

        // Shows a view model held in a ContentControl through the view located and bound for it.
        private class ViewConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                value == null || value is string || value is UIElement || value.GetType().IsValueType ? value : Bind(value, Locate(value));

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }
}
