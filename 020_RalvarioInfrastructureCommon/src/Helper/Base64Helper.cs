using System;
using System.Text;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// UTF-8 text as Base64 without the trailing '=' padding, so a path can ride in a query string.
    /// </summary>
    public class Base64Helper
    {
        public static string Base64EncodeNoEqual(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=');
        }

        /// <summary>
        /// Restores the padding that Base64EncodeNoEqual removed before decoding.
        /// </summary>
        public static string Base64DecodeNoEqual(string encoded)
        {
            var padded = encoded.PadRight(encoded.Length + (4 - encoded.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(padded));
        }
    }
}
