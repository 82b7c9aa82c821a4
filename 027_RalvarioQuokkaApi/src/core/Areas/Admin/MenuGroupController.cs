/*
 * Menu groups are served at admin/api/menu-group, keyed by group code, with one extra reference
 * listing. Each action resolves the setup facade, makes one call and wraps its result. Reads
 * return success envelopes, and add, update and delete return the facade's boolean outcome.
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
    [Route("admin/api/menu-group")]
    [ApiController]
    [AllowAnonymous]
    public class MenuGroupController : AdminControllerBase
    {
        /// <summary>
        /// Obtained from the static Ninject kernel on each property read, not cached by the
        /// controller.
        /// </summary>
        public MenuGroupSetupFacade MenuGroupSetupFacade => StaticUtility.Kernel.Get<MenuGroupSetupFacade>();
        /// <summary>
        /// The literal refer segment outranks the {code} template, so GET refer lands here instead
        /// of fetching a group named refer.
        /// </summary>
        [HttpGet("refer")]
        public RespMessage<IEnumerable<MenuGroupReferDTO>> ListRefer()
        {
            var item = MenuGroupSetupFacade.ListRefer();

            return RespMessage<IEnumerable<MenuGroupReferDTO>>.Success(item);
        }

        [HttpGet]
        public RespMessage<IEnumerable<MenuGroupDTO>> List()
        {
            var item = MenuGroupSetupFacade.List();

            return RespMessage<IEnumerable<MenuGroupDTO>>.Success(item);
        }
        [HttpGet("{code}")]
        public RespMessage<MenuGroupDTO> GetOne(string code)
        {
            var item = MenuGroupSetupFacade.Get(code);

            return RespMessage<MenuGroupDTO>.Success(item);
        }

        [HttpPost]
        public ResponseMessage AddOne([FromBody] MenuGroupDTO setupDTO)
        {
            var item = MenuGroupSetupFacade.Add(setupDTO);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpPut("{code}")]
        public ResponseMessage UpdateOne(string code, [FromBody] MenuGroupDTO setupDTO)
        {
            // The body goes to the facade first and the route code second.
            var item = MenuGroupSetupFacade.Update(setupDTO, code);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpDelete("{code}")]
        public ResponseMessage DeleteOne(string code)
        {
            var item = MenuGroupSetupFacade.Delete(code);

            return ResponseMessage.BoolMessage(item);
        }
    }
}
