using System;


namespace Telvibex.PrismServices
{
    /// <summary>
    /// Container-specific registration operations. An implementation is registered as an instance
    /// by InitializeServiceLocator and resolved for every register call.
    /// </summary>
    public interface IServiceRegistrar
    {
        /// <summary>
        /// Registers a service instance.
        /// </summary>
        ///<param name="service">The instance to register.</param>
        void RegisterInstance<TService>(TService service);

        /// <summary>
        /// Non-generic form for a service type known only at run time.
        /// </summary>
        void RegisterInstance(Type serviceType, object service);

        /// <summary>
        /// A null or empty name means the unnamed registration; singleton selects a shared
        /// instance.
        /// </summary>
        void RegisterType<TFrom, TTo>(string name = "", bool singleton = false) where TTo : TFrom;
                
        void RegisterType(Type tFrom, Type tTo);

        /// <summary>
        /// Answers for the type as given, so it is used to decide between resolving and falling
        /// back.
        /// </summary>
        bool IsTypeRegistered(Type type);

        void TearDown(Type type);

        void RemoveAllExtensions();

        /// <summary>
        /// Removes the instance of <typeparamref name="T"/> from the container and
        /// calls <see cref="IDisposable.Dispose"/> if the value is disposable.
        /// </summary>
        void UnregisterInstance<T>();
    }

}
