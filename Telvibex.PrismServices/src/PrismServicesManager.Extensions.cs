/*
 * Installs the registrar that PrismServiceManager depends on: both InitializeServiceLocator
 * overloads end in Init, which registers a new UnityServiceRegistrar as the IServiceRegistrar
 * instance and sets a static flag read by IsInitialized. The flag is only ever set to true.
 */
using Prism.Ioc;
using Prism.Unity;
using System;

namespace Telvibex.PrismServices
{
    [Serializable]
    public static class UnityExtensions
    {
        private static bool Initialized { get; set; }

        public static void InitializeServiceLocator(this PrismServiceManager prismServiceManager, IContainerProvider containerProvider)
        {
            Init(containerProvider.Resolve<IContainerExtension>());
        }

        public static void InitializeServiceLocator(this PrismServiceManager prismServiceManager, IContainerExtension containerExtension)
        {
            Init(containerExtension);
        }

        public static bool IsInitialized(this PrismServiceManager adapter)
        {
            return Initialized;
        }
        private static void Init(IContainerExtension containerExtension)
        {
            containerExtension.RegisterInstance<IServiceRegistrar>(new UnityServiceRegistrar());
            Initialized = true;
        }
    }
}
