/*
 * Adapts a StructureMap container to Web API's dependency interfaces and to the Common Service
 * Locator base class, whose GetInstance calls end up in DoGetInstance and DoGetAllInstances. The
 * resolver subclass opens a nested container per scope. Disposing a scope disposes the container
 * it wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http.Dependencies;
using StructureMap;
using CommonServiceLocator;

namespace EVVEVAN.FV2016.IoC.DependencyResolution {
  public class StructureMapDependencyScope : ServiceLocatorImplBase, IDependencyScope
  {
    protected readonly IContainer Container;

    public StructureMapDependencyScope(IContainer container)
    {
      if (container == null)
      {
        throw new ArgumentNullException("container");
      }

      Container = container;
    }

    /// <summary>
    /// For a scope from BeginScope this disposes the nested child; for the resolver built at
    /// startup it disposes the root container.
    /// </summary>
    public void Dispose()
    {
      Container.Dispose();
    }

    public IEnumerable<object> GetServices(Type serviceType)
    {
      return Container.GetAllInstances(serviceType).Cast<object>();
    }

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
    {
      return Container.GetAllInstances(serviceType).Cast<object>();
    }

    protected override object DoGetInstance(Type serviceType, string key)
    {
      if (string.IsNullOrEmpty(key))
      {
        // With no key, interfaces and abstract types use TryGetInstance, which returns null when
        // nothing is registered, while concrete types use GetInstance, which can build an
        // unregistered class.
        return serviceType.IsAbstract || serviceType.IsInterface ?
          Container.TryGetInstance(serviceType) :
          Container.GetInstance(serviceType);
      }

      return Container.GetInstance(serviceType, key);
    }
  }

  public class StructureMapDependencyResolver : StructureMapDependencyScope, IDependencyResolver
  {
    public StructureMapDependencyResolver(IContainer container)
      : base(container)
    {
    }

    public IDependencyScope BeginScope()
    {
      // Instances created by the nested container are disposed with it when the scope ends.
      var child = Container.GetNestedContainer();
      return new StructureMapDependencyResolver(child);
    }
  }
}
