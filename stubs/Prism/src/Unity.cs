// Stand-in for the Prism library's Unity adapter (Prism.Unity), which no registry here serves: it hands
// every call on to the container of the Unity package.
using System;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension
    {
        private readonly IUnityContainer _container = new UnityContainer();

        /// <summary>The extension registers itself, so the container hands it out as provider and extension.</summary>
        public UnityContainerExtension()
        {
            _container.RegisterInstance<IContainerExtension>(this);
            _container.RegisterInstance<IContainerProvider>(this);
        }

        public object Resolve(Type type) => _container.Resolve(type);

        public object Resolve(Type type, string name) => _container.Resolve(type, name);

        public void RegisterInstance(Type type, object instance) => _container.RegisterInstance(type, instance);

        public void Register(Type from, Type to, string name) => _container.RegisterType(from, to, name);

        public void RegisterSingleton(Type from, Type to, string name) => _container.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
    }
}
