// Stand-in for EVVEVAN.Sleipner (the maker's own caching proxy, not to be had), written from its callers in src/FV2016.IoC.
// SleipnerProxy<T>.Object is a Castle DynamicProxy of T: within CacheFor seconds a method's result for the same
// arguments comes from the cache provider; after that the real service is called again, and if that call throws,
// the stale result is returned, unless BubbleExceptionsWhenStale lets the exception through.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Castle.DynamicProxy;
using Enyim.Caching;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVVEVAN.Sleipner
{
    public class CachedObject
    {
        public DateTime Created;
        public object Value;
    }

    public interface ICacheProvider<T> where T : class
    {
        CachedObject Get(string key, Type valueType);

        void Store(string key, CachedObject cachedObject);
    }

    public class CachePolicy
    {
        public int CacheDuration;
        public bool BubbleExceptions;

        public CachePolicy CacheFor(int seconds)
        {
            CacheDuration = seconds;
            return this;
        }

        public CachePolicy BubbleExceptionsWhenStale()
        {
            BubbleExceptions = true;
            return this;
        }
    }

    public interface ICachePolicyProvider<T> where T : class
    {
        CachePolicy Policy { get; }
    }

    public class SleipnerProxy<T> : ICachePolicyProvider<T>, IInterceptor where T : class
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly ICacheProvider<T> _cacheProvider;
        private readonly CachePolicy _policy = new CachePolicy();

        public SleipnerProxy(T realInstance, ICacheProvider<T> cacheProvider)
        {
            _cacheProvider = cacheProvider;
            Object = Generator.CreateInterfaceProxyWithTarget(realInstance, this);
        }

        public T Object { get; private set; }

        public CachePolicy Policy
        {
            get { return _policy; }
        }

        public void Config(Action<ICachePolicyProvider<T>> config)
        {
            config(this);
        }

        public void Intercept(IInvocation invocation)
        {
            var valueType = invocation.Method.ReturnType;
            if (valueType == typeof(void))
            {
                invocation.Proceed();
                return;
            }

            var key = typeof(T).FullName + " " + invocation.Method + JsonConvert.SerializeObject(invocation.Arguments);
            var cached = _cacheProvider.Get(key, valueType);
            if (cached != null && cached.Created.AddSeconds(_policy.CacheDuration) > DateTime.UtcNow)
            {
                invocation.ReturnValue = cached.Value;
                return;
            }

            try
            {
                invocation.Proceed();
            }
            catch (Exception) when (cached != null && !_policy.BubbleExceptions)
            {
                invocation.ReturnValue = cached.Value;
                return;
            }

            _cacheProvider.Store(key, new CachedObject { Created = DateTime.UtcNow, Value = invocation.ReturnValue });
        }
    }
}

namespace EVVEVAN.Sleipner.Config.Expressions
{
    public static class CachePolicyExpressions
    {
        /// <summary>
        /// The policy for every method of T
        /// </summary>
        public static CachePolicy DefaultIs<T>(this ICachePolicyProvider<T> provider) where T : class
        {
            return provider.Policy;
        }
    }
}

namespace EVVEVAN.Sleipner.CacheProviders.DictionaryCache
{
    /// <summary>
    /// Caches in process
    /// </summary>
    public class DictionaryCache<T> : ICacheProvider<T> where T : class
    {
        private readonly ConcurrentDictionary<string, CachedObject> _cache = new ConcurrentDictionary<string, CachedObject>();

        public CachedObject Get(string key, Type valueType)
        {
            CachedObject cachedObject;
            return _cache.TryGetValue(key, out cachedObject) ? cachedObject : null;
        }

        public void Store(string key, CachedObject cachedObject)
        {
            _cache[key] = cachedObject;
        }
    }
}

namespace EVVEVAN.Sleipner.EnyimMemcachedProvider
{
    /// <summary>
    /// Caches in memcached, as JSON under a hash of the key; entries don't expire, so a stale one can still be served
    /// </summary>
    public class EnyimMemcachedProvider<T> : ICacheProvider<T> where T : class
    {
        private readonly IMemcachedClient _client;

        public EnyimMemcachedProvider(IMemcachedClient client)
        {
            _client = client;
        }

        public CachedObject Get(string key, Type valueType)
        {
            var json = _client.Get(Hash(key));
            if (json == null)
            {
                return null;
            }

            var stored = JObject.Parse(json);
            return new CachedObject { Created = stored.Value<DateTime>("Created"), Value = stored["Value"].ToObject(valueType) };
        }

        public void Store(string key, CachedObject cachedObject)
        {
            _client.Store(Hash(key), JsonConvert.SerializeObject(cachedObject));
        }

        private static string Hash(string key)
        {
            using (var sha1 = SHA1.Create())
            {
                return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", "");
            }
        }
    }
}
