namespace Ralvario.Quokka.DataSync.Service.Domain.Enums
{
    /// <summary>
    /// 终端设备监控，事件类型
    /// </summary>
    public enum TrackingEventTypeEnum
    {
        /// <summary>
        /// 可达性
        /// </summary>
        PING = 1,
        /// <summary>
        /// 数据库的文件空间
        /// </summary>
        DB_FILE_SPACE = 2,
        /// <summary>
        /// 磁盘剩余空间
        /// </summary>
        DISK_FREE_SPACE = 3,
        /// <summary>
        /// cpu温度
        /// </summary>
        CPU_TEMP = 4,
        /// <summary>
        /// cpu使用率
        /// </summary>
        CPU_RATE = 5,
        /// <summary>
        /// 内存剩余空间
        /// </summary>
        MEMORY_FREE = 6,
        /// <summary>
        /// Pos服务的可用性,包括RT和状态
        /// </summary>
        LOCALSERVER_AVAILABLE = 7,
        /// <summary>
        /// 健康连接
        /// </summary>
        HEALTHCONNECTION = 8,
        /// <summary>
        /// BigQuery的可用性
        /// </summary>
        BIGQUERY = 9,
        /// <summary>
        /// SQL二维码查询
        /// </summary>
        SQLQRCODE = 10,
    }
}
