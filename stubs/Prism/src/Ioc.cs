// Stand-in for the Prism library's container abstraction (Prism.Ioc), which no registry here serves:
// only the members this program calls. The container behind it is Unity (Prism.Unity).
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        void RegisterInstance(Type type, object instance);

        void Register(Type from, Type to, string name);

        void RegisterSingleton(Type from, Type to, string name);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    public static class ContainerExtensionMethods
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);

        public static void RegisterInstance<T>(this IContainerRegistry registry, T instance) => registry.RegisterInstance(typeof(T), instance);

        public static void Register<TFrom, TTo>(this IContainerRegistry registry, string name = null) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo), name);

        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry, string name = null) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo), name);
    }

    /// <summary>Holds the application's one container.</summary>
    public static class ContainerLocator
    {
        private static Func<IContainerExtension> _factory;
        private static IContainerExtension _current;

        public static IContainerProvider Current => _current ?? (_current = _factory?.Invoke());

        public static void SetContainerExtension(Func<IContainerExtension> factory)
        {
            _factory = factory;
            _current = null;
        }
    }
}
