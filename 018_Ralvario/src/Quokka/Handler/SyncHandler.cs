/*
 * Relays tracking synchronisation calls to an injected TrackingSyncFacade: listing pending
 * sources, pushing records, and confirming synced IDs.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler;

public class SyncHandler : IRequestHandler
{
    [Inject]
    public TrackingSyncFacade TrackingSyncFacade { get; set; }

    public RespMessage<IEnumerable<TrackingSyncDTO>> ListTrackingSourceToDo()
    {
        return RespMessage<IEnumerable<TrackingSyncDTO>>.Success(TrackingSyncFacade.ListTrackingSourceToDo());
    }

    /// <summary>
    /// Always answers true once the facade returns. Errors show up only as exceptions from the
    /// facade.
    /// </summary>
    public ResponseMessage PushTrackingSyncList(IEnumerable<TrackingSyncDTO> trackSyncDTOs)
    {
        TrackingSyncFacade.PushTrackingSyncList(trackSyncDTOs);
        return ResponseMessage.BoolMessage(true);
    }
    /// <summary>
    /// Same pattern as PushTrackingSyncList: reports true unless the facade throws.
    /// </summary>
    public ResponseMessage NotifySynSuccess(IEnumerable<TrackingSyncIdDTO> trackingSyncIds)
    {
        TrackingSyncFacade.NotifySynSuccess(trackingSyncIds);
        return ResponseMessage.BoolMessage(true);
    }
}
