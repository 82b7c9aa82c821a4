/*
 * Declares one upload operation that sends a local file to a subdirectory of an S3 bucket under a
 * chosen name and returns a string.
 */
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 文件上传服务
    /// </summary>
    public interface IFileUploadService
    {
        string SendFileToS3(string localFilePath, string subDirectoryInBucket, string fileNameInS3); 
    }
}
