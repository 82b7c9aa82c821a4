using System.Threading.Tasks;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Writes a backup copy of the database to a file.
    /// </summary>
    public interface IDatabaseBackupService
    {
        /// <summary>
        /// "SqlServer", "SQLite" or "MySql" for the database behind the connection string.
        /// </summary>
        string GetDatabaseType(string connectionString);

        /// <summary>
        /// Runs BACKUP DATABASE into the given file; false when it failed.
        /// </summary>
        Task<bool> BackupSqlServerAsync(string connectionString, string databaseName, string backupFilePath);

        /// <summary>
        /// Copies the SQLite database file; false when it failed.
        /// </summary>
        Task<bool> BackupSqliteAsync(string databaseFilePath, string backupFilePath);
    }
}
