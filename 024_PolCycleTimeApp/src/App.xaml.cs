using System.IO;
using System.Windows;
using Prism.Events;
using Telvibex.Common.App.Settings;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.App
{
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            Bootstrapper.Run();

            // The conditioning module keeps the own polymers in the folder this setting names; without one, the user's
            // folder of the program.
            if (string.IsNullOrWhiteSpace(UserSettingsProvider.GetValue("Folder.EigeneKunststoffe.Konditionierung")))
                UserSettingsProvider.SetValue("Folder.EigeneKunststoffe.Konditionierung", Path.GetDirectoryName(UserSettingsProvider.UserSettingsFilePath));
            Directory.CreateDirectory(UserSettingsProvider.GetValue("Folder.EigeneKunststoffe.Konditionierung"));

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();

            // This program holds no licence of its own: the modules run as the demo version.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LicenseCheckedEvent>().Publish(new LicenseCheckedPayload { FullVersion = false });
        }
    }
}
