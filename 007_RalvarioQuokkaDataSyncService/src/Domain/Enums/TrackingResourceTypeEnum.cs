/*
 * Resource kinds for device monitoring. The members have no explicit values, so they are numbered
 * from 0 (PRINTER) to 9 (SQLSERVER).
 */
namespace Ralvario.Quokka.DataSync.Service.Domain.Enums
{
    /// <summary>
    /// 终端设备监控，资源类型
    /// </summary>
    public enum TrackingResourceTypeEnum
    {
        PRINTER,
        POSPAD,
        KDSPAD,
        HARD_DISK_FREE_SPACE,
        DATABASE_FILE,
        CPU,
        MEMORY,
        LOCALSERVER,
        BIGQUERY,
        SQLSERVER,
    }
}
