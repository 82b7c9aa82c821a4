/*
 * Builds an entity cache key: " order" becomes "ORDER_CACHE_KEY"; a null tableName throws.
 */
using System;

namespace Ralvario.Infrastructure.Common.Caching
{
    public class CacheKeyGenerator
    {

        public static string GetEntityCacheKey(string tableName)
        {
            return tableName.ToUpper().Trim() + "_CACHE_KEY";
        }
    }
}
