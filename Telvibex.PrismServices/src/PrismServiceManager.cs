/*
 * A single process-wide facade that forwards service lookups and registrations to the Prism
 * container currently exposed by ContainerLocator.Current. The Resolve and GetService members call
 * that container directly. Registration, registration checks and removal first resolve an
 * IServiceRegistrar from the same container and hand the call to it, so InitializeServiceLocator
 * must have run before any of those. The container is looked up again on every call rather than
 * stored, so the facade always uses whichever container is current.
 */
using Prism.Ioc;
using System;

namespace Telvibex.PrismServices
{
    /// <summary>
    /// Uygulamanın genelinde servis istekleri için kullanılır
    /// Singleton
    /// Unutma bu servis FW içindedir. Kullanılan yada kullanaçak olan Fw lere bu fw içerimi gönderilebilir
    /// </summary>
    [Serializable]
    public sealed class PrismServiceManager : IPrismServiceManager 
    {
        /// <summary>
        /// The private constructor together with the Lazy field makes Instance the only source of
        /// an object; Lazy's default thread-safe mode builds exactly one on first access.
        /// </summary>
        private PrismServiceManager()
        {
        }

        // This version uses C#'s 4.0 Lazy<T> type.
        private static readonly Lazy<PrismServiceManager> Lazy = new Lazy<PrismServiceManager>(() => new PrismServiceManager());

        public static PrismServiceManager Instance
        {
            get { return Lazy.Value; }
        }

        #region IPrismServiceManager Members

        /// <summary>
        /// Behaves the same as Resolve(Type); both go to the current container.
        /// </summary>
        public object GetService(Type serviceType)
        {
            var manager = ContainerLocator.Current;
            return manager.Resolve(serviceType);
        }

        public object Resolve(Type serviceType)
        {
            var manager = ContainerLocator.Current;
            return manager.Resolve(serviceType);
        }

        public TService Resolve<TService>()
        {
            var manager = ContainerLocator.Current;
            return manager.Resolve<TService>();
        }

        public object Resolve(Type serviceType, string key)
        {
            var manager = ContainerLocator.Current;
            return manager.Resolve(serviceType, key);
        }

        /// <summary>
        /// The result is typed object even though TService is known, so callers cast it.
        /// </summary>
        public object Resolve<TService>(string key)
        {
            var manager = ContainerLocator.Current;
            return manager.Resolve<TService>(key);
        }

        /// <summary>
        /// Checks registration through the registrar before resolving, so an unregistered TService
        /// returns default instead of reaching the container: null for reference types, and for
        /// example 0 for ResolveOrDefault&lt;int&gt;().
        /// </summary>
        public TService ResolveOrDefault<TService>()
        {
            return Instance.Resolve<IServiceRegistrar>().IsTypeRegistered(typeof(TService))
            ? ContainerLocator.Current.Resolve<TService>()
            : default(TService);
        }

        /// <summary>
        /// With TService registered, that registration wins; otherwise TDefaultImplementation is
        /// resolved, and the constraint guarantees it is assignable to TService.
        /// </summary>
        public TService Resolve<TService, TDefaultImplementation>() where TDefaultImplementation : TService
        {
            // Extensionlarda register işlemi yapılmayabilir problem çıkarırsa
            TService service;
            if (Instance.Resolve<IServiceRegistrar>().IsTypeRegistered(typeof(TService)))
                service = ContainerLocator.Current.Resolve<TService>();
            else
                service = ContainerLocator.Current.Resolve<TDefaultImplementation>();            
            return service;
        }

        public void Register<TFrom, TTo>() where TTo : TFrom
        {
            // Extensionlarda register işlemi yapılmayabilir problem çıkarırsa
            var service = Instance.Resolve<IServiceRegistrar>();
            // The empty name makes the registrar take its unnamed branch, since it tests
            // string.IsNullOrEmpty.
            service.RegisterType<TFrom, TTo>("");
        }

        public void Register<TFrom, TTo>(string name) where TTo : TFrom
        {
            var service = Instance.Resolve<IServiceRegistrar>();
            service.RegisterType<TFrom, TTo>(name);
        }

        public void Register(Type tFrom, Type tTo)
        {
            var service = Instance.Resolve<IServiceRegistrar>();
            service.RegisterType(tFrom, tTo);
        }        

        public void RegisterInstance<TService>(TService service)
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            container.RegisterInstance(service);
        }

        /// <summary>
        /// With singleton left false, the registrar uses Prism's plain Register, which is
        /// transient.
        /// </summary>
        public void RegisterType<TFrom, TTo>(string name = "", bool singleton=false) where TTo : TFrom
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            container.RegisterType<TFrom, TTo>(name, singleton);
        }

        /// <summary>
        /// Goes through the registrar rather than the container, so it too needs prior
        /// initialization.
        /// </summary>
        public bool IsTypeRegistered(Type type)
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            return container.IsTypeRegistered(type);
        }

        public void TearDown(Type type)
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            container.TearDown(type);
        }        
        public void RemoveAllExtensions()
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            container.RemoveAllExtensions();
        }
        public void UnregisterInstance<T>()
        {
            var container = Instance.Resolve<IServiceRegistrar>();
            container.UnregisterInstance<T>();
        }

        private void LogExeption(Exception exception)
        {
        }

        #endregion
    }
}
