/*
 * Implements IGeneralCacheManager over a Redis distributed cache, storing each value as UTF-8 JSON
 * bytes under CacheKey.Key with an absolute expiry of CacheTime minutes. The loader overload of
 * Get falls back to acquire on a miss and writes the result back through Set. A null key or a
 * CacheTime of zero or less bypasses reads and writes. Redis errors are logged through LogHelper,
 * not thrown, so callers see a miss or a no-op.
 */
using Microsoft.Extensions.Caching.Redis;
using System;
using System.Collections.Generic;
using System.Text;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;

namespace Ralvario.Infrastructure.Common.Caching
{
    public class RedisCacheManager : IGeneralCacheManager, IDisposable
    {
        /// <summary>
        /// Created in the constructor, released by Dispose; every operation goes through it.
        /// </summary>
        RedisCache _redisCache;
        public RedisCacheManager()
        {
            // RedisCache prepends InstanceName to every key, so stored keys are "Redis" followed
            // by CacheKey.Key.
            RedisCacheOptions _rdsOption = new RedisCacheOptions()
            {
                Configuration = ConstantSelector.GetRedisConnectionString(),
                InstanceName = "Redis"
            };

            this._redisCache = new RedisCache(_rdsOption);
        }

        /// <summary>
        /// Removes nothing; the returned task is already complete.
        /// </summary>
        public Task ClearAsync() 
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _redisCache.Dispose();
        }

        public T Get<T>(CacheKey key, Func<T> acquire)
        {
            #region snippet
            if ((key?.CacheTime ?? 0) <= 0)
            {
                return acquire();
            }

            T @object = default(T);
            // A Redis failure comes back as null and is treated like a miss.
            var entry = GetCache(key.Key);

            if (entry != null)
            {
               var entryStr= System.Text.Encoding.UTF8.GetString(entry);
                if (!string.IsNullOrWhiteSpace(entryStr))
                {
                    // default(T) serves only as the type template for deserialization.
                    @object = JsonHelper.DeserializeAnonymousType(entryStr, @object);
 
                    return  @object;
                }


              
            }

            // Reached on a missing, failed or blank entry; a null result is not stored, so it
            // reloads on every call.
            @object = acquire();

            if (@object != null)
            {
                Set(key, @object);
            }

            return @object;
            #endregion
        }

        public T Get<T>(CacheKey key)
        {
            // Unlike the loader overload, a miss, a Redis error and CacheTime of 0 or less all
            // return default(T) alike.
            T @object = default(T);
        #region snippet

        if ((key?.CacheTime ?? 0) <= 0)
            {
                return @object;
            }
       
            var entry = GetCache(key.Key);

            if (entry != null)
            {
                var entryStr = System.Text.Encoding.UTF8.GetString(entry);
                if (!string.IsNullOrWhiteSpace(entryStr))
                {
                    @object = JsonHelper.DeserializeAnonymousType(entryStr, @object);

                    return @object;
                }
            }
            #endregion
            return @object;
        }

        byte[] GetCache(string key)
        {
            try
            {
                return _redisCache.Get(key);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }


            return null;
        }

        void Set(CacheKey key, object data)
        {
            try
            {
                if ((key?.CacheTime ?? 0) <= 0 || data == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(key.Key))
                {
                    var jsonData = JsonHelper.SerializeObject(data, true);

                    // Absolute, not sliding: with CacheTime 10 an entry written at time t expires
                    // at t plus 10 minutes, however often read.
                    _redisCache.Set(key.Key, System.Text.Encoding.UTF8.GetBytes(jsonData), new DistributedCacheEntryOptions()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(key.CacheTime)
                    });
                }


            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
          


        }

        /// <summary>
        /// Only exceptions raised while starting the removal, such as a null cacheKey, are caught;
        /// a failure inside the returned task reaches whoever waits on it.
        /// </summary>
        public Task RemoveAsync(CacheKey cacheKey)
        {
            try
            {
                return _redisCache.RemoveAsync(cacheKey.Key);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }

            return Task.CompletedTask;
        }

        void Remove(CacheKey cacheKey)
        {
            try
            {
                 _redisCache.Remove(cacheKey.Key);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        /// <summary>
        /// Same guards and JSON format as Set, but returns the pending write; skipped writes return
        /// a completed task.
        /// </summary>
        public Task SetAsync(CacheKey key, object data)
        {
            try
            {
                if ((key?.CacheTime ?? 0) <= 0 || data == null)
                {
                    return Task.CompletedTask;
                }

                if (!string.IsNullOrEmpty(key.Key))
                {
                    var jsonData = JsonHelper.SerializeObject(data, true);

                   return _redisCache.SetAsync(key.Key, System.Text.Encoding.UTF8.GetBytes(jsonData), new DistributedCacheEntryOptions()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(key.CacheTime)
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }

            return Task.CompletedTask;
        }
    }
}
