/*
 * Declares stored-value member card actions: a balance activity for one customer under a merchant,
 * and the merchant's recharge strategy list.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application
{
    /// <summary>
    /// 会员储值卡相关动作
    /// 包括充值
    /// 消费
    /// 退货
    /// </summary>
    public interface IMemberCardService
    {
        RespMessage<MemberBalanceActvityResp> MemberBalanceActivity(string merchantId, long customerId, MemberBalanceActivityCommand command);

        RespMessage<ItemListRecord<RechargeStrategyResp>> GetRecargeStrategy(string merchantId);
    }
}
