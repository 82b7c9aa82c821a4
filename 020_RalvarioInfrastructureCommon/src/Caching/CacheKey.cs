/*
 * Describes one cache entry: storage key, lifetime in minutes, and prefix tags. The constructors
 * read the ambient RequestContext, so one base key gives separate entries per merchant and branch
 * unless withMerPrefix is false; otherwise the key is used as given and tagged with a fixed
 * marker.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Common.Caching
{
    public class CacheKey
    {
        public List<string> Prefixes { get; protected set; } = new List<string>();

        public int CacheTime { get; set; } = 10;

        public CacheKey(string key,int cacheTime,bool withMerPrefix=true)
        {
            // Example: key "MENU", MerchantId "M1", BranchId "B2" gives Key "MENU_M1_B2" and
            // Prefixes ["M1"]; if either id is blank the else branch runs.
            if (withMerPrefix && !string.IsNullOrWhiteSpace(RequestContext.MerchantId) && !string.IsNullOrWhiteSpace(RequestContext.BranchId))
            {
                Key = string.Format("{0}_{1}_{2}",key, RequestContext.MerchantId, RequestContext.BranchId);
                Prefixes = new List<string>();
                Prefixes.Add(RequestContext.MerchantId);
            }
            else
            {
                Key = string.Format("{0}", key);
                Prefixes.Add("CACHE_FIX_PREFIX");
            }


            CacheTime = cacheTime;
        }

        /// <summary>
        /// Merchant-scoped key kept for the default CacheTime of 10 minutes.
        /// </summary>
        public CacheKey(string key) : this(key, 10)
        {
        }

        /// <summary>
        /// Like the first constructor but adds caller prefixes; a null prefixes list throws in
        /// either branch.
        /// </summary>
        public CacheKey(string key, int cacheTime,List<string> prefixes, bool withMerPrefix = true)
        {
            if (withMerPrefix && !string.IsNullOrWhiteSpace(RequestContext.MerchantId) && !string.IsNullOrWhiteSpace(RequestContext.BranchId))
            {
                Key = string.Format("{0}_{1}_{2}", key, RequestContext.MerchantId, RequestContext.BranchId);
                Prefixes = new List<string>();
                Prefixes.Add(RequestContext.MerchantId);
                Prefixes.AddRange(prefixes);
            }
            else
            {
                Key = string.Format("{0}", key);
                // The caller's own list is kept and receives the marker, so it changes too.
                Prefixes = prefixes;
                Prefixes.Add("CACHE_FIX_PREFIX");
            }


            CacheTime = cacheTime;
        }

        public string Key { get; protected set; }
    }
}
