/*
 * Fetches the global client configuration from the numbat service. The merchant id from
 * RequestContext goes into the URL path, and the branch id is sent in the data dictionary passed
 * to HTTPGet. The helper's RespMessage is returned as is, without checking its code.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Online.Service.Dommain.OC;

namespace Ralvario.Quokka.Online.Service.Application.Impl
{
    using Ralvario.Quokka.Online.Service.Application;
    using Ralvario.Quokka.Online.Service.Commands;

    public class OCService : IOCService
    {
        public RespMessage<GlobalConfigDTO> GlobalConfig()
        {
            var url = string.Format(QuokkaStaticConfig.Settings.NumbatServiceUrl + "/api/vs/manage-dispose/" +
                                    RequestContext.MerchantId + "/client/globalConfig");


            var httpHelper = new HttpHelper<GlobalConfigDTO>();
            // The branch id is the only value sent with the request.
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "branchId", RequestContext.BranchId }
            };
            var response = httpHelper.HTTPGet(url, data);

            return response;
        }

        public RespMessage<bool> GetRecommended()
        {
            throw new NotSupportedException();
        }
    }
}
