/*
 * Creates and checks HMAC-SHA256 signed JWTs, where the same tokenKey serves as the shared secret
 * for signing and for verifying. CreateUserJWT builds a payload and hands it to CreateJWT.
 * ValidateJWT decodes with signature and expiry checks and turns failures into a flag and a
 * message instead of throwing. The algorithm, serializer, encoder and clock are static instances
 * shared by all calls.
 */
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;
using Ralvario.Infrastructure.Common.Utilities;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralvario.Infrastructure.Common.Config;


namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Jwt加密授权帮助类
    /// </summary>
    public class JwtHelper
    {        
        private static IJwtAlgorithm algorithm = new HMACSHA256Algorithm();

        private static IJsonSerializer serializer = new JsonNetSerializer();

        private static IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();

        private static IDateTimeProvider provider = new UtcDateTimeProvider();

        /// <summary>
        /// 创建JWT
        /// </summary>
        /// <param name="payload">载体</param>
        /// <param name="tokenKey">TokenKey</param>
        /// <returns>Token</returns>
        public static string CreateJWT(Dictionary<string, object> payload, string tokenKey)
        {
            // A new encoder is made per call from the shared components. The token is a header,
            // payload and signature, each Base64Url encoded and joined by dots.
            var encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            return encoder.Encode(payload, tokenKey);
        }

        /// <summary>
        /// 创建UserJWT
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="expUtcTicks">过期时间UTC时间Ticks</param>
        /// <returns>Token</returns>
        public static string CreateUserJWT(string userName, long expUtcTicks, string tokenKey)
        {
            // The random data claim makes tokens differ even when user, expiry and issue time
            // match.
            Random random = new Random();
            var payload = new Dictionary<string, object>()
            {
                { "exp", expUtcTicks},
                { "aud", userName},
                { "iat", DateUtils.UtcTime.ToString()},
                { "data", random.Next()}
            };

            return CreateJWT(payload, tokenKey);
        }

        /// <summary>
        /// 获取Token信息
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="tokenKey">tokenKey</param>
        /// <param name="payload">载体</param>
        /// <param name="message">异常信息</param>
        /// <returns>是否解析成功</returns>
        public static bool ValidateJWT(string token, string tokenKey, out string payload, out string message)
        {
            bool result = false;
            payload = "";
            try
            {
                // payload stays an empty string on this and on every other failure path.
                if (string.IsNullOrWhiteSpace(token))
                {
                    message = "Token can not be empty.";
                    return false;
                }

                IJwtValidator validator = new JwtValidator(serializer, provider);
                IJwtDecoder decoder = new JwtDecoder(serializer, validator, urlEncoder, algorithm);
                // verify: true checks the signature against tokenKey and lets the validator, using
                // the UTC clock, reject expired tokens; failures arrive as the exceptions caught
                // below.
                payload = decoder.Decode(token, tokenKey, verify: true);
                result = true;
                message = "Success";
            }
            catch (TokenExpiredException)
            {
                message = "Token is expire！";
            }
            catch (SignatureVerificationException)
            {
                message = "Token sign error！";
            }
            catch (Exception ex)
            {
                // Only unexpected exceptions are logged; malformed tokens land here, and their
                // exception text becomes the message.
                LogHelper.Error(ex);
                message = ex.Message;
            }
            return result;
        }
    }
}
