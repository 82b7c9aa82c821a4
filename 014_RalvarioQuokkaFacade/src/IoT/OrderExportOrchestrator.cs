/*
 * Exports everything stored about one order as a zip archive and uploads it to a URL obtained from
 * a remote service. ExecuteExportAsync checks the platform and payload, looks up the order head,
 * and dumps each related table to JSON files under a timestamped temp folder. It then gathers that
 * order's log lines through OrderLogFilterService and writes a manifest of row counts and log-skip
 * reasons. The folder is compressed, GetUploadUrlAsync requests an upload URL, and the zip is sent
 * with the upload service. Once the try block is entered, the temp folder and zip are deleted on
 * every exit path, whether the export succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Iot;
using Ralvario.Quokka.Data.Service.Backup;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Repository;

namespace Ralvario.Quokka.Facade.IoT
{
    public class OrderExportOrchestrator
    {
        /// <summary>
        /// Root of the per-day log folders handed to CollectLogs; each day's logs sit in a
        /// yyyy-MM-dd subfolder beneath it.
        /// </summary>
        private const string LogRootLinux = "/storage/internal/quokka/Log";
        private readonly ICompressionService _compressionService;
        private readonly IS3UploadService _s3UploadService;
        private readonly OrderLogFilterService _logFilterService;
        private readonly BusinessDataRepository _businessDataRepository;
        private readonly OrderExportSqlRepository _exportSqlRepository;

        public OrderExportOrchestrator(
            ICompressionService compressionService,
            IS3UploadService s3UploadService,
            OrderLogFilterService logFilterService)
        {
            _compressionService = compressionService;
            _s3UploadService = s3UploadService;
            _logFilterService = logFilterService;
            // Unlike the injected services, these two repositories are created here and reused by
            // every export this instance runs.
            _businessDataRepository = new BusinessDataRepository();
            _exportSqlRepository = new OrderExportSqlRepository();
        }

        /// <summary>
        /// Reports failure through the returned result rather than by throwing: ErrorMessage is
        /// set, and Success stays false and Status stays FAILED as initialised here.
        /// </summary>
        public async Task<DeviceCommandExecutionResult> ExecuteExportAsync(DeviceCommandMessage command)
        {
            var result = new DeviceCommandExecutionResult
            {
                CommandId = command.CommandId,
                Success = false,
                Status = "FAILED",
                StartTime = DateTime.Now
            };

            // This check runs before the try, so its early return skips the cleanup block and sets
            // EndTime itself; nothing has been created on disk yet.
            if (!QuokkaStaticConfig.IsLinuxPlatform())
            {
                result.ErrorMessage = "GET_ONE_ORDER is only supported on Linux/Android VM";
                result.EndTime = DateTime.Now;
                return result;
            }

            string tempDir = null;
            string zipPath = null;

            try
            {
                // The scope spans the whole export and is disposed before the finally block runs.
                using (new DeviceCommandRequestScope(command))
                {
                    // A null payload becomes an empty object and so fails the order_no check
                    // below; malformed JSON throws and lands in the catch.
                    var payload = JObject.Parse(command.PayloadJson ?? "{}");
                    var orderNo = payload.Value<string>("order_no");
                    if (string.IsNullOrWhiteSpace(orderNo))
                    {
                        result.ErrorMessage = "order_no is required";
                        // Returns from inside the try still run the finally block, which
                        // overwrites EndTime and removes whatever was created.
                        return Finish(result);
                    }

                    // Resolved from the kernel on each call rather than injected through the
                    // constructor.
                    var orderHeadRepository = Infrastructure.Common.Utilities.StaticUtility.Kernel
                        .Get<IOrderHeadRepository>();
                    var orderHead = orderHeadRepository.GetById(orderNo);
                    if (orderHead == null)
                    {
                        result.ErrorMessage = "ORDER_NOT_FOUND";
                        return Finish(result);
                    }

                    // Second-resolution stamp shared by the temp folder and the zip name, giving
                    // for example order_A12_<yyyyMMdd_HHmmss>.zip.
                    var timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    tempDir = Path.Combine(Path.GetTempPath(), "ziipos", "order-export", timestamp);
                    var dataDir = Path.Combine(tempDir, "data");
                    var outputLogsDir = Path.Combine(tempDir, "logs");
                    // Creating dataDir also creates tempDir; the logs folder is created later by
                    // CollectLogs, and only when the log root exists.
                    Directory.CreateDirectory(dataDir);

                    var manifest = new Dictionary<string, object>
                    {
                        { "order_no", orderNo },
                        { "exported_at", DateTime.Now.ToString("o") }
                    };

                    var rowCounts = new Dictionary<string, int>();

                    // Each call stores the row count under the table name and writes <table>.json;
                    // an exception from any table aborts the whole export.
                    ExportByKey(dataDir, rowCounts, "OrderH", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "orderi", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "recvacct", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "channelpaymentactivity", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "efttransactionactive", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "kitchenscreen", "OrderNo", orderNo);
                    ExportByKey(dataDir, rowCounts, "kitchendoneactivity", "OrderNo", orderNo);
                    // printjob is matched on its BusinessNo column, which is queried with the
                    // order number.
                    ExportByKey(dataDir, rowCounts, "printjob", "BusinessNo", orderNo);
                    // Printer tasks come from the SQL repository rather than the generic table
                    // dump, and are recorded under the key printertask.
                    ExportPrinterTasks(dataDir, rowCounts, orderNo);

                    // Logs are searched for the day before, the day of, and the day after the
                    // order date.
                    var candidateDates = BuildLogDates(orderHead.OrderDate);
                    var logResult = _logFilterService.CollectLogs(LogRootLinux, orderNo, candidateDates, outputLogsDir);

                    // Skip reasons enter the manifest only when the log service set them, so
                    // absent keys mean the file was either copied or never found.
                    manifest["row_counts"] = rowCounts;
                    manifest["partial_logs"] = logResult.PartialLogs;
                    if (!string.IsNullOrEmpty(logResult.InfoLogSkippedReason))
                    {
                        manifest["info_log_skipped_reason"] = logResult.InfoLogSkippedReason;
                    }
                    if (!string.IsNullOrEmpty(logResult.DebugLogSkippedReason))
                    {
                        manifest["debug_log_skipped_reason"] = logResult.DebugLogSkippedReason;
                    }
                    if (!string.IsNullOrEmpty(logResult.ErrorLogSkippedReason))
                    {
                        manifest["error_log_skipped_reason"] = logResult.ErrorLogSkippedReason;
                    }

                    // Written into tempDir before compression, so the manifest is included in the
                    // zip.
                    File.WriteAllText(Path.Combine(tempDir, "manifest.json"), JsonConvert.SerializeObject(manifest, Formatting.Indented));

                    // The zip is placed one level above tempDir, so it is not part of the folder
                    // being compressed.
                    zipPath = Path.Combine(Path.GetTempPath(), "ziipos", "order-export", $"order_{orderNo}_{timestamp}.zip");
                    Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
                    await _compressionService.CompressDirectoryAsync(tempDir, zipPath, 6);

                    // Measured after compression and reported as TotalSize even if the upload
                    // later fails.
                    var fileInfo = new FileInfo(zipPath);
                    result.TotalSize = fileInfo.Length;

                    // Exceptions from the HTTP call, such as network failures, propagate to the
                    // catch below.
                    var uploadUrl = await GetUploadUrlAsync(command.CommandId, fileInfo.Name, fileInfo.Length);
                    if (string.IsNullOrEmpty(uploadUrl))
                    {
                        result.ErrorMessage = "Failed to get S3 upload URL";
                        return Finish(result);
                    }

                    var uploadSuccess = await _s3UploadService.UploadFileAsync(zipPath, uploadUrl, "application/zip", null);
                    if (!uploadSuccess)
                    {
                        result.ErrorMessage = "Failed to upload to S3";
                        return Finish(result);
                    }

                    // ResultJson carries the manifest only on success, serialized compactly,
                    // unlike the indented manifest.json.
                    result.Success = true;
                    result.Status = "COMPLETED";
                    result.ResultJson = JsonConvert.SerializeObject(manifest);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the caller; the full exception goes to the
                // log.
                result.ErrorMessage = ex.Message;
                Infrastructure.Common.Helper.LogHelper.Error("GetOneOrder export failed", ex);
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace the export's outcome; both
                // the folder and the zip are removed even after a successful upload.
                try
                {
                    if (tempDir != null && Directory.Exists(tempDir))
                        Directory.Delete(tempDir, true);
                    if (zipPath != null && File.Exists(zipPath))
                        File.Delete(zipPath);
                }
                catch
                {
                }

                result.EndTime = DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// Works on the calendar day only, so an order at 14:30 on day D yields midnight of D-1, D
        /// and D+1, in that order.
        /// </summary>
        private static IEnumerable<DateTime> BuildLogDates(DateTime orderDate)
        {
            var day = orderDate.Date;
            return new[]
            {
                day.AddDays(-1),
                day,
                day.AddDays(1)
            };
        }

        /// <summary>
        /// Queries the table for rows whose keyName column equals the single keyValue, records the
        /// count and writes the rows as &lt;tableName&gt;.json, overwriting any earlier count for
        /// that table.
        /// </summary>
        private void ExportByKey(
            string dataDir,
            Dictionary<string, int> rowCounts,
            string tableName,
            string keyName,
            string keyValue)
        {
            var table = _businessDataRepository.listSyncDataTable(tableName, keyName, new List<string> { keyValue });
            rowCounts[tableName] = table.Rows.Count;
            File.WriteAllText(Path.Combine(dataDir, tableName + ".json"), DataTableToJson(table));
        }

        private void ExportPrinterTasks(string dataDir, Dictionary<string, int> rowCounts, string orderNo)
        {
            var rows = _exportSqlRepository.ListPrinterTasksByOrderNo(orderNo);
            rowCounts["printertask"] = rows.Count;
            File.WriteAllText(Path.Combine(dataDir, "printertask.json"), JsonConvert.SerializeObject(rows, Formatting.Indented));
        }

        /// <summary>
        /// Turns the table into a JSON array with one object per row, keyed by column name; for
        /// example, two rows with columns OrderNo and Qty become two objects with those keys, and
        /// an empty table gives an empty array.
        /// </summary>
        private static string DataTableToJson(System.Data.DataTable dt)
        {
            var rows = new List<Dictionary<string, object>>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var dict = new Dictionary<string, object>();
                foreach (System.Data.DataColumn col in dt.Columns)
                {
                    dict[col.ColumnName] = row[col];
                }
                rows.Add(dict);
            }
            return JsonConvert.SerializeObject(rows, Formatting.Indented);
        }

        /// <summary>
        /// Returns null when the service URL setting is absent, the HTTP status is not a success,
        /// or the response code is not "1000"; the caller treats null as failure.
        /// </summary>
        private async Task<string> GetUploadUrlAsync(string commandId, string fileName, long fileSize)
        {
            var numbatServiceUrl = QuokkaStaticConfig.Settings?.NumbatServiceUrl;
            if (string.IsNullOrWhiteSpace(numbatServiceUrl))
            {
                return null;
            }

            // Trailing slashes are trimmed so the joined path never contains a double slash.
            var baseUrl = numbatServiceUrl.TrimEnd('/');
            var url = $"{baseUrl}/api/device-command/upload-url";

            // A client is created per request and disposed when the request completes.
            using (var httpClient = new HttpClient())
            {
                var requestData = new
                {
                    command_id = commandId,
                    file_name = fileName,
                    file_size = fileSize,
                    merchant_id = QuokkaStaticConfig.MerchantId,
                    branch_id = QuokkaStaticConfig.BranchId,
                    device_id = QuokkaStaticConfig.iotDeviceId
                };

                var content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, "application/json");
                var response = await httpClient.PostAsync(url, content);
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }

                var responseJson = await response.Content.ReadAsStringAsync();
                var resp = JsonConvert.DeserializeObject<RespMessage<S3UploadUrlResp>>(responseJson);
                // A missing body object or missing Data also yields null.
                return resp?.Code == "1000" ? resp.Data?.uploadUrl : null;
            }
        }

        /// <summary>
        /// Stamps EndTime for the early-return paths inside the export.
        /// </summary>
        private static DeviceCommandExecutionResult Finish(DeviceCommandExecutionResult result)
        {
            result.EndTime = DateTime.Now;
            return result;
        }
    }
}
