/*
 * Talks to the monitor service under MonitorUrl in three ways: a connectivity probe, a version
 * check that returns a list of ApplicationData, and a version-change report. Every call first
 * passes its JSON payload through AssembleParamJson. That method adds the configured system code,
 * the merchant and branch ids from the local common config, a millisecond timestamp and the system
 * token, then signs the whole request with the system key. The probe and the version check judge
 * the reply by its IsSuccess test.
 */
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Helper;
using Ralvario.Infrastructure.Platform.Remote;
using System;
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Platform.Remote
{
    public class HeartBeatService : IHeartBeatService
    {
        public bool CheckConnection()
        {
            var reqUrl = StaticConfig.Settings.MonitorUrl + "/api/vr/clientCheck/checkConnect";
            // Only the success flag of the reply is used; any data it carries is ignored.
            var respMsg = HTTPClientHelper.HttpPostJsonAsync<string>(reqUrl, AssembleParamJson(JsonConvert.SerializeObject("")));
            return respMsg.IsSuccess();
        }
        public IList<ApplicationData> HearBeat(string merchantId, string branchId)
        {
            var reqUrl = StaticConfig.Settings.MonitorUrl + "/api/vr/clientCheck/checkVersion";
            var respMsg = HTTPClientHelper.HttpPostJsonAsync<IList<ApplicationData>>(reqUrl, AssembleParamJson(JsonConvert.SerializeObject("")));
            // A failed reply gives null rather than an empty list, so callers have to test for
            // null.
            if (!respMsg.IsSuccess())
                return null;
            return respMsg.Data;
        }

        public String ChangeVersion(string clientName, int clientVersion)
        {
            var param = new Dictionary<string, object>
            {
                {"ClientVersion",clientVersion},
                {"ClientName",clientName},
            };

            var reqUrl = StaticConfig.Settings.MonitorUrl + "/api/vr/clientCheck/changeVersion";
            var respMsg = HTTPClientHelper.HttpPostJsonAsync<string>(reqUrl, AssembleParamJson(JsonConvert.SerializeObject(param)));
            // The reply's Data is returned as is, whatever the response code.
            return respMsg.Data;
        }


        private static string AssembleParamJson(String context)
        {
            var config = ConfigManager.CommonConfig();
            // Merchant and branch come from the local common config here, not from RequestContext.
            // TimeStamp is the tick difference from the instant built in the initializer, divided
            // by 10000; a tick is 100 ns, so the result is in milliseconds, and ToInt64 truncates
            // it.
            var reqParam = new HttpRequestEntity
            {
                SystemCode = StaticConfig.Settings.SystemCode,
                MerchantId = config.MerchantId,
                BranchId = config.BranchId,
                TimeStamp = Decimal.ToInt64(decimal.Divide(DateUtils.UtcTime.Ticks - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc).Ticks, 10000))
            };

            reqParam.Token = config.SystemToken;
            reqParam.Body = JsonHelper.SerializeObjectDateFormat(context);
            // Signing runs after Token and Body are set, so ConvertSign receives the complete
            // request.
            return JsonHelper.SerializeObjectDateFormat(HttpRequestSignHelper.ConvertSign(reqParam, StaticConfig.Settings.SystemKey));
        }
    }
}
