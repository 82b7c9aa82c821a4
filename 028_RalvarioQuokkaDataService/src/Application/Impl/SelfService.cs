/*
 * Sends a self-setting monitor request to a remote HTTP service as JSON and returns that service's
 * reply unchanged, while other SelfSetting operations come from BaseService.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class SelfService : BaseService<SelfSetting, ISelfRepository>, ISelfService
    {
        public RespMessage<string> SelfServiceChangeMonitor(SelfSettingCloudReq monitorReq)
        {
            // The endpoint path is joined to the configured EagleServiceUrl with one slash.
            var url = string.Format("{0}/api/vs/client/dishes/self/monitor", QuokkaStaticConfig.Settings.EagleServiceUrl);

            // The third argument is passed as null, and the helper's RespMessage is returned
            // without checking its status.
            var ret = new HttpHelper<string>().HTTPJsonPost(url, monitorReq, null);

            return ret;
        }
    }
}
