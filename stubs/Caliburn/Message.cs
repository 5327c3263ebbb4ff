// Stand-in for Caliburn.Micro's Message.Attach (own code, written from the views that use it).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    // "[Event E] = [Action M(args)]; ..." (or "M(args)" on Click); args: literals, $source, $this, $eventArgs, $dataContext.
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttach));

        public static string GetAttach(DependencyObject d) => (string)d.GetValue(AttachProperty);

        public static void SetAttach(DependencyObject d, string value) => d.SetValue(AttachProperty, value);

        private static void OnAttach(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (var part in ((string)e.NewValue ?? "").Split(';'))
            {
                var m = Regex.Match(part, @"^\s*(?:\[Event\s+(\w+)\]\s*=\s*\[Action\s+)?(\w+)\s*(?:\((.*)\))?\s*\]?\s*$");
                if (!m.Success) continue;
                // With no [Event] part this stub always hooks Click, whereas Caliburn.Micro takes
                // the element's default event from its conventions.
                var ev = d.GetType().GetEvent(m.Groups[1].Success ? m.Groups[1].Value : "Click");
                var args = m.Groups[3].Value.Trim() == "" ? new string[0] : m.Groups[3].Value.Split(',').Select(a => a.Trim()).ToArray();
                var trigger = new Trigger { Element = d, Method = m.Groups[2].Value, Args = args };
                ev.AddEventHandler(d, Delegate.CreateDelegate(ev.EventHandlerType, trigger, typeof(Trigger).GetMethod(nameof(Trigger.Fire))));
            }
        }

        private class Trigger
        {
            public DependencyObject Element;
            public string Method;
            public string[] Args;

            public void Fire(object sender, EventArgs e)
            {
                var values = Args.Select(a => Value(a, e)).ToArray();
                // The target is the first DataContext up the tree that has the method.
                for (var d = Element; d != null; d = (d is Visual ? VisualTreeHelper.GetParent(d) : null) ?? LogicalTreeHelper.GetParent(d))
                {
                    var target = DataContext(d);
                    var method = target?.GetType().GetMethods().FirstOrDefault(x => x.Name == Method && x.GetParameters().Length == values.Length);
                    if (method == null) continue;
                    method.Invoke(target, method.GetParameters().Select((p, i) => To(values[i], p.ParameterType)).ToArray());
                    return;
                }
                throw new MissingMethodException("No target found for method " + Method);
            }

            private object Value(string arg, EventArgs e)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "$source":
                    case "$this": return Element;
                    case "$eventargs": return e;
                    case "$datacontext": return DataContext(Element);
                }
                // An unquoted argument stays literal text here, whereas Caliburn.Micro reads it as
                // an element name and passes that element's value.
                return arg.Length > 1 && (arg[0] == '\'' || arg[0] == '"') ? arg.Substring(1, arg.Length - 2) : arg;
            }

            private static object DataContext(DependencyObject d) => (d as FrameworkElement)?.DataContext ?? (d as FrameworkContentElement)?.DataContext;

            private static object To(object value, Type type) =>
                value == null || type.IsInstanceOfType(value) ? value
                : value is string s ? TypeDescriptor.GetConverter(type).ConvertFromInvariantString(s)
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
