/*
 * Wraps one process-wide MemoryCache named DefaultCache in static helpers that store an object
 * under a string key with an absolute expiry, read it back, or remove it. testCache stores a
 * one-second entry, sleeps 2 seconds, and writes a hit and then a miss to the console.
 */
using System;
using System.Runtime.Caching;

namespace Ralvario.Quokka.Common.Utils
{
    public class CacheUtils
    {
        // 创建 MemoryCache 对象
        public static MemoryCache cache = new MemoryCache("DefaultCache");

        // 设置缓存值（添加/更新）
        public static void setCache(string cacheKey, object cacheValue, int timeoutSeconds)
        {
            // Expiry counts from this call and reading the entry does not extend it; setting an
            // existing key replaces its value and restarts the countdown.
            var policy = new CacheItemPolicy
            {
                AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(timeoutSeconds)
            };
            cache.Set(cacheKey, cacheValue, policy);
        }

        // 获取缓存值
        public static object getCache(string cacheKey)
        {
            // Returns null when the key is absent or its entry has expired.
            return cache.Get(cacheKey);
        }

        // 删除缓存
        public static void deleteCache(string cacheKey)
        {
            cache.Remove(cacheKey);
        }

        // 测试缓存功能
        public static void testCache()
        {
            // 设置缓存值
            string cacheKey = "myCacheKey";
            string cacheValue = "This is a cached value.";
            var policy = new CacheItemPolicy
            {
                AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(1) // 设置1秒后过期
            };
            cache.Set(cacheKey, cacheValue, policy);

            // 获取缓存值
            object cachedValue = cache.Get(cacheKey);
            if (cachedValue != null)
            {
                Console.WriteLine("Cache hit: " + cachedValue);
            }
            else
            {
                Console.WriteLine("Cache miss.");
            }

            // 等待缓存过期
            System.Threading.Thread.Sleep(2000);

            // 再次获取缓存值
            cachedValue = cache.Get(cacheKey);
            if (cachedValue != null)
            {
                Console.WriteLine("Cache hit: " + cachedValue);
            }
            else
            {
                Console.WriteLine("Cache miss.");
            }
        }
    }
}
