using System.Threading.Tasks;
using Ralvario.Quokka.Common.Iot;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Runs one backup command from start to upload and reports how it went.
    /// </summary>
    public interface IBackupOrchestrator
    {
        Task<BackupExecutionResult> ExecuteBackupAsync(BackupCommandMessage backupCommand);
    }
}
