/*
 * Times the stages of an API request and writes them with Trace.WriteLine, tagging the final line
 * with how many background jobs were running at that moment. Jobs raise a shared counter through
 * BeginBackgroundJob and lower it when the returned handle is disposed. Scope reads that counter
 * only in Done.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// API 执行链路计时 + 并发后台任务计数。
    /// 解释：请求内各阶段耗时用 Scope（前台），与定时任务并存时用 bg=N 区分竞争来源。
    /// </summary>
    public static class ApiPerfTrace
    {
        /// <summary>
        /// Changed only through Interlocked and read through Volatile.Read, because jobs and
        /// requests run on different threads.
        /// </summary>
        private static int activeBackgroundJobs;

        /// <summary>
        /// 当前正在执行的后台/统计任务数量（如 OnlineOrderReceiveJob）。
        /// </summary>
        public static int ActiveBackgroundJobCount => Volatile.Read(ref activeBackgroundJobs);

        /// <summary>
        /// 开始一段带前缀的 API 计时，支持 Step 分段与 Done 总耗时。
        /// </summary>
        public static Scope Begin(string prefix)
        {
            return new Scope(prefix);
        }

        /// <summary>
        /// 标记一条后台任务开始执行，便于在 API 日志中观察是否发生 CPU/锁竞争。
        /// </summary>
        public static IDisposable BeginBackgroundJob(string jobName)
        {
            // The caller must dispose the returned handle, normally with using. A handle that is
            // never disposed leaves the count raised for the life of the process.
            Interlocked.Increment(ref activeBackgroundJobs);
            return new BackgroundJobScope();
        }

        /// <summary>
        /// 日志后缀：当前无后台任务时返回空串，否则为 " bg=N"。
        /// </summary>
        public static string FormatBackgroundSuffix()
        {
            int n = ActiveBackgroundJobCount;
            return n <= 0 ? string.Empty : $" bg={n}";
        }

        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        private static string FormatDetail(string detail)
        {
            return string.IsNullOrWhiteSpace(detail) ? string.Empty : $" {detail.Trim()}";
        }

        /// <summary>
        /// Lowers the counter at most once per handle, so disposing twice does not undercount.
        /// </summary>
        private sealed class BackgroundJobScope : IDisposable
        {
            private bool completed;

            public void Dispose()
            {
                if (completed)
                {
                    return;
                }

                completed = true;
                Interlocked.Decrement(ref activeBackgroundJobs);
            }
        }

        /// <summary>
        /// Step times the gap since construction or since the previous Step, and Done times the
        /// whole scope. Example with prefix api/order: Step("load", "rows=5") writes api/order load
        /// 12.3ms rows=5, and Done writes api/order done 45.0ms bg=2 while two jobs run.
        /// </summary>
        public sealed class Scope : IDisposable
        {
            private readonly string prefix;
            private readonly Stopwatch totalWatch;
            private readonly Stopwatch stepWatch;
            private bool completed;

            internal Scope(string prefix)
            {
                this.prefix = prefix;
                this.totalWatch = Stopwatch.StartNew();
                this.stepWatch = Stopwatch.StartNew();
            }

            public void Step(string step, string detail = null)
            {
                // Stopping before the read fixes the value that is written; Restart then starts
                // the next step from zero.
                stepWatch.Stop();
                ApiPerfTrace.WriteLine($"{prefix} {step} {stepWatch.Elapsed.TotalMilliseconds:F1}ms{FormatDetail(detail)}");
                stepWatch.Restart();
            }

            public void Done(string detail = null)
            {
                // Makes Done idempotent, so an explicit Done followed by the using Dispose writes
                // only one line.
                if (completed)
                {
                    return;
                }

                completed = true;
                totalWatch.Stop();
                int bg = ApiPerfTrace.ActiveBackgroundJobCount;
                // Produces the same text as FormatBackgroundSuffix, built from a single read of
                // the counter.
                string bgSuffix = bg > 0 ? $" bg={bg}" : string.Empty;
                ApiPerfTrace.WriteLine($"{prefix} done {totalWatch.Elapsed.TotalMilliseconds:F1}ms{FormatDetail(detail)}{bgSuffix}");
            }

            public void Dispose()
            {
                Done();
            }
        }
    }
}
