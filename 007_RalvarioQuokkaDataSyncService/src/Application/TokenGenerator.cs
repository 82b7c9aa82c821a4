/*
 * Obtains a login token from the tracking server and keeps it in the injected memory cache under
 * one fixed key. GetToken asks the cache manager for the entry and passes GetInValidToken as the
 * factory for a fresh value. That factory posts a login request signed by GetSignature over the
 * product code, tick timestamp and configured system key, and returns the token or null.
 * ClearTokenCache removes the same key so that a later GetToken logs in again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.DataModel.Auth;

namespace Ralvario.Quokka.DataSync.Service.Application
{
    /// <summary>
    /// 生成请求TrackingServer的Token
    /// </summary>
    public class TokenGenerator
    {
        public const string TOKEN_CACHE_KEY = "TOKEN_CACHE";
        public const int TOKEN_CACHE_TIME = 120;

        /// <summary>
        /// Resolved from the Ninject kernel on each access, so the kernel must be set up before any
        /// method here runs.
        /// </summary>
        private static IMemoryCacheManager MemoryCacheManager => StaticUtility.Kernel.Get<IMemoryCacheManager>();

        public static string GetToken()
        {
            // ClearTokenCache builds its key from the same three arguments, so both methods
            // address one entry.
            CacheKey cacheKey = new CacheKey(TOKEN_CACHE_KEY, TOKEN_CACHE_TIME, true);
            return MemoryCacheManager.Get(cacheKey, () =>
            {
                return GetInValidToken();
            });
        }

        public static void ClearTokenCache()
        {
            CacheKey cacheKey = new CacheKey(TOKEN_CACHE_KEY, TOKEN_CACHE_TIME, true);
            MemoryCacheManager.RemoveAsync(cacheKey);
        }

        private static string GetInValidToken()
        {
            string url = $"{QuokkaStaticConfig.Settings.TrackingServerUrl}/api/auth/login";
            HttpHelper<LoginResp> httpHelper = new HttpHelper<LoginResp>();
            var req = new LoginReq()
            {
                ProductCode = "ralvario-local",
                Timestamp = DateTimeOffset.UtcNow.UtcTicks,
                LoginType = 1,
                UserName = "Token",
                Password = DesHelper.DesEncrypt(RequestContext.GetCurrentSystemToken()),
                MachineType = 99
            };
            // Signature is computed only after Timestamp is set, because the signed values must
            // match the ones sent in the request.
            string[] keys = new string[]
            {
                req.ProductCode, req.Timestamp.ToString(), StaticConfig.Settings.SystemKey
            };
            req.Signature = GetSignature(keys);
            var headers = new Dictionary<string, string>();
            headers.Add("ClientUniqueID", "CLIENT_UNIQUE_ID_PLACEHOLDER");
            RespMessage<LoginResp> resp = httpHelper.HTTPJsonPost(url, req, headers);
            if (resp.isSuccess())
            {
                return resp.Data.Token;
            }
            else
            {
                LogHelper.Info(resp.Message);
                return null;
            }
        }

        public static string GetSignature(string[] keys)
        {
            // The sort is done in place on the caller's array and is ordinal, so uppercase sorts
            // before lowercase. For example, { "b", "a", "C" } joins as "C&a&b". Blank entries are
            // left out of the join.
            Array.Sort(keys, string.CompareOrdinal);
            // This dictionary is passed empty, so the joined string carries all the signed values.
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            var requestData = string.Join("&", keys.Where(x => !string.IsNullOrWhiteSpace(x)));
            return CryptUtils.GenerateMD5(parameters, requestData);
        }
    }
}
