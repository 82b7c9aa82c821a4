using System;
using System.IO;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// Copies the SQLite database (with its -wal/-shm files) between the server's db folder and the
    /// device storage folder of QuokkaRuntimePaths.GetSdcardDbFilePath, and the logs beside it.
    /// The string results are "OK" or the error message.
    /// </summary>
    public class FileHandler
    {
        private static readonly object _lockObj = new object();

        private static string BackupDirectory => Path.GetDirectoryName(QuokkaRuntimePaths.GetSdcardDbFilePath());

        public void backupSqliteDb(string dbName)
        {
            lock (_lockObj)
            {
                QuokkaRuntimePaths.CopySqliteDbWithSidecars(
                    Path.Combine(QuokkaRuntimePaths.ResolveSqliteDbDirectory(), dbName),
                    Path.Combine(BackupDirectory, dbName));
            }
        }

        /// <summary>
        /// Backs up the database and copies the log files into a "Log" folder beside the backup.
        /// </summary>
        public string backupDbAndLog()
        {
            try
            {
                var dbFile = QuokkaRuntimePaths.ResolveSqliteDbFilePath();
                backupSqliteDb(Path.GetFileName(dbFile));
                var logDir = QuokkaRuntimePaths.GetLogDirectory();
                if (Directory.Exists(logDir))
                {
                    var destDir = Path.Combine(Path.GetDirectoryName(BackupDirectory), "Log");
                    Directory.CreateDirectory(destDir);
                    foreach (var file in Directory.GetFiles(logDir))
                    {
                        File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), true);
                    }
                }
                return "OK";
            }
            catch (Exception ex)
            {
                LogHelper.Error("backup db and log failed", ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// Puts the backed-up database back in place of the server's database.
        /// </summary>
        public string reloadDb()
        {
            try
            {
                var dbFile = QuokkaRuntimePaths.ResolveSqliteDbFilePath();
                var backupFile = Path.Combine(BackupDirectory, Path.GetFileName(dbFile));
                if (!File.Exists(backupFile))
                {
                    return "backup db not found: " + backupFile;
                }
                lock (_lockObj)
                {
                    QuokkaRuntimePaths.CopySqliteDbWithSidecars(backupFile, dbFile);
                }
                return "OK";
            }
            catch (Exception ex)
            {
                LogHelper.Error("reload db failed", ex);
                return ex.Message;
            }
        }
    }
}
