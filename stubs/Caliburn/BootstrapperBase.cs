// Stand-in for Caliburn.Micro's WPF BootstrapperBase (own code, written from its callers).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Caliburn.Micro
{
    public abstract class BootstrapperBase
    {
        private bool initialized;

        public void Initialize()
        {
            if (initialized) return;
            initialized = true;
            PlatformProvider.Current = new XamlPlatformProvider();
            Configure();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            Application.Current.Startup += OnStartup;
        }

        protected virtual void Configure() { }

        protected virtual object GetInstance(Type service, string key) => Activator.CreateInstance(service);

        protected virtual IEnumerable<object> GetAllInstances(Type service) => new[] { Activator.CreateInstance(service) };

        protected virtual void BuildUp(object instance) { }

        protected virtual void OnStartup(object sender, StartupEventArgs e) { }

        protected Task DisplayRootViewForAsync<TViewModel>(IDictionary<string, object> settings = null) => DisplayRootViewForAsync(typeof(TViewModel), settings);

        // Shows the model's view (a Window) as the application's main window.
        protected async Task DisplayRootViewForAsync(Type viewModelType, IDictionary<string, object> settings = null)
        {
            // Caliburn.Micro shows the root through the IWindowManager resolved from IoC; this
            // stub builds the window itself, so the exported WindowManager takes no part.
            var model = IoC.GetInstance(viewModelType, null);
            var window = ViewBinder.CreateWindow(model, settings);
            if (model is IActivate activate) await activate.ActivateAsync();
            Application.Current.MainWindow = window;
            window.Show();
        }
    }
}
