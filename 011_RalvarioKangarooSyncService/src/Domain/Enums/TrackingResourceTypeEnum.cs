namespace Ralvario.Kangaroo.Sync.Service.Domain.Enums
{
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum TrackingResourceTypeEnum
    {
        /// <summary>
        /// 打印机
        /// </summary>
        PRINTER = 0,
        /// <summary>
        /// POS
        /// </summary>
        POSPAD = 1,
        /// <summary>
        /// KDS
        /// </summary>
        KDSPAD = 2,
        /// <summary>
        /// 硬盘可用空间
        /// </summary>
        HARD_DISK_FREE_SPACE = 3,
        /// <summary>
        /// 数据库文件
        /// </summary>
        DATABASE_FILE = 4,
        /// <summary>
        /// CPU
        /// </summary>
        CPU = 5,
        /// <summary>
        /// 内存
        /// </summary>
        MEMORY = 6,
        /// <summary>
        /// 本地服务器
        /// </summary>
        LOCALSERVER = 7,
        /// <summary>
        /// ADS
        /// </summary>
        ADSPAD = 8,
        /// <summary>
        /// 关账单API
        /// </summary>
        CLOSEDBILL_API = 9,
        /// <summary>
        /// 查询设备状态API
        /// </summary>
        QUERYDEVICESTATUS_API = 10
    }
}
