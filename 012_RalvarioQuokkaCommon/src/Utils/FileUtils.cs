/*
 * Downloads images and videos into a lowercased local tree of env, merId and bId folders under a
 * platform-chosen root, and writes a downscaled copy of menu images into a sibling thumbnail_
 * folder. Each download resolves a relative name against the storage prefix, picks the root,
 * builds the folder and file paths, and checks both with EnsureUnderFolder before creating
 * anything; only menu images continue into MakeThumbnail.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Common.Utils;

public class FileUtils
{
  private static string S3UrlPrefix = "https://" + "res.cloudstorage.example".ToLower() + "/";

  public static string DownLoadNetImage(string imageNetUrl, ImageBuzType imageFileType,
    string env,
    string merId,
    string bId)
  {
    var url = imageNetUrl;
    //force convert to http
    if (!imageNetUrl.StartsWith("http"))
    {
      url = S3UrlPrefix + imageNetUrl;
    }

    var filePath = url.Replace(S3UrlPrefix, "");

    //S3
    var fileName = filePath.Substring(filePath.LastIndexOf("/") + 1);

    //local drive
    var targerFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
    // With the in-process ASP.NET Core module loaded, the application base folder replaces
    // Pictures; the Linux check runs last, so it wins.
    if (Environment.OSVersion.Platform == PlatformID.Win32NT && EnvironmentUtils.IsAspNetCoreModuleLoaded())
    {
      //windows, in iis
      targerFolder = AppDomain.CurrentDomain.BaseDirectory;
    }

    if (QuokkaStaticConfig.IsLinuxPlatform())
    {
      targerFolder = "/sdcard/ziifiles/images";
    }

    // Lowercasing maps names that differ only in case to one file, even on a case-sensitive file
    // system.
    targerFolder = targerFolder.ToLower();
    var baseFolder = targerFolder;


    // Each of env, merId and bId becomes one folder level, e.g. root/menu-image/prod/m1/b2; a null
    // one makes Path.Combine throw.
    if (imageFileType == ImageBuzType.MenuItem)
    {
      targerFolder = Path.Combine(targerFolder, "menu-image", env, merId, bId);
    }
    else
    {
      targerFolder = Path.Combine(targerFolder, "meta-image", env, merId, bId);
    }


    targerFolder = targerFolder.ToLower();
    var targerFilePath = Path.Combine(targerFolder, fileName).ToLower();

    // The first check rejects env, merId or bId values like .. or rooted paths; the second rejects
    // a file name that escapes, including the empty name from a URL ending in a slash. Both run
    // before any folder is created.
    EnsureUnderFolder(baseFolder, targerFolder);
    EnsureUnderFolder(targerFolder, targerFilePath);

    // The file's folder, lowercased with it, is the one created.
    if (!Directory.Exists(Path.GetDirectoryName(targerFilePath)))
      Directory.CreateDirectory(Path.GetDirectoryName(targerFilePath));

    //create file 
    using (var client = new WebClient())
    {
      var stream = client.OpenRead(url);
      // A body that is not a decodable image throws here, after the folder already exists.
      var webImage = Image.FromStream(stream);
      webImage.Save(targerFilePath);

      webImage.Dispose();
      stream.Close();
    }

    var resultPath = targerFilePath;
    // Menu images return the thumbnail path when one was made; other types return the saved file.
    if (imageFileType == ImageBuzType.MenuItem)
    {
      // if is in menu-image ，maker a thumbnail
      resultPath = MakeThumbnail(targerFilePath);
    }

    Trace.WriteLine("save image to file " + targerFilePath);

    return resultPath;
  }
        
  /// <summary>
  /// Same paths and checks as DownLoadNetImage, but the response bytes are written unchanged,
  /// without image decoding.
  /// </summary>
  public static string DownLoadNetImageNew(string imageNetUrl, ImageBuzType imageFileType,
    string env,
    string merId,
    string bId)
  {
    var url = imageNetUrl;
    //force convert to http
    if (!imageNetUrl.StartsWith("http"))
    {
      url = S3UrlPrefix + imageNetUrl;
    }

    var filePath = url.Replace(S3UrlPrefix, "");

    //S3
    var fileName = filePath.Substring(filePath.LastIndexOf("/") + 1);

    //local drive
    var targerFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
    if (Environment.OSVersion.Platform == PlatformID.Win32NT && EnvironmentUtils.IsAspNetCoreModuleLoaded())
    {
      //windows, in iis
      targerFolder = AppDomain.CurrentDomain.BaseDirectory;
    }

    if (QuokkaStaticConfig.IsLinuxPlatform())
    {
      targerFolder = "/sdcard/ziifiles/images";
    }

    targerFolder = targerFolder.ToLower();
    var baseFolder = targerFolder;


    if (imageFileType == ImageBuzType.MenuItem)
    {
      targerFolder = Path.Combine(targerFolder, "menu-image", env, merId, bId);
    }
    else
    {
      targerFolder = Path.Combine(targerFolder, "meta-image", env, merId, bId);
    }


    var targerFilePath = Path.Combine(targerFolder, fileName).ToLower();

    EnsureUnderFolder(baseFolder, targerFolder);
    EnsureUnderFolder(targerFolder, targerFilePath);

    // The file's folder, lowercased with it, is the one created.
    if (!Directory.Exists(Path.GetDirectoryName(targerFilePath)))
      Directory.CreateDirectory(Path.GetDirectoryName(targerFilePath));

    //create file 
    using (var client = new HttpClient())
    {
      // The timeout covers the whole GetAsync, which buffers the full body; a non-success status
      // throws before the file is opened, and an existing file of that name is overwritten.
      client.Timeout = TimeSpan.FromSeconds(30);
                
      var response = client.GetAsync(url).Result;
      response.EnsureSuccessStatusCode();
      
      using (var responseStream = response.Content.ReadAsStreamAsync().Result)
      using (var fileStream = new FileStream(targerFilePath, FileMode.Create, FileAccess.Write))
      {
        responseStream.CopyTo(fileStream);
      }
    }

    var resultPath = targerFilePath;
    if (imageFileType == ImageBuzType.MenuItem)
    {
      // if is in menu-image ，maker a thumbnail
      resultPath = MakeThumbnail(targerFilePath);
    }

    Trace.WriteLine("save image to file " + targerFilePath);

    return resultPath;
  }

  public static string DownLoadNetVideo(string videoNetUrl, ImageBuzType videoType, string env, string merId, string bId)
  {
    // 设定最大体积为 500MB
    const long MaxVideoSizeBytes = 500 * 1024 * 1024; 
    // Extensions are compared upper-cased, so .mp4 passes; a name with no extension, e.g. clip,
    // throws before any folder is created.
    string[] allowedVideoFormats = { ".MP4", ".AVI", ".MOV", ".WMV", ".FLV", ".MKV" };

    var url = videoNetUrl;
    if (!videoNetUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
    {
      url = S3UrlPrefix + videoNetUrl;
    }

    var filePath = url.Replace(S3UrlPrefix, "");
    var fileName = filePath.Substring(filePath.LastIndexOf("/") + 1);

    // 安全检查：视频格式校验
    string extension = Path.GetExtension(fileName);
    if (string.IsNullOrEmpty(extension) || !System.Linq.Enumerable.Contains(allowedVideoFormats, extension.ToUpper()))
    {
        throw new Exception($"Video format '{extension}' is not supported or missing.");
    }

    var targerFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
    if (Environment.OSVersion.Platform == PlatformID.Win32NT && EnvironmentUtils.IsAspNetCoreModuleLoaded())
    {
        targerFolder = AppDomain.CurrentDomain.BaseDirectory;
    }

    if (QuokkaStaticConfig.IsLinuxPlatform())
    {
        targerFolder = "/sdcard/ziifiles/images";
    }

    targerFolder = targerFolder.ToLower();
    var baseFolder = targerFolder;

    targerFolder = Path.Combine(targerFolder, "videos", env, merId, bId);

    targerFolder = targerFolder.ToLower();
    var targerFilePath = Path.Combine(targerFolder, fileName).ToLower();

    EnsureUnderFolder(baseFolder, targerFolder);
    EnsureUnderFolder(targerFolder, targerFilePath);

    if (!Directory.Exists(targerFolder))
        Directory.CreateDirectory(targerFolder);

    Trace.WriteLine("Start downloading video to " + targerFilePath);

    try 
    {
        // 安全检查：网络流式下载与实时大小拦截
        using (var client = new HttpClient())
        {
            client.Timeout = TimeSpan.FromMinutes(15); 
            
            // ResponseHeadersRead returns once headers arrive, letting the body be size-checked
            // while it streams.
            var response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();

            // The header is only a first check, e.g. 629145600 bytes reports 600 MB; without the
            // header the loop below still enforces the cap.
            long? contentLength = response.Content.Headers.ContentLength;
            if (contentLength.HasValue && contentLength.Value > MaxVideoSizeBytes)
            {
                throw new Exception($"Video size ({contentLength.Value / 1024 / 1024} MB) exceeds the limit of 500 MB.");
            }

            using (var responseStream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
            using (var fileStream = new FileStream(targerFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                byte[] buffer = new byte[81920]; // 80KB buffer
                long totalBytes = 0;
                int bytesRead;

                // The total is tested before each write, so the chunk that first passes
                // 524,288,000 bytes never reaches disk.
                while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    totalBytes += bytesRead;
                    if (totalBytes > MaxVideoSizeBytes)
                    {
                        throw new Exception("Download aborted: Video size exceeded the 500MB limit during transfer.");
                    }
                    fileStream.Write(buffer, 0, bytesRead);
                }
            }
        }
        
        Trace.WriteLine("End downloading video to " + targerFilePath);
    }
    catch (Exception ex)
    {
        // Header and streaming size limits, HTTP errors and timeouts all land here; the partial
        // file is deleted and the original exception rethrown.
        Trace.WriteLine("Download failed: " + ex.Message);
        // 清理由于下载中断而产生的残缺或空体积文件
        if (File.Exists(targerFilePath))
        {
            try { File.Delete(targerFilePath); } catch { }
        }
        throw; // 再次抛出异常
    }

    return targerFilePath; 
  }

  /// <summary>
  /// Requires the absolute path to start with folder plus a separator, ignoring case; e.g.
  /// /x/images2/a.jpg is outside /x/images, and so is folder itself.
  /// </summary>
  private static void EnsureUnderFolder(string folder, string path)
  {
    var root = Path.GetFullPath(Path.Combine(folder, "."))
      .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
    var full = Path.GetFullPath(path);
    if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("Path '" + path + "' is outside of folder '" + folder + "'.");
    }
  }

  /// <summary>
  /// Returns the input path when the file is missing or ImageHelper returns null; otherwise returns
  /// the path of the saved thumbnail.
  /// </summary>
  public static string MakeThumbnail(string path)
  {
    if (File.Exists(path))
    {
      //凡是文件存在的情况下，再缩略，否则返回空
      var source = Image.FromFile(path);
      var image = ImageHelper.GetThumbnailImageKeepRatio(source, 1400, 600);
      // ImageHelper may return the source itself, so the source is disposed only when a separate
      // image came back.
      if (!ReferenceEquals(source, image))
      {
        source.Dispose();
      }
      if (null != image)
      {
        //转到缩略图文件夹
        var thumbnailPath = Path.GetDirectoryName(path);

        var sepChar = QuokkaStaticConfig.pathConnector();

        // With pathConnector() giving the path separator, the last folder gets a thumbnail_
        // sibling, e.g. .../m1/b2/a.jpg goes to .../m1/thumbnail_b2/a.jpg; thumb_ is stripped from
        // the name first.
        var lastIndex = thumbnailPath.LastIndexOf(sepChar);

        var tempFolderName = thumbnailPath.Substring(lastIndex + 1).Replace(sepChar, "");

        var tempFolderNameParent = thumbnailPath.Substring(0, lastIndex);

        if (string.IsNullOrWhiteSpace(tempFolderName))
        {
          tempFolderName = "root";
        }

        //路径有重复的情况
        tempFolderName = tempFolderName.Replace("thumb_", "");

        thumbnailPath = Path.Combine(tempFolderNameParent, "thumbnail_" + tempFolderName);

        if (!Directory.Exists(thumbnailPath))
        {
          Directory.CreateDirectory(thumbnailPath);
        }

        //text -- 文件的扩展名（.jpg .png）
        var targetPathFile = Path.Combine(thumbnailPath, Path.GetFileName(path));
        // Only .png stays PNG; any other extension, or none, is saved as JPEG under the same file
        // name.
        var preExtension = Path.GetExtension(targetPathFile).ToUpper();
        var format = ImageFormat.Jpeg;
        if (preExtension == ".PNG")
        {
          format = ImageFormat.Png;
        }

        //保存缩略图
        ImageHelper.SaveImage(image, targetPathFile, format);
        image.Dispose();
        Trace.WriteLine("thumb image save to " + targetPathFile);
        return targetPathFile;
      }
    }

    return path;
  }
}
