// Stand-in for the Unity.Mvc package, which no registry serves here: MVC's dependency resolver
// over a Unity container. What the container can't resolve gives null, so MVC uses its default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Unity;
using Unity.Exceptions;

namespace Unity.AspNet.Mvc
{
    public class UnityDependencyResolver : IDependencyResolver
    {
        private readonly IUnityContainer _container;

        public UnityDependencyResolver(IUnityContainer container)
        {
            _container = container;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType.IsAbstract && !_container.IsRegistered(serviceType))
            {
                return null;
            }
            try
            {
                return _container.Resolve(serviceType);
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return _container.IsRegistered(serviceType) ? _container.ResolveAll(serviceType) : Enumerable.Empty<object>();
        }
    }
}
