using System;
using System.Collections.Concurrent;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// Static branch-level region cache.
    /// Key format: "merchantId#branchId".
    /// </summary>
    public static class QuokkaBranchRegionCache
    {
        /// <summary>
        /// Keys join merchant and branch ids, so the same branch id under two merchants is cached
        /// separately.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> BranchIso3Dictionary =
            new ConcurrentDictionary<string, string>();

        /// <summary>Clear all cached branch-region info.</summary>
        public static void Clear() => BranchIso3Dictionary.Clear();

        /// <summary>Add or update region info for a branch.</summary>
        public static void AddOrUpdate(string merchantId, string branchId, string iso3)
        {
            // Blank ids are ignored rather than stored, so they never produce a key such as "#b1".
            if (string.IsNullOrWhiteSpace(merchantId) || string.IsNullOrWhiteSpace(branchId)) return;
            var key = GetBranchKey(merchantId, branchId);
            // A blank iso3 is stored as null, which makes a cleared region indistinguishable from
            // an unknown branch on lookup.
            BranchIso3Dictionary.AddOrUpdate(key, NormalizeIso3(iso3), (k, old) => NormalizeIso3(iso3));
        }

        /// <summary>Get the region ISO3 for a branch, or null if unknown.</summary>
        public static string GetIso3(string merchantId, string branchId)
        {
            if (string.IsNullOrWhiteSpace(merchantId) || string.IsNullOrWhiteSpace(branchId)) return null;
            var key = GetBranchKey(merchantId, branchId);
            // Returns the normalized value, e.g. " gbr " stored earlier comes back as "GBR".
            return BranchIso3Dictionary.TryGetValue(key, out var iso3) ? iso3 : null;
        }

        private static string GetBranchKey(string merchantId, string branchId)
            => merchantId + "#" + branchId;

        /// <summary>
        /// Trimming and invariant upper-casing keep lookups culture-independent.
        /// </summary>
        private static string NormalizeIso3(string iso3)
            => string.IsNullOrWhiteSpace(iso3) ? null : iso3.Trim().ToUpperInvariant();
    }
}
