// Stand-in for Microsoft.Practices.Unity (Unity 1.x), which no registry serves: the members that the
// project calls, each handed to the container of the Unity package (Unity 5.11.10).
using System;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// The dependency-injection container that the bootstrapper, the shell and the modules share.
    /// </summary>
    public interface IUnityContainer : IDisposable
    {
        IUnityContainer RegisterType<TFrom, TTo>() where TTo : TFrom;
        IUnityContainer RegisterInstance<T>(T instance);
        T Resolve<T>();
        object Resolve(Type type);
        IUnityContainer AddNewExtension<TExtension>() where TExtension : global::Unity.Extension.UnityContainerExtension, new();
    }

    /// <summary>
    /// Hands every call to the Unity package's container and registers itself as IUnityContainer,
    /// so that constructors asking for it get this object.
    /// </summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly global::Unity.IUnityContainer inner = new global::Unity.UnityContainer();
        private bool disposed;

        public UnityContainer()
        {
            global::Unity.UnityContainerExtensions.RegisterInstance<IUnityContainer>(inner, this, new global::Unity.Lifetime.ExternallyControlledLifetimeManager());
        }

        public IUnityContainer RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            global::Unity.UnityContainerExtensions.RegisterType<TFrom, TTo>(inner);
            return this;
        }

        public IUnityContainer RegisterInstance<T>(T instance)
        {
            global::Unity.UnityContainerExtensions.RegisterInstance<T>(inner, instance);
            return this;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            return global::Unity.UnityContainerExtensions.Resolve(inner, type);
        }

        public IUnityContainer AddNewExtension<TExtension>() where TExtension : global::Unity.Extension.UnityContainerExtension, new()
        {
            global::Unity.ExtensionExtensions.AddNewExtension<TExtension>(inner);
            return this;
        }

        public void Dispose()
        {
            if (disposed == false)
            {
                disposed = true;
                inner.Dispose();
            }
        }
    }
}
