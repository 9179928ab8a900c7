using System;

namespace Telvibex.PrismServices
{
    /// <summary>
    /// Contract of the application-wide service access point. Resolve members go through the Prism
    /// container; register members go through IServiceRegistrar.
    /// </summary>
    public interface IPrismServiceManager
    {
        /// <summary>
        /// Returns the requested service instance.
        /// </summary>
        /// <param name="serviceType">The requested service.</param>
        /// <returns>The requested service instance.</returns>
        object GetService(Type serviceType);

        /// <summary>
        /// Resolves the specified service instance based on their type.
        /// </summary>
        /// <param name="serviceType">The type of the requested service instance.</param>
        /// <returns>The requested service instance.</returns>
        object Resolve(Type serviceType);

        /// <summary>
        /// Resolves the specified service instance based on their type.
        /// </summary>
        /// <typeparam name="TService">Type of instance requested.</typeparam>
        /// <returns>The requested service instance.</returns>
        TService Resolve<TService>();

        /// <summary>
        /// Resolves the specified service instance based on their type and key.
        /// </summary>
        /// <param name="serviceType">The type of the requested service instance.</param>
        /// <param name="key">Name the instance was registered with.</param>
        /// <returns>The requested service instance.</returns>
        object Resolve(Type serviceType, string key);

        /// <summary>
        /// Resolves the specified service instance based on their type and key.
        /// </summary>
        /// <typeparam name="TService">Type of instance requested.</typeparam>
        /// <param name="key">Name the instance was registered with.</param>
        /// <returns>The requested service instance.</returns>
        object Resolve<TService>(string key);

        /// <summary>
        /// Returns default(TService) instead of resolving when TService is not registered.
        /// </summary>
        TService ResolveOrDefault<TService>();

        /// <summary>
        /// Resolves TService if it is registered; otherwise resolves TDefaultImplementation, which
        /// must derive from or implement TService.
        /// </summary>
        TService Resolve<TService, TDefaultImplementation>() where TDefaultImplementation : TService;
        
        /// <summary>
        /// Unnamed, non-singleton mapping from TFrom to TTo.
        /// </summary>
        void Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// Named mapping, so it is resolved with Resolve(Type, string) or
        /// Resolve&lt;TService&gt;(string).
        /// </summary>
        void Register<TFrom, TTo>(string name) where TTo : TFrom;

        /// <summary>
        /// Non-generic form for types known only at run time. No constraint checks that tTo is
        /// assignable to tFrom.
        /// </summary>
        void Register(Type tFrom, Type tTo);

        /// <summary>
        /// Registers the given <paramref name="service"/> instance as the registered service of type <typeparamref name="TService"/>.
        /// </summary>
        /// <typeparam name="TService">Type of service instance to register with the given <paramref name="service"/> instance.</typeparam>
        /// <param name="service">Instance of type of <typeparamref name="TService"/> to register.</param>
        void RegisterInstance<TService>(TService service);

        /// <summary>
        /// Registers bindings between two types.
        /// </summary>
        void RegisterType<TFrom, TTo>(string name = "", bool singleton = false) where TTo : TFrom;

        /// <summary>
        /// returns T/F if type has been registered.
        /// </summary>
        bool IsTypeRegistered(Type type);

        /// <summary>
        /// Passed on to the registered IServiceRegistrar.
        /// </summary>
        void TearDown(Type type);

        void RemoveAllExtensions();

        /// <summary>
        /// Removes the instance of <typeparamref name="T"/> from the container and
        /// calls <see cref="IDisposable.Dispose"/> if the value is disposable.
        /// </summary>
        void UnregisterInstance<T>();
    }
}
