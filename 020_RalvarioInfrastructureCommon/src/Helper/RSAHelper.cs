/*
 * Encrypts and decrypts text with RSA using PKCS#1 v1.5 padding and keys in the .NET XML format,
 * and converts keys between that format and Base64 DER. RSAEncrypt and RSADecrypt handle one
 * block, and the Ralvario pair adds a Base64 layer around RSADecrypt. Encrypt and Decrypt split
 * longer data into key-sized blocks. RSAKeyConverter moves keys between XML and the PKCS#8 and
 * SubjectPublicKeyInfo encodings through BouncyCastle. Each encrypt, decrypt and convert call
 * builds and disposes its own provider, so no key state is kept between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// RSA加解密
    /// </summary>
    public class RSAHelper
    {
        private static readonly Encoding Encoder = Encoding.UTF8;

        /// <summary>
        /// RSA公钥加密
        /// </summary>
        public static string RSAEncrypt(string xmlPublicKey, string content)
        {
            // The whole UTF-8 content goes into one Encrypt call, so it must fit one block of key
            // bytes minus 11, e.g. 245 bytes for a 2048-bit key, or the provider throws.
            string result = string.Empty;
            byte[] orgBytes = Encoding.UTF8.GetBytes(content);

            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(xmlPublicKey);
                // false selects PKCS#1 v1.5 padding rather than OAEP, and the matching decrypt
                // calls must use it as well.
                byte[] encryptBytes = rsaProvider.Encrypt(orgBytes, false);
                result = Convert.ToBase64String(encryptBytes);
            }
            return result;
        }


        /// <summary>
        /// RSA私钥解密
        /// </summary>
        public static string RSADecrypt(string xmlPrivateKey, string content)
        {
            string result = string.Empty;
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(xmlPrivateKey);
                // content must be the Base64 of a single ciphertext block made with the same
                // padding; the decrypted bytes are read as UTF-8.
                var encryptBytes = rsaProvider.Decrypt(Convert.FromBase64String(content), false);
                result = Encoding.UTF8.GetString(encryptBytes);
            }
            return result;
        }

        /// <summary>
        /// RSA公钥解密
        /// </summary>
        /// <param name="xmlPublicKey">Public</param>
        /// <param name="content">content</param>
        /// <returns></returns>
        public static string RSAEncryptRalvario(string xmlPublicKey, string content)
        {
            // content is Base64 whose decoded bytes are turned into text with Encoding.Default and
            // handed to RSADecrypt. RSADecrypt Base64-decodes again, so the ciphertext arrives
            // wrapped in two Base64 layers.
            byte[] bytes = Convert.FromBase64String(content);
            string resultBase64 = Encoding.Default.GetString(bytes);
            return RSADecrypt(xmlPublicKey, resultBase64);
        }

        /// <summary>
        /// RSA私钥加密
        /// </summary>
        /// <param name="xmlPrivateKey"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string RSADecryptRalvario(string xmlPrivateKey, string content)
        {
            // The decrypted text is itself Base64, and the bytes it decodes to are read as UTF-8
            // for the result.
            string msg = RSADecrypt(xmlPrivateKey, content);
            byte[] bytes = Convert.FromBase64String(msg);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// 生成随机字符
        /// </summary>
        /// <param name="bytelength">字节长度</param>
        /// <returns>随机字符</returns>
        public static byte[] GenerateRandomBytes(int bytelength)
        {
            // The array is filled from the cryptographic random generator. A length of zero
            // returns an empty array, and a negative length throws OverflowException.
            byte[] randomBytes = new byte[bytelength];
            RNGCryptoServiceProvider rngServiceProvider = new RNGCryptoServiceProvider();
            rngServiceProvider.GetBytes(randomBytes);
            return randomBytes;
        }

        /// <summary>  
        ///  公钥加密端  
        /// </summary>  
        public static string Encrypt(string xmlPublicKey, string plaintext)
        {
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(xmlPublicKey);
                byte[] encryptBytes = Encoding.UTF8.GetBytes(plaintext);
                // PKCS#1 v1.5 padding takes 11 bytes, so each block holds the key bytes minus 11:
                // 117 for a 1024-bit key.
                int blockLength = rsaProvider.KeySize / 8 - 11;

                // Input that fits one block skips the stream loop; empty plaintext also takes this
                // path.
                if (encryptBytes.Length <= blockLength)
                {
                    return Convert.ToBase64String(rsaProvider.Encrypt(encryptBytes, false));
                }

                using (MemoryStream inStream = new MemoryStream(encryptBytes))
                {
                    using (MemoryStream outStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[blockLength];
                        int readLen = inStream.Read(buffer, 0, blockLength);
                        // Example with a 1024-bit key: 300 bytes are read as 117, 117 and 66, each
                        // encrypted to 128 bytes, giving 384 bytes before the single Base64 step.
                        while (readLen > 0)
                        {
                            // A fresh array of exactly readLen bytes is needed because the last
                            // read can be short while the buffer still holds bytes from the
                            // previous block.
                            byte[] block = new byte[readLen];
                            Array.Copy(buffer, 0, block, 0, readLen);
                            byte[] encryptBlock = rsaProvider.Encrypt(block, false);
                            outStream.Write(encryptBlock, 0, encryptBlock.Length);
                            readLen = inStream.Read(buffer, 0, blockLength);
                        }
                        return Convert.ToBase64String(outStream.ToArray(), Base64FormattingOptions.None);
                    }
                }
            }
        }

        /// <summary> 
        ///  私钥解密端  
        /// </summary>  
        public static string Decrypt(string xmlPrivateKey, string ciphertext)
        {
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(xmlPrivateKey);
                byte[] decryptBytes = Convert.FromBase64String(ciphertext);
                // Every ciphertext block is a full key length with no padding allowance, so blocks
                // here are KeySize / 8 bytes, e.g. 128 for a 1024-bit key.
                int blockLength = rsaProvider.KeySize / 8;

                // A ciphertext of at most one block is decrypted once, and its bytes are returned
                // as UTF-8 text.
                if (decryptBytes.Length <= blockLength)
                {
                    return Encoding.UTF8.GetString(rsaProvider.Decrypt(decryptBytes, false));
                }

                using (MemoryStream inStream = new MemoryStream(decryptBytes))
                {
                    using (MemoryStream outStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[blockLength];
                        int readLen = inStream.Read(buffer, 0, blockLength);
                        // The 384-byte example splits back into three 128-byte blocks, and their
                        // plaintexts are joined in order.
                        while (readLen > 0)
                        {
                            byte[] block = new byte[readLen];
                            Array.Copy(buffer, 0, block, 0, readLen);
                            byte[] decryptBlock = rsaProvider.Decrypt(block, false);
                            outStream.Write(decryptBlock, 0, decryptBlock.Length);
                            readLen = inStream.Read(buffer, 0, blockLength);
                        }
                        // Only this multi-block path treats the joined plaintext as Base64 text
                        // and decodes it a second time before reading UTF-8; the single-block path
                        // above returns the plaintext directly.
                        return Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.UTF8.GetString(outStream.ToArray()))); ;
                    }
                }
            }
        }

        /// <summary>
        /// java RSA工具
        /// </summary>
        public class RSAKeyConverter
        {
            /// <summary>
            /// xmlprivatekey字符串转成privatekey字符串
            /// </summary>
            /// <param name="xmlPrivateKey">xmlprivatekey字符</param>
            /// <returns></returns>
            public static string FromXmlPrivateKey(string xmlPrivateKey)
            {
                string fromPVTKeystring = string.Empty;
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    // ExportParameters(true) needs the XML to contain the private parts. Each byte
                    // array is read as a positive big-endian integer (sign 1) to build a
                    // BouncyCastle CRT key.
                    rsaProvider.FromXmlString(xmlPrivateKey);
                    RSAParameters p = rsaProvider.ExportParameters(true);
                    // The key is wrapped as PKCS#8 PrivateKeyInfo, DER-encoded and returned as
                    // Base64 with no PEM header.
                    fromPVTKeystring = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo
                        (new RsaPrivateCrtKeyParameters(
                            new Org.BouncyCastle.Math.BigInteger(1, p.Modulus),
                            new Org.BouncyCastle.Math.BigInteger(1, p.Exponent),
                            new Org.BouncyCastle.Math.BigInteger(1, p.D),
                            new Org.BouncyCastle.Math.BigInteger(1, p.P),
                            new Org.BouncyCastle.Math.BigInteger(1, p.Q),
                            new Org.BouncyCastle.Math.BigInteger(1, p.DP),
                            new Org.BouncyCastle.Math.BigInteger(1, p.DQ),
                            new Org.BouncyCastle.Math.BigInteger(1, p.InverseQ)
                        )).ToAsn1Object().GetEncoded());
                }
                return fromPVTKeystring;
            }

            /// <summary>
            /// xmlpublickey字符串转成publickey字符串
            /// </summary>
            /// <param name="xmlPublicKey">xmlpublickey字符</param>
            /// <returns></returns>
            public static string FromXmlPublicKey(string xmlPublicKey)
            {
                string fromXMLPublickeystring = string.Empty;
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    rsaProvider.FromXmlString(xmlPublicKey);
                    RSAParameters p = rsaProvider.ExportParameters(false);
                    // Only the modulus and public exponent go into an X.509 SubjectPublicKeyInfo,
                    // which is DER-encoded and returned as Base64.
                    fromXMLPublickeystring = Convert.ToBase64String(SubjectPublicKeyInfoFactory.
                        CreateSubjectPublicKeyInfo(new RsaKeyParameters(false,
                        new Org.BouncyCastle.Math.BigInteger(1, p.Modulus),
                        new Org.BouncyCastle.Math.BigInteger(1, p.Exponent
                        ))).ToAsn1Object().GetEncoded());
                }
                return fromXMLPublickeystring;
            }

            /// <summary>
            ///  java RSA私钥字符串转成 .net xml格式 私钥 字符串
            /// </summary>
            /// <param name="privateKey">java RSA私钥</param>
            /// <returns></returns>
            public static string ToXmlPrivateKey(string privateKey)
            {
                // The Base64 text must decode to PKCS#8 DER of an RSA key with CRT parts. If the
                // key is anything else, the as-cast yields null and reading its Modulus below
                // throws.
                RsaPrivateCrtKeyParameters bcPrivateKey = PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey)) as RsaPrivateCrtKeyParameters;
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    // BouncyCastle names the private exponent Exponent and the public one
                    // PublicExponent, so D takes Exponent. ToByteArrayUnsigned drops the sign byte
                    // to give the unsigned big-endian arrays RSAParameters expects.
                    RSAParameters p = new RSAParameters
                    {
                        Modulus = bcPrivateKey.Modulus.ToByteArrayUnsigned(),
                        Exponent = bcPrivateKey.PublicExponent.ToByteArrayUnsigned(),
                        D = bcPrivateKey.Exponent.ToByteArrayUnsigned(),
                        DP = bcPrivateKey.DP.ToByteArrayUnsigned(),
                        DQ = bcPrivateKey.DQ.ToByteArrayUnsigned(),
                        P = bcPrivateKey.P.ToByteArrayUnsigned(),
                        Q = bcPrivateKey.Q.ToByteArrayUnsigned(),
                        InverseQ = bcPrivateKey.QInv.ToByteArrayUnsigned()
                    };
                    rsaProvider.ImportParameters(p);
                    // true includes the private parameters in the XML output.
                    return rsaProvider.ToXmlString(true);
                }
            }

            /// <summary>
            /// java RSA公钥字符串转成.net xml格式RSA公钥字符串
            /// </summary>
            /// <param name="pubilcKey"> java RSA公钥字符串</param>
            /// <returns></returns>
            public static string ToXmlPublicKey(string pubilcKey)
            {
                // Expects the Base64 DER of an X.509 SubjectPublicKeyInfo for RSA; here Exponent
                // is the public exponent.
                RsaKeyParameters bcPublicKey = PublicKeyFactory.CreateKey(Convert.FromBase64String(pubilcKey)) as RsaKeyParameters;
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    RSAParameters p = new RSAParameters
                    {
                        Modulus = bcPublicKey.Modulus.ToByteArrayUnsigned(),
                        Exponent = bcPublicKey.Exponent.ToByteArrayUnsigned()
                    };
                    rsaProvider.ImportParameters(p);
                    // false writes only the modulus and exponent.
                    return rsaProvider.ToXmlString(false);
                }
            }
        }
    }
}
