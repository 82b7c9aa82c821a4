using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 中继纪录表仓储
    /// </summary>
    public interface ISyncTableLogRepository : IBaseRepository<SyncTableLog>
    {
        /// <summary>
        /// 获取需要同步的纪录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="isInitialData">是否初始数据</param>
        /// <param name="take">>取数量</param>
        /// <returns></returns>
        IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, bool isInitialData,int take);

        /// <summary>
        /// 返回指定记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IEnumerable<SyncTableLog> listToSyncTableLog(int id);

        /// <summary>
        /// 返回待同步数据统计
        /// </summary>
        /// <returns></returns>
        int GetToSyncTableLogCount();

        /// <summary>
        /// 返回同失败数据统计
        /// </summary>
        /// <returns></returns>
        int GetToSyncTableLogFaildCount();

        /// <summary>
        /// 完成同步
        /// </summary>
        /// <param name="syncTableLogIds"></param>
        /// <returns></returns>
        int FinishSyncTableLog(IList<long> syncTableLogIds);

        /// <summary>
        /// 同步纪录失败
        /// </summary>
        /// <param name="syncTableLogIds"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        int FailSyncTableLog(IList<long> syncTableLogIds, string msg);

        /// <summary>
        /// 删除同步纪录的副本
        /// </summary>
        /// <param name="syncTableLogIds"></param>
        /// <returns></returns>
        int RemoveSyncTableLog(IList<long> syncTableLogIds);

        /// <summary>
        /// 清除 
        /// </summary>
        /// <param name="endTime"></param>
        /// <returns></returns>
        int ClearSyncTableLog(DateTime endTime);

        /// <summary>
        /// Counts logs not yet synced for the given tables.
        /// </summary>
        int GetNotSyncInitalTableLogCount(IEnumerable<string> tables);


        /// <summary>
        /// 获取需要同步的纪录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="baseData">是否已BaseTable为主</param>
        /// <param name="baseTables">需要同步,同步所需表需要 ONLINE_MENU_SYNC_TABLES+ONLINE_TABLE_SYNC_TABLES+PRODUCTS_SYNC_TABLES</param>
        /// <param name="take">>取数量</param>
        /// <returns></returns>
        IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, bool baseData, IEnumerable<string> baseTables, int take);
        /// <summary>
        /// This overload bounds by time range and excludes the given tables, instead of filtering
        /// by base-table flag.
        /// </summary>
        IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, DateTime endTime, IEnumerable<string> exTables , int take);

        /// <summary>
        /// 批量更新同步状态
        /// </summary>
        void BatchUpdateSyncStatus(string TableName, string OperateType, IEnumerable<string> TableKeyInfos , DateTime startTime, DateTime endTime);

        /// <summary>
        /// 统计指定表的日志数
        /// </summary>
        int CountLogsByTableNames(IEnumerable<string> tableNames);

        /// <summary>
        /// 删除指定表的日志,返回删除数
        /// </summary>
        int DeleteByTableNames(IEnumerable<string> tableNames);

        /// <summary>
        /// 删除全部日志,返回删除数
        /// </summary>
        int ClearAllSyncTableLog();
    }
}
