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

            // The conditioning and the cycle-time module keep their own data in the folder these settings name; without
            // one, the user's folder of the program.
            foreach (string folderSetting in new[] { "Folder.EigeneKunststoffe.Konditionierung", "Folder.OwnData" })
            {
                if (string.IsNullOrWhiteSpace(UserSettingsProvider.GetValue(folderSetting)))
                    UserSettingsProvider.SetValue(folderSetting, Path.GetDirectoryName(UserSettingsProvider.UserSettingsFilePath));
                Directory.CreateDirectory(UserSettingsProvider.GetValue(folderSetting));
            }

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();

            // This program holds no licence of its own: the modules run as the demo version.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LicenseCheckedEvent>().Publish(new LicenseCheckedPayload { FullVersion = false });
        }
    }
}
