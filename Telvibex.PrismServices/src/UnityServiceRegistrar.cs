/*
 * Carries out registrar calls on the current Prism container, fetching ContainerLocator.Current on
 * every call and working through either Prism's IContainerExtension or the underlying
 * IUnityContainer. Typed registrations choose between singleton and transient and between named
 * and unnamed forms. Unregistering clears the stored value held by the lifetime manager of the
 * matching Unity registration.
 */
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Linq;
using Unity;

namespace Telvibex.PrismServices
{
    public sealed class UnityServiceRegistrar : UnityContainerExtension, IServiceRegistrar
    {
        public void RegisterInstance<TService>(TService service)
        {
            ContainerLocator.Current.Resolve<IContainerExtension>().RegisterInstance(service);
        }

        public void RegisterInstance(Type serviceType, object service)
        {
            ContainerLocator.Current.Resolve<IContainerExtension>().RegisterInstance(serviceType, service);
        }

        public void RegisterType<TFrom, TTo>(string name = "", bool singleton = false) where TTo : TFrom
        {
            var container = ContainerLocator.Current.Resolve<IContainerExtension>();

            // A null or empty name picks the unnamed form: RegisterType<IFoo, Foo>("", true) calls
            // RegisterSingleton<IFoo, Foo>(), while name "a" calls RegisterSingleton<IFoo,
            // Foo>("a").
            if (string.IsNullOrEmpty(name))
            {
                if (singleton)
                    container.RegisterSingleton<TFrom, TTo>();
                else
                    container.Register<TFrom, TTo>();
                return;
            }
            if (singleton)
                container.RegisterSingleton<TFrom, TTo>(name);
            else
                container.Register<TFrom, TTo>(name);
        }

        /// <summary>
        /// Calls Unity's RegisterType directly, passing no name and no lifetime.
        /// </summary>
        public void RegisterType(Type tFrom, Type tTo)
        {
            var container = ContainerLocator.Current.Resolve<IUnityContainer>();

            container.RegisterType(tFrom, tTo);
        }

        public bool IsTypeRegistered(Type type)
        {
            return ContainerLocator.Current.Resolve<IUnityContainer>().IsRegistered(type);
        }

        public void TearDown(Type type)
        {
            var container = ContainerLocator.Current.Resolve<IServiceRegistrar>();
            container.TearDown(type);
        }

        public void RemoveAllExtensions()
        {
            var container = ContainerLocator.Current.Resolve<IServiceRegistrar>();
            container.RemoveAllExtensions();
        }

        public void UnregisterInstance<T>()
        {
            var container = ContainerLocator.Current.Resolve<IUnityContainer>();
            var registrations = container.Registrations;
            // SingleOrDefault throws when more than one registration has RegisteredType equal to
            // T, for example a named and an unnamed one; with none, registration is null and
            // nothing happens. The registration itself stays in the container.
            var registration = registrations.SingleOrDefault(x => x.RegisteredType == typeof(T));
            registration?.LifetimeManager.RemoveValue();
        }
    }
}
