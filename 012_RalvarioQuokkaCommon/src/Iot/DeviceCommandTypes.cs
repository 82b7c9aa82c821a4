/*
 * Holds the upper-case string constants that name device command types, so code that sends a
 * command and code that handles it match on one shared spelling. Because these are const fields,
 * their values are compiled into any assembly that uses them, so changing a value means rebuilding
 * those callers.
 */
namespace Ralvario.Quokka.Common.Iot
{
    /// <summary>
    /// Canonical device-command type constants.
    /// </summary>
    public static class DeviceCommandTypes
    {
        public const string SyncOrder = "SYNC_ORDER";
        public const string SyncOrderByDay = "SYNC_ORDER_BY_DAY";
        public const string GetOneOrder = "GET_ONE_ORDER";
        /// <summary>
        /// These three perf-debug commands share the PERF_DEBUG stem, as the sync-table-log trio
        /// below shares its suffix.
        /// </summary>
        public const string EnablePerfDebug = "ENABLE_PERF_DEBUG";
        public const string DisablePerfDebug = "DISABLE_PERF_DEBUG";
        public const string GetPerfDebugStatus = "GET_PERF_DEBUG_STATUS";
        public const string CheckInitSync = "CHECK_INIT_SYNC";
        public const string ExecuteInitSync = "EXECUTE_INIT_SYNC";
        public const string InsertSyncTableLog = "INSERT_SYNC_TABLE_LOG";
        public const string ResetSyncTableLogFail = "RESET_SYNC_TABLE_LOG_FAIL";
        public const string DeleteSyncTableLog = "DELETE_SYNC_TABLE_LOG";
        public const string PurgeLocalOpsData = "PURGE_LOCAL_OPS_DATA";
        public const string RetryFailedSync = "RETRY_FAILED_SYNC";
    }
}
