namespace Ralvario.Kangaroo.Sync.Service.Domain.Enums
{
    /// <summary>
    /// ParamType groups parameters for ListByParamType. None is used for internal defaults.
    /// </summary>
    public enum SysParamTypeEnum
    {
        /// <summary>
        /// 无类型
        /// </summary>
        None = 0,

        /// <summary>
        /// 出品组容错
        /// </summary>
        Course = 1,

        /// <summary>
        /// RoyalPay参数
        /// </summary>
        RoyalPay = 2,

        /// <summary>
        /// 文本值 (the value the server's own list of this shared table calls Other)
        /// </summary>
        String = 99
    }
}
