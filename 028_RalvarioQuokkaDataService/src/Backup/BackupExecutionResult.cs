/*
 * Plain settable properties with no logic of their own; the code running the backup fills them in,
 * so the counts, total size and file list agree only as far as that code keeps them.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Outcome of one backup command, reported back to the status service.
    /// </summary>
    public class BackupExecutionResult
    {
        public string CommandId { get; set; }
        public bool Success { get; set; }
        public string Status { get; set; }
        public string ErrorMessage { get; set; }
        public DateTime BackupStartTime { get; set; }
        public DateTime BackupEndTime { get; set; }
        public int TotalFiles { get; set; }
        public int SuccessfulFiles { get; set; }
        public long TotalSize { get; set; }
        /// <summary>
        /// Stays null until assigned, since there is no initializer.
        /// </summary>
        public List<BackupFileInfo> BackedUpFiles { get; set; }
    }
}
