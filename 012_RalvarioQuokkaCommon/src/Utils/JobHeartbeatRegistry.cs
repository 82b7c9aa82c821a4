/*
 * Keeps, for each job name, the last start and finish times and whether the job is running, and
 * turns that into snapshots with a health flag. Jobs call MarkStart before each run and MarkFinish
 * after it. Readers call TryGet or GetOrEmpty, which work out the running time when they are
 * called. Names are compared ignoring case, times use the local clock, and any name can be
 * recorded, though only OnlineOrderReceiveJob is reported as supported.
 */
using System;
using System.Collections.Concurrent;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// 记录关键后台任务最近一次执行时间与执行状态，供 server_status 暴露给 SaaS 做离线判断。
    /// </summary>
    public static class JobHeartbeatRegistry
    {
        public const string OnlineOrderReceiveJobName = "OnlineOrderReceiveJob";
        /// <summary>
        /// A job still running after this many seconds is reported as unhealthy.
        /// </summary>
        public const int UnhealthyExecutingSeconds = 180;

        /// <summary>
        /// Entries are added on the first MarkStart or MarkFinish and are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, JobHeartbeatState> States
            = new ConcurrentDictionary<string, JobHeartbeatState>(StringComparer.OrdinalIgnoreCase);

        public static void MarkStart(string jobName)
        {
            if (string.IsNullOrWhiteSpace(jobName))
            {
                return;
            }

            // Creates the entry on first use or updates it in place. LastFinishAt keeps the
            // previous run's value, so while a job runs it is older than LastStartAt.
            States.AddOrUpdate(jobName,
                _ => new JobHeartbeatState
                {
                    Name = jobName,
                    LastStartAt = DateTime.Now,
                    Executing = true
                },
                (_, existing) =>
                {
                    existing.LastStartAt = DateTime.Now;
                    existing.Executing = true;
                    return existing;
                });
        }

        public static void MarkFinish(string jobName)
        {
            if (string.IsNullOrWhiteSpace(jobName))
            {
                return;
            }

            // A finish for a name that was never started creates an entry with no start time.
            States.AddOrUpdate(jobName,
                _ => new JobHeartbeatState
                {
                    Name = jobName,
                    LastFinishAt = DateTime.Now,
                    Executing = false
                },
                (_, existing) =>
                {
                    existing.LastFinishAt = DateTime.Now;
                    existing.Executing = false;
                    return existing;
                });
        }

        /// <summary>
        /// Blank names and names never marked return false with a null snapshot.
        /// </summary>
        public static bool TryGet(string jobName, out JobHeartbeatSnapshot snapshot)
        {
            snapshot = null;
            if (string.IsNullOrWhiteSpace(jobName))
            {
                return false;
            }

            if (!States.TryGetValue(jobName, out var state))
            {
                return false;
            }

            snapshot = ToSnapshot(state);
            return true;
        }

        /// <summary>
        /// Unknown or blank names get a placeholder showing the job idle and healthy with no times,
        /// so a job that has not run yet does not appear to be failing.
        /// </summary>
        public static JobHeartbeatSnapshot GetOrEmpty(string jobName)
        {
            return TryGet(jobName, out var snapshot)
                ? snapshot
                : new JobHeartbeatSnapshot
                {
                    Name = jobName,
                    Executing = false,
                    ExecutingSeconds = 0,
                    Healthy = true,
                    Supported = IsSupported(jobName)
                };
        }

        public static bool IsSupported(string jobName)
        {
            return string.Equals(jobName, OnlineOrderReceiveJobName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the state into a new snapshot so callers cannot change the stored entry.
        /// </summary>
        private static JobHeartbeatSnapshot ToSnapshot(JobHeartbeatState state)
        {
            var now = DateTime.Now;
            long executingSeconds = 0;
            if (state.Executing)
            {
                var start = state.LastStartAt;
                if (start.HasValue)
                {
                    // Truncated to whole seconds and held at zero if the clock has moved back
                    // since the start.
                    executingSeconds = (long)Math.Max(0, (now - start.Value).TotalSeconds);
                }
            }

            // Example: a job started 200 seconds ago and still running gives ExecutingSeconds 200
            // and Healthy false; at 179 seconds Healthy is true. A job that is not executing is
            // always healthy.
            bool healthy = !state.Executing || executingSeconds < UnhealthyExecutingSeconds;
            return new JobHeartbeatSnapshot
            {
                Name = state.Name,
                LastStartAt = state.LastStartAt,
                LastFinishAt = state.LastFinishAt,
                Executing = state.Executing,
                ExecutingSeconds = executingSeconds,
                Healthy = healthy,
                Supported = IsSupported(state.Name)
            };
        }

        /// <summary>
        /// Mutable stored state, changed only inside the AddOrUpdate delegates.
        /// </summary>
        private class JobHeartbeatState
        {
            public string Name { get; set; }
            public DateTime? LastStartAt { get; set; }
            public DateTime? LastFinishAt { get; set; }
            public bool Executing { get; set; }
        }
    }

    /// <summary>
    /// server_status 中单个关键任务的运行心跳快照。
    /// </summary>
    public class JobHeartbeatSnapshot
    {
        public string Name { get; set; }
        public DateTime? LastStartAt { get; set; }
        public DateTime? LastFinishAt { get; set; }
        public bool Executing { get; set; }
        /// <summary>当前仍在执行时，已持续执行的秒数；结束后归 0。</summary>
        public long ExecutingSeconds { get; set; }
        /// <summary>Quokka 判断任务是否健康（未执行中，或执行时长未超阈值）。</summary>
        public bool Healthy { get; set; }
        public bool Supported { get; set; }
    }
}
