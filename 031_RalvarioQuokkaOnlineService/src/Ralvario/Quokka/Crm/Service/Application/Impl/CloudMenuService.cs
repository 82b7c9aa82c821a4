/*
 * Tells the remote service at EagleServiceUrl that a cloud menu changed by sending merchant,
 * branch and version to the notify endpoint, and reports only whether the call succeeded.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class CloudMenuService : ICloudMenuService
    {
        public bool notifyForEagle(string merchantId, string branchId, string version)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "version", version }
            };

            // merchantId goes both into the path and into the dictionary. The reply is untyped and
            // is not kept, so isSuccess() is the whole result.
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/cloud-menu/{merchantId}/notify";
            var http = new HttpHelper<object>();
            return http.HTTPGet(url, headerDic).isSuccess();
        }
    }
}
