/*
 * Passes tracking data sync calls straight to ITrackingDataSyncService, adding only a fixed batch
 * size for the to-do listing and a projection to BuzId for success notices. Pushing, pulling,
 * committing and cleaning are each one forwarded call whose boolean result is returned unchanged.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.DataSync.Service;

namespace Ralvario.Quokka.Facade.Sync
{
    public class TrackingSyncFacade
    {
        /// <summary>
        /// Batch size passed to ListTrackingSourceToDo.
        /// </summary>
        const int SYNC_SIZE = 50;
        [Inject]
        public ITrackingDataSyncService TrackingDataSyncService { get; set; }
        public void PushTrackingSyncList(IEnumerable<TrackingSyncDTO> trackSyncDTOs)
        {
            TrackingDataSyncService.AddTrackingSyncList(trackSyncDTOs);
        }

        public void NotifySynSuccess(IEnumerable<TrackingSyncIdDTO> trackingSyncIds)
        {
            // Only each DTO's BuzId is sent; the projection is lazy and runs when the service
            // enumerates it.
            TrackingDataSyncService.UpdateSyncSuccess(trackingSyncIds.Select(x => x.BuzId));
        }
        public IEnumerable<BranchIdentifier> ListTrackingBranchs()
        {
            return TrackingDataSyncService.ListTrackingBranchs();
        }
        public IEnumerable<TrackingSyncDTO> ListTrackingSourceToDo()
        {
            return TrackingDataSyncService.ListTrackingSourceToDo(SYNC_SIZE);
        }
        public bool PullSyncData()
        {
            return TrackingDataSyncService.PullSyncData();
        }
        public bool PushTrackSync()
        {
            return TrackingDataSyncService.PushTrackSync();
        }
        /// <summary>
        /// take is passed through unchecked; the service decides what it limits.
        /// </summary>
        public bool CommitTrackingSync(int take)
        {
            return TrackingDataSyncService.CommitTrackingSync(take);
        }
        public bool CleanTrackingData(int take, DateTime operateEndAt)
        {
            return TrackingDataSyncService.CleanTrackingData(take, operateEndAt);
        }
    }
}
