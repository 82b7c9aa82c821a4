/*
 * Item tags are listed, fetched, added, updated and deleted at admin/api/item-tag, with the tag
 * code taken from the route. Each action makes a single call on a facade obtained from the Ninject
 * kernel. Reads are wrapped as success envelopes, and writes report the facade's boolean result as
 * a response message.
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
    [Route("admin/api/item-tag")]
    [ApiController]
    [AllowAnonymous]
    public class ItemTagController : AdminControllerBase
    {
        /// <summary>
        /// Looked up from the kernel on every access; the controller keeps no instance of its own.
        /// </summary>
        public ItemTagSetupFacade ItemTagSetupFacade => StaticUtility.Kernel.Get<ItemTagSetupFacade>();
        [HttpGet]
        public RespMessage<IEnumerable<ItemTagDTO>> List()
        {
            var item = ItemTagSetupFacade.List();

            return RespMessage<IEnumerable<ItemTagDTO>>.Success(item);
        }
        [HttpGet("{code}")]
        public RespMessage<ItemTagDTO> GetOne(string code)
        {
            var item = ItemTagSetupFacade.Get(code);

            return RespMessage<ItemTagDTO>.Success(item);
        }
        [HttpPost]
        public ResponseMessage AddOne([FromBody] ItemTagDTO setupDTO)
        {
            var item = ItemTagSetupFacade.Add(setupDTO);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpPut("{code}")]
        public ResponseMessage UpdateOne(string code, [FromBody] ItemTagDTO setupDTO)
        {
            // The argument order is the body DTO first and the route code second, which is the
            // reverse of this action's own parameters.
            var item = ItemTagSetupFacade.Update(setupDTO, code);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpDelete("{code}")]
        public ResponseMessage DeleteOne(string code)
        {
            var item = ItemTagSetupFacade.Delete(code);

            return ResponseMessage.BoolMessage(item);
        }
    }
}
