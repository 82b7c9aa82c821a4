namespace Ralvario.Quokka.Payment.Service.Domain.Enums
{
    /// <summary>
    /// 支付状态 
    /// </summary>
    public enum PayActivityStatusEnum
    {
        /// <summary>
        /// 初始状态
        /// </summary>
        Init = 0,
        /// <summary>
        /// 支付中状态
        /// </summary>
        Paying = 1,
        /// <summary>
        /// 支付成功状态
        /// </summary>
        Success = 2,
        /// <summary>
        /// 支付失败状态
        /// </summary>
        Fail = 3,
    }
}
