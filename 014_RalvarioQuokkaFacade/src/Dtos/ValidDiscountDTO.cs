using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Member discount options. PointModeType and PointModeProduct must agree: 1 goes with false
    /// and ExchangeRules, 2 goes with true and ProductExchangeRules. Nothing here keeps the two in
    /// step, so whoever sets one must set the other.
    /// </summary>
    public class ValidDiscountDTO
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// 商户ID
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// CRM配置的最大优惠金额
        /// </summary>
        public decimal MaxPrivilege { get; set; }

        /// <summary>
        /// 当前会员可用的积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 当前会员积分兑换模式
        /// 1 整单模式下的积分兑换规则且确保PointModeProduct为false；
        /// 2 产品模式下的积分兑换规则且确保PointModeProduct为true
        /// </summary>
        public int PointModeType { get; set; }


        /// <summary>
        /// 当前会员积分兑换是否走产品模式
        /// </summary>
        public bool PointModeProduct { get; set; }

        /// <summary>
        /// 可用的优惠券
        /// </summary>
        public IList<ValidDiscountCouponDTO> CouponList { get; set; }

        /// <summary>
        /// 会员整单模式积分兑换列表
        /// </summary>
        public IList<ValidDiscountExchangeRuleDTO> ExchangeRules { get; set; }


        /// <summary>
        /// 会员商品模式积分兑换列表
        /// </summary>
        public IList<ValidDiscountExchangeRuleDTO> ProductExchangeRules { get; set; }

        /// <summary>
        /// 积分兑换规则
        /// </summary>
        public RedeemRuleDTO RedeemRule { get; set; }

        /// <summary>
        /// 积分获取规则
        /// </summary>
        public RewardRuleDTO RewardRule { get; set; }
    }
}
