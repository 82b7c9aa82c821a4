/*
 * Saves uploaded image and video files to a local folder split by environment, merchant and
 * branch, and copies them to S3 through AmazonFileUploader when the Image2AmazonS3Enabled setting
 * is on. Both upload methods follow the same steps: check the extension against an allow list,
 * choose a base folder by platform, build a lowercase subfolder path, find a free file name by
 * appending (1), (2) and so on, write the stream, then optionally upload. MerchantId and BranchId
 * come from RequestContext, so callers need that context set for the current request. Rejected
 * formats, and empty or oversized videos, come back as an ImageSaveResult with IsSuccess false.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Common.Utils;
using Microsoft.AspNetCore.Http;
using System.Diagnostics;
using System.IO;
using System;
using System.Linq;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    public class ImageFileManager
    {
        /// <summary>
        /// Only MenuItem changes behaviour: it selects the menu-image folder and triggers thumbnail
        /// creation. MetaPicture and MemberPicture both go to meta-image.
        /// </summary>
        public enum ImageFileType
        {
            MetaPicture, MenuItem, MemberPicture
        }

        /// <summary>
        /// Extensions are stored upper case with the leading dot, because uploads are compared
        /// after Path.GetExtension(...).ToUpper(). For example, "photo.jpg" yields ".JPG" and
        /// matches.
        /// </summary>
        public static string[] LimitPictureType = [".PNG", ".JPG", ".JPEG"];

        /// <summary>
        /// Expects a non-null formFile, because FileName is read at once. Unlike UploadVideo, it
        /// makes no length or size checks.
        /// </summary>
        public static ImageSaveResult UploadImage(IFormFile formFile, ImageFileType imageFileType)
        {
            string name = Path.GetFileNameWithoutExtension(formFile.FileName);
            // A name with no extension gives an empty string here, which is not in the list, so
            // the upload is rejected.
            string extType = Path.GetExtension(formFile.FileName).ToUpper();

            if (LimitPictureType.Contains(extType))
            {
                // The base folder starts as MyPictures. On Windows under the ASP.NET Core module
                // it becomes the application base directory. The Linux check runs last, so its
                // fixed path wins on Linux.
                string printPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && EnvironmentUtils.IsAspNetCoreModuleLoaded())
                {
                    printPath = AppDomain.CurrentDomain.BaseDirectory;
                }

                if (QuokkaStaticConfig.IsLinuxPlatform())
                {
                    printPath = "/sdcard/ziifiles/images";
                }

                // The cloud folder has the same environment/merchant/branch segments as the local
                // path and is lowercased only when passed to SendFileToS3.
                var cloudFolder = $"{StaticConfig.Environment.ToString()}/{RequestContext.MerchantId}/{RequestContext.BranchId}";

                if (imageFileType == ImageFileType.MenuItem)
                {
                    printPath = Path.Combine(printPath, "menu-image", StaticConfig.Environment.ToString(), RequestContext.MerchantId, RequestContext.BranchId);
                }
                else
                {
                    printPath = Path.Combine(printPath, "meta-image", StaticConfig.Environment.ToString(), RequestContext.MerchantId, RequestContext.BranchId);
                }

                // The whole directory path is lowercased, including the base directory, so on a
                // case-sensitive file system this lowercase form is the actual folder used.
                printPath = printPath.ToLower();

                // Example: if shop.png already exists, the loop tries shop(1).png, then
                // shop(2).png, until a name is free. fileName keeps the original name casing and
                // the upper-case extension, such as "Shop(1).PNG", and that is the name sent to
                // S3.
                var fileName = name + extType;
                var fileFullName = Path.Combine(printPath, fileName).ToLower();
                var times = 1;
                while (File.Exists(fileFullName))
                {
                    fileName = name + "(" + times.ToString() + ")" + extType;
                    fileFullName = Path.Combine(printPath, fileName).ToLower();
                    times++;
                }

                Trace.WriteLine("save image to file " + fileFullName);

                // The folder is created after the name search. File.Exists returns false in a
                // missing folder, so the first candidate name is used there.
                if (!Directory.Exists(printPath))
                {
                    Directory.CreateDirectory(printPath);
                }

                using (FileStream fs = File.Create(fileFullName))
                {
                    formFile.CopyTo(fs);
                    fs.Flush();
                }

                var path = fileFullName;
                if (imageFileType == ImageFileType.MenuItem)
                {
                    // For menu items, path is replaced by the path MakeThumbnail returns.
                    // LocalFilePath and the S3 upload therefore refer to that file instead of the
                    // saved original.
                    path = ThumbnailHelper.MakeThumbnail(fileFullName);
                }

                var cloudpath = (string)null;
                if (QuokkaStaticConfig.Settings.Image2AmazonS3Enabled)
                {
                    // When the setting is off, cloudpath stays null and so does NetworkRelativeUrl
                    // in the result.
                    cloudpath = AmazonFileUploader.SendFileToS3(path, cloudFolder.ToLower(), fileName);
                }

                return new ImageSaveResult()
                {
                    IsSuccess = true,
                    LocalFilePath = path,
                    NetworkRelativeUrl = cloudpath
                };
            }
            else
            {
                return new ImageSaveResult()
                {
                    IsSuccess = false,
                    Message = "Format not supported."
                };
            }
        }

        /// <summary>
        /// Follows the same steps as UploadImage, but first checks for a null or empty file and a
        /// 100 MB limit. It uses its own allow list, a videos subfolder and no thumbnail step.
        /// </summary>
        public static ImageSaveResult UploadVideo(IFormFile formFile)
        {
            string[] allowedVideoFormats = [".MP4", ".AVI", ".MOV", ".WMV", ".FLV", ".MKV"];
            // 100 * 1024 * 1024 = 104,857,600 bytes. The check below uses >, so a file of exactly
            // that size is accepted.
            long maxFileSize = 100 * 1024 * 1024; // 100MB

            if (formFile == null || formFile.Length == 0)
            {
                return new ImageSaveResult()
                {
                    IsSuccess = false,
                    Message = "File is empty."
                };
            }

            if (formFile.Length > maxFileSize)
            {
                return new ImageSaveResult()
                {
                    IsSuccess = false,
                    Message = "Video size exceeds the 100MB limit."
                };
            }

            string name = Path.GetFileNameWithoutExtension(formFile.FileName);
            string extType = Path.GetExtension(formFile.FileName).ToUpper();

            if (allowedVideoFormats.Contains(extType))
            {
                string videoPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && EnvironmentUtils.IsAspNetCoreModuleLoaded())
                {
                    videoPath = AppDomain.CurrentDomain.BaseDirectory;
                }

                if (QuokkaStaticConfig.IsLinuxPlatform())
                {
                    // On Linux, videos share the base path used for images and are kept apart only
                    // by the videos subfolder added below.
                    videoPath = "/sdcard/ziifiles/images";
                }

                var cloudFolder = $"{StaticConfig.Environment.ToString()}/{RequestContext.MerchantId}/{RequestContext.BranchId}";
                videoPath = Path.Combine(videoPath, "videos", StaticConfig.Environment.ToString(), RequestContext.MerchantId, RequestContext.BranchId);

                videoPath = videoPath.ToLower();

                var fileName = name + extType;
                var fileFullName = Path.Combine(videoPath, fileName).ToLower();
                var times = 1;
                while (File.Exists(fileFullName))
                {
                    fileName = name + "(" + times.ToString() + ")" + extType;
                    fileFullName = Path.Combine(videoPath, fileName).ToLower();
                    times++;
                }

                Trace.WriteLine("save video to file " + fileFullName);

                if (!Directory.Exists(videoPath))
                {
                    Directory.CreateDirectory(videoPath);
                }

                using (FileStream fs = File.Create(fileFullName))
                {
                    formFile.CopyTo(fs);
                    fs.Flush();
                }

                var path = fileFullName;

                var cloudpath = (string)null;
                // Video uploads to S3 are gated by the same Image2AmazonS3Enabled setting as
                // images.
                if (QuokkaStaticConfig.Settings.Image2AmazonS3Enabled)
                {
                    cloudpath = AmazonFileUploader.SendFileToS3(path, cloudFolder.ToLower(), fileName);
                }

                return new ImageSaveResult()
                {
                    IsSuccess = true,
                    LocalFilePath = path,
                    NetworkRelativeUrl = cloudpath
                };
            }
            else
            {
                return new ImageSaveResult()
                {
                    IsSuccess = false,
                    Message = "Video format not supported. Allowed: MP4, AVI, MOV, WMV, FLV, MKV"
                };
            }
        }
    }
}
