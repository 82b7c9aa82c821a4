/*
 * Handles the perf-debug device commands that enable, disable and query a PerfDebugSession.
 * ExecuteAsync chooses a handler by command type, ignoring case. Each handler fills the shared
 * result, stamps EndTime via Finish, and reports the session's resulting state as JSON built by
 * BuildStatusJson. All work runs synchronously and is returned as completed tasks.
 * BuildTtlExpiredResult separately builds a successful result whose JSON reason is ttl_expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Diagnostics;
using Ralvario.Quokka.Common.Iot;

namespace Ralvario.Quokka.Facade.IoT
{
    public class PerfDebugOrchestrator
    {
        /// <summary>
        /// Handler errors, including malformed payload JSON, are caught and returned as FAILED with
        /// the exception message.
        /// </summary>
        public Task<DeviceCommandExecutionResult> ExecuteAsync(DeviceCommandMessage command)
        {
            var result = new DeviceCommandExecutionResult
            {
                CommandId = command.CommandId,
                Success = false,
                Status = "FAILED",
                StartTime = DateTime.Now
            };

            try
            {
                if ("ENABLE_PERF_DEBUG".Equals(command.CommandType, StringComparison.OrdinalIgnoreCase))
                    return Task.FromResult(Enable(result, command));
                if ("DISABLE_PERF_DEBUG".Equals(command.CommandType, StringComparison.OrdinalIgnoreCase))
                    return Task.FromResult(Disable(result, command));
                if ("GET_PERF_DEBUG_STATUS".Equals(command.CommandType, StringComparison.OrdinalIgnoreCase))
                    return Task.FromResult(GetStatus(result));

                // Unknown types fall through to here and are returned with Status still FAILED.
                result.ErrorMessage = "Unsupported perf command type";
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                LogHelper.Error("Perf debug command failed", ex);
            }

            return Task.FromResult(Finish(result));
        }

        private static DeviceCommandExecutionResult Enable(DeviceCommandExecutionResult result, DeviceCommandMessage command)
        {
            var payload = ParsePayload(command.PayloadJson);
            // A missing categories key becomes an empty list, and the parser alone decides whether
            // that is accepted.
            var categoriesToken = payload["categories"]?.ToObject<List<string>>() ?? new List<string>();
            if (!PerfCategoryParser.TryParseCategories(categoriesToken, out var flags, out var parseError))
            {
                result.ErrorMessage = parseError;
                return Finish(result);
            }

            // An absent or null ttl_seconds passes null to the normalizer; the normalized value is
            // both applied to the session and reported back.
            var ttlToken = payload.Value<int?>("ttl_seconds");
            var ttlSeconds = PerfCategoryParser.NormalizeTtlSeconds(ttlToken);

            // The session changes before its status is read, so the reported JSON reflects the new
            // state.
            PerfDebugSession.Enable(flags, ttlSeconds, command.CommandId);
            LogSessionStart(flags, ttlSeconds);

            var status = PerfDebugSession.GetStatus();
            result.Success = true;
            result.Status = "COMPLETED";
            result.ResultJson = BuildStatusJson(status, ttlSeconds);
            return Finish(result);
        }

        private static DeviceCommandExecutionResult Disable(DeviceCommandExecutionResult result, DeviceCommandMessage command)
        {
            var payload = ParsePayload(command.PayloadJson);
            var categoriesToken = payload["categories"];

            // A missing key, an empty array or a scalar value (which has no child values) disables
            // every category; a non-empty array disables only the listed ones.
            if (categoriesToken == null || !categoriesToken.HasValues)
            {
                PerfDebugSession.Disable();
            }
            else
            {
                var categoriesToken2 = categoriesToken.ToObject<List<string>>();
                if (!PerfCategoryParser.TryParseCategories(categoriesToken2, out var flags, out var parseError))
                {
                    result.ErrorMessage = parseError;
                    return Finish(result);
                }
                PerfDebugSession.Disable(flags);
            }

            result.Success = true;
            result.Status = "COMPLETED";
            // Disable and status responses carry a null ttl_seconds.
            result.ResultJson = BuildStatusJson(PerfDebugSession.GetStatus(), (int?)null);
            return Finish(result);
        }

        private static DeviceCommandExecutionResult GetStatus(DeviceCommandExecutionResult result)
        {
            var status = PerfDebugSession.GetStatus();
            result.Success = true;
            result.Status = "COMPLETED";
            result.ResultJson = BuildStatusJson(status, (int?)null);
            return Finish(result);
        }

        /// <summary>
        /// Lists each PerfCategory other than None whose bits are all set in EnabledFlags, turned
        /// into tokens; absent timestamps become null. For example, with only Api enabled and no
        /// TTL, the JSON lists Api's token and ttl_seconds is null.
        /// </summary>
        public static string BuildStatusJson(PerfDebugSessionStatus status, int? ttlSeconds)
        {
            var categories = ((PerfCategory[])Enum.GetValues(typeof(PerfCategory)))
                .Where(c => c != PerfCategory.None && status.EnabledFlags.HasFlag(c))
                .Select(PerfCategoryParser.ToCategoryToken)
                .ToList();

            return JsonConvert.SerializeObject(new
            {
                enabled_categories = categories,
                enabled_since = status.EnabledSinceUtc?.ToString("o"),
                expires_at = status.ExpiresAtUtc?.ToString("o"),
                ttl_seconds = ttlSeconds,
                active_command_id = status.ActiveCommandId
            });
        }

        /// <summary>
        /// StartTime and EndTime are both taken at build time, so the reported duration is about
        /// zero.
        /// </summary>
        public static DeviceCommandExecutionResult BuildTtlExpiredResult(string commandId)
        {
            var result = new DeviceCommandExecutionResult
            {
                CommandId = commandId,
                Success = true,
                Status = "COMPLETED",
                StartTime = DateTime.Now,
                ResultJson = JsonConvert.SerializeObject(new { reason = "ttl_expired" })
            };
            return Finish(result);
        }

        /// <summary>
        /// Emits one SESSION_START step carrying the TTL under a trace in the chosen category.
        /// </summary>
        private static void LogSessionStart(PerfCategory flags, int ttlSeconds)
        {
            var category = PickLogCategory(flags);
            using (var trace = PerfTrace.Begin(category, "perf-session", "iot=enable"))
            {
                trace.Step("SESSION_START", $"ttl={ttlSeconds}");
            }
        }

        /// <summary>
        /// Enum.GetValues returns values in ascending order, so the lowest-valued enabled category
        /// wins; with no flags set it falls back to Api.
        /// </summary>
        private static PerfCategory PickLogCategory(PerfCategory flags)
        {
            foreach (PerfCategory c in Enum.GetValues(typeof(PerfCategory)))
            {
                if (c != PerfCategory.None && flags.HasFlag(c))
                    return c;
            }
            return PerfCategory.Api;
        }

        /// <summary>
        /// Blank input yields an empty object, while invalid JSON throws to the caller's catch.
        /// </summary>
        private static JObject ParsePayload(string payloadJson)
        {
            if (string.IsNullOrWhiteSpace(payloadJson))
                return new JObject();
            return JObject.Parse(payloadJson);
        }

        /// <summary>
        /// Sets EndTime on every path that returns a result.
        /// </summary>
        private static DeviceCommandExecutionResult Finish(DeviceCommandExecutionResult result)
        {
            result.EndTime = DateTime.Now;
            return result;
        }
    }
}
