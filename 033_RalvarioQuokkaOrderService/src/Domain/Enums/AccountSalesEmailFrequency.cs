namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 账户销费用邮件发送频率
    /// </summary>
    public enum AccountSalesEmailFrequency
    {
        /// <summary>
        /// 禁用
        /// </summary>
        Disable = 0,
        /// <summary>
        /// 每周
        /// </summary>
        Weekly = 1 ,
        /// <summary>
        /// 每2周
        /// </summary>
        Fortnightly = 2,
        /// <summary>
        /// 每月
        /// </summary>
        Monthly = 3
    }
}
