/*
 * Asks the remote service whether a client build needs an upgrade. CheckVersion packs the caller's
 * values together with the merchant and branch ids from RequestContext. It sends them as
 * parameters of a GET to the client-version endpoint under the configured service URL and returns
 * the typed reply unchanged.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Platform.Remote.AppVersion
{
    public class ClientVersionService : IClientVersionService
    {
        public RespMessage<ClientVersionResp> CheckVersion(string clientName, int versionValue, string dependClient, int dependVersion, bool forceUpgrade)
        {
            // These dictionary keys are the parameter names that go out on the request, so
            // versionValue is sent under the key version.
            var param = new Dictionary<string, object>
            {
                { "version", versionValue },
                { "clientName", clientName },
                { "dependClient", dependClient },
                { "dependVersion", dependVersion },
                { "forceUpgrade", forceUpgrade },
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId }
            };


            var servUrl = StaticConfig.Settings.ServiceUrl;
            var path = $"{servUrl}/api/vs/client-version/version";
            var http = new HttpHelper<ClientVersionResp>();
            var resp = http.HTTPGet(path, param, null);

            return resp;
        }
    }
}
