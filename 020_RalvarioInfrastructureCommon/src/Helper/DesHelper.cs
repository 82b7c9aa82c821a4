/*
 * Encrypts and decrypts strings with DES, returning Base64, and produces SHA-1 and MD5 digests as
 * Base64. The one-argument overloads use the first eight characters of PrivateConstants.DesKey.
 * The key string's UTF-8 bytes serve as both key and IV, so encryption and decryption must use the
 * same key string.
 */
using Ralvario.Infrastructure.Common.Config;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Ralvario.Infrastructure.Common.Helper
{
    public sealed class DesHelper
    {
        #region 加密操作

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <returns>已加密的字符串</returns>
        public static string DesEncrypt(string encryptString)
        {
            // DES needs an 8-byte key; Substring throws if the constant is shorter, and non-ASCII
            // characters would encode to more than eight bytes.
            return DesEncrypt(encryptString, PrivateConstants.DesKey.Substring(0, 8));
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <param name="desKey">加密密钥</param>
        /// <returns>已加密的字符串</returns>
        public static string DesEncrypt(string encryptString, string desKey)
        {
            // Null or empty input returns "" without encrypting, and DesDecrypt maps "" back to
            // "", so empty values round-trip.
            if (string.IsNullOrEmpty(encryptString))
                return "";

            byte[] rgbKeyByte = Encoding.UTF8.GetBytes(desKey);
            // The same byte array is used as the IV.
            byte[] rgbIVByte = rgbKeyByte;

            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

            var dCSP = new DESCryptoServiceProvider();
            var memStream = new MemoryStream();
            var cryptStream = new CryptoStream(memStream, dCSP.CreateEncryptor(rgbKeyByte, rgbIVByte), CryptoStreamMode.Write);

            cryptStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the last padded block; without it memStream would be missing
            // the final ciphertext bytes.
            cryptStream.FlushFinalBlock();

            return Convert.ToBase64String(memStream.ToArray());
        }

        #endregion

        #region 解密操作

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="decryptString">待解密的密文</param>
        /// <returns>已解密的字符串</returns>
        public static string DesDecrypt(string decryptString)
        {
            return DesDecrypt(decryptString, PrivateConstants.DesKey.Substring(0, 8));
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="decryptString">待解密的密文</param>
        /// <param name="desKey">解密密钥</param>
        /// <returns>已解密的字符串</returns>
        public static string DesDecrypt(string decryptString, string desKey)
        {
            if (string.IsNullOrEmpty(decryptString))
                return "";

            byte[] rgbKeyByte = Encoding.UTF8.GetBytes(desKey);
            byte[] rgbIVByte = rgbKeyByte;

            // Input that is not valid Base64 throws a FormatException here.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);

            var dCSP = new DESCryptoServiceProvider();
            var memStream = new MemoryStream();
            var cryptStream = new CryptoStream(memStream, dCSP.CreateDecryptor(rgbKeyByte, rgbIVByte), CryptoStreamMode.Write);

            cryptStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Ciphertext made with another key usually fails the padding check here with a
            // CryptographicException.
            cryptStream.FlushFinalBlock();

            return Encoding.UTF8.GetString(memStream.ToArray());
        }

        #endregion

        #region SHA1操作

        /// <summary>
        /// 将字符串使用sha1加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncryptToSHA1(string str)
        {
            var sha1 = new SHA1CryptoServiceProvider();
            // SHA-1 yields 20 bytes, which Base64 renders as 28 characters.
            byte[] hashPwd = sha1.ComputeHash(Encoding.UTF8.GetBytes(str));
            sha1.Clear();
            sha1.Dispose();
            return Convert.ToBase64String(hashPwd);
        }

        #endregion

        #region MD5加密

        /// <summary>        
        /// 将字符串经过MD5加密返回    
        /// </summary>    
        /// <param name="str"> 要加密的字符串</param>   
        /// <returns></returns>
        public static string EncryptToMD5(string str)
        {
            var md5 = new MD5CryptoServiceProvider();
            // Hashes the whole UTF-8 encoding; MD5's 16 bytes become 24 Base64 characters.
            byte[] hashPwd = md5.ComputeHash(Encoding.UTF8.GetBytes(str), 0, Encoding.UTF8.GetBytes(str).Length);
            md5.Clear();
            md5.Dispose();
            return Convert.ToBase64String(hashPwd);
        }

        #endregion
    }
}
