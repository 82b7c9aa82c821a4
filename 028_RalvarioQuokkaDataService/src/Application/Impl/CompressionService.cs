/*
 * Builds zip archives and SHA-256 checksums for the backup flow. Zipping runs on a worker thread
 * through Task.Run. Each method catches its own errors and reports failure as false or null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Helper;
using IOFile = System.IO.File;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Compression Service - Handles file compression
    /// </summary>
    public class CompressionService : Backup.ICompressionService
    {
        /// <summary>
        /// Compress directory to zip file
        /// </summary>
        public async Task<bool> CompressDirectoryAsync(string sourceDirectory, string outputZipPath, int compressionLevel = 6)
        {
            try
            {
                LogHelper.Info($"Starting directory compression: Source={sourceDirectory}, Output={outputZipPath}");

                // Validate source directory
                if (!Directory.Exists(sourceDirectory))
                {
                    LogHelper.Info($"Source directory not found: {sourceDirectory}");
                    // A missing source folder gives false without creating an archive.
                    return false;
                }

                // Ensure output directory exists
                string outputDir = Path.GetDirectoryName(outputZipPath);
                if (!Directory.Exists(outputDir))
                {
                    // The output folder is created first, because the zip call writes into an
                    // existing folder.
                    Directory.CreateDirectory(outputDir);
                }

                // Delete existing zip if exists
                if (IOFile.Exists(outputZipPath))
                {
                    // Any old archive is deleted first, so the create call never meets an existing
                    // file at the target path.
                    IOFile.Delete(outputZipPath);
                }

                // Compress using async I/O
                await Task.Run(() =>
                {
                    // The integer level is only compared with 6: the default of 6 or higher
                    // selects Optimal, and 3 selects Fastest.
                    var compressionLvl = compressionLevel >= 6 ? 
                        CompressionLevel.Optimal : 
                        CompressionLevel.Fastest;

                    // Passing false for the last argument stores entries relative to the source
                    // folder's contents, so the folder's own name does not appear in the archive.
                    ZipFile.CreateFromDirectory(
                        sourceDirectory,
                        outputZipPath,
                        compressionLvl,
                        false
                    );
                });

                FileInfo fileInfo = new FileInfo(outputZipPath);
                LogHelper.Info($"Directory compression completed: {outputZipPath}, Size={fileInfo.Length} bytes");

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Directory compression failed: {sourceDirectory}", ex);
                return false;
            }
        }

        /// <summary>
        /// Compress single files to zip
        /// </summary>
        public async Task<bool> CompressFilesAsync(List<string> files, string outputZipPath)
        {
            try
            {
                // A null list throws here and is caught below, so the method returns false.
                LogHelper.Info($"Starting files compression: {files.Count} files, Output={outputZipPath}");

                // Ensure output directory exists
                string outputDir = Path.GetDirectoryName(outputZipPath);
                if (!Directory.Exists(outputDir))
                {
                    Directory.CreateDirectory(outputDir);
                }

                // Delete existing zip if exists
                if (IOFile.Exists(outputZipPath))
                {
                    IOFile.Delete(outputZipPath);
                }

                // Compress files
                await Task.Run(() =>
                {
                    // Create mode starts a new archive, which is why any existing file is removed
                    // before this call.
                    using (var archive = ZipFile.Open(outputZipPath, ZipArchiveMode.Create))
                    {
                        foreach (var file in files)
                        {
                            // Missing files are skipped and logged, and the archive is still
                            // reported as created.
                            if (!IOFile.Exists(file))
                            {
                                LogHelper.Info($"File not found, skipping: {file}");
                                continue;
                            }

                            // Directory parts are dropped from the entry name, so two files with
                            // the same name from different folders get the same entry name.
                            string entryName = Path.GetFileName(file);
                            archive.CreateEntryFromFile(file, entryName, CompressionLevel.Optimal);
                            LogHelper.Info($"Added to archive: {entryName}");
                        }
                    }
                });

                FileInfo fileInfo = new FileInfo(outputZipPath);
                LogHelper.Info($"Files compression completed: {outputZipPath}, Size={fileInfo.Length} bytes");

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Files compression failed: {outputZipPath}", ex);
                return false;
            }
        }

        /// <summary>
        /// Calculate file checksum (SHA256)
        /// </summary>
        public async Task<string> CalculateChecksumAsync(string filePath)
        {
            try
            {
                if (!IOFile.Exists(filePath))
                {
                    LogHelper.Info($"File not found for checksum: {filePath}");
                    return null;
                }

                using (var sha256 = SHA256.Create())
                using (var stream = IOFile.OpenRead(filePath))
                {
                    // The whole file is hashed on a worker thread, and the stream is disposed when
                    // the using block ends.
                    var checksumBytes = await Task.Run(() => sha256.ComputeHash(stream));
                    // The 32-byte hash becomes 64 lowercase hex characters; for example "AB-CD"
                    // becomes "abcd".
                    string checksum = BitConverter.ToString(checksumBytes).Replace("-", "").ToLowerInvariant();
                    
                    LogHelper.Info($"Checksum calculated for {Path.GetFileName(filePath)}: {checksum}");
                    return checksum;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Checksum calculation failed: {filePath}", ex);
                // A missing file and a read failure both return null, so the caller gets no
                // checksum instead of an exception.
                return null;
            }
        }
    }
}
