/*
 * Provides a named lock flag kept in the general cache. A key is held while its cache entry is
 * non-empty, Lock claims it only when the entry is empty, Release removes it, and isInLock reports
 * whether it is currently held.
 */
using Ralvario.Infrastructure.Common.Caching;

using Ralvario.Infrastructure.Common.Utilities;
using System;
using Ninject;


namespace Ralvario.Quokka.Facade.General
{
    public static class SimpleSyncLocker
    {
        public static object LockObj = new Object();

        /// <summary>
        /// Resolved from the static kernel on every access rather than stored in a field.
        /// </summary>
        private static IGeneralCacheManager GeneralCacheManager
        {
            get
            {
                return StaticUtility.Kernel.Get<IGeneralCacheManager>();
            }
        }

        public static bool Lock(string key)
        {
            // LockObj makes the read-then-set within this process a single step. The cache write
            // completes before Lock returns, so it is visible to the next caller.
            lock (LockObj)
            {
                var cacheKey = new CacheKey(CacheKeyGenerator.GetEntityCacheKey(key));
               
                var cval = GeneralCacheManager.Get<string>(cacheKey);
                if (string.IsNullOrEmpty(cval))
                {
                    // Stores the cache key string itself, so the entry is non-empty and later Lock
                    // calls return false until Release.
                    GeneralCacheManager.SetAsync(cacheKey, cacheKey.Key).GetAwaiter().GetResult();
                    return true;
                }
                return false;
            }
        }

        public static bool Release(string key)
        {
            lock (LockObj)
            {
               
                var cacheKey = new CacheKey(CacheKeyGenerator.GetEntityCacheKey(key));
                
                GeneralCacheManager.RemoveAsync(cacheKey);
                return true;
            }
        }

        /// <summary>
        /// Reads the entry without taking LockObj, so the answer reflects the cache at that moment
        /// only.
        /// </summary>
        public static bool isInLock(string key)
        {
            var cacheKey = new CacheKey(CacheKeyGenerator.GetEntityCacheKey(key));
            
            var cval = GeneralCacheManager.Get<string>(cacheKey);
            return !string.IsNullOrEmpty(cval);
        }
    }
}
