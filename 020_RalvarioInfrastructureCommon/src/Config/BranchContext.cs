/*
 * Keeps a process-wide, thread-safe registry of per-branch settings, keyed by merchant id and
 * branch id joined with '#'. Callers register a context with AddOrUpdateBranch and later read the
 * whole context or single fields from it by the same id pair. Every lookup returns null when the
 * pair is not registered. Each instance carries the branch's token, zone id, currency, deploy
 * model and feature switches.
 */
using System.Collections.Concurrent;

using Ralvario.Infrastructure.Common.Enums;


namespace Ralvario.Infrastructure.Common.Config
{
    public class BranchContext
    {

        /// <summary>
        /// Public and static, so every caller shares the same entries; ConcurrentDictionary lets
        /// threads register, read and remove without extra locking.
        /// </summary>
        public static ConcurrentDictionary<string,Config.BranchContext> BranchDictionary = new ConcurrentDictionary<string,BranchContext>();
        
        /// <summary>
        /// Example: merchant "M1" and branch "B2" give the key "M1#B2".
        /// </summary>
        private static string GetBranchKey(string merchantId, string branchId)
        {
            return merchantId + "#" + branchId;
        }

        public static BranchContext GetBranchContext(string merchantId, string branchId)
        {
            string branchKey = GetBranchKey(merchantId, branchId);
            if(BranchDictionary.TryGetValue(branchKey,out BranchContext branchContext))
            {
                return branchContext;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The key comes from the context's own MerId and BranId; an existing entry for that pair
        /// is replaced by the new instance, not merged.
        /// </summary>
        public static void AddOrUpdateBranch(BranchContext branchContext)
        {
            string branchKey = GetBranchKey(branchContext.MerId, branchContext.BranId);
            BranchDictionary.AddOrUpdate(branchKey, branchContext, (key,value)=>
            {
                return branchContext;
            });
        }

        /// <summary>
        /// Removing an unregistered pair does nothing and raises no error.
        /// </summary>
        public static void RemoveBranch(string merchantId, string branchId)
        {
            string branchKey = GetBranchKey(merchantId, branchId);
            BranchDictionary.TryRemove(branchKey,out BranchContext branchContext);
        }

        /// <summary>
        /// Returns null both when the branch is unknown and when its SystemToken was never set, so
        /// callers cannot tell the two apart.
        /// </summary>
        public static string GetSystemToken(string merchantId, string branchId)
        {
           
            string branchKey = GetBranchKey(merchantId, branchId);
            if (BranchDictionary.TryGetValue(branchKey, out BranchContext branchContext))
            {
                return branchContext.SystemToken;
            }
            else
            {
                return null;
            }
        }

        public static string GetBranchZoneId(string merchantId, string branchId)
        {
            string branchKey = GetBranchKey(merchantId, branchId);
            if (BranchDictionary.TryGetValue(branchKey, out BranchContext branchContext))
            {
                return branchContext.BranchZoneId;
            }
            else
            {
                return null;
            }
        }

        public static string GetBranchCurrency(string merchantId, string branchId)
        {
            string branchKey = GetBranchKey(merchantId, branchId);
            if(BranchDictionary.TryGetValue(branchKey,out BranchContext branchContext))
            {
                return branchContext.Currency;
            }
            else
            {
                return null;
            }
        }

        public string MerId { get; set; }
        public string BranId { get; set; }

        public string SystemToken { get; set; }

        public string BranchZoneId { get; set; }

        /// <summary>
        /// New contexts default to LocalServerNormal with server, online order and reservation
        /// features switched off.
        /// </summary>
        public SysDeployModelEnum SysDeployModel { get; set; } = SysDeployModelEnum.LocalServerNormal;

        public bool EnableServer { get; set; } = false;

        public bool EnableOnlineOrder { get; set; } = false;

        public bool EnableReservation { get; set; } = false;

        public string Currency { get; set; }



    }
}
