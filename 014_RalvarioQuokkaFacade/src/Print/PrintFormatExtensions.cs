using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Facade.Print
{
    /// <summary>
    /// Extension forms of the format and JSON helpers that the print executors call on a format
    /// string, an amount or a job attachment.
    /// </summary>
    public static class PrintFormatExtensions
    {
        public static string PaddingStringFormat(this string format, params object[] args)
        {
            return FormatHelper.PaddingStringFormat(format, args);
        }

        public static string FormatCurrency(this decimal amount)
        {
            return FormatHelper.FormatCurrency(amount);
        }

        public static T DeserializeJsonToObject<T>(this string json) where T : class
        {
            return JsonHelper.DeserializeJsonToObject<T>(json);
        }
    }
}
