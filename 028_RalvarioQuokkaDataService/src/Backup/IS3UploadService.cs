using System;
using System.Threading.Tasks;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Uploads a file to a signed upload link.
    /// </summary>
    public interface IS3UploadService
    {
        /// <summary>
        /// PUTs the file to the link; progress, when given, receives bytes sent and total bytes.
        /// </summary>
        Task<bool> UploadFileAsync(string filePath, string uploadUrl, string contentType, Action<long, long> progress);
    }
}
