/*
 * Serves the admin REST endpoints under admin/api/note for preset notes, addressed by a numeric
 * buzId. The route binds buzId as long, so under [ApiController] a non-numeric id fails model
 * binding and is rejected before the action runs. Each action turns the id back into a string for
 * PresetNotesSetupFacade. Creation returns the generated id in a BuzIdResult instead of a bare
 * success flag.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/note")]
    [ApiController]
    [AllowAnonymous]
    public class PresetNotesController : AdminControllerBase
    {
        public PresetNotesSetupFacade PresetNotesSetupFacade => StaticUtility.Kernel.Get<PresetNotesSetupFacade>();

        [HttpGet]
        public RespMessage<IEnumerable<PresetNotesDTO>> List()
        {
            var list = PresetNotesSetupFacade.List();
            return RespMessage<IEnumerable<PresetNotesDTO>>.Success(list);
        }

        [HttpGet("{buzId}")]
        public RespMessage<PresetNotesDTO> GetOne(long buzId)
        {
            // The facade keys by string, so the number is passed as its decimal text; for example,
            // 42 becomes "42".
            var one = PresetNotesSetupFacade.Get(buzId.ToString());
            return RespMessage<PresetNotesDTO>.Success(one);
        }

        [HttpPost]
        public RespMessage<BuzIdResult> AddOne([FromBody] PresetNotesDTO setupDTO)
        {
            var res = PresetNotesSetupFacade.AddBuzEntity(setupDTO);
            // A null result is the only failure signal here, and it is reported with an empty
            // error message.
            if (res != null)
            {
                return RespMessage<BuzIdResult>.Success(res);
            }

            return RespMessage<BuzIdResult>.Error("");
        }

        [HttpPut("{buzId}")]
        public ResponseMessage UpdateOne(long buzId, [FromBody] PresetNotesDTO setupDTO)
        {
            var res = PresetNotesSetupFacade.Update(setupDTO, buzId.ToString());
            return ResponseMessage.BoolMessage(res);
        }

        [HttpDelete("{buzId}")]
        public ResponseMessage DeleteOne(long buzId)
        {
            var res = PresetNotesSetupFacade.Delete(buzId.ToString());
            return ResponseMessage.BoolMessage(res);
        }

        /// <summary>
        /// The literal "arrange" outranks the {buzId} template for PUT; this action reports success
        /// as soon as RefreshArrange returns.
        /// </summary>
        [HttpPut("arrange")]
        public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
        {
            PresetNotesSetupFacade.RefreshArrange(req);

            return ResponseMessage.BoolMessage(true);
        }
    }
}
