/*
 * Machine setup records are managed under admin/api/machine, keyed by machine ID, and most actions
 * pass straight through to the setup facade. Two actions add logic of their own. Listing by type
 * filters the full list here rather than in the facade. Unbinding loads a machine, clears its
 * binding fields and saves it back through the same Update call used for edits.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/machine")]
    [ApiController]
    [AllowAnonymous]
    public class MachineController : AdminControllerBase
    {
        public MachineSetupFacade MachineSetupFacade => StaticUtility.Kernel.Get<MachineSetupFacade>();

        [HttpGet]
        public RespMessage<IEnumerable<MachineDTO>> List()
        {
            var item = MachineSetupFacade.List();

            return RespMessage<IEnumerable<MachineDTO>>.Success(item);
        }

        /// <summary>
        /// The machine type path segment is bound to the enum by the framework before this action
        /// runs.
        /// </summary>
        [HttpGet("list-type/{machineType}")]
        public RespMessage<IEnumerable<MachineDTO>> ListType(MachineTypeEnum machineType)
        {
            // The full list is fetched, then narrowed by a deferred Where that runs when the
            // response is serialized. With three machines of which two have the requested type,
            // the response holds those two.
            var item = MachineSetupFacade.List().Where(x => x.MachineType == machineType);

            return RespMessage<IEnumerable<MachineDTO>>.Success(item);
        }

        [HttpGet("{machineID}")]
        public RespMessage<MachineDTO> GetOne(string machineID)
        {
            var item = MachineSetupFacade.Get(machineID);

            return RespMessage<MachineDTO>.Success(item);
        }
        [HttpPost]
        public ResponseMessage AddOne([FromBody] MachineDTO setupDTO)
        {
            var item = MachineSetupFacade.Add(setupDTO);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpPut("{machineID}")]
        public ResponseMessage UpdateOne(string machineID, [FromBody] MachineDTO setupDTO)
        {
            var item = MachineSetupFacade.Update(setupDTO, machineID);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpDelete("{machineID}")]
        public ResponseMessage DeleteOne(string machineID)
        {
            var item = MachineSetupFacade.Delete(machineID);

            return ResponseMessage.BoolMessage(item);
        }
        /// <summary>
        /// The literal unbind segment keeps this route apart from PUT {machineID}, so both actions
        /// can share the HTTP verb.
        /// </summary>
        [HttpPut("unbind/{machineID}")]
        public ResponseMessage UnbindOne(string machineID)
        {
            // Unbinding reads, changes and writes back the record. The current record is loaded,
            // BindAt is set to null and ClientUniqueID to an empty string, and the whole DTO is
            // saved so the other fields keep their loaded values. This needs Get to find a record
            // for machineID.
            var itemRaw = MachineSetupFacade.Get(machineID);
            itemRaw.BindAt = null;
            itemRaw.ClientUniqueID = "";

            var item = MachineSetupFacade.Update(itemRaw, machineID);

            return ResponseMessage.BoolMessage(item);
        }
    }
}
