/*
 * Posts a MemberPointActivityCommand as JSON to the merchant-point points-activities route for one
 * customer. It returns the remote reply as a string RespMessage, with no local checks on the
 * command.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Commands;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class PointService : IPointService
    {
        public RespMessage<string> ChangeMemberPoint(string merchantId, long customerId, MemberPointActivityCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-point/{merchantId}/points-activities/{customerId}";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }
    }
}
