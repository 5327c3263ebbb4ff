/*
 * Wires Caliburn.Micro to a MEF container. Initialize in the constructor calls Configure, which
 * catalogues this assembly's exports and adds one shared event aggregator, window manager, dialog
 * coordinator and the container itself. The IoC hooks then resolve through GetInstance,
 * GetAllInstances and BuildUp by MEF contract name. At startup the view of the IShell export is
 * shown as the root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using MahApps.Metro.Controls.Dialogs;

namespace AlvoFen
{
    /// <summary>
    /// Builds a MEF container over the program's assembly and shows MainView for the exported
    /// IShell (MainViewModel, created through its importing constructor).
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        private CompositionContainer container;

        public AppBootstrapper()
        {
            Initialize();
        }

        protected override void Configure()
        {
            container = new CompositionContainer(new AssemblyCatalog(Assembly.GetExecutingAssembly()));

            var batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IDialogCoordinator>(DialogCoordinator.Instance);
            // Exporting the container lets parts import it.
            batch.AddExportedValue(container);
            container.Compose(batch);
        }

        protected override object GetInstance(Type service, string key)
        {
            // A non-empty key is taken as the contract name; otherwise the name is derived from
            // the service type.
            var contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;
            var exports = container.GetExportedValues<object>(contract);
            // With several matches the first is returned; with none, control falls through to the
            // exception.
            if (exports.Any())
                return exports.First();

            throw new Exception($"Could not locate any instances of contract {contract}.");
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
        }

        protected override void BuildUp(object instance)
        {
            container.SatisfyImportsOnce(instance);
        }

        protected override async void OnStartup(object sender, StartupEventArgs e)
        {
            await DisplayRootViewForAsync<IShell>();
        }
    }
}
