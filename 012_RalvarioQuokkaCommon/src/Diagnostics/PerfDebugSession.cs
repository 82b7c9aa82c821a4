/*
 * Holds one process-wide performance debug session: a set of enabled PerfCategory flags, an expiry
 * time, the command that opened it and a one-shot timer. Enable replaces all of that state and
 * arms the timer. Expiry is noticed by the timer, by IsEnabled on the hot path, or by IsAnyEnabled
 * and GetStatus, and each of these ends in DisableAllInternal, which logs a SESSION_END line and
 * clears the state. SessionExpired is raised only for expiry found by the timer, IsEnabled or
 * ResetTimerLocked, not for a manual disable or for expiry noticed by the status queries.
 */
using System;
using System.Threading;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Common.Diagnostics
{
    public static class PerfDebugSession
    {
        /// <summary>
        /// Guards every field below. Monitor locks are re-entrant, so DisableAllInternal can take
        /// it again while its caller already holds it.
        /// </summary>
        private static readonly object Gate = new object();

        /// <summary>
        /// Stored as an int so the hot path can test bits with a single field read; zero means no
        /// session.
        /// </summary>
        private static int _enabledFlags;
        /// <summary>
        /// Meaningful only while _enabledFlags is non-zero; it is reset to default(DateTime)
        /// otherwise.
        /// </summary>
        private static DateTime _expiresAtUtc;
        private static DateTime? _enabledSinceUtc;
        private static string _activeCommandId;
        private static Timer _ttlTimer;

        public static event EventHandler<PerfSessionExpiredEventArgs> SessionExpired;

        /// <summary>
        /// Reads the flags without taking Gate. A category outside the session returns false before
        /// any clock check, and a matching category past the expiry ends the whole session and
        /// raises SessionExpired.
        /// </summary>
        public static bool IsEnabled(PerfCategory category)
        {
            // 解释：快速入口，热路径上必须尽量轻
            int flags = _enabledFlags;
            if ((flags & (int)category) == 0)
            {
                return false;
            }

            if (DateTime.UtcNow >= _expiresAtUtc)
            {
                DisableAllInternal("ttl_expired", notify: true);
                return false;
            }

            return true;
        }

        public static bool IsAnyEnabled()
        {
            lock (Gate)
            {
                ExpireIfNeededLocked(notify: false);
                return _enabledFlags != 0;
            }
        }

        /// <summary>
        /// Replaces any active session instead of merging with it: categories, start time, expiry
        /// and command id are all overwritten, and the timer is re-armed. Example: ttlSeconds 0
        /// gives a 600-second session, and 7200 gives 3600.
        /// </summary>
        public static void Enable(PerfCategory categories, int ttlSeconds, string commandId = null)
        {
            lock (Gate)
            {
                _enabledFlags = (int)categories;
                _enabledSinceUtc = DateTime.UtcNow;
                _expiresAtUtc = DateTime.UtcNow.AddSeconds(PerfCategoryParser.NormalizeTtlSeconds(ttlSeconds));
                _activeCommandId = commandId;
                ResetTimerLocked();
            }
        }

        /// <summary>
        /// Null or None ends the session with a log line but no event. Otherwise only the given
        /// bits are removed and the expiry and timer stay as they were; if no bit remains, the
        /// state is cleared without a SESSION_END line.
        /// </summary>
        public static void Disable(PerfCategory? categories = null)
        {
            lock (Gate)
            {
                if (!categories.HasValue || categories.Value == PerfCategory.None)
                {
                    DisableAllInternal("manual_disable", notify: false);
                    return;
                }

                _enabledFlags &= ~(int)categories.Value;
                if (_enabledFlags == 0)
                {
                    ClearLocked();
                }
            }
        }

        /// <summary>
        /// Runs the expiry check first so a lapsed session reports no flags. ExpiresAtUtc is null
        /// whenever no category is enabled.
        /// </summary>
        public static PerfDebugSessionStatus GetStatus()
        {
            lock (Gate)
            {
                ExpireIfNeededLocked(notify: false);

                return new PerfDebugSessionStatus
                {
                    EnabledFlags = (PerfCategory)_enabledFlags,
                    EnabledSinceUtc = _enabledSinceUtc,
                    ExpiresAtUtc = _enabledFlags == 0 ? (DateTime?)null : _expiresAtUtc,
                    ActiveCommandId = _activeCommandId
                };
            }
        }

        /// <summary>
        /// Must run under Gate. Disposes the previous timer and arms a new one for the remaining
        /// time; the infinite period makes it fire only once. If the expiry has already passed, the
        /// session ends at once.
        /// </summary>
        private static void ResetTimerLocked()
        {
            _ttlTimer?.Dispose();

            var due = _expiresAtUtc - DateTime.UtcNow;
            if (due <= TimeSpan.Zero)
            {
                DisableAllInternal("ttl_expired", notify: true);
                return;
            }

            _ttlTimer = new Timer(_ =>
            {
                DisableAllInternal("ttl_expired", notify: true);
            }, null, due, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Called under Gate. Does nothing when no session is active or when the session has not
        /// yet expired.
        /// </summary>
        private static void ExpireIfNeededLocked(bool notify)
        {
            if (_enabledFlags == 0)
            {
                return;
            }

            if (DateTime.UtcNow < _expiresAtUtc)
            {
                return;
            }

            DisableAllInternal("ttl_expired", notify);
        }

        /// <summary>
        /// Returns early when nothing is enabled, so when the timer and a caller race, the session
        /// is ended only once. The command id is captured before ClearLocked wipes it, and the
        /// event is raised after the inner lock block, so handlers see the cleared state.
        /// </summary>
        private static void DisableAllInternal(string reason, bool notify)
        {
            string commandId;

            lock (Gate)
            {
                if (_enabledFlags == 0)
                {
                    return;
                }

                commandId = _activeCommandId;
                LogSessionEndLocked(reason);
                ClearLocked();
            }

            if (notify)
            {
                SessionExpired?.Invoke(null, new PerfSessionExpiredEventArgs
                {
                    CommandId = commandId,
                    Reason = reason
                });
            }
        }

        private static void LogSessionEndLocked(string reason)
        {
            LogHelper.CustomInfo("logperf", "cat=infra op=perf-session step=SESSION_END detail=" + reason);
        }

        /// <summary>
        /// Resets the session to empty and disposes the timer; it neither logs nor raises events.
        /// </summary>
        private static void ClearLocked()
        {
            _enabledFlags = 0;
            _enabledSinceUtc = null;
            _expiresAtUtc = default(DateTime);
            _activeCommandId = null;
            _ttlTimer?.Dispose();
            _ttlTimer = null;
        }
    }

    /// <summary>
    /// Carries the command id of the session that ended and the reason text, which is always
    /// ttl_expired because only TTL expiry raises the event.
    /// </summary>
    public sealed class PerfSessionExpiredEventArgs : EventArgs
    {
        public string CommandId { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// Snapshot built by GetStatus; it is a separate object and does not follow later session
    /// changes.
    /// </summary>
    public class PerfDebugSessionStatus
    {
        public PerfCategory EnabledFlags { get; set; }
        public DateTime? EnabledSinceUtc { get; set; }
        public DateTime? ExpiresAtUtc { get; set; }
        public string ActiveCommandId { get; set; }
    }
}
