/*
 * Declares the queries over SyncBusDataTable rows, each scoped by a business name where one is
 * passed. It supports lookups by business number, by time window, and by business type within a
 * window, and fetches rows relative to a buzId. It also has a purge keyed only by time.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ISyncBusDataTableRepository : IBaseRepository<SyncBusDataTable>
    {
        /// <summary>
        /// 根据单号查询数据
        /// </summary>
        IEnumerable<SyncBusDataTable> ListSyncChangeDataByBusNo(string busName, string busNo);

        /// <summary>
        /// 根据时间段查询数据
        /// </summary>
        IEnumerable<SyncBusDataTable> ListChangeDataByTime(string busName, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Narrows the time-window query by an integer business type as well as busName.
        /// </summary>
        IEnumerable<SyncBusDataTable> ListPartionBusData(string busName, int busType, DateTime startTime, DateTime endTime);

        /// <summary>
        /// 查询未同步数据之前的返回消息
        /// </summary>
        IEnumerable<SyncBusDataTable> ListSyncChangeDataNotSuccessBefor(string busName, string busNo, long buzId);

        /// <summary>
        /// Takes only an end time and no busName, so it is not scoped to one business.
        /// </summary>
        void ClearData(DateTime endTime);
    }
}
