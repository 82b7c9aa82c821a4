using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Service.Backup;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Database Backup Service - writes a copy of the database to a file
    /// </summary>
    public class DatabaseBackupService : IDatabaseBackupService
    {
        /// <summary>
        /// The type comes from the configured database type; a blank connection string gives
        /// "Unknown".
        /// </summary>
        public string GetDatabaseType(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString) || StaticConfig.Settings == null)
            {
                return "Unknown";
            }
            switch (StaticConfig.Settings.DatabaseType)
            {
                case DatabaseTypeEnum.SqlServer: return "SqlServer";
                case DatabaseTypeEnum.Sqlite: return "SQLite";
                default: return StaticConfig.Settings.DatabaseType.ToString();
            }
        }

        /// <summary>
        /// The file is written by the SQL Server process, so the path must be one it can reach.
        /// </summary>
        public async Task<bool> BackupSqlServerAsync(string connectionString, string databaseName, string backupFilePath)
        {
            try
            {
                LogHelper.Info($"Starting SQL Server backup: Database={databaseName}, File={backupFilePath}");
                using (var connection = new SqlConnection(connectionString))
                {
                    await connection.OpenAsync();
                    // A database name cannot be a parameter; closing brackets are doubled so the
                    // name stays one quoted identifier.
                    var sql = $"BACKUP DATABASE [{databaseName.Replace("]", "]]")}] TO DISK = @path WITH INIT";
                    using (var command = new SqlCommand(sql, connection))
                    {
                        command.CommandTimeout = 0;
                        command.Parameters.AddWithValue("@path", backupFilePath);
                        await command.ExecuteNonQueryAsync();
                    }
                }
                LogHelper.Info($"SQL Server backup completed: {backupFilePath}");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"SQL Server backup failed: {backupFilePath}", ex);
                return false;
            }
        }

        /// <summary>
        /// The file is read with shared access, so a database held open by the server can still
        /// be copied.
        /// </summary>
        public async Task<bool> BackupSqliteAsync(string databaseFilePath, string backupFilePath)
        {
            try
            {
                if (!File.Exists(databaseFilePath))
                {
                    LogHelper.Info($"SQLite database not found: {databaseFilePath}");
                    return false;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(backupFilePath));
                using (var source = new FileStream(databaseFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var target = new FileStream(backupFilePath, FileMode.Create, FileAccess.Write))
                {
                    await source.CopyToAsync(target);
                }
                LogHelper.Info($"SQLite backup completed: {backupFilePath}");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"SQLite backup failed: {databaseFilePath}", ex);
                return false;
            }
        }
    }
}
