/*
 * At startup, stores a zoom factor of 1.0 in the application properties and runs the bootstrapper;
 * at exit, detaches every logger.
 */
using System.Windows;

namespace Lanvarex.Wfa.Shell
{
    public partial class App : Application
    {
        private Bootstrapper bootstrapper;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Starting value, which ShellView's zoom slider later overwrites.
            this.Properties["ZoomFactor"] = 1.0;
            this.bootstrapper = new Bootstrapper();
            this.bootstrapper.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Relies on OnStartup having set bootstrapper.
            this.bootstrapper.Container.GetExportedValue<LogService.LogService>().RemoveAllLoggers();

            base.OnExit(e);
        }
    }
}
