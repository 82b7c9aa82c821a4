/*
 * Asks the remote version service whether a client needs upgrading. It sends a GET request
 * carrying the client and dependency versions, the force flag, and the merchant and branch of the
 * current request context.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.core.Application.impl
{
    public class SyncClientVersionService : ISyncClientVersionService
    {
        
     public RespMessage<ClientVersionResp> CheckVersion(string clientName, int versionValue, string dependClient, int dependVersion, bool forceUpgrade)
        {
            var param = new Dictionary<string, object>();
            param.Add("version", versionValue);
            param.Add("clientName", clientName);
            param.Add("dependClient", dependClient);
            param.Add("dependVersion", dependVersion);
            param.Add("forceUpgrade", forceUpgrade);
            param.Add("merchantId", RequestContext.MerchantId);    //数据所属商户
            param.Add("branchId", RequestContext.BranchId );      //数据所属门市
            

            // The endpoint is built from the configured WombatUrl base address.
            string url = $"{KangarooConfig.WombatUrl}/api/vs/client-version/version";
         
            var httpHelper = new HttpHelper<ClientVersionResp>();
            // The parameter dictionary is handed to the helper's GET call, and its typed response
            // is returned to the caller unchanged.
            var r = httpHelper.HTTPGet(url, param);
            return r;
        }

    }
}
