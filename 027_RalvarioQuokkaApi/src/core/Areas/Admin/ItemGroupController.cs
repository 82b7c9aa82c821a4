/*
 * Item groups are listed, fetched, added, updated and deleted over HTTP under
 * admin/api/item-group, with the group name taken from the route. Each action obtains the setup
 * facade, makes one call and wraps the result. Reads come back in a success envelope, and writes
 * return the facade's boolean outcome as a response message.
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
    [Route("admin/api/item-group")]
    [ApiController]
    [AllowAnonymous]
    public class ItemGroupController : AdminControllerBase
    {
        /// <summary>
        /// Resolved from the static Ninject kernel each time the property is read rather than
        /// stored in a field, so its lifetime follows the kernel binding.
        /// </summary>
        public ItemGroupSetupFacade ItemGroupSetupFacade => StaticUtility.Kernel.Get<ItemGroupSetupFacade>();
        [HttpGet]
        public RespMessage<IEnumerable<ItemGroupDTO>> List()
        {
            var item = ItemGroupSetupFacade.List();

            return RespMessage<IEnumerable<ItemGroupDTO>>.Success(item);
        }
        [HttpGet("{groupName}")]
        public RespMessage<ItemGroupDTO> GetOne(string groupName)
        {
            var item = ItemGroupSetupFacade.Get(groupName);

            return RespMessage<ItemGroupDTO>.Success(item);
        }
        [HttpPost]
        public ResponseMessage AddOne([FromBody] ItemGroupDTO setupDTO)
        {
            var item = ItemGroupSetupFacade.Add(setupDTO);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpPut("{groupName}")]
        public ResponseMessage UpdateOne(string groupName, [FromBody] ItemGroupDTO setupDTO)
        {
            // The facade takes the body first and the route group name second, so it receives both
            // the new values and the key of the record to change.
            var item = ItemGroupSetupFacade.Update(setupDTO, groupName);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpDelete("{groupName}")]
        public ResponseMessage DeleteOne(string groupName)
        {
            var item = ItemGroupSetupFacade.Delete(groupName);

            return ResponseMessage.BoolMessage(item);
        }
    }

}
