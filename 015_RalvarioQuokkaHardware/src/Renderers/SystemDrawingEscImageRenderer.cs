/*
 * System.Drawing implementation of the renderer contract, used on Windows. Image files are loaded
 * and passed pixel by pixel into ScaleToDots with a threshold of 127. A currency symbol is drawn
 * in a sans-serif font sized in pixels into a bitmap measured by MeasureString. It is then scanned
 * for its dark bounds, trimmed and placed into a 24- or 36-row canvas by the same sizing rules as
 * the SkiaSharp renderer, and thresholded by font size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Printer;

namespace Ralvario.Quokka.Hardware.Renderers
{
    internal class SystemDrawingEscImageRenderer : IEscImageRenderer
    {
        public RalvarioBitmapData GetBitmapData(string filePath)
        {
            // The bitmap stays open until the method returns, because the luminance callback reads
            // from it during ScaleToDots.
            using var bitmap = (Bitmap)Image.FromFile(filePath);

            var (width, height, dots) = EscRasterHelper.ScaleToDots(
                bitmap.Width,
                bitmap.Height,
                (x, y) =>
                {
                    var pixel = bitmap.GetPixel(x, y);
                    return EscRasterHelper.ComputeLuminance(pixel.R, pixel.G, pixel.B);
                },
                threshold: 127);

            return new RalvarioBitmapData { Dots = dots, Width = width, Height = height };
        }

        public RalvarioBitmapData RenderCurrencySymbolBitmap(string symbol, int fontSize)
        {
            // The 1x1 bitmap only supplies a Graphics for measuring; GraphicsUnit.Pixel makes
            // fontSize a pixel height rather than a point size.
            using var measureBmp = new Bitmap(1, 1);
            using var measureGraphics = Graphics.FromImage(measureBmp);
            using var font = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            var measured = measureGraphics.MeasureString(symbol, font);
            var width = Math.Max(1, (int)Math.Ceiling(measured.Width));
            var height = Math.Max(1, (int)Math.Ceiling(measured.Height));

            Bitmap cropped;
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                // Single-bit grid-fit rendering draws the text without antialiasing, so the bounds
                // scan sees only black or white pixels.
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                graphics.DrawString(symbol, font, Brushes.Black, 0, 0);

                // Any pixel with luminance below 127 widens the inverted box, and a box still
                // inverted after the scan means nothing dark was drawn.
                var minX = width;
                var minY = height;
                var maxX = -1;
                var maxY = -1;
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        var pixel = bitmap.GetPixel(x, y);
                        var luminance = EscRasterHelper.ComputeLuminance(pixel.R, pixel.G, pixel.B);
                        if (luminance >= 127) continue;
                        if (x < minX) minX = x;
                        if (x > maxX) maxX = x;
                        if (y < minY) minY = y;
                        if (y > maxY) maxY = y;
                    }
                }

                if (maxX >= 0 && maxY >= 0 && minX <= maxX && minY <= maxY)
                {
                    // The crop copies pixels out of the bitmap before the using block disposes it;
                    // cropped is then disposed by the using statement below.
                    cropped = BuildCurrencyCroppedBitmap(bitmap, minX, minY, maxX, maxY, fontSize);
                }
                else
                {
                    // A blank symbol becomes one white pixel, which gives a single unset dot.
                    cropped = new Bitmap(1, 1);
                    using var emptyGraphics = Graphics.FromImage(cropped);
                    emptyGraphics.Clear(Color.White);
                }
            }

            using (cropped)
            {
                // Example: size 22 uses threshold 130, so pixels with luminance up to 129 become
                // dots.
                var threshold = EscRasterHelper.GetCurrencyDotThreshold(fontSize);

                var (outWidth, outHeight, dots) = EscRasterHelper.ScaleToDots(
                    cropped.Width,
                    cropped.Height,
                    (x, y) =>
                    {
                        var pixel = cropped.GetPixel(x, y);
                        return EscRasterHelper.ComputeLuminance(pixel.R, pixel.G, pixel.B);
                    },
                    threshold);

                return new RalvarioBitmapData { Dots = dots, Width = outWidth, Height = outHeight };
            }
        }

        private static Bitmap BuildCurrencyCroppedBitmap(
            Bitmap bmp, int minX, int minY, int maxX, int maxY, int fontSize)
        {
            // Bounds are inclusive, so minX 2 and maxX 9 give cropW 8.
            var cropW = maxX - minX + 1;
            var cropH = maxY - minY + 1;

            using var cropped = new Bitmap(cropW, cropH);
            using (var cropGraphics = Graphics.FromImage(cropped))
            {
                cropGraphics.Clear(Color.White);
                cropGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                cropGraphics.DrawImage(
                    bmp,
                    new Rectangle(0, 0, cropW, cropH),
                    new Rectangle(minX, minY, cropW, cropH),
                    GraphicsUnit.Pixel);
            }

            const int leftPad = 3;

            // Sizes 18 to 19, 20 to 21 and 22 to 23 are stretched by 1.02, 1.08 and 1.15, with the
            // result capped at the canvas height.
            var targetHeight = fontSize == 30 ? 36 : 24;
            var heightScale = 1.0;
            if (fontSize >= 20 && fontSize < 22) heightScale = 1.08;
            else if (fontSize >= 22 && fontSize < 24) heightScale = 1.15;
            else if (fontSize >= 18 && fontSize < 20) heightScale = 1.02;
            var heightScaled = Math.Max(1, (int)Math.Ceiling(cropH * heightScale));
            if (heightScaled > targetHeight) heightScaled = targetHeight;
            if (fontSize == 30) heightScaled = targetHeight;

            var finalBmp = new Bitmap(cropW + leftPad * 2, targetHeight);
            // Example: size 20 with cropH 15 gives ceil(16.2) = 17 rows, then drawTop = (24-17)/2
            // + 2 = 5, and 5 + 17 = 22 fits. Size 23 with cropH 24 gives 28, which is capped to
            // 24; drawTop 2 would overflow and is pulled back to 0.
            var verticalShift = fontSize <= 24 ? 2 : 0;
            using (var finalGraphics = Graphics.FromImage(finalBmp))
            {
                finalGraphics.Clear(Color.White);
                // Nearest-neighbour sampling with smoothing off keeps the stretched rows
                // hard-edged, so thresholding sees no blended grey.
                finalGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                finalGraphics.SmoothingMode = SmoothingMode.None;
                finalGraphics.PixelOffsetMode = PixelOffsetMode.None;
                finalGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                var drawTop = (targetHeight - heightScaled) / 2 + verticalShift;
                if (drawTop < 0) drawTop = 0;
                if (drawTop + heightScaled > targetHeight) drawTop = targetHeight - heightScaled;
                // The destination width equals cropW, so only the height changes, and the 3-pixel
                // pads on each side stay white.
                finalGraphics.DrawImage(
                    cropped,
                    new Rectangle(leftPad, drawTop, cropW, heightScaled),
                    new Rectangle(0, 0, cropW, cropH),
                    GraphicsUnit.Pixel);
            }

            // The caller owns the returned bitmap and disposes it.
            return finalBmp;
        }
    }
}
