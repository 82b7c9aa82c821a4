using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Resizing and saving of pictures, e.g. the thumbnails of downloaded menu images.
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// A copy scaled down to fit maxWidth x maxHeight with the aspect ratio kept; a picture that
        /// already fits keeps its size. Null for a null image.
        /// </summary>
        public static Image GetThumbnailImageKeepRatio(Image image, int maxWidth, int maxHeight)
        {
            if (image == null)
                return null;
            double ratio = Math.Min(1d, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
            int width = Math.Max(1, (int)Math.Round(image.Width * ratio));
            int height = Math.Max(1, (int)Math.Round(image.Height * ratio));
            var thumbnail = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(thumbnail))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return thumbnail;
        }

        /// <summary>
        /// Writes the image to path in the given format, replacing any file there.
        /// </summary>
        public static void SaveImage(Image image, string path, ImageFormat format)
        {
            image.Save(path, format);
        }
    }
}
