/*
 * Builds the MEF composition container from the shell assembly and the Lanvarex assemblies beside
 * it, and registers the Prism services and a service locator. It then sets paths and version data,
 * starts file logging, merges exported resources, shows the main window, loads the modules and
 * finally hands over the command line. The container must hold the registered services before
 * anything is resolved from it.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Shell.ViewModels;
using Lanvarex.Wfa.Shell.Views;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Shell
{
    public class Bootstrapper
    {
        public CompositionContainer Container { get; private set; }

        public void Run()
        {
            string startupPath = AppDomain.CurrentDomain.BaseDirectory;
            AggregateCatalog catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            // Only files in the startup folder that match Lanvarex.*.dll join the catalog; parts
            // in other assemblies are not found.
            catalog.Catalogs.Add(new DirectoryCatalog(startupPath, "Lanvarex.*.dll"));
            this.Container = new CompositionContainer(catalog);

            CompositionBatch batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionManager>(new RegionManager());
            batch.AddExportedValue<IModuleManager>(new ModuleManager(this.Container));
            // The container exports itself, so parts can import the CompositionContainer.
            batch.AddExportedValue(this.Container);
            this.Container.Compose(batch);

            MefServiceLocator serviceLocator = new MefServiceLocator(this.Container);
            // From here on, ServiceLocator.Current resolves through the MEF container.
            ServiceLocator.SetLocatorProvider(() => serviceLocator);

            VersionInfo versionInfo = this.Container.GetExportedValue<VersionInfo>();
            // BaseDirectory ends with a separator; for example, C:\App\ becomes C:\App.
            versionInfo.StartupPath = startupPath.TrimEnd(Path.DirectorySeparatorChar);
            versionInfo.FileLoggerDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lanvarex.Wfa");
            versionInfo.ShellVersion = typeof(Bootstrapper).Assembly.GetName().Version.ToString();
            // Creates the log folder if it is missing, with no error if it exists, before the file
            // logger gets its path.
            Directory.CreateDirectory(versionInfo.FileLoggerDirectory);
            this.Container.GetExportedValue<LogService.LogService>().AddLogger(new FileLogger(Path.Combine(versionInfo.FileLoggerDirectory, "Lanvarex.Wfa.log")));

            // Every ResourceDictionary exported under the contract name ApplicationResources is
            // merged before the shell window is created, so the window can find those resources.
            foreach (ResourceDictionary resourceDictionary in this.Container.GetExportedValues<ResourceDictionary>("ApplicationResources"))
            {
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            ShellViewModel shellViewModel = this.Container.GetExportedValue<ShellViewModel>();
            ShellView shellView = new ShellView();
            shellView.DataContext = shellViewModel;
            Application.Current.MainWindow = shellView;
            shellView.Show();

            // Modules are loaded only after the window is shown.
            this.Container.GetExportedValue<IModuleManager>().Run();

            // The full argument list is passed, and its first item is the program's own path.
            shellViewModel.AddCommandLineArgs(Environment.GetCommandLineArgs());
        }
    }
}
