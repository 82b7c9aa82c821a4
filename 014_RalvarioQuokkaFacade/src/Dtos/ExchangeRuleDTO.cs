namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A points rule for redeeming an item or category. RedeemPoint is a decimal, so a point cost
    /// can have a fractional part.
    /// </summary>
    public class ExchangeRuleDTO
    {
        /// <summary>
        /// Item或者Category
        /// </summary>
        private string ExchangeTargetType { get; set; }

        /// <summary>
        /// Item或者Category的代码
        /// </summary>
        public string ExchangeTargetCode { get; set; }

        /// <summary>
        /// Item或者Category的名称
        /// </summary>
		public string ExchangeTargetName { get; set; }

        /// <summary>
        /// 兑换需要的积分数量
        /// </summary>
		public decimal RedeemPoint { get; set; }

        /// <summary>
        /// 购买指定的数量才算累积消费
        /// </summary>
		public int ExchangeNumberCount { get; set; }
    }
}
