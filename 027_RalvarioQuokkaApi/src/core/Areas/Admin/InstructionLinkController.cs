/*
 * Admin endpoints for links between menu items and instructions. They read the instruction-link
 * head for one itemCode, save a whole InstructionLinkHeadDTO in one PUT, and list candidate menu
 * items and sub-item groups for selection. Each action passes its arguments straight to
 * InstructionLinkSetupFacade, which is taken from the static kernel.
 */
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Infrastructure.Common.Utilities;
using System.Collections.Generic;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/instruction-link")]
    [ApiController]
    [AllowAnonymous]
    public class InstructionLinkController : AdminControllerBase
    {
        public InstructionLinkSetupFacade InstructionLinkSetupFacade => StaticUtility.Kernel.Get<InstructionLinkSetupFacade>();

        [HttpGet("{itemCode}")]
        public RespMessage<InstructionLinkHeadDTO> GetOne(string itemCode)
        {
            var result = InstructionLinkSetupFacade.GetMenuInstructionLinks(itemCode);
            return RespMessage<InstructionLinkHeadDTO>.Success(result);
        }

        /// <summary>
        /// The PUT route carries no key, so the item being updated is identified only by the
        /// content of the body DTO.
        /// </summary>
        [HttpPut]
        public ResponseMessage UpdateOne([FromBody] InstructionLinkHeadDTO setupDTO)
        {
            var result = InstructionLinkSetupFacade.UpdateMenuInstructionLinks(setupDTO);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpGet("menu-items")]
        public RespMessage<IEnumerable<InstructionMenuItemDTO>> ListMenuItems(bool isInstruction, string filter)
        {
            var result = InstructionLinkSetupFacade.ListMenuItems(isInstruction, filter);
            return RespMessage<IEnumerable<InstructionMenuItemDTO>>.Success(result);
        }

        [HttpGet("item-groups")]
        public RespMessage<IEnumerable<SubItemGroupDTO>> ListSubItemGroups()
        {
            var result = InstructionLinkSetupFacade.ListSubItemGroups();
            return RespMessage<IEnumerable<SubItemGroupDTO>>.Success(result);
        }
    }
}
