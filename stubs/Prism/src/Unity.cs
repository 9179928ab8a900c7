// Stand-in for the Prism library's Unity adapter (Prism.Unity), which no registry here serves: it hands
// every call on to the container of the Unity package.
using System;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension() : this(new UnityContainer())
        {
        }

        /// <summary>The extension registers itself, so the container hands it out as provider and extension.</summary>
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
            Instance.RegisterInstance<IContainerExtension>(this);
            Instance.RegisterInstance<IContainerProvider>(this);
        }

        public IUnityContainer Instance { get; }

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);

        public void RegisterInstance(Type type, object instance) => Instance.RegisterInstance(type, instance);

        public void Register(Type from, Type to, string name) => Instance.RegisterType(from, to, name);

        public void RegisterSingleton(Type from, Type to, string name) => Instance.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
    }
}
