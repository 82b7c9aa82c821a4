/*
 * Wraps the gateway HTTP API under the configured GatewayServerUrl: GetGatewayReservationToken and
 * Login post JSON, and ListBranch sends an authenticated GET. Login is the only writer of the
 * shared in-memory token entry, and ListBranch reads it through GetGatewayToken. Login must
 * therefore succeed first, or ListBranch gets an empty token and returns null.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Online.Service.Dommain.Gateway;

namespace Ralvario.Quokka.Online.Service.Application.Impl
{
    /// <summary>
    /// 账户核心服务
    /// </summary>
    public class GatewayService : IGatewayService
    {
        /// <summary>
        /// gateway cache key
        /// </summary>
        public const string GATEWAY_TOKEN_CACHE_KEY = "GATEWAY_TOKEN_CACHE";
        /// <summary>
        /// gateway cache time
        /// </summary>
        public const int GATEWAY_TOKEN_CACHE_TIME = 110;

        /// <summary>
        /// Property-injected by Ninject; it must be set before Login or ListBranch run, since both
        /// dereference it.
        /// </summary>
        [Inject]
        public IMemoryCacheManager MemoryCacheManager { get; set; }

        /// <summary>
        /// 获取gateway预订令牌
        /// </summary>
        /// <returns></returns>
        public RespMessage<GatewayTokenDTO> GetGatewayReservationToken() {
            string url = string.Format("{0}/echidna-api/api/vs/user/local-exchange-token", QuokkaStaticConfig.Settings.GatewayServerUrl);
            // Sends only the fixed role name; no headers are passed and the returned token is not
            // cached.
            Dictionary<string, object> req = new Dictionary<string, object>() { { "roleName", "E-Reservation" } };
            return new HttpHelper<GatewayTokenDTO>().HTTPJsonPost(url, req, null);
        }

        /// <summary>
        /// 获取gateway token 
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public RespMessage<GatewayLoginDTO> Login(string userName, string password)
        {
            string url = string.Format(QuokkaStaticConfig.Settings.GatewayServerUrl + "/echidna-api/api/vs/user/merchant/login");
            // Token is sent empty because no gateway token exists before login.
            Dictionary<string, string> headers = new Dictionary<string, string>() { { "SystemCode", "1005" }, { "Token", "" }};
            Dictionary<string, object> req = new Dictionary<string, object>() { { "loginCode", userName }, { "pwd", password } };
            var result = new HttpHelper<GatewayLoginDTO>().HTTPJsonPost(url, req, headers);
            //token 存储缓存
            if (result.isSuccess()) {
                // Built with the same name, time and flag as in GetGatewayToken, so both address
                // one cache entry.
                CacheKey cacheKey = new CacheKey(GATEWAY_TOKEN_CACHE_KEY, GATEWAY_TOKEN_CACHE_TIME, false);
                // Blocks until the value is stored, so a later ListBranch sees the token; a failed
                // login leaves any earlier cached token untouched.
                this.MemoryCacheManager.SetAsync(cacheKey, result.Data.Token).Wait();
            }
            return result;
        }
        /// <summary>
        /// 从缓存获取gateway token
        /// </summary>
        /// <returns></returns>
        private string GetGatewayToken() {
            CacheKey cacheKey = new CacheKey(GATEWAY_TOKEN_CACHE_KEY, GATEWAY_TOKEN_CACHE_TIME, false);
            // On a cache miss the factory yields an empty string, which ListBranch treats as not
            // logged in.
            return this.MemoryCacheManager.GetAsync<string>(cacheKey, () => {
                return this.GetInValidToken();
            }).Result;
        }

        /// <summary>
        /// 缓存无令牌时返回空令牌
        /// </summary>
        /// <returns></returns>
        private string GetInValidToken() {
            return "";
        }

        /// <summary>
        /// 获取门店信息
        /// </summary>
        /// <returns></returns>
        public RespMessage<ItemListRecord<GatewayMerchantDTO>> ListBranch() {
            string token = GetGatewayToken();
            // An empty or whitespace token means no successful Login is cached, so null is
            // returned instead of a response object; callers must handle null.
            if (string.IsNullOrWhiteSpace(token)) {
                return null;
            }
            string url = string.Format(QuokkaStaticConfig.Settings.GatewayServerUrl +"/echidna-api/api/vs/resource/eagle-mgt");
            Dictionary<string, string> headers = new Dictionary<string, string>() { { "SystemCode", "1005" }, { "Token", token } };
            return new HttpHelper<ItemListRecord<GatewayMerchantDTO>>().HTTPGet(url, null, headers);
        }
    }
}
