using System;
using System.Runtime.Caching;
using System.Threading.Tasks;

namespace Ralvario.Infrastructure.Common.Caching
{
    /// <summary>
    /// In-process cache with the same rules as RedisCacheManager: entries expire CacheTime minutes
    /// after they are written, a CacheTime of zero or less bypasses the cache, and null values are
    /// not stored. Each instance keeps its own entries.
    /// </summary>
    public class MemoryCacheManager : IGeneralCacheManager, IMemoryCacheManager
    {
        private MemoryCache _cache = new MemoryCache("QuokkaMemoryCache");

        public T Get<T>(CacheKey key, Func<T> acquire)
        {
            if ((key?.CacheTime ?? 0) <= 0)
            {
                return acquire();
            }

            object entry = _cache.Get(key.Key);
            if (entry != null)
            {
                return Convert<T>(entry);
            }

            T @object = acquire();
            Set(key, @object);
            return @object;
        }

        public T Get<T>(CacheKey key)
        {
            if ((key?.CacheTime ?? 0) <= 0 || string.IsNullOrEmpty(key.Key))
            {
                return default(T);
            }

            object entry = _cache.Get(key.Key);
            return entry == null ? default(T) : Convert<T>(entry);
        }

        public Task<T> GetAsync<T>(CacheKey key, Func<T> acquire)
        {
            return Task.FromResult(Get(key, acquire));
        }

        public Task SetAsync(CacheKey key, object data)
        {
            Set(key, data);
            return Task.CompletedTask;
        }

        public Task RemoveAsync(CacheKey cacheKey)
        {
            if (!string.IsNullOrEmpty(cacheKey?.Key))
            {
                _cache.Remove(cacheKey.Key);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops every entry by replacing the store.
        /// </summary>
        public Task ClearAsync()
        {
            MemoryCache old = _cache;
            _cache = new MemoryCache("QuokkaMemoryCache");
            old.Dispose();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _cache.Dispose();
        }

        private void Set(CacheKey key, object data)
        {
            if ((key?.CacheTime ?? 0) <= 0 || data == null || string.IsNullOrEmpty(key.Key))
            {
                return;
            }

            _cache.Set(key.Key, data, new CacheItemPolicy
            {
                AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(key.CacheTime)
            });
        }

        /// <summary>
        /// A value stored as another type is read back through JSON, as the Redis cache does for
        /// every value.
        /// </summary>
        private static T Convert<T>(object entry)
        {
            if (entry is T value)
            {
                return value;
            }
            return JsonHelper.DeserializeAnonymousType(JsonHelper.SerializeObject(entry, true), default(T));
        }
    }
}
