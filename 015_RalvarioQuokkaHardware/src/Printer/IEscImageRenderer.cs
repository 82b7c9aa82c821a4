/*
 * Contract for turning an image file or a currency symbol into dot bitmap data.
 */
using Ralvario.Quokka.Hardware.Commands;

namespace Ralvario.Quokka.Hardware.Printer
{
    public interface IEscImageRenderer
    {
        RalvarioBitmapData GetBitmapData(string filePath);
        RalvarioBitmapData RenderCurrencySymbolBitmap(string symbol, int fontSize);
    }
}
