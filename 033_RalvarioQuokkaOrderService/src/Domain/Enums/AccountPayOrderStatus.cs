namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 账户账单支付状态
    /// </summary>
    public enum AccountPayOrderStatus
    {
        /// <summary>
        /// 初始化
        /// </summary>
        Init = 0,
        /// <summary>
        /// 处理中
        /// </summary>
        Processing = 1,
        /// <summary>
        /// 成功
        /// </summary>
        Success = 2,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 3
    }
}
