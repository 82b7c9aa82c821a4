using System;

namespace Ralvario.Kangaroo.Sync.Common.Config
{
    /// <summary>
    /// Process-wide settings of the sync tool, set by its host at start (merchant, branch, Wombat
    /// address) and by the sync jobs while they run.
    /// </summary>
    public class KangarooConfig
    {
        /// <summary>
        /// 商户
        /// </summary>
        public static string MerchantId { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public static string BranchId { get; set; }

        /// <summary>
        /// Base address of the client-version service.
        /// </summary>
        public static string WombatUrl { get; set; }

        /// <summary>
        /// True once the sync tables and triggers are in place; the jobs do nothing until then.
        /// </summary>
        public static bool Is_Initialized { get; set; }

        /// <summary>
        /// When the last sync pass ended.
        /// </summary>
        public static DateTime Latest_Sync_time { get; set; }

        /// <summary>
        /// How often the desktop view refreshes, in seconds.
        /// </summary>
        public static int ViewRefreshSeconds { get; set; }
    }
}
