/*
 * Uploads a local file to Amazon S3 in the APSoutheast2 region and returns a lowercased relative
 * path for it, or an empty string after logging any exception. One static credentials object,
 * built from KangarooConstant values, serves every call and is also handed out through
 * GetInstance. Each call builds its own client and TransferUtility, so no client state carries
 * over between uploads.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using System;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    public class FileUploadService : IFileUploadService
    {
        /// <summary>
        /// Created once, when the type is first used, and shared by every instance and by
        /// GetInstance.
        /// </summary>
        private static BasicAWSCredentials awsCreds = new BasicAWSCredentials(KangarooConstant.ACCESS_KEY, KangarooConstant.SECRET_KEY);

        public static Amazon.Runtime.BasicAWSCredentials GetInstance
        {
            get
            {
                return awsCreds;
            }
        }

        /// <summary>
        /// 文件上传S3
        /// </summary>
        /// <param name="localFilePath">本地文件路径</param>
        /// <param name="subDirectoryInBucket">s3目录</param>
        /// <param name="fileNameInS3">s3文件名</param>
        /// <returns></returns>
        public string SendFileToS3(string localFilePath, string subDirectoryInBucket, string fileNameInS3)
        {
            try
            {
                AmazonS3Client s3Client = new AmazonS3Client(awsCreds, RegionEndpoint.APSoutheast2 );

                var fileTransferUtility = new TransferUtility(s3Client);

                var fileTransferUtilityRequest = new TransferUtilityUploadRequest();
                if (subDirectoryInBucket == "" || subDirectoryInBucket == null)
                {
                    fileTransferUtilityRequest.BucketName = KangarooConstant.BUCKET_NAME.ToLower(); //Bucket name created in AWS S3
                }
                else
                {
                    // The subfolder is joined onto the bucket name rather than the key, so for
                    // folder 'Logs' and file 'A.TXT' this gives bucket '<bucket>/logs' and key
                    // 'a.txt'.
                    fileTransferUtilityRequest.BucketName = KangarooConstant.BUCKET_NAME.ToLower() + "/" + subDirectoryInBucket.ToLower();
                }
                fileTransferUtilityRequest.Key = fileNameInS3.ToLower(); //filename used to store the file in the bucket
                // The local path is used exactly as given.
                fileTransferUtilityRequest.FilePath = localFilePath; //file that you want to upload
                fileTransferUtility.Upload(fileTransferUtilityRequest);

                // Repeats the lowercased folder and key, so a null or empty folder still gives a
                // leading slash, as in '/a.txt'.
                return (subDirectoryInBucket ?? "").ToLower() + "/" + fileNameInS3.ToLower();
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                return "";
            }
        }
    }
}
