/*
 * Contract for tracking data changes and syncing them to the cloud. It covers pulling and pushing
 * sync data, adding and listing tracking records, and committing and cleaning them in batches
 * bounded by take. It also seeds tracking sources from entity lists, and reads and updates command
 * status from the remote side.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.DataSync.Service.Domain.Commands;
using Ralvario.Quokka.DataSync.Service.Domain.Dtos;

namespace Ralvario.Quokka.DataSync.Service
{
    /// <summary>
    /// 跟踪数据变更并同步到云端
    /// </summary>
    public interface ITrackingDataSyncService
    {
        void JsonTest();
        bool PullSyncData();
        bool PushTrackSync();

        void AddTrackingSyncList(IEnumerable<TrackingSyncDTO> trackingSyncs);

        IEnumerable<BranchIdentifier> ListTrackingBranchs();

        IList<TrackingSyncDTO> ListTrackingSourceToDo(int take);

        void UpdateSyncSuccess(IEnumerable<String> listIds);

        bool CommitTrackingSync(int take);

        bool CleanTrackingData(int take, DateTime operateEndAt);
        
        bool InitTackingSource(string tableName, string tableId, string parentTableId, IList<AbstractBaseEntity> entityList);

        IList<CommandControlDTO> GetInitCommandFromRemote(int type);


        bool UpdateCommandFromRemote(UpdateCommandStatusReq req);
    }
}
