/*
 * Property bag for one uploaded file with no logic, so every value, including the checksum and
 * storage location, is whatever the backup code assigns.
 */
using System;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// One uploaded backup file.
    /// </summary>
    public class BackupFileInfo
    {
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string FileType { get; set; }
        public string Checksum { get; set; }
        public string S3Key { get; set; }
        public string S3Url { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
