namespace Ralvario.Quokka.DataSync.Service.Domain.Enums
{
    /// <summary>
    /// 订单的推送状态
    /// </summary>
    public enum PushStatusEnum
    {
        /// <summary>
        /// 还未推送
        /// </summary>
        NO_PUSH = 0,
        /// <summary>
        /// 已推送
        /// </summary>
        PUSH_SUCCESS = 1,

        /// <summary>
        /// 已撤销（退单）
        /// </summary>
        CANCEL = 2,

        /// <summary>
        /// Still not pushed after the last allowed attempt
        /// </summary>
        ABNORMAL = 3
    }
}
