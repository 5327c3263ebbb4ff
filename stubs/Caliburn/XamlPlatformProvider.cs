// Stand-in for Caliburn.Micro's WPF platform provider (own code, written from Core's IPlatformProvider).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public class XamlPlatformProvider : IPlatformProvider
    {
        private static Dispatcher Dispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public bool InDesignMode => (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;

        public bool PropertyChangeNotificationsOnUIThread => true;

        public void BeginOnUIThread(Action action) => Dispatcher.BeginInvoke(action);

        public Task OnUIThreadAsync(Func<Task> action) => Dispatcher.CheckAccess() ? action() : Dispatcher.InvokeAsync(action).Task.Unwrap();

        public void OnUIThread(Action action)
        {
            if (Dispatcher.CheckAccess()) action();
            else Dispatcher.Invoke(action);
        }

        /// <summary>
        /// The view comes back as given; Caliburn.Micro walks from a view marked as generated to
        /// the element that holds it.
        /// </summary>
        public object GetFirstNonGeneratedView(object view) => view;

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            if (view is FrameworkElement e && !e.IsLoaded)
            {
                RoutedEventHandler h = null;
                h = (s, a) => { e.Loaded -= h; handler(e); };
                e.Loaded += h;
            }
            else handler(view);
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            if (view is FrameworkElement e)
            {
                EventHandler h = null;
                h = (s, a) => { e.LayoutUpdated -= h; handler(e); };
                e.LayoutUpdated += h;
            }
            else handler(view);
        }

        // Closes the window holding the first view; a dialog result set on a modal window closes it with that result.
        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult) => ct =>
        {
            foreach (var view in views)
            {
                var window = view as Window ?? (view is DependencyObject d ? Window.GetWindow(d) : null);
                if (window == null) continue;
                if (dialogResult != null) window.DialogResult = dialogResult;
                else window.Close();
                break;
            }
            return Task.CompletedTask;
        };
    }
}
