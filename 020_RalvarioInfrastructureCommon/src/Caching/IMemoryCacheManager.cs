/*
 * Cache contract with IGeneralCacheManager's members plus an awaitable GetAsync that falls back to
 * an acquire loader.
 */
using System;
using System.Threading.Tasks;

namespace Ralvario.Infrastructure.Common.Caching
{
    public interface IMemoryCacheManager : IDisposable
    {
        T Get<T>(CacheKey key, Func<T> acquire);
        T Get<T>(CacheKey key);

        Task RemoveAsync(CacheKey cacheKey);

        Task SetAsync(CacheKey key, object data);

        Task<T> GetAsync<T>(CacheKey key, Func<T> acquire);

        Task ClearAsync();
    }
}
