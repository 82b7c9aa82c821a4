/*
 * Writes timed log lines for one traced operation to the logperf logger, but only when
 * PerfDebugSession has its category enabled at the moment Begin is called. Each line carries the
 * time since the previous line and the time since the start. The constructor writes START, Step
 * writes a named line, and Done or Dispose writes DONE. When the category is off, Begin returns
 * one shared inert instance whose methods return at once.
 */
using System;
using System.Diagnostics;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Common.Diagnostics
{
    public sealed class PerfTrace : IDisposable
    {
        private const string LoggerName = "logperf";

        /// <summary>
        /// Shared inert instance. Its stopwatches are never created, so every path checks _disabled
        /// before touching them.
        /// </summary>
        private static readonly PerfTrace Disabled = new PerfTrace(disabled: true);

        private readonly bool _disabled;
        private readonly PerfCategory _category;
        private readonly string _operation;
        private readonly string _context;
        private readonly Stopwatch _totalSw;
        private Stopwatch _stepSw;

        private PerfTrace(bool disabled)
        {
            _disabled = disabled;
        }

        /// <summary>
        /// Both stopwatches start before START is logged, so START shows timings of zero or near
        /// zero.
        /// </summary>
        private PerfTrace(PerfCategory category, string operation, string context)
        {
            _category = category;
            _operation = operation;
            _context = TruncateContext(context);
            _totalSw = Stopwatch.StartNew();
            _stepSw = Stopwatch.StartNew();

            Write("START");
        }

        /// <summary>
        /// The session is checked only here. A trace that has already started keeps writing even if
        /// the session later ends or expires.
        /// </summary>
        public static PerfTrace Begin(PerfCategory category, string operation, string context = null)
        {
            // 解释：会话未开启时返回单例空对象，由调用方 using 结束；业务代码可直接埋点，不强制判断会话。
            if (!PerfDebugSession.IsEnabled(category))
            {
                return Disabled;
            }

            return new PerfTrace(category, operation, context);
        }

        public void Step(string stepName, string detail = null)
        {
            if (_disabled)
            {
                return;
            }

            Write(stepName, detail);
        }

        public void Done(string detail = null)
        {
            if (_disabled)
            {
                return;
            }

            Write("DONE", detail);
        }

        /// <summary>
        /// Done has no once-only flag, so an explicit Done followed by Dispose writes DONE twice.
        /// </summary>
        public void Dispose()
        {
            Done();
        }

        /// <summary>
        /// Example line: cat=order op=submit step=DONE stepMs=12 totalMs=40 ctx=ab12 detail=ok. A
        /// category that is not one of the six members is written as unknown. Restarting the step
        /// stopwatch after logging makes stepMs the gap since the previous line.
        /// </summary>
        private void Write(string stepName, string detail = null)
        {
            if (_disabled)
            {
                return;
            }

            var message = string.Format(
                "cat={0} op={1} step={2} stepMs={3} totalMs={4}",
                PerfCategoryParser.ToCategoryToken(_category),
                _operation,
                stepName,
                _stepSw.ElapsedMilliseconds,
                _totalSw.ElapsedMilliseconds);

            if (!string.IsNullOrEmpty(_context))
            {
                message += " ctx=" + _context;
            }

            if (!string.IsNullOrEmpty(detail))
            {
                message += " detail=" + detail;
            }

            LogHelper.CustomInfo(LoggerName, message);
            _stepSw.Restart();
        }

        /// <summary>
        /// Null and empty values come back unchanged, and Write then leaves out the ctx field.
        /// </summary>
        private static string TruncateContext(string context)
        {
            // 解释：日志里最多保留 32 个字符，避免过长 id 进日志
            if (string.IsNullOrEmpty(context) || context.Length <= 32)
            {
                return context;
            }

            return context.Substring(0, 32);
        }
    }
}
