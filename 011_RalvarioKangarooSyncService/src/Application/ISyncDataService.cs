using System;

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 同步数据服务
    /// </summary>
    public interface ISyncDataService
    {
        /// <summary>
        /// 处理业务日志项
        /// </summary>
        /// <returns></returns>
        int ProcessBusinessSyncLogs();

        /// <summary>
        /// 基础数据日志同步
        /// </summary>
        /// <returns></returns>
        int ProcessToBaseDataSyncLogs();

        /// <summary>
        /// 清除日志
        /// </summary>
        /// <param name="endTime"></param>
        void ClearSyncTableLog(DateTime endTime);
    }
}
