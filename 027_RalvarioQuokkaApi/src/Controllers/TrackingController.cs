/*
 * Moves tracking sync records through one URL, api/tracking/list, where the HTTP verb picks the
 * step. GET fetches records still to sync, POST accepts a pushed batch, and PUT reports which ids
 * were synced. All three delegate to SyncHandler and pass only the RecordList of the posted
 * wrapper.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers
{
    [Route("api/tracking/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class TrackingController : AbstractController
    {
        SyncHandler SyncHandler => StaticUtility.Kernel.Get<SyncHandler>();

        [HttpGet, ActionName("list")]
        public RespMessage<IEnumerable<TrackingSyncDTO>> ListTrackSync()
        {
            return SyncHandler.ListTrackingSourceToDo();
        }

        [HttpPost, ActionName("list")]
        public ResponseMessage PushTrackingList([FromBody] ItemListRecord<TrackingSyncDTO> trackSyncDTOs)
        {
            // Pushes are accepted only on a Cloud deployment. Any other DeployType gets a failure
            // message, and the handler is never called.
            if (StaticConfig.Settings.DeployType != DeployTypeEnum.Cloud)
            {
                return ResponseMessage.FailMessage("Tracking receiver disabled.");
            }
            return SyncHandler.PushTrackingSyncList(trackSyncDTOs.RecordList);
        }

        [HttpPut, ActionName("list")]
        public ResponseMessage NotifySynSuccess([FromBody] ItemListRecord<TrackingSyncIdDTO> trackingSyncIds)
        {
            return SyncHandler.NotifySynSuccess(trackingSyncIds.RecordList);
        }


    }
}
