/*
 * Runs one backup command from start to finish. It copies the database and/or the log files into a
 * timestamped folder under the system temp path, zips that folder, asks an HTTP endpoint built
 * from configuration for an upload URL, and uploads the archive through the S3 upload service.
 * ExecuteBackupAsync drives the sequence and owns a single BackupExecutionResult. The private
 * database and log steps change that result by adding to its counters and TotalSize and by setting
 * ErrorMessage, and they do not throw. The orchestrator then reads SuccessfulFiles to decide
 * whether the database step worked, and every exit path leaves a Status string and a
 * BackupEndTime.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Iot;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Data.Service.Backup;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Backup Orchestrator - Coordinates backup workflow
    /// </summary>
    public class BackupOrchestrator : IBackupOrchestrator
    {
        /// <summary>
        /// The constructor supplies these four collaborators; apart from them the class keeps no
        /// per-run state, because each run's data lives in its own result object and folder.
        /// </summary>
        private readonly IDatabaseBackupService _databaseBackupService;
        private readonly ILogBackupService _logBackupService;
        private readonly ICompressionService _compressionService;
        private readonly IS3UploadService _s3UploadService;

        public BackupOrchestrator(
            IDatabaseBackupService databaseBackupService,
            ILogBackupService logBackupService,
            ICompressionService compressionService,
            IS3UploadService s3UploadService)
        {
            _databaseBackupService = databaseBackupService;
            _logBackupService = logBackupService;
            _compressionService = compressionService;
            _s3UploadService = s3UploadService;
        }

        /// <summary>
        /// Execute backup based on command
        /// </summary>
        public async Task<BackupExecutionResult> ExecuteBackupAsync(BackupCommandMessage backupCommand)
        {
            // The result starts as a failure with zero counters; Success becomes true only after a
            // confirmed upload further down.
            var result = new BackupExecutionResult
            {
                CommandId = backupCommand.CommandId,
                BackupStartTime = DateTime.Now,
                BackedUpFiles = new System.Collections.Generic.List<BackupFileInfo>(),
                Success = false,
                TotalFiles = 0,
                SuccessfulFiles = 0,
                TotalSize = 0
            };

            try
            {
                log($"Starting backup execution: CommandId={backupCommand.CommandId}, Type={backupCommand.BackupType}");

                // 创建临时备份目录: C:\temp\ziipos\backup\20260116\20260116_110557
                var now = DateTime.Now;
                // The date string groups runs into one folder per day, and the timestamp names
                // each run's folder, archive and S3 key.
                var dateStr = now.ToString("yyyyMMdd");
                // The timestamp has one-second resolution, so two runs started in the same second
                // resolve to the same folder and archive path.
                var timestamp = now.ToString("yyyyMMdd_HHmmss");
                var backupBaseDir = Path.Combine(Path.GetTempPath(), "ziipos", "backup", dateStr);
                // The layout is temp path, then fixed subfolders, then a yyyyMMdd folder, then a
                // yyyyMMdd_HHmmss folder for this run.
                var tempBackupDir = Path.Combine(backupBaseDir, timestamp);
                
                if (!Directory.Exists(tempBackupDir))
                {
                    // CreateDirectory also creates any missing parent folders, including the dated
                    // one.
                    Directory.CreateDirectory(tempBackupDir);
                }

                log($"Backup directory: {tempBackupDir}");

                // Determine what to backup
                bool includeDatabase = backupCommand.BackupType == "ALL" || backupCommand.BackupType == "DATABASE";
                // The comparisons are exact and case-sensitive: "ALL" enables both steps, while
                // any other value, such as "all", enables neither, and the empty folder still goes
                // on to compression.
                bool includeLogs = backupCommand.BackupType == "ALL" || backupCommand.BackupType == "LOGS";

                // Backup database
                if (includeDatabase)
                {
                    // The database step reports only through the result counters, so the count is
                    // taken before the call to detect whether it added a file.
                    int filesBeforeDatabase = result.SuccessfulFiles;
                    await BackupDatabaseAsync(tempBackupDir, result);
                    // An unchanged count means no database file was produced, whether from an
                    // exception, an unsupported database type or a failed fallback copy.
                    if (result.SuccessfulFiles == filesBeforeDatabase)
                    {
                        result.Status = "DATABASE_BACKUP_FAILED";
                        // This keeps any specific message the step already set, such as "Database
                        // backup error: ..."; an unsupported type leaves it null, so the generic
                        // text is used.
                        result.ErrorMessage = result.ErrorMessage ?? "Database backup failed";
                        log($"Database backup failed, backup not uploaded: CommandId={backupCommand.CommandId}");
                        // Nothing is compressed or uploaded after a database failure; the per-run
                        // folder is removed, and the finally block still stamps BackupEndTime on
                        // this early return.
                        Directory.Delete(tempBackupDir, true);
                        return result;
                    }
                }

                // Backup logs
                if (includeLogs)
                {
                    // Log problems are caught inside the step, so the run continues to compression
                    // even if no logs were copied.
                    await BackupLogsAsync(tempBackupDir, 7, result);
                }

                // Compress all backup files
                string zipFilePath = Path.Combine(backupBaseDir, $"quokka_backup_{timestamp}.zip");
                // The archive is written to the dated parent folder, outside the folder being
                // compressed, so it is never inside its own source.
                bool compressSuccess = await _compressionService.CompressDirectoryAsync(tempBackupDir, zipFilePath);

                if (compressSuccess)
                {
                    FileInfo zipFileInfo = new FileInfo(zipFilePath);
                    // TotalSize now holds the raw database and log file sizes plus the archive
                    // size.
                    result.TotalSize += zipFileInfo.Length;

                    // Calculate checksum
                    string checksum = await _compressionService.CalculateChecksumAsync(zipFilePath);

                    // Upload to S3
                    // Get upload URL endpoint from configuration
                    var uploadUrlEndpoint = GetDefaultUploadUrlEndpoint();
                    // A null endpoint (NumbatServiceUrl not configured) skips the upload and
                    // records NO_UPLOAD_URL, but the archive is still deleted below.
                    if (!string.IsNullOrWhiteSpace(uploadUrlEndpoint))
                    {
                        // The endpoint receives the archive's file name and byte length, taken
                        // from the zip just written.
                        var uploadUrl =
                            await GetUploadUrlAsync(uploadUrlEndpoint, backupCommand.CommandId, zipFileInfo.Name, zipFileInfo.Length);
                        // Both a null and a blank URL count as failure, which covers every null
                        // returned by GetUploadUrlAsync.
                        if (string.IsNullOrWhiteSpace(uploadUrl))
                        {
                            result.Status = "GET_UPLOAD_URL_FAILED";
                            result.ErrorMessage = "Failed to get S3 upload URL";
                            log($"Failed to get upload URL: {zipFilePath}");
                        }
                        else
                        {
                            bool uploadSuccess = await _s3UploadService.UploadFileAsync(
                                zipFilePath,
                                uploadUrl,
                                "application/zip",
                                (bytesUploaded, totalBytes) =>
                                {
                                    // Multiplying before dividing keeps whole-percent precision:
                                    // 512 of 2048 bytes gives 51200 / 2048 = 25.
                                    int percent = (int)((bytesUploaded * 100) / totalBytes);
                                    log($"Upload progress: {percent}%");
                                }
                            );

                            if (uploadSuccess)
                            {
                                // The S3Key is built here from the command's merchant and branch
                                // ids, the run timestamp and the archive name, and is not read
                                // from the service; S3Url stores the upload URL that was used.
                                result.BackedUpFiles.Add(new BackupFileInfo
                                {
                                    FileName = Path.GetFileName(zipFilePath),
                                    FileSize = zipFileInfo.Length,
                                    FileType = "COMPRESSED_ARCHIVE",
                                    Checksum = checksum,
                                    S3Key = $"backups/{backupCommand.MerchantId}/{backupCommand.BranchId}/{timestamp}/{zipFileInfo.Name}",
                                    S3Url = uploadUrl,
                                    CreatedAt = DateTime.Now
                                });

                                // Only this branch sets Success to true; every other branch leaves
                                // it false and records a specific Status.
                                result.SuccessfulFiles++;
                                result.Success = true;
                                result.Status = "SUCCESS";
                                log($"Backup completed successfully: {zipFilePath}");
                            }
                            else
                            {
                                result.Status = "UPLOAD_FAILED";
                                result.ErrorMessage = "Failed to upload backup to S3";
                                log($"Upload failed: {zipFilePath}");
                            }
                        }
                    }
                    else
                    {
                        result.Status = "NO_UPLOAD_URL";
                        result.ErrorMessage = "Upload URL not provided";
                        log($"Backup created but no upload URL provided");
                    }

                    // Clean up temporary zip file
                    try
                    {
                        // The local archive is removed whether or not the upload worked; a failed
                        // delete is only logged and does not change Status.
                        if (File.Exists(zipFilePath))
                        {
                            File.Delete(zipFilePath);
                        }
                    }
                    catch
                    {
                        log($"Failed to delete temporary zip file: {zipFilePath}");
                    }
                }
                else
                {
                    // No upload is attempted without an archive, but the per-run folder is still
                    // removed below.
                    result.Status = "COMPRESSION_FAILED";
                    result.ErrorMessage = "Failed to compress backup files";
                }

                // Clean up temporary backup directory (including all subdirectories)
                try
                {
                    if (Directory.Exists(tempBackupDir))
                    {
                        // The recursive delete removes the per-run folder and everything copied
                        // into it; the dated parent folder is left in place.
                        Directory.Delete(tempBackupDir, true);
                    }
                }
                catch
                {
                    log($"Failed to delete temporary backup directory: {tempBackupDir}");
                }
            }
            catch (Exception ex)
            {
                // Only exceptions that escape the steps land here; the database and log steps
                // catch their own errors, and a failed database step ends the run early.
                result.Status = "FAILED";
                // This Status and message overwrite anything an earlier step had set.
                result.ErrorMessage = ex.Message;
                LogHelper.Error($"Backup execution failed: CommandId={backupCommand.CommandId}", ex);
            }
            finally
            {
                // The finally block runs on every path, including the early return after a
                // database failure and the exception path.
                result.BackupEndTime = DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// Get upload URL from the configured upload URL endpoint
        /// </summary>
        private async Task<string> GetUploadUrlAsync(string uploadUrlEndpoint, string commandId, string fileName, long fileSize)
        {
            try
            {
                // A new client is created and disposed for each request.
                using (var httpClient = new HttpClient())
                {
                    // Besides the archive details, the body carries the merchant, branch, device
                    // id and serial number read from static configuration.
                    var request = new
                    {
                        commandId = commandId,
                        fileName = fileName,
                        fileSize = fileSize,
                        contentType = "application/zip",
                        merchantId = QuokkaStaticConfig.MerchantId,
                        branchId = QuokkaStaticConfig.BranchId,
                        deviceId = QuokkaStaticConfig.iotDeviceId,
                        serialNumber = QuokkaStaticConfig.iotDeviceSerialNumber
                    };

                    var content = new StringContent(
                        JsonConvert.SerializeObject(request),
                        Encoding.UTF8,
                        "application/json"
                    );

                    var response = await httpClient.PostAsync(uploadUrlEndpoint, content);

                    // A non-success HTTP status skips this block and falls through to return null.
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        log($"Upload URL response: {responseContent}");

                        // The body is expected to be a response envelope whose Data holds an
                        // uploadUrl.
                        var signature = JsonConvert.DeserializeObject<RespMessage<S3UploadUrlResp>>(responseContent);
                        // Only envelope code "1000" counts as success; any other code, or a body
                        // that deserializes to null, returns null.
                        if (signature == null || signature.Code != "1000")
                        {
                            log($"Get upload URL failed: {responseContent}");
                            return null;
                        }
                        // The result can still be null when Data or uploadUrl is missing; the
                        // caller treats null or blank as GET_UPLOAD_URL_FAILED.
                        return signature?.Data?.uploadUrl;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into a null return, so the upload step never
                // throws.
                LogHelper.Error("Failed to get backup upload URL", ex);
            }

            return null;
        }

        /// <summary>
        /// Backup database
        /// </summary>
        private async Task BackupDatabaseAsync(string tempBackupDir, BackupExecutionResult result)
        {
            try
            {
                // Get connection string from config
                var connectionString = StaticConfig.Settings.ConnectionString;
                
                // The returned type string selects the branch, and only the exact values
                // "SqlServer" and "SQLite" are handled.
                var dbType = _databaseBackupService.GetDatabaseType(connectionString);
                
                log($"Database type detected: {dbType}");

                // Backup based on database type
                string backupFilePath;

                if (dbType == "SqlServer")
                {
                    // Extract database name
                    var dbName = ExtractDatabaseName(connectionString);
                    // The first target is inside the per-run folder, for example
                    // "Pos_yyyyMMdd_HHmmss.bak" for a database named Pos, so that it ends up in
                    // the zip.
                    backupFilePath =
                        Path.Combine(tempBackupDir, $"{dbName}_{DateTime.Now:yyyyMMdd_HHmmss}.bak");
                    
                    // Create database backup
                    // First try backing up directly to temp directory
                    bool backupSuccess =
                        await _databaseBackupService.BackupSqlServerAsync(connectionString, dbName, backupFilePath);
                    
                    // If the server could not write into the temp folder, a second attempt writes
                    // to the server's own backup directory: first a fixed default path, and
                    // otherwise the directory queried from the server.
                    if (!backupSuccess)
                    {
                        // If failed, try using SQL Server's default backup directory
                        // SQL Server has permission to write there
                        log("Retrying with SQL Server default backup directory...");
                        string defaultBackupDir =
                            @"C:\Program Files\Microsoft SQL Server\MSSQL15.MSSQLSERVER\MSSQL\Backup";
                        
                        // Try to get SQL Server's actual backup directory from registry
                        if (!Directory.Exists(defaultBackupDir))
                        {
                            // Alternative: use SQL Server backup directory
                            defaultBackupDir = await GetSqlServerBackupDirectoryAsync(connectionString);
                        }
                        
                        // A null or missing directory skips the retry, so backupSuccess stays
                        // false.
                        if (!string.IsNullOrEmpty(defaultBackupDir) && Directory.Exists(defaultBackupDir))
                        {
                            // The fallback name takes a fresh DateTime.Now, so its timestamp can
                            // differ from the first file name.
                            string fallbackBackupFilePath = Path.Combine(defaultBackupDir, $"{dbName}_{DateTime.Now:yyyyMMdd_HHmmss}.bak");
                            backupSuccess = await _databaseBackupService.BackupSqlServerAsync(
                                connectionString, dbName, fallbackBackupFilePath);
                            
                            if (backupSuccess)
                            {
                                log("backup sqlserver complete");
                                // Copy backup file to temp directory if possible
                                try
                                {
                                    // The file is copied to the original temp path so that it
                                    // lands in the zip, and the server-side copy is then deleted.
                                    File.Copy(fallbackBackupFilePath, backupFilePath, overwrite: true);
                                    // Delete the original backup file from SQL Server directory
                                    File.Delete(fallbackBackupFilePath);
                                    log("copy db file to backup file path and cleanup complete");
                                }
                                catch (Exception copyEx)
                                {
                                    log("Could not copy backup file to temp directory: " + copyEx.Message + ". Leaving file in original location.");
                                    // If copy fails, keep the file in SQL Server's directory
                                    backupFilePath = fallbackBackupFilePath;
                                    // A failed copy counts as a database failure: the orchestrator
                                    // sees no new file and stops, and this message becomes the
                                    // result's ErrorMessage.
                                    backupSuccess = false;
                                    result.ErrorMessage = "Database backup copy error: " + copyEx.Message;
                                }
                            }
                        }
                    }
                   
                    if (backupSuccess)
                    {
                        // The counters move only on success, and the orchestrator relies on this
                        // to detect a database failure.
                        result.TotalFiles++;
                        result.SuccessfulFiles++;

                        // After a successful fallback, this path still points at the copy in the
                        // temp folder, so the size read here is the size of the copied file.
                        FileInfo bakFileInfo = new FileInfo(backupFilePath);
                        result.TotalSize += bakFileInfo.Length;
                    }
                }
                else if (dbType == "SQLite")
                {
                    // The database file is the one the connection string names.
                    var sqliteDbPath = ExtractSqliteDbPath(connectionString);
                    // Only the file name of the database path is kept, with a timestamp put in
                    // front of it in the backup folder.
                    var sqliteDbFileName = Path.GetFileName(sqliteDbPath);
                    // Copy raw file to backup folder
                    backupFilePath = Path.Combine(tempBackupDir, $"{DateTime.Now:yyyyMMdd_HHmmss}_{sqliteDbFileName}"); 
                    
                    // Copy the actual database file
                    
                    bool backupSuccess = await _databaseBackupService.BackupSqliteAsync(sqliteDbPath, backupFilePath);
                    
                    if (backupSuccess)
                    {
                        result.TotalFiles++;
                        result.SuccessfulFiles++;
                        
                        FileInfo bakFileInfo = new FileInfo(backupFilePath);
                        result.TotalSize += bakFileInfo.Length;
                        log("backup sqlite complete");
                    }
                }
                else
                {
                    // An unsupported type counts nothing and sets no ErrorMessage, so the
                    // orchestrator reports its generic database failure message.
                    log("Unsupported database type: " + dbType);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Database backup failed", ex);
                // Errors never leave this method; the message is passed on to the caller through
                // the result.
                result.ErrorMessage = "Database backup error: " + ex.Message;
            }
        }

        /// <summary>
        /// Copies log files into a "Logs" subfolder of the per-run folder and adds their count to
        /// both TotalFiles and SuccessfulFiles. A missing log folder or any exception is only
        /// logged, so log problems never fail the backup.
        /// </summary>
        private async Task BackupLogsAsync(string tempBackupDir, int logDays, BackupExecutionResult result)
        {
            try
            {
                // The Linux path is a fixed absolute folder; on other platforms the "Log" folder
                // under the application base directory is used.
                var logDir =  QuokkaStaticConfig.IsLinuxPlatform() ? "/storage/internal/quokka/Log" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                if (!Directory.Exists(logDir))
                {
                    log("Log directory not found: " + logDir);
                    return;
                }

                string logBackupDir = Path.Combine(tempBackupDir, "Logs");
                // The "Logs" subfolder becomes a folder inside the zip because the whole per-run
                // folder is compressed.
                var logFiles = await _logBackupService.BackupLogsAsync(logDir, logBackupDir);

                result.TotalFiles += logFiles.Count;
                result.SuccessfulFiles += logFiles.Count;

                foreach (var logFile in logFiles)
                {
                    // Sizes are read from each path the log service returns.
                    FileInfo fileInfo = new FileInfo(logFile);
                    result.TotalSize += fileInfo.Length;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Log backup failed", ex);
            }
        }

        /// <summary>
        /// Get SQL Server's default backup directory from registry
        /// </summary>
        private async Task<string> GetSqlServerBackupDirectoryAsync(string connectionString)
        {
            try
            {
                // A separate connection is opened with the same connection string just to read the
                // server's setting.
                using (var connection = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    await connection.OpenAsync();
                    // Query SQL Server for default backup directory
                    var query = @"
                        DECLARE @BackupDirectory NVARCHAR(4000)
                        EXEC master.dbo.xp_instance_regread 
                            N'HKEY_LOCAL_MACHINE',
                            N'Software\Microsoft\MSSQLServer\MSSQLServer',
                            N'BackupDirectory',
                            @BackupDirectory OUTPUT
                        SELECT @BackupDirectory AS BackupDirectory";
                    
                    // xp_instance_regread reads the instance's registry value into the output
                    // variable, and the SELECT returns it as a single scalar.
                    using (var command = new System.Data.SqlClient.SqlCommand(query, connection))
                    {
                        var result = await command.ExecuteScalarAsync();
                        // A null result or a DBNull value, for example when the value is not set,
                        // falls through to return null.
                        if (result != null && result != System.DBNull.Value)
                        {
                            string backupDir = result.ToString();
                            log($"SQL Server default backup directory: {backupDir}");
                            return backupDir;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as missing permission to run the procedure, is logged and
                // turns into null; the caller then skips the fallback.
                log($"Could not query SQL Server backup directory: {ex.Message}");
            }
            return null;
        }

        /// <summary>
        /// Get upload URL endpoint from configuration
        /// Constructs it from NumbatServiceUrl by appending /api/backup/upload-url
        /// </summary>
        private string GetDefaultUploadUrlEndpoint()
        {
            try
            {
                // A null Settings object gives a null URL through the null-conditional operator
                // and is handled the same way as an empty setting.
                var numbatUrl = QuokkaStaticConfig.Settings?.NumbatServiceUrl;
                
                if (string.IsNullOrWhiteSpace(numbatUrl))
                {
                    log("NumbatServiceUrl not configured, cannot construct default upload URL endpoint");
                    return null;
                }

                // Ensure URL doesn't end with slash
                numbatUrl = numbatUrl.TrimEnd('/');
                
                // Since we are using NumbatService for S3 operations, 
                // the upload URL endpoint is simply the NumbatService URL + /api/backup/upload-url
                var uploadUrl = $"{numbatUrl}/api/backup/upload-url";
                
                log($"Using configured upload URL endpoint: {uploadUrl}");
                
                return uploadUrl;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to construct default upload URL endpoint", ex);
                // Errors turn into null, which the orchestrator reports as NO_UPLOAD_URL.
                return null;
            }
        }
        
        /// <summary>
        /// Extract database name from connection string
        /// </summary>
        private string ExtractDatabaseName(string connectionString)
        {
            try
            {
                // Each semicolon-separated segment is checked in order, so the first matching key
                // wins: "Server=s;Initial Catalog=Pos" gives "Pos".
                var parts = connectionString.Split(';');
                foreach (var part in parts)
                {
                    // Key matching ignores case and surrounding spaces, so "database = Pos" also
                    // matches.
                    var key = part.Split('=')[0].Trim();
                    if (key.Equals("Initial Catalog", StringComparison.OrdinalIgnoreCase) ||
                        key.Equals("Database", StringComparison.OrdinalIgnoreCase))
                    {
                        // A matching key with no '=' after it makes index 1 throw; the empty catch
                        // then falls back to the default name.
                        return part.Split('=')[1].Trim();
                    }
                }
            }
            catch { }

            // This default is also returned for a null connection string or one with no catalog or
            // database key.
            return "RalvarioPos";
        }

        /// <summary>
        /// Extract SQLite database file path from connection string
        /// e.g., "Data Source=C:\db\RalvarioPos.db;Mode=ReadWriteCreate;Pooling=False"
        /// returns "C:\db\RalvarioPos.db"
        /// </summary>
        private string ExtractSqliteDbPath(string connectionString)
        {
            try
            {
                var parts = connectionString.Split(';');
                foreach (var part in parts)
                {
                    // Only a segment that starts with "Data Source=" and has no space before the
                    // '=' matches.
                    if (part.Trim().StartsWith("Data Source=", StringComparison.OrdinalIgnoreCase))
                    {
                        // The part between the first and second '=' is returned, trimmed.
                        return part.Split('=')[1].Trim();
                    }
                }
            }
            catch { }

            // Null means no Data Source segment was found, or an exception was swallowed.
            return null;
        }
        
        /// <summary>
        /// Each message goes both to System.Diagnostics trace listeners and to the application log
        /// at info level.
        /// </summary>
        public static void log(string message)
        {
            Trace.WriteLine(message);
            LogHelper.Info(message);
        }
    }
}
