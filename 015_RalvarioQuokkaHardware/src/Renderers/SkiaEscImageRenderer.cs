/*
 * SkiaSharp implementation of the renderer contract. Image files are decoded and thresholded at a
 * fixed 127. Currency symbols are drawn black on white, trimmed to their dark pixels and placed
 * with a 3-pixel margin on each side into a 24- or 36-row canvas with some vertical stretch. The
 * result is then thresholded by font size. Each intermediate bitmap is disposed by the method that
 * creates it, except the returned one, which its caller disposes.
 */
using SkiaSharp;
using System;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Printer;

namespace Ralvario.Quokka.Hardware.Renderers
{
    internal class SkiaEscImageRenderer : IEscImageRenderer
    {
        public RalvarioBitmapData GetBitmapData(string filePath)
        {
            using var stream = System.IO.File.OpenRead(filePath);
            // Decode returns null for data it cannot read, so the failure surfaces here rather
            // than as a null bitmap later.
            using var source = SKBitmap.Decode(stream) ?? throw new InvalidOperationException($"无法解码图片: {filePath}");

            var (width, height, dots) = EscRasterHelper.ScaleToDots(
                source.Width,
                source.Height,
                (x, y) => GetLuminance(source, x, y),
                threshold: 127);

            return new RalvarioBitmapData { Dots = dots, Width = width, Height = height };
        }

        public RalvarioBitmapData RenderCurrencySymbolBitmap(string symbol, int fontSize)
        {
            // A symbol bitmap no wider than 312 columns is sampled one-to-one, so in that case
            // ScaleToDots only thresholds it.
            using var rendered = RenderCurrencySymbolBitmapInternal(symbol, fontSize);
            var threshold = EscRasterHelper.GetCurrencyDotThreshold(fontSize);

            var (width, height, dots) = EscRasterHelper.ScaleToDots(
                rendered.Width,
                rendered.Height,
                (x, y) => GetLuminance(rendered, x, y),
                threshold);

            return new RalvarioBitmapData { Dots = dots, Width = width, Height = height };
        }

        private static SKBitmap RenderCurrencySymbolBitmapInternal(string symbol, int fontSize)
        {
            using var typeface = SKTypeface.Default;
            using var paint = new SKPaint
            {
                Typeface = typeface,
                TextSize = fontSize,
                Color = SKColors.Black,
                IsAntialias = true
            };

            var textBounds = new SKRect();
            paint.MeasureText(symbol, ref textBounds);
            var advance = paint.MeasureText(symbol);
            // The bitmap takes the wider of the ink width and the advance, plus 2 pixels, so text
            // drawn at x 0 is not clipped; the trim step removes the slack.
            var width = Math.Max(1, (int)Math.Ceiling(Math.Max(textBounds.Width, advance))) + 2;
            var height = Math.Max(1, (int)Math.Ceiling(textBounds.Height)) + 2;

            using var bmp = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
            using var canvas = new SKCanvas(bmp);
            canvas.Clear(SKColors.White);
            var drawX = 0f;
            // The bounds' Top is negative above the baseline, so drawing at its negation puts the
            // top of the glyph at row 0.
            var drawY = 0f - textBounds.Top;
            canvas.DrawText(symbol, drawX, drawY, paint);

            // If no pixel is darker than 127, for example with a blank symbol, a single white
            // pixel is returned, which yields one unset dot.
            if (!TryGetDarkBounds(bmp, out var minX, out var minY, out var maxX, out var maxY))
            {
                var empty = new SKBitmap(1, 1, SKColorType.Rgba8888, SKAlphaType.Premul);
                using (var emptyCanvas = new SKCanvas(empty))
                    emptyCanvas.Clear(SKColors.White);
                return empty;
            }

            return BuildCurrencyCroppedBitmap(bmp, minX, minY, maxX, maxY, fontSize);
        }

