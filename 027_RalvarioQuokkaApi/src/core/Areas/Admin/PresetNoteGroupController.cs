/*
 * Serves the admin REST endpoints under admin/api/note-group for preset note groups, keyed by a
 * string noteGroupCode. Each action gets PresetNoteGroupSetupFacade from the static kernel and
 * forwards to its Api-suffixed methods. Lists and single items are wrapped in RespMessage.Success,
 * and boolean outcomes in ResponseMessage.BoolMessage.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Collections.Generic;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/note-group")]
    [ApiController]
    [AllowAnonymous]
    public class PresetNoteGroupController : AdminControllerBase
    {
        public PresetNoteGroupSetupFacade PresetNoteGroupSetupFacade => StaticUtility.Kernel.Get<PresetNoteGroupSetupFacade>();

        /// <summary>
        /// "refer" is a literal segment, so routing matches it ahead of the {noteGroupCode}
        /// template; GET note-group/refer always reaches this action and never GetOne.
        /// </summary>
        [HttpGet("refer")]
        public RespMessage<IEnumerable<PresetNoteGroupSimpleDTO>> ListSimple()
        {
            // Returns the reduced PresetNoteGroupSimpleDTO items rather than the full DTOs that
            // List returns.
            var list = PresetNoteGroupSetupFacade.ListSimpleApi();
            return RespMessage<IEnumerable<PresetNoteGroupSimpleDTO>>.Success(list);
        }

        [HttpGet]
        public RespMessage<IEnumerable<PresetNoteGroupDTO>> List()
        {
            var list = PresetNoteGroupSetupFacade.ListApi();
            return RespMessage<IEnumerable<PresetNoteGroupDTO>>.Success(list);
        }

        [HttpGet("{noteGroupCode}")]
        public RespMessage<PresetNoteGroupDTO> GetOne(string noteGroupCode)
        {
            var one = PresetNoteGroupSetupFacade.GetApi(noteGroupCode);
            return RespMessage<PresetNoteGroupDTO>.Success(one);
        }

        [HttpPost]
        public ResponseMessage AddOne([FromBody] PresetNoteGroupDTO setupDTO)
        {
            var res = PresetNoteGroupSetupFacade.AddApi(setupDTO);
            return ResponseMessage.BoolMessage(res);
        }

        /// <summary>
        /// The route code and the DTO are passed to the facade separately, so the group being
        /// changed is named by the URL argument, not only by the body.
        /// </summary>
        [HttpPut("{noteGroupCode}")]
        public ResponseMessage UpdateOne(string noteGroupCode, [FromBody] PresetNoteGroupDTO setupDTO)
        {
            var res = PresetNoteGroupSetupFacade.UpdateApi(setupDTO, noteGroupCode);
            return ResponseMessage.BoolMessage(res);
        }

        [HttpDelete("{noteGroupCode}")]
        public ResponseMessage DeleteOne(string noteGroupCode)
        {
            // The facade's boolean decides the response; a code that matches nothing is reported
            // through that boolean rather than as an HTTP error.
            var res = PresetNoteGroupSetupFacade.DeleteApi(noteGroupCode);
            return ResponseMessage.BoolMessage(res);
        }
    }
}
