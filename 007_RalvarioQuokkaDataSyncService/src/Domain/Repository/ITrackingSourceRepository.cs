/*
 * Repository for tracking source rows. It fetches to-do batches, or done batches up to a given end
 * time, capped by take. It also loads a source's table data and marks groups of rows by business
 * id as synced, or as failed with a message.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using System.Data;
using Ralvario.Quokka.DataModel.DataSync;

namespace Ralvario.Quokka.DataSync.Service.Domain.Repository
{
    public interface ITrackingSourceRepository : IBaseRepository<TrackingSource>
    {
        IEnumerable<TrackingSource> ListTrackingSourceToDo(int take);
        
        IEnumerable<TrackingSource> ListTrackingSourceDone(int take, DateTime operateEndAt);

        DataTable ListTableData(TrackingSource TrackingSource);

        /// <summary>
        /// 更新多条TrackingSourceToDo,并写入sql执行日志(IsSql=true的记录除外)
        /// </summary>
        /// <param name="buzIds"></param>
        void UpdateSyncSuccess(IEnumerable<String> buzIds);

        void UpdateSyncFail(IEnumerable<String> buzIds, string message);
    }
}
