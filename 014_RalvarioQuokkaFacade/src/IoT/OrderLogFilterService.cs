/*
 * Extracts an order's log lines from per-day log folders into an output tree, capped by file size
 * and by process memory growth. CollectLogs walks the candidate dates in order. For each day
 * folder that exists, FilterFile keeps only the info.log and debug.log lines that mention the
 * order number, and CopyErrorLog copies Error.log whole. Oversized files are skipped and noted in
 * an OrderLogFilterResult, whose PartialLogs flag marks a missing log root or a reached memory
 * cap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Ralvario.Quokka.Facade.IoT
{
    /// <summary>
    /// Skip reasons hold SIZE_LIMIT or stay null; once set for any day, a reason stays set even if
    /// other days' files fit.
    /// </summary>
    public class OrderLogFilterResult
    {
        public bool PartialLogs { get; set; }
        public string InfoLogSkippedReason { get; set; }
        public string DebugLogSkippedReason { get; set; }
        public string ErrorLogSkippedReason { get; set; }
    }

    public class OrderLogFilterService
    {
        /// <summary>
        /// 100 MiB is 104,857,600 bytes per info or debug file; Error.log allows 50 MiB, and
        /// working-set growth is capped at 256 MiB.
        /// </summary>
        private const long InfoDebugMaxBytes = 100 * 1024 * 1024;
        private const long ErrorLogMaxBytes = 50 * 1024 * 1024;
        private const long MemoryDeltaMaxBytes = 256 * 1024 * 1024;

        public OrderLogFilterResult CollectLogs(
            string logRoot,
            string orderNo,
            IEnumerable<DateTime> candidateDates,
            string outputLogsDir)
        {
            var result = new OrderLogFilterResult();

            // A missing root marks the logs partial and creates no output folder.
            if (!Directory.Exists(logRoot))
            {
                result.PartialLogs = true;
                return result;
            }

            // The baseline is taken once and growth is checked only before each date, so a day
            // already started is never cut short; only later days are dropped.
            var startWorkingSet = Process.GetCurrentProcess().WorkingSet64;
            Directory.CreateDirectory(outputLogsDir);

            foreach (var date in candidateDates)
            {
                var currentWorkingSet = Process.GetCurrentProcess().WorkingSet64;
                if (currentWorkingSet - startWorkingSet > MemoryDeltaMaxBytes)
                {
                    result.PartialLogs = true;
                    break;
                }

                var dayDirName = date.ToString("yyyy-MM-dd");
                var dayDir = Path.Combine(logRoot, dayDirName);
                // Missing day folders are skipped without marking the result partial.
                if (!Directory.Exists(dayDir))
                    continue;

                FilterFile(dayDir, "info.log", orderNo, outputLogsDir, date, result, InfoDebugMaxBytes, "info_log_skipped_reason");
                FilterFile(dayDir, "debug.log", orderNo, outputLogsDir, date, result, InfoDebugMaxBytes, "debug_log_skipped_reason");
                CopyErrorLog(dayDir, outputLogsDir, date, result);
            }

            return result;
        }

        /// <summary>
        /// Any key containing "info" records the info skip reason and every other key records the
        /// debug one; a skipped file leaves no output.
        /// </summary>
        private static void FilterFile(
            string dayDir,
            string fileName,
            string orderNo,
            string outputLogsDir,
            DateTime date,
            OrderLogFilterResult result,
            long maxBytes,
            string skipReasonKey)
        {
            var sourcePath = Path.Combine(dayDir, fileName);
            if (!File.Exists(sourcePath))
                return;

            var info = new FileInfo(sourcePath);
            if (info.Length > maxBytes)
            {
                if (skipReasonKey.Contains("info"))
                {
                    result.InfoLogSkippedReason = "SIZE_LIMIT";
                }
                else
                {
                    result.DebugLogSkippedReason = "SIZE_LIMIT";
                }
                return;
            }

            var outputDateDir = Path.Combine(outputLogsDir, date.ToString("yyyy-MM-dd"));
            Directory.CreateDirectory(outputDateDir);
            // For example, info.log becomes info.filtered.log inside a yyyy-MM-dd folder named
            // after the source day.
            var targetPath = Path.Combine(outputDateDir, fileName.Replace(".log", ".filtered.log"));

            // Reads line by line so only one line is held in memory; matching is a
            // case-insensitive substring test, so order 12 also matches lines containing 123, and
            // an existing output file is overwritten.
            using (var reader = new StreamReader(sourcePath, Encoding.UTF8, true))
            using (var writer = new StreamWriter(targetPath, false, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.IndexOf(orderNo, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        writer.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Copied unfiltered when within the limit, overwriting any earlier copy.
        /// </summary>
        private static void CopyErrorLog(string dayDir, string outputLogsDir, DateTime date, OrderLogFilterResult result)
        {
            var sourcePath = Path.Combine(dayDir, "Error.log");
            if (!File.Exists(sourcePath))
                return;

            var info = new FileInfo(sourcePath);
            if (info.Length > ErrorLogMaxBytes)
            {
                result.ErrorLogSkippedReason = "SIZE_LIMIT";
                return;
            }

            var outputDateDir = Path.Combine(outputLogsDir, date.ToString("yyyy-MM-dd"));
            Directory.CreateDirectory(outputDateDir);
            File.Copy(sourcePath, Path.Combine(outputDateDir, "Error.log"), true);
        }
    }
}
