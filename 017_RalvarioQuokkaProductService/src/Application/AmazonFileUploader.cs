using System;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Uploads local files to a single S3 bucket at the storage address of the settings
    /// (S3ServiceUrl, path-style), using the static credentials below.
    /// </summary>
    public class AmazonFileUploader
    {
        public static string ACCESS_KEY = "YOUR_AWS_ACCESS_KEY";
        public static string SECRET_KEY = "YOUR_AWS_SECRET_KEY";

        private static BasicAWSCredentials awsCreds = new BasicAWSCredentials(ACCESS_KEY, SECRET_KEY);
        public static string SendFileToS3(string localFilePath, string subDirectoryInBucket, string fileNameInS3)
        {
            try
            {
                // create an instance of TransferUtility
                TransferUtility transferUtil =
                    new TransferUtility(new AmazonS3Client(awsCreds, new AmazonS3Config { ServiceURL = QuokkaStaticConfig.Settings.S3ServiceUrl, ForcePathStyle = true }));

                // create a TransferUtilityUploadRequest instance
                TransferUtilityUploadRequest transferUtilityUploadRequest = new TransferUtilityUploadRequest();

                // A null or empty subdirectory uploads to the bucket root. Otherwise the
                // subdirectory is appended to the bucket name after a slash.
                if (subDirectoryInBucket == "" || subDirectoryInBucket == null)
                {
                    transferUtilityUploadRequest.BucketName = "res.assets.example".ToLower();
                }
                else
                {
                    transferUtilityUploadRequest.BucketName = "res.assets.example".ToLower() + "/" +
                                                              subDirectoryInBucket.ToLower();
                }

                // The key is lowercased. The local path is used exactly as given.
                transferUtilityUploadRequest.Key = fileNameInS3.ToLower();
                transferUtilityUploadRequest.FilePath = localFilePath;

                // calling Upload method that takes TransferUtilityUploadRequest
                // as a parameter.
                transferUtil.Upload(transferUtilityUploadRequest);

                // Returns "subdir/name", all lowercase. With no subdirectory this is "/name". Any
                // failure is logged and returns "", so callers must check for an empty result.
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
