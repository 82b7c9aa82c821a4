using System.Security.Cryptography;

namespace Ralvario.Infrastructure.Common.Utilities
{
    /// <summary>
    /// String helpers.
    /// </summary>
    public class StringUtils
    {
        /// <summary>
        /// A string of the given number of random decimal digits, used as a request nonce.
        /// </summary>
        public static string GenerateRandomNumber(int length)
        {
            byte[] bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            char[] digits = new char[length];
            for (int i = 0; i < length; i++)
            {
                digits[i] = (char)('0' + bytes[i] % 10);
            }
            return new string(digits);
        }
    }
}
