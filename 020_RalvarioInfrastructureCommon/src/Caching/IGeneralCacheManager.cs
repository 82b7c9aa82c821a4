/*
 * Shared cache contract keyed by CacheKey: read with or without a fallback loader, write, remove,
 * clear, dispose.
 */
using System;
using System.Threading.Tasks;

namespace Ralvario.Infrastructure.Common.Caching
{
    public interface IGeneralCacheManager : IDisposable
    {
        T Get<T>(CacheKey key, Func<T> acquire);
        T Get<T>(CacheKey key);

        Task RemoveAsync(CacheKey cacheKey);

        Task SetAsync(CacheKey key, object data);

        Task ClearAsync();
    }
}
