/*
 * Encrypts and decrypts text with DES using caller-supplied key and IV byte arrays, returning
 * Base64. The NoKey variants supply PrivateConstants.RgbKey and RgbIV. EnDES writes the text
 * through a StreamWriter and DeDes reads it back through a StreamReader, so the two form a
 * matching pair. Two SHA-256 helpers return the digest as Base64 or as uppercase hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Infrastructure.Common.Helper
{
    public class EncryptHelper
    {
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string EnDESNoKey(string data)
        {
            return EnDES(data, PrivateConstants.RgbKey, PrivateConstants.RgbIV);
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string EnDES(string data, byte[] key, byte[] iv)
        {
            var cryptoProvider = DES.Create();
            byte[] inputByteArray = Encoding.Unicode.GetBytes(data);

            byte[] b;
            // For DES, key and IV must each be 8 bytes, or CreateEncryptor throws.
            var transform = cryptoProvider.CreateEncryptor(key, iv);
            using (var ms = new MemoryStream())
            {
                // Disposing the writer also disposes the CryptoStream, which writes the final
                // padded block; the bytes must be read from ms only after this block ends.
                using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                using (var strmReader = new StreamWriter(cs))
                {
                    strmReader.Write(data);
                    strmReader.Flush();
                }

                // MemoryStream.ToArray still works after the stream has been closed by the
                // CryptoStream.
                b = ms.ToArray();
            }

            cryptoProvider.Clear();
            return Convert.ToBase64String(b);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string DesDesNoKey(string data)
        {
            return DeDes(data, PrivateConstants.RgbKey, PrivateConstants.RgbIV);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string DeDes(string data, byte[] key, byte[] iv)
        {
            var backString = string.Empty;
            // The input must be Base64 text from EnDES; anything else throws a FormatException.
            byte[] b = Convert.FromBase64String(data);

            var ict = DES.Create().CreateDecryptor(key, iv);
            using (var ms = new MemoryStream(b))
            using (var cs = new CryptoStream(ms, ict, CryptoStreamMode.Read))
            {
                var strmReader = new StreamReader(cs);
                // The reader decodes the text with its default UTF-8 handling, which matches the
                // StreamWriter's default encoding in EnDES.
                backString = strmReader.ReadToEnd();
            }
            return backString;
        }

        public static string SHA256Hash(string str)
        {
            var encoding = Encoding.UTF8;
            byte[] data = encoding.GetBytes(str);
            var sha256 = new SHA256Managed();
            // The 32-byte digest becomes a 44-character Base64 string.
            return Convert.ToBase64String(sha256.ComputeHash(data));
        }

        public static String SHA256(string data)
        {
            // Create a SHA256   
            byte[] sourceBytes = Encoding.UTF8.GetBytes(data);
            byte[] hashBytes = System.Security.Cryptography.SHA256.Create().ComputeHash(sourceBytes);
            var sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // "X2" gives two uppercase hex digits per byte, so the result is always 64
                // characters.
                sb.Append(hashBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
