/*
 * Raster helpers shared by both renderers: grayscale conversion, a darkness threshold chosen by
 * font size, and nearest-neighbour downscaling of any pixel source into a row-major 1-bit dot grid
 * no wider than a cap.
 */
using System;
using System.Collections;

namespace Ralvario.Quokka.Hardware.Printer
{
    internal static class EscRasterHelper
    {
        /// <summary>
        /// Default width cap for ScaleToDots; only wider sources are shrunk.
        /// </summary>
        internal const double LogoMaxWidth = 312d;

        internal static int ComputeLuminance(byte r, byte g, byte b)
        {
            return (int)(r * 0.3 + g * 0.59 + b * 0.11);
        }

        internal static int GetCurrencyDotThreshold(int fontSize)
        {
            // Luminance must fall below this value to become a dot: sizes under 20 give 127, sizes
            // 20 to 23 give 130, and sizes 24 and up give 120.
            return fontSize < 24 ? (fontSize < 20 ? 127 : 130) : 120;
        }

        internal static (int Width, int Height, BitArray Dots) ScaleToDots(
            int sourceWidth,
            int sourceHeight,
            Func<int, int, int> getLuminance,
            int threshold,
            double maxWidth = LogoMaxWidth)
        {
            double scale = 1;
            if (sourceWidth > maxWidth)
                scale = maxWidth / sourceWidth;

            // Example: a 624x100 source gives scale 0.5 and a 312x50 grid, so target x 10 samples
            // source x 20; Math.Max keeps a very thin image at least one row tall.
            var width = Math.Max(1, (int)(sourceWidth * scale));
            var height = Math.Max(1, (int)(sourceHeight * scale));
            var dots = new BitArray(width * height);
            var index = 0;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var sourceX = (int)(x / scale);
                    var sourceY = (int)(y / scale);

                    int luminance;
                    if (sourceY < 0 || sourceY >= sourceHeight || sourceX < 0 || sourceX >= sourceWidth)
                        luminance = 255;
                    else
                        luminance = getLuminance(sourceX, sourceY);

                    dots[index++] = luminance < threshold;
                }
            }

            return (width, height, dots);
        }
    }
}
