/*
 * Covers two merchant-card calls on ServiceUrl. MemberBalanceActivity posts a command as JSON to a
 * customer's fund-activities route, and GetRecargeStrategy fetches the merchant's recharge
 * strategies with a plain GET. Both return the helper's RespMessage untouched.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class MemberCardService : IMemberCardService
    {
        public RespMessage<MemberBalanceActvityResp> MemberBalanceActivity(string merchantId, long customerId, MemberBalanceActivityCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/{merchantId}/fund-activities/{customerId}";
            return new HttpHelper<MemberBalanceActvityResp>().HTTPJsonPost(url, command);
        }

        /// <summary>
        /// 新增开卡储值、开卡并购
        /// </summary>
        /// <param name="merchantId"></param>
        /// <returns></returns>
        public RespMessage<ItemListRecord<RechargeStrategyResp>> GetRecargeStrategy(string merchantId)
        {
            // Only merchantId scopes this request; no branch or customer is sent.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/{merchantId}/recharge-strategies";
            return new HttpHelper<ItemListRecord<RechargeStrategyResp>>().HTTPGet(url);
        }
    }
}
