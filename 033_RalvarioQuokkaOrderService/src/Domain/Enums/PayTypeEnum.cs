namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// How the payment of a bill is split. Normal, 0, means no split.
    /// </summary>
    public enum PayTypeEnum
    {
        /// <summary>
        /// 正常付款
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 均分
        /// </summary>
        AASplitPay = 1,

        /// <summary>
        /// 按菜品数量均分
        /// </summary>
        QtySplitPay = 2,

        /// <summary>
        /// 按金额分单
        /// </summary>
        AmtSplitPay = 3,
    }
}
