/*
 * Exchange rule in a discount check, like ExchangeRuleResp but with an extra decimal PerPoint,
 * while the count limit stays an int.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ValidDiscountExchangeRuleResp
    {
        public string ExchangeTargetCode { get; set; }//* 兑换目标code
        public string ExchangeTargetName { get; set; }//* 兑换目标名：如果是单品，显示单品名；如果是菜单类型，显示类型名
        public decimal RedeemPoint { get; set; }//* 兑换点数：正数

        public int ExchangeNumberCount { get; set; }//* 目标数量上限

        public decimal PerPoint { get; set; }//* 每日消费达到指定金额赠送积分

    }
}
