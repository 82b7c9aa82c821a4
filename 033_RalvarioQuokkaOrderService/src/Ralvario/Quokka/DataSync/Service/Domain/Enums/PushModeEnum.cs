namespace Ralvario.Quokka.DataSync.Service.Domain.Enums
{
    /// <summary>
    /// 推送方法
    /// </summary>
    public enum PushModeEnum
    {
        /// <summary>
        /// 按订单推送
        /// </summary>
        ByOrder = 1,

        /// <summary>
        /// 按日推送
        /// </summary>
        Daily = 2,

        /// <summary>
        /// 按日进行使用类目汇总后推送
        /// </summary>
        DailyCategory = 3,

        /// <summary>
        /// Push records are kept in the local PushProcess table
        /// </summary>
        RALVARIO = 4,

        /// <summary>
        /// Push records are kept by the Numbat push center
        /// </summary>
        NUMBAT = 5
    }
}
