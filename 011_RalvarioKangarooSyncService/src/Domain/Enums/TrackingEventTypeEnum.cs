namespace Ralvario.Kangaroo.Sync.Service.Domain.Enums
{
    /// <summary>
    /// 追踪事件
    /// </summary>
    public enum TrackingEventTypeEnum
    {
        /// <summary>
        /// ping 超时
        /// </summary>
        PING = 1,
        /// <summary>
        /// 数据文件空间不足
        /// </summary>
        DB_FILE_SPACE = 2,
        /// <summary>
        /// 数据库文件空间不足
        /// </summary>
        DISK_FREE_SPACE = 3,
        /// <summary>
        /// CPU 温度
        /// </summary>
        CPU_TEMP = 4,
        /// <summary>
        /// CPU 速率
        /// </summary>
        CPU_RATE = 5,
        /// <summary>
        /// 内存不足
        /// </summary>
        MEMORY_FREE = 6,
        /// <summary>
        /// 本地服务器可用
        /// </summary>
        LOCALSERVER_AVAILABLE = 7,
        /// <summary>
        /// 账单空间可用
        /// </summary>
        BILL_SPACE_AVAILABLE = 8,
        /// <summary>
        /// 日志文件空间可用
        /// </summary>
        LOGFILE_SPACE_AVAILABLE = 9,
        /// <summary>
        /// 上传账单流量
        /// </summary>
        UPLOADBILL_TRAFFIC = 10
    }
}
