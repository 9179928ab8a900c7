using System.Windows;
using Prism.Events;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.App
{
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            Bootstrapper.Run();

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();

            // This program holds no licence of its own: the modules run as the demo version.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LicenseCheckedEvent>().Publish(new LicenseCheckedPayload { FullVersion = false });
        }
    }
}
