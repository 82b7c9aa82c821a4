/*
 * Declares the change-log queries over SyncChangeDataTable rows, scoped by a table name where one
 * is passed. It supports lookups by business number, by time window, and by business type within a
 * window, plus one query that takes no parameters. Two methods share the same table, business
 * number and buzId arguments: one returns rows and the other updates them without a result.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ISyncChangeDataTableRepository : IBaseRepository<SyncChangeDataTable>
    {
        /// <summary>
        /// 根据单号查询数据
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListSyncChangeDataByBusNo(string tableName, string busNo);

        /// <summary>
        /// 根据单号查询数据
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListAllSyncChangeDataByBusNo(string tableName, string busNo);

        /// <summary>
        /// 根据时间段查询数据
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListChangeDataByTime(string tableName, DateTime startTime, DateTime endTime);

        /// <summary>
        /// 根据时段查询INSERT语句执行
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListSyncInsertChangeData();

        /// <summary>
        /// Has the same shape as the bus-data partition query, but is keyed by table name rather
        /// than by business name.
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListPartionChangeData(string tableName, int busType, DateTime startTime, DateTime endTime);


        /// <summary>
        /// 更新为已处理
        /// </summary>
        void UpdateSyncChangeDateSuccessBefor(string tableName, string busNo, long buzId);

        /// <summary>
        /// 查询未同步数据之前的返回消息
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListSyncChangeDataNotSuccessBefor(string tableName, string busNo, long buzId);
    }
}
