/*
 * Menu categories are managed under admin/api/menu-category through their setup facade. Besides
 * the usual list, fetch, add, update and delete actions, it offers a reference listing and a bulk
 * reorder. Fetch and add call GetOneCategory and SaveCategory rather than Get and Add. Reads are
 * returned in success envelopes, and writes return a boolean response message.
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
    [Route("admin/api/menu-category")]
    [ApiController]
    [AllowAnonymous]
    public class MenuCategoryController : AdminControllerBase
    {
        public MenuCategorySetupFacade MenuCategorySetupFacade => StaticUtility.Kernel.Get<MenuCategorySetupFacade>();

        /// <summary>
        /// ASP.NET Core routing ranks the literal refer segment above the {code} template, so GET
        /// refer reaches this action and not GetOne with code "refer". The reference DTO type is
        /// spelled out in full because it lives in the data model namespace.
        /// </summary>
        [HttpGet("refer")]
        public RespMessage<IEnumerable<Ralvario.Quokka.DataModel.Data.MenuCategoryReferDTO>> ListRefer()
        {
            var item = MenuCategorySetupFacade.ListRefer();

            return RespMessage<IEnumerable<Ralvario.Quokka.DataModel.Data.MenuCategoryReferDTO>>.Success(item);
        }

        [HttpGet]
        public RespMessage<IEnumerable<MenuCategoryDTO>> List()
        {
            var item = MenuCategorySetupFacade.List();

            return RespMessage<IEnumerable<MenuCategoryDTO>>.Success(item);
        }
        [HttpGet("{code}")]
        public RespMessage<MenuCategoryDTO> GetOne(string code)
        {
            var item = MenuCategorySetupFacade.GetOneCategory(code);

            return RespMessage<MenuCategoryDTO>.Success(item);
        }
        [HttpPost]
        public ResponseMessage AddOne([FromBody] MenuCategoryDTO setupDTO)
        {
            var item = MenuCategorySetupFacade.SaveCategory(setupDTO);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpPut("{code}")]
        public ResponseMessage UpdateOne(string code, [FromBody] MenuCategoryDTO setupDTO)
        {
            var item = MenuCategorySetupFacade.Update(setupDTO, code);

            return ResponseMessage.BoolMessage(item);
        }
        [HttpDelete("{code}")]
        public ResponseMessage DeleteOne(string code)
        {
            var item = MenuCategorySetupFacade.Delete(code);

            return ResponseMessage.BoolMessage(item);
        }
        /// <summary>
        /// The literal arrange segment is matched ahead of PUT {code}, so a category code of
        /// arrange can't be updated through UpdateOne.
        /// </summary>
        [HttpPut("arrange")]
        public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
        {
            // The facade's return value is not used, so the reply is always true unless the call
            // throws.
            MenuCategorySetupFacade.RefreshArrange(req);

            return ResponseMessage.BoolMessage(true);
        }
    }
}
