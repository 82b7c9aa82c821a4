using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Service.Backup;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Log Backup Service - copies log files into the backup folder
    /// </summary>
    public class LogBackupService : ILogBackupService
    {
        /// <summary>
        /// Subfolders are kept; a file that cannot be read is skipped and left out of the result.
        /// </summary>
        public async Task<List<string>> BackupLogsAsync(string logDirectory, string backupDirectory)
        {
            var copied = new List<string>();
            if (!Directory.Exists(logDirectory))
            {
                LogHelper.Info($"Log directory not found: {logDirectory}");
                return copied;
            }
            foreach (var file in Directory.GetFiles(logDirectory, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(backupDirectory, file.Substring(logDirectory.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // The logger keeps today's file open, so it is read with shared access.
                    using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var output = new FileStream(target, FileMode.Create, FileAccess.Write))
                    {
                        await source.CopyToAsync(output);
                    }
                    copied.Add(target);
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"Log file backup failed: {file}", ex);
                }
            }
            LogHelper.Info($"Log backup completed: {copied.Count} files copied to {backupDirectory}");
            return copied;
        }
    }
}
