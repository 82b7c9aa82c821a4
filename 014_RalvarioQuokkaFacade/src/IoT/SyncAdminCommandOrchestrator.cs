/*
 * Runs remote sync administration commands for a device. ExecuteAsync matches the command type
 * case-insensitively and hands off to one of seven handlers: init-sync diagnostics or execution,
 * manual insert, reset or delete of sync log rows, purge of old sync log and print rows, or bulk
 * retry of failed rows. Each handler reads a JSON payload through shared helpers that fall back to
 * defaults for missing keys. Handlers check limits before calling the repository and fill the
 * result object they are given. The class keeps no state between calls and resolves repositories
 * from a static Ninject kernel on each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Iot;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.IoT
{
    public class SyncAdminCommandOrchestrator
    {
        /// <summary>
        /// Caps the id list for reset and delete at 20 after filtering. The same value is also used
        /// as the pause in milliseconds between purge batches.
        /// </summary>
        public const int SyncTableLogIdsMax = 20;
        public const int RetryIdsMax = 200;
        /// <summary>
        /// max_rows for retries defaults to 500 and must lie between 1 and 2000 inclusive.
        /// </summary>
        public const int RetryMaxRowsDefault = 500;
        public const int RetryMaxRowsHard = 2000;
        /// <summary>
        /// Two retained days keeps today and yesterday, as traced at the cutoff calculation below.
        /// </summary>
        public const int PurgeRetainDaysDefault = 2;
        public const int PurgeBatchDefault = 3000;
        /// <summary>
        /// Stored as the trigger name on rows inserted by INSERT_SYNC_TABLE_LOG.
        /// </summary>
        private const string TriggerName = "numbatRemote";

        public async Task<DeviceCommandExecutionResult> ExecuteAsync(DeviceCommandMessage command)
        {
            // The result starts as a failure, and only a handler that succeeds switches it to
            // COMPLETED. Early returns for validation errors therefore keep FAILED with only
            // ErrorMessage set.
            var result = new DeviceCommandExecutionResult
            {
                CommandId = command.CommandId,
                Success = false,
                Status = "FAILED",
                StartTime = DateTime.Now
            };

            try
            {
                // The scope wraps the whole dispatch, so it is disposed before the catch block
                // runs, even when a handler throws.
                using (new DeviceCommandRequestScope(command))
                {
                    // A null command type becomes empty, which matches no branch and is reported
                    // as unsupported.
                    string cmd = command.CommandType ?? string.Empty;
                    if ("CHECK_INIT_SYNC".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        // Yielding makes the call return to the caller before the synchronous
                        // diagnostics run. Insert, reset and delete have no yield, so they run
                        // entirely on the caller's thread.
                        await Task.Yield();
                        var diag = Sync.InitSyncOpsFacade.Resolve().BuildCheckDiagnostics();
                        result.ResultJson = JsonConvert.SerializeObject(diag);
                        result.Success = true;
                        result.Status = "COMPLETED";
                    }
                    else if ("EXECUTE_INIT_SYNC".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        await Task.Yield();
                        // Malformed payload JSON makes JObject.Parse throw, and the catch below
                        // reports that as the error message.
                        var payload = ParsePayload(command.PayloadJson);
                        bool force = ReadPayloadBool(payload, "force", false);
                        var outcome = Sync.InitSyncOpsFacade.Resolve().ExecuteInitSync(force);
                        result.ResultJson = outcome.ToResultJson();
                        if (outcome.Success)
                        {
                            result.Success = true;
                            result.Status = "COMPLETED";
                        }
                        else
                        {
                            // ResultJson was already set from the outcome, so a failed run still
                            // returns its details along with the error code.
                            result.ErrorMessage = outcome.ErrorCode;
                        }
                    }
                    else if ("INSERT_SYNC_TABLE_LOG".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        result = InsertSyncTableLog(command, result);
                    }
                    else if ("RESET_SYNC_TABLE_LOG_FAIL".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        result = ResetSyncTableLogFail(command, result);
                    }
                    else if ("DELETE_SYNC_TABLE_LOG".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        result = DeleteSyncTableLog(command, result);
                    }
                    else if ("PURGE_LOCAL_OPS_DATA".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        await Task.Yield();
                        result = PurgeLocalOpsData(command, result);
                    }
                    else if ("RETRY_FAILED_SYNC".Equals(cmd, StringComparison.OrdinalIgnoreCase))
                    {
                        await Task.Yield();
                        result = RetryFailedSync(command, result);
                    }
                    else
                    {
                        result.ErrorMessage = "Unsupported sync admin command_type: " + cmd;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the caller, and Status stays FAILED.
                result.ErrorMessage = ex.Message;
                LogHelper.Error("Sync admin command failed", ex);
            }

            result.EndTime = DateTime.Now;
            return result;
        }

        /// <summary>
        /// Must list the same seven command types that ExecuteAsync handles; a type added to only
        /// one of them would be routed here but rejected, or the reverse. Null or whitespace
        /// returns false.
        /// </summary>
        public static bool IsSyncAdminCommand(string commandType)
        {
            if (string.IsNullOrWhiteSpace(commandType))
            {
                return false;
            }

            return "CHECK_INIT_SYNC".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "EXECUTE_INIT_SYNC".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "INSERT_SYNC_TABLE_LOG".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "RESET_SYNC_TABLE_LOG_FAIL".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "DELETE_SYNC_TABLE_LOG".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "PURGE_LOCAL_OPS_DATA".Equals(commandType, StringComparison.OrdinalIgnoreCase) ||
                   "RETRY_FAILED_SYNC".Equals(commandType, StringComparison.OrdinalIgnoreCase);
        }

        private static DeviceCommandExecutionResult InsertSyncTableLog(DeviceCommandMessage command, DeviceCommandExecutionResult result)
        {
            var payload = ParsePayload(command.PayloadJson);
            // Both snake_case and camelCase keys are accepted. Both values are required, and
            // whitespace-only values count as missing.
            string tableName = ReadPayloadString(payload, "table_name", "tableName");
            string tableKeyInfo = ReadPayloadString(payload, "table_key_info", "tableKeyInfo");
            if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(tableKeyInfo))
            {
                result.ErrorMessage = "table_name and table_key_info are required";
                return result;
            }

            var repo = StaticUtility.Kernel.Get<ISyncTableLogDupRepository>();
            // Builds a single row with sync status and fail count set to zero, operation type
            // "update" and key name "PId", stamped with local time.
            var row = new SyncTableLogDup
            {
                TableName = tableName,
                TriggerName = TriggerName,
                KeyName = "PId",
                SyncStatus = 0,
                TableKeyInfo = tableKeyInfo,
                OperateType = "update",
                OperateAt = DateTime.Now,
                FailCount = 0,
                IsInitialData = 0
            };

            repo.BatchInster(new List<SyncTableLogDup> { row });

            // Always reports one row, because exactly one row is passed to the repository.
            result.ResultJson = JsonConvert.SerializeObject(new
            {
                table_name = tableName,
                table_key_info = tableKeyInfo,
                rows_inserted = 1
            });
            result.Success = true;
            result.Status = "COMPLETED";
            return result;
        }

        private static DeviceCommandExecutionResult ResetSyncTableLogFail(DeviceCommandMessage command, DeviceCommandExecutionResult result)
        {
            // ParseIds returns null only when ids is missing, null or an empty array. A list such
            // as [0, -3] filters down to an empty list, which passes both checks and gives
            // rows_updated 0.
            var ids = ParseIds(command.PayloadJson);
            if (ids == null)
            {
                result.ErrorMessage = "ids is required";
                return result;
            }

            // The limit applies after filtering and removing duplicates. For example, 25 ids
            // containing 6 duplicates become 19 and are accepted.
            if (ids.Count > SyncTableLogIdsMax)
            {
                result.ErrorMessage = "ids exceeds limit " + SyncTableLogIdsMax;
                return result;
            }

            var repo = StaticUtility.Kernel.Get<ISyncTableLogDupRepository>();
            repo.ResetFailCountAndStatusByIds(ids);

            // rows_updated is the number of ids sent, not a row count returned by the repository.
            result.ResultJson = JsonConvert.SerializeObject(new { rows_updated = ids.Count, ids = ids });
            result.Success = true;
            result.Status = "COMPLETED";
            return result;
        }

        private static DeviceCommandExecutionResult DeleteSyncTableLog(DeviceCommandMessage command, DeviceCommandExecutionResult result)
        {
            // Uses the same id parsing and limit of 20 as the reset handler.
            var ids = ParseIds(command.PayloadJson);
            if (ids == null)
            {
                result.ErrorMessage = "ids is required";
                return result;
            }

            if (ids.Count > SyncTableLogIdsMax)
            {
                result.ErrorMessage = "ids exceeds limit " + SyncTableLogIdsMax;
                return result;
            }

            var repo = StaticUtility.Kernel.Get<ISyncTableLogDupRepository>();
            repo.DeleteByIds(ids);

            result.ResultJson = JsonConvert.SerializeObject(new { rows_deleted = ids.Count, ids = ids });
            result.Success = true;
            result.Status = "COMPLETED";
            return result;
        }

        private static DeviceCommandExecutionResult PurgeLocalOpsData(DeviceCommandMessage command, DeviceCommandExecutionResult result)
        {
            var sw = Stopwatch.StartNew();
            var payload = ParsePayload(command.PayloadJson);
            int retainDays = ReadPayloadInt(payload, "retain_days", PurgeRetainDaysDefault);
            // Values below 1 are rejected, while a value that is missing or not an integer falls
            // back to 2.
            if (retainDays < 1)
            {
                result.ErrorMessage = "retain_days must be >= 1";
                return result;
            }

            bool dryRun = ReadPayloadBool(payload, "dry_run", false);
            bool includeFailed = ReadPayloadBool(payload, "include_failed", false);
            int batchSize = ReadPayloadInt(payload, "max_delete_per_batch", PurgeBatchDefault);
            // A batch size of zero or less falls back to 3000. There is no upper bound.
            if (batchSize < 1)
            {
                batchSize = PurgeBatchDefault;
            }

            var tables = ReadPayloadStringList(payload, "tables");
            // An empty or missing list selects all three tables. Names other than these three are
            // skipped without error and do not appear in the result.
            if (tables == null || tables.Count == 0)
            {
                tables = new List<string> { "sync_table_log", "print_job", "printer_task" };
            }

            var today = DateTime.Now.Date;
            // The cutoff is local midnight, retainDays - 1 days back. For example, on the 10th
            // with retainDays 2 the cutoff is 00:00 on the 9th, and with retainDays 1 it is
            // today's midnight.
            var cutoffLocal = today.AddDays(-(retainDays - 1));
            // The sync log is purged against the local cutoff, and the print tables against the
            // same instant converted to UTC.
            var cutoffUtc = cutoffLocal.Kind == DateTimeKind.Utc
                ? cutoffLocal
                : DateTime.SpecifyKind(cutoffLocal, DateTimeKind.Local).ToUniversalTime();

            var repo = StaticUtility.Kernel.Get<ISyncTableLogDupRepository>();
            var tableResults = new Dictionary<string, object>();
            int batches = 0;

            foreach (var table in tables)
            {
                if (string.Equals(table, "sync_table_log", StringComparison.OrdinalIgnoreCase))
                {
                    // The candidate count is taken before any deletion, so scanned reflects the
                    // state before the purge.
                    int scanned = repo.CountPurgeCandidates(cutoffLocal, includeFailed);
                    // skipped is reported as -1 when failed rows are excluded and as 0 when they
                    // are included. The excluded rows themselves are not counted.
                    int skipped = includeFailed ? 0 : -1;
                    int deleted = 0;
                    if (!dryRun)
                    {
                        int del;
                        // Deletes in batches until one returns fewer rows than batchSize. With
                        // 7000 rows and batch 3000 the calls remove 3000, 3000 and 1000, giving 3
                        // batches. With exactly 6000 rows a third call removes 0 and adds no
                        // batch.
                        do
                        {
                            del = repo.DeletePurgeBatch(cutoffLocal, includeFailed, batchSize);
                            deleted += del;
                            if (del > 0)
                            {
                                batches++;
                                // Pauses 20 ms after each non-empty batch.
                                Thread.Sleep(SyncTableLogIdsMax);
                            }
                        } while (del >= batchSize);
                    }

                    tableResults["sync_table_log"] = new
                    {
                        scanned,
                        deleted = dryRun ? 0 : deleted,
                        skipped
                    };
                }
                else if (string.Equals(table, "print_job", StringComparison.OrdinalIgnoreCase))
                {
                    // The external name print_job maps to the physical table printjob.
                    PurgePrintTable(repo, "printjob", cutoffUtc, dryRun, batchSize, tableResults, ref batches);
                }
                else if (string.Equals(table, "printer_task", StringComparison.OrdinalIgnoreCase))
                {
                    PurgePrintTable(repo, "printertask", cutoffUtc, dryRun, batchSize, tableResults, ref batches);
                }
            }

            sw.Stop();
            // The cutoff is formatted in local time. batches is the total across all purged
            // tables.
            result.ResultJson = JsonConvert.SerializeObject(new
            {
                retain_days = retainDays,
                cutoff_inclusive_from = cutoffLocal.ToString("yyyy-MM-dd HH:mm:ss"),
                dry_run = dryRun,
                include_failed = includeFailed,
                tables = tableResults,
                batches = batches,
                elapsed_ms = sw.ElapsedMilliseconds
            });
            result.Success = true;
            result.Status = "COMPLETED";
            return result;
        }

        /// <summary>
        /// Runs the shared count-then-delete loop for one print table. It writes its counts under
        /// the external table name and adds its non-empty batches to the caller's counter through
        /// ref.
        /// </summary>
        private static void PurgePrintTable(
            ISyncTableLogDupRepository repo,
            string physicalTable,
            DateTime cutoffUtc,
            bool dryRun,
            int batchSize,
            Dictionary<string, object> tableResults,
            ref int batches)
        {
            // Any physical name other than printjob is reported under printer_task.
            string resultKey = string.Equals(physicalTable, "printjob", StringComparison.OrdinalIgnoreCase)
                ? "print_job"
                : "printer_task";

            int scanned = repo.CountPrintTableOlderThan(physicalTable, cutoffUtc);
            int deleted = 0;
            if (!dryRun)
            {
                int del;
                do
                {
                    del = repo.DeletePrintTableBatch(physicalTable, cutoffUtc, batchSize);
                    deleted += del;
                    if (del > 0)
                    {
                        batches++;
                        Thread.Sleep(SyncTableLogIdsMax);
                    }
                } while (del >= batchSize);
            }

            tableResults[resultKey] = new
            {
                scanned,
                deleted = dryRun ? 0 : deleted,
                skipped = 0
            };
        }

        private static DeviceCommandExecutionResult RetryFailedSync(DeviceCommandMessage command, DeviceCommandExecutionResult result)
        {
            var payload = ParsePayload(command.PayloadJson);
            // The snake and camel keys are the same here, so only "scope" is read.
            string scope = ReadPayloadString(payload, "scope", "scope") ?? string.Empty;
            if (string.IsNullOrWhiteSpace(scope))
            {
                result.ErrorMessage = "scope is required";
                return result;
            }

            // Trimming and lowercasing the scope lets values like " BY_IDS " match the comparisons
            // below.
            scope = scope.Trim().ToLowerInvariant();

            // A non-integer value falls back to 500, while explicit values outside 1 to 2000 are
            // rejected.
            int maxRows = ReadPayloadInt(payload, "max_rows", RetryMaxRowsDefault);
            if (maxRows < 1 || maxRows > RetryMaxRowsHard)
            {
                result.ErrorMessage = "max_rows out of range";
                return result;
            }

            // Defaults to 0 and is passed to the repository unchanged, with no range check.
            int olderThanMinutes = ReadPayloadInt(payload, "older_than_minutes", 0);

            List<long> ids = null;
            List<string> tableNames = null;

            if (scope == "by_ids")
            {
                // Unlike reset and delete, an id list that filters down to empty is rejected here.
                ids = ParseIds(command.PayloadJson);
                if (ids == null || ids.Count == 0)
                {
                    result.ErrorMessage = "ids is required when scope=by_ids";
                    return result;
                }

                if (ids.Count > RetryIdsMax)
                {
                    result.ErrorMessage = "ids exceeds limit " + RetryIdsMax;
                    return result;
                }
            }
            else if (scope == "by_table")
            {
                tableNames = ReadPayloadStringList(payload, "table_names");
                if (tableNames == null || tableNames.Count == 0)
                {
                    result.ErrorMessage = "table_names is required when scope=by_table";
                    return result;
                }
            }
            else if (scope != "all_failed")
            {
                result.ErrorMessage = "scope must be all_failed, by_ids, or by_table";
                return result;
            }

            var repo = StaticUtility.Kernel.Get<ISyncTableLogDupRepository>();
            int rowsScanned;
            // The repository returns at most maxRows selected ids and reports through rowsScanned
            // how many rows matched.
            var selectedIds = repo.ListFailedIdsForRetry(scope, ids, tableNames, maxRows, olderThanMinutes, out rowsScanned);

            // The reset call is skipped when nothing was selected.
            if (selectedIds.Count > 0)
            {
                repo.ResetFailCountAndStatusByIds(selectedIds);
            }

            result.ResultJson = JsonConvert.SerializeObject(new
            {
                scope = scope,
                rows_scanned = rowsScanned,
                rows_retried = selectedIds.Count,
                truncated = rowsScanned > selectedIds.Count,
                max_rows = maxRows
            });
            result.Success = true;
            result.Status = "COMPLETED";
            return result;
        }

        private static List<long> ParseIds(string payloadJson)
        {
            // Parses the payload again from raw JSON, so callers that already parsed it pay a
            // second parse.
            var payload = ParsePayload(payloadJson);
            var token = payload["ids"];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            // A non-array value or a non-numeric element makes this conversion throw. ExecuteAsync
            // reports that as the error message.
            var list = token.ToObject<List<long>>();
            if (list == null || list.Count == 0)
            {
                return null;
            }

            // Drops zero and negative ids and removes duplicates, keeping first-seen order. For
            // example, [5, 0, 5, 7] becomes [5, 7].
            return list.Where(x => x > 0).Distinct().ToList();
        }

        private static JObject ParsePayload(string payloadJson)
        {
            // An empty payload becomes an empty object, so every reader returns its default. JSON
            // that is not an object, such as an array, makes JObject.Parse throw.
            if (string.IsNullOrWhiteSpace(payloadJson))
            {
                return new JObject();
            }

            return JObject.Parse(payloadJson);
        }

        private static string ReadPayloadString(JObject payload, string snakeKey, string camelKey)
        {
            // The snake_case key wins. If it is present with a JSON null value, null is returned
            // even when the camelCase key has a value.
            var token = payload[snakeKey] ?? payload[camelKey];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            // Non-string tokens come back as their JSON text. For example, the number 12 becomes
            // "12".
            return token.ToString();
        }

        private static bool ReadPayloadBool(JObject payload, string key, bool defaultValue)
        {
            var token = payload[key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return defaultValue;
            }

            if (token.Type == JTokenType.Boolean)
            {
                return token.Value<bool>();
            }

            // Besides native booleans, the strings "true" and "false" are accepted in any letter
            // case. A number such as 1 fails to parse and gives the default.
            bool parsed;
            if (bool.TryParse(token.ToString(), out parsed))
            {
                return parsed;
            }

            return defaultValue;
        }

        private static int ReadPayloadInt(JObject payload, string key, int defaultValue)
        {
            var token = payload[key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return defaultValue;
            }

            if (token.Type == JTokenType.Integer)
            {
                return token.Value<int>();
            }

            // Besides integer tokens, numeric strings such as "30" are parsed. Text such as "abc"
            // gives the default.
            int parsed;
            if (int.TryParse(token.ToString(), out parsed))
            {
                return parsed;
            }

            return defaultValue;
        }

        private static List<string> ReadPayloadStringList(JObject payload, string key)
        {
            var token = payload[key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            // A single non-array value, such as a plain string, is treated as missing.
            if (token.Type != JTokenType.Array)
            {
                return null;
            }

            var list = token.ToObject<List<string>>();
            if (list == null)
            {
                return null;
            }

            // Removes blank entries and trims the rest, without removing duplicates. A list of
            // only blanks comes back empty, which callers treat like a missing list.
            return list.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()).ToList();
        }
    }
}
