/*
 * Uploads one local file to a pre-signed link with a single HTTP PUT and returns true only when
 * the response has a success status. A missing file, a non-success response and any thrown
 * exception are all logged and turned into false rather than raised. Progress is reported once,
 * after the request finishes, as total bytes of total bytes.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Service.Backup;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// S3 Upload Service - PUTs a file to a pre-signed upload link
    /// </summary>
    public class S3UploadService : IS3UploadService
    {
        public async Task<bool> UploadFileAsync(string filePath, string uploadUrl, string contentType, Action<long, long> progress)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    LogHelper.Info($"Upload file not found: {filePath}");
                    return false;
                }
                // The length is read before the file is opened, because it is needed afterwards
                // for the progress callback and the log line.
                long length = new FileInfo(filePath).Length;
                // The 30-minute timeout covers the whole PUT, so a large file on a slow link
                // throws, is caught below and yields false.
                using (var httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(30) })
                using (var stream = File.OpenRead(filePath))
                using (var content = new StreamContent(stream))
                {
                    content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
                    var response = await httpClient.PutAsync(uploadUrl, content);
                    if (!response.IsSuccessStatusCode)
                    {
                        LogHelper.Info($"Upload failed: StatusCode={(int)response.StatusCode}, File={filePath}");
                        return false;
                    }
                }
                // The body goes in one request, so progress is reported once it has been sent.
                if (length > 0)
                {
                    // A zero-length file gets no callback; a 5,000-byte file reports (5000, 5000).
                    progress?.Invoke(length, length);
                }
                LogHelper.Info($"Upload completed: {filePath}, Size={length} bytes");
                return true;
            }
            catch (Exception ex)
            {
                // Timeouts, network errors and file read errors all end up here.
                LogHelper.Error($"Upload failed: {filePath}", ex);
                return false;
            }
        }
    }
}
