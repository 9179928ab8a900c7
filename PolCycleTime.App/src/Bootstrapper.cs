using System;
using System.IO;
using PolCycleTimeNet48.DataService;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using PolCycleTime.Provider;
using Telvibex.ClimateNet48.DataService;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace PolCycleTime.App
{
    /// <summary>
    /// Builds the program's container and registers the services the modules resolve. No WPF type is touched here.
    /// </summary>
    public static class Bootstrapper
    {
        public static string LogFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PolCycleTime", "PolCycleTime.log");

        public static IContainerExtension Run()
        {
            var container = new UnityContainerExtension();
            ContainerLocator.SetContainerExtension(() => container);
            PrismServiceManager.Instance.InitializeServiceLocator(container);

            PrismServiceManager.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());
            PrismServiceManager.Instance.RegisterInstance<ILoggingService>(new FileLoggingService(LogFilePath));
            // The modules resolve the data services by their classes; one instance each serves the program.
            PrismServiceManager.Instance.RegisterType<Net48DataServiceClimate, Net48DataServiceClimate>("", singleton: true);
            PrismServiceManager.Instance.RegisterType<Net48DataServicePolCycleTime, Net48DataServicePolCycleTime>("", singleton: true);
            InstallConditioningPolymerData();
            return container;
        }

        /// <summary>
        /// The default conditioning polymers ship beside the exe; the conditioning module reads them from the common
        /// application data folder, where they are put once.
        /// </summary>
        private static void InstallConditioningPolymerData()
        {
            var target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Telvibex", "PolCycleTime", StoreProviderConditioning.FILENAME_CONDITIONING_POLYMER_DATA);
            if (File.Exists(target)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", StoreProviderConditioning.FILENAME_CONDITIONING_POLYMER_DATA), target);
        }
    }
}
