using System;
using System.IO;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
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
            return container;
        }
    }
}
