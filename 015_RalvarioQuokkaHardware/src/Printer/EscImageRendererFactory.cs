/*
 * Picks the image renderer by operating system: the System.Drawing renderer on Windows, the
 * SkiaSharp renderer on every other platform.
 */
using System.Runtime.InteropServices;
using Ralvario.Quokka.Hardware.Renderers;

namespace Ralvario.Quokka.Hardware.Printer
{
    public static class EscImageRendererFactory
    {
        public static IEscImageRenderer Create()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return new SystemDrawingEscImageRenderer();

            return new SkiaEscImageRenderer();
        }
    }
}
