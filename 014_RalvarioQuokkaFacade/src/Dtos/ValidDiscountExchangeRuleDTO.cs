namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One points redemption option. The form of ExchangeTargetCode depends on the kind of target,
    /// 1 to 4 as listed below. The same kind numbers appear as ExchangeTargetName.
    /// </summary>
    public class ValidDiscountExchangeRuleDTO
    {
        /// <summary>
        /// 兑换目标code：1，折扣的目标id符合一定的编码规则
        /// 2，优惠券的目标id符合为优惠券标识符
        /// 3，商品的目标id符合为具体的菜品名称
        /// 4，消费的目标id符合为固定的$
        /// </summary>
        public string ExchangeTargetCode { get; set; }

        /// <summary>
        /// 兑换目标名为：
        ///1为折扣
        ///2为优惠券
        ///3为具体的菜名
        ///4为$
        /// </summary>
        public string ExchangeTargetName { get; set; }

        /// <summary>
        /// 积分兑换的值
        /// </summary>
        public decimal RedeemPoint { get; set; }

        /// <summary>
        /// 兑换个数，如果商品或者优惠券，可兑换的额数
        /// </summary>
        public int ExchangeNumberCount { get; set; }

        /// <summary>
        /// 积分兑换比，积分换取的价值
        /// </summary>
        public decimal PerPoint { get; set; }

        /// <summary>
        ///积分兑换编码
        /// </summary>
        public int IDNo { get; set; }
    }
}
