namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// Request body for a stored-balance activity; amount is in the smallest currency unit.
    /// </summary>
    public class MemberBalanceActivityCommand
    {
        /// <summary>
        /// 商户ID
        /// </summary>
        public string branchId { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string memberCode { get; set; }
        /// <summary>
        /// 关联交易号
        /// </summary>
        public string relateBusinessId { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public int activityType { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public int amount { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public long activityTime { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string operateBy { get; set; }
    }
}
