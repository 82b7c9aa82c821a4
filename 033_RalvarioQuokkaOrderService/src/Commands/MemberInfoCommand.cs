namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class MemberInfoCommand
    {
        /// <summary>
        /// 储值金额使用的
        /// </summary>
        public decimal BalanceAmount { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public decimal Points { get; set; }
        /// <summary>
        /// IncomeAmount is the spend threshold and RewardPoint the points given for reaching it.
        /// </summary>
        public RewardRuleCommand RewardRule { get; set; }
    }

    /// <summary>
    /// 奖励规则
    /// </summary>
    public class RewardRuleCommand
    {
        /// <summary>
        /// 消费的金额阀值(满多少金额)
        /// </summary>
        public decimal IncomeAmount { get; set; }
        /// <summary>
        /// 奖励的积分
        /// </summary>
        public decimal RewardPoint { get; set; }
    }

}
