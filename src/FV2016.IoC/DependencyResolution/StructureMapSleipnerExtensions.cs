/*
 * Wraps an implementation in a SleipnerProxy backed by a memcached provider, both resolved from
 * the global ObjectFactory, applies the caller's cache policy callback, and registers the proxy
 * object as T's singleton. The container must already be able to build these when called.
 */
using System;
using System.Web;
using EVVEVAN.Sleipner;
using StructureMap;
using StructureMap.Configuration.DSL;
using StructureMap.Configuration.DSL.Expressions;
using StructureMap.Graph;
using StructureMap.Pipeline;

namespace EVVEVAN.FV2016.IoC.DependencyResolution {
    /// <summary>
    /// The <see cref="StructureMapSleipnerExtensions"/> class containes extension functionality for structuremap to help with setting up the Sleipner proxy Ioc wise
    /// </summary>
    public static class StructureMapSleipnerExtensions {
        public static ObjectInstance<T, T> Sleipner<T>(
            this CreatePluginFamilyExpression<T> family,
            Action<ICachePolicyProvider<T>> config) where T : class {

            // The wrapped instance is resolved as T itself, before the proxy replaces T's
            // registration.
            var proxy = new SleipnerProxy<T>(ObjectFactory.GetInstance<T>(), ObjectFactory.GetInstance<EVVEVAN.Sleipner.EnyimMemcachedProvider.EnyimMemcachedProvider<T>>());
            proxy.Config(config);
            // Every later request for T receives this same proxy object.
            return family.Singleton().Use(proxy.Object);
        }

        public static ObjectInstance<T, T> Sleipner<T, TImpl>(
            this CreatePluginFamilyExpression<T> family,
            Action<ICachePolicyProvider<T>> config, TImpl actualInstance = null) where T : class where TImpl : class, T {

            // A supplied instance wins; TImpl is resolved only when none is passed.
            TImpl actual = actualInstance ?? ObjectFactory.GetInstance<TImpl>();
            var proxy = new SleipnerProxy<T>(actual, ObjectFactory.GetInstance<EVVEVAN.Sleipner.EnyimMemcachedProvider.EnyimMemcachedProvider<T>>());
            proxy.Config(config);
            return family.Singleton().Use(proxy.Object);
        }
    }
}
