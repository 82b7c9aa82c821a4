using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Copies log files into a backup folder.
    /// </summary>
    public interface ILogBackupService
    {
        /// <summary>
        /// Copies the files under logDirectory into backupDirectory and returns the paths of the
        /// copies.
        /// </summary>
        Task<List<string>> BackupLogsAsync(string logDirectory, string backupDirectory);
    }
}
