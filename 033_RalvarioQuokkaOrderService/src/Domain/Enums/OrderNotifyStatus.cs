namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 线上单订单通知状态
    /// </summary>
    public enum OrderNotifyStatus
    {
        /// <summary>
        /// 无状态
        /// </summary>
        None = 0,
        /// <summary>
        /// 可通知
        /// </summary>
        ReadyToCall = 1,
        /// <summary>
        /// 已通知
        /// </summary>
        Notified = 2,
    }
}
