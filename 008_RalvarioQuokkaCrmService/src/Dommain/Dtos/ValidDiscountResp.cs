/*
 * Gathers what a member can use in a discount check: current points, point mode, maximum privilege
 * amount, valid coupons, exchange rules, and the redeem and reward rules. CustomerId is a string,
 * and PointModeType is not nullable here, though MemberInformationResp holds it as int?.
 */
using System.Collections.Generic;
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 优惠券结果
    /// </summary>
    public class ValidDiscountResp
    {
        public string CustomerId { get; set; }//* 用户Id
        public string MerchantId { get; set; }
        public int MaxPrivilege { get; set; }//* 优惠金额
        public decimal Point { get; set; }//* 会员当前积分数
        public int PointModeType { get; set; }//* 会员系统积分模式：1=点击，2=积分模式
        public bool PointModeProduct { get; set; }//* 折扣是否能和积分共同产生（true表示可以）
        public List<ValidDiscountCouponResp> CouponList { get; set; }
        public List<ValidDiscountExchangeRuleResp> ExchangeRules { get; set; }
        public RedeemRuleResp RedeemRule { get; set; }
        public RewardRuleResp RewardRule { get; set; }
    }
}
