namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 支付模式
    /// </summary>
    public enum PayModeEnum
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 快速买单模式
        /// </summary>
        FastPay = 1,
        /// <summary>
        /// 强制线上收款模式
        /// </summary>
        OnlinePay = 2,
    }
}
