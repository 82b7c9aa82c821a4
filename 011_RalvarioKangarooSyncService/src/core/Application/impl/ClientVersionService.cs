/*
 * Sends a client version check to the remote Wombat service over HTTP GET and returns the typed
 * RespMessage it gets back. The caller's arguments are joined with the merchant and branch ids
 * read from the ambient RequestContext, so the result depends on which request context is current
 * when this runs.
 */
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System.Collections.Generic;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Common.Config;

namespace Ralvario.Kangaroo.Sync.Service.core.Application.impl
{
    public class ClientVersionService : IClientVersionService
    {
        public Ralvario.Infrastructure.Common.Entities.RespMessage<ClientVersionResp> CheckVersion(string clientName, int versionValue, string dependClient, int dependVersion, bool forceUpgrade)
        {
            // These key names are the parameter names the remote endpoint receives, so renaming
            // one changes what the service gets.
            var para = new Dictionary<string, object>()
            {
                {"version", versionValue},
                {"clientName", clientName},
                {"dependClient", dependClient},
                {"dependVersion", dependVersion},
                {"forceUpgrade", forceUpgrade},
                {"merchantId", RequestContext.MerchantId},
                {"branchId", RequestContext.BranchId}
            };
            var serviceUrl = $"{KangarooConfig.WombatUrl}/api/vs/client-version/version";
            return new HttpHelper<ClientVersionResp>().HTTPGet(serviceUrl, para);
        }
       
    }
}
