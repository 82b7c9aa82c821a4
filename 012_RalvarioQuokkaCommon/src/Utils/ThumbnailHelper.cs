/*
 * Builds a scaled-down copy of an image file, sized by ImageHelper from 1400 and 600 with the
 * aspect ratio kept, and saves it in a sibling folder named "thumbnail_" plus the source folder's
 * name. It returns the new file's path, or the input path if nothing was written.
 */
using System.Diagnostics;
using System.Drawing.Imaging;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Common.Utils;

public class ThumbnailHelper
{
    public static string MakeThumbnail(string path)
    {
        if (File.Exists(path))
        {
            using var source = System.Drawing.Image.FromFile(path);
            using var image = ImageHelper.GetThumbnailImageKeepRatio(source, 1400, 600);
            if (image != null)
            {
                var dir = Path.GetDirectoryName(path);
                var connector = QuokkaStaticConfig.pathConnector();
                // With a connector of "/", "/data/pics/a.png" gives dir "/data/pics", idx 5,
                // dirName "pics" and parentDir "/data", so the output goes to
                // "/data/thumbnail_pics/a.png".
                var idx = dir.LastIndexOf(connector);
                var dirName = dir.Substring(idx + 1).Replace(connector, "");
                var parentDir = dir.Substring(0, idx);
                if (string.IsNullOrWhiteSpace(dirName))
                {
                    dirName = "root";
                }

                // Removes every "thumb_" from the folder name before the prefix is added.
                dirName = dirName.Replace("thumb_", "");
                dir = Path.Combine(parentDir, "thumbnail_" + dirName);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                var filePath = Path.Combine(dir, Path.GetFileName(path));
                var extension = Path.GetExtension(filePath).ToUpper();
                // Only a ".PNG" extension, in any case, is saved as PNG; every other extension is
                // saved as JPEG under its original file name.
                var format = ImageFormat.Jpeg;
                if (extension == ".PNG")
                {
                    format = ImageFormat.Png;
                }

                ImageHelper.SaveImage(image, filePath, format);
                Trace.WriteLine("thumb image save to " + filePath);
                return filePath;
            }
        }

        // Reached when the file is missing or no thumbnail image was produced.
        return path;
    }
}