        private static SKBitmap BuildCurrencyCroppedBitmap(
            SKBitmap bmp, int minX, int minY, int maxX, int maxY, int fontSize)
        {
            var cropW = maxX - minX + 1;
            var cropH = maxY - minY + 1;

            using var cropped = new SKBitmap(cropW, cropH, SKColorType.Rgba8888, SKAlphaType.Premul);
            using (var cropCanvas = new SKCanvas(cropped))
            {
                cropCanvas.Clear(SKColors.White);
                var srcRect = new SKRect(minX, minY, maxX + 1, maxY + 1);
                var dstRect = new SKRect(0, 0, cropW, cropH);
                cropCanvas.DrawBitmap(bmp, srcRect, dstRect);
            }

            const int leftPad = 3;

            // Size 30 gets a 36-row canvas and is always stretched to fill it; every other size
            // gets 24 rows.
            var targetHeight = fontSize == 30 ? 36 : 24;
            var heightScale = 1.0;
            // Sizes 18 to 23 get a small vertical stretch that is capped at the canvas height; for
            // example, size 22 with cropH 16 gives ceil(18.4) = 19 rows.
            if (fontSize >= 20 && fontSize < 22) heightScale = 1.08;
            else if (fontSize >= 22 && fontSize < 24) heightScale = 1.15;
            else if (fontSize >= 18 && fontSize < 20) heightScale = 1.02;
            var heightScaled = Math.Max(1, (int)Math.Ceiling(cropH * heightScale));
            if (heightScaled > targetHeight) heightScaled = targetHeight;
            if (fontSize == 30) heightScaled = targetHeight;

            var finalBmp = new SKBitmap(cropW + leftPad * 2, targetHeight, SKColorType.Rgba8888, SKAlphaType.Premul);
            // Sizes up to 24 are pushed 2 rows down, so the example gives drawTop = (24-19)/2 + 2
            // = 4, and 4 + 19 = 23 fits; the clamps move the glyph up if the shift would run past
            // the bottom.
            var verticalShift = fontSize <= 24 ? 2 : 0;
            using (var finalCanvas = new SKCanvas(finalBmp))
            {
                finalCanvas.Clear(SKColors.White);
                var drawTop = (targetHeight - heightScaled) / 2 + verticalShift;
                if (drawTop < 0) drawTop = 0;
                if (drawTop + heightScaled > targetHeight) drawTop = targetHeight - heightScaled;
                var srcRect = new SKRect(0, 0, cropW, cropH);
                // Only the height is rescaled, since the width stays cropW; with no filtering,
                // each target pixel copies its nearest source pixel without blending.
                var dstRect = new SKRect(leftPad, drawTop, leftPad + cropW, drawTop + heightScaled);
                using var paint = new SKPaint { FilterQuality = SKFilterQuality.None, IsAntialias = false };
                finalCanvas.DrawBitmap(cropped, srcRect, dstRect, paint);
            }

            return finalBmp;
        }

        private static bool TryGetDarkBounds(
            SKBitmap bitmap, out int minX, out int minY, out int maxX, out int maxY)
        {
            // The bounds start inverted so the first pixel below 127 sets all four; if none is
            // found, the final check returns false.
            minX = bitmap.Width;
            minY = bitmap.Height;
            maxX = -1;
            maxY = -1;

            for (var y = 0; y < bitmap.Height; y++)
            {
                for (var x = 0; x < bitmap.Width; x++)
                {
                    var luminance = GetLuminance(bitmap, x, y);
                    if (luminance >= 127) continue;
                    if (x < minX) minX = x;
                    if (x > maxX) maxX = x;
                    if (y < minY) minY = y;
                    if (y > maxY) maxY = y;
                }
            }

            return maxX >= 0 && maxY >= 0 && minX <= maxX && minY <= maxY;
        }

        private static int GetLuminance(SKBitmap bitmap, int x, int y)
        {
            var color = bitmap.GetPixel(x, y);
            return EscRasterHelper.ComputeLuminance(color.Red, color.Green, color.Blue);
        }
    }
}
