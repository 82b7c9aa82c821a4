using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;

namespace Ralvario.Quokka.DataSync.Service.Domain.Repository
{
    public interface ITrackingSyncRepository : IBaseRepository<TrackingSync>
    {
        IEnumerable<BranchIdentifier> ListTrackingBranchs();

        IEnumerable<TrackingSync> ListTrackingSyncToDo(int take);

        /// <summary>
        /// Done rows older than operateEndAt, at most take, for cleanup.
        /// </summary>
        IEnumerable<TrackingSync> ListTrackingSyncDone(int take, DateTime operateEndAt);
        /// <summary>
        /// Inserts the whole batch in one call.
        /// </summary>
        void AddBatch(IEnumerable<TrackingSync> trackingSyncs);

        /// <summary>
        /// 将多条row插入sql
        /// </summary>
        /// <param name="trackingSync"></param>
        /// <param name="dtColKeyValues"></param>
        void InsertRowsData(TrackingSync trackingSync, IList<Dictionary<string, object>> dtColKeyValues);

        /// <summary>
        /// 根据多条row更新sql
        /// </summary>
        /// <param name="trackingSync"></param>
        /// <param name="dtColKeyValues"></param>
        void UpdateRowsData(TrackingSync trackingSync, IList<Dictionary<string, object>> dtColKeyValues);

        /// <summary>
        /// 删除多条row
        /// sql: delete from table where [PK]=?
        /// </summary>
        /// <param name="trackingSync"></param>
        void DeleteRowsData(TrackingSync trackingSync);

        /// <summary>
        /// 修改TrackingSync为同步成功
        /// </summary>
        /// <param name="buzId"></param>
        /// <param name="message"></param>
        int UpdateSyncSuccess(long buzId, string message);

        /// <summary>
        /// 修改TrackingSync为同步失败
        /// </summary>
        /// <param name="trackingSync"></param>
        int UpdateSyncFail(TrackingSync trackingSync);
    }
}
