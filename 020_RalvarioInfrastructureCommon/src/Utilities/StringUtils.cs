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

        /// <summary>
        /// Lays text out for a receipt: split on the separators, each line cut into pieces of at
        /// most width characters and centred in width; the lines are joined with "\n".
        /// </summary>
        public static string MiddleString(string text, int width, params string[] separators)
        {
            if (string.IsNullOrEmpty(text) || width <= 0)
            {
                return text;
            }
            var lines = new List<string>();
            foreach (string line in text.Replace("\r", "").Split(separators, StringSplitOptions.None))
            {
                string rest = line.TrimEnd();
                do
                {
                    string piece = rest.Length > width ? rest.Substring(0, width) : rest;
                    rest = rest.Substring(piece.Length);
                    lines.Add(new string(' ', (width - piece.Length) / 2) + piece);
                } while (rest.Length > 0);
            }
            return string.Join("\n", lines);
        }
    }
}
