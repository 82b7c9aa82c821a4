/*
 * Serves admin/api/menu-link-relation, reading and replacing the relation links of one menu item
 * through MenuItemRelationSetupFacade, which is resolved from the Ninject kernel on every read of
 * the property.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/menu-link-relation")]
    [ApiController]
    [AllowAnonymous]
    public class MenuLinkRelationController : AdminControllerBase
    {
        public MenuItemRelationSetupFacade MenuItemRelationSetupFacade =>
            Kernel.Get<MenuItemRelationSetupFacade>();


        /// <summary>
        /// 获取指示弹窗链接
        /// </summary>
        /// <returns></returns>
        [HttpGet("{itemCode}")]
        public RespMessage<IEnumerable<MenuItemRelationDTO>> ListMenuItemRelations(string itemCode)
        {
            // The item code comes from the route and the list is wrapped as a success without any
            // check.
            var instructionLinks = MenuItemRelationSetupFacade.ListMenuItemRelations(itemCode);
            return RespMessage<IEnumerable<MenuItemRelationDTO>>.Success(instructionLinks);

        }

        /// <summary>
        /// 更新菜单所有连接
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="instructionLinks"></param>
        /// <returns></returns>
        [HttpPut("{itemCode}")]
        public ResponseMessage UpdateOne(string itemCode, [FromBody] IEnumerable<MenuItemRelationDTO> instructionLinks)
        {
            // The whole list goes to AddList together with the route's itemCode; its outcome is
            // not inspected, so success is reported whenever the call returns without throwing.
            MenuItemRelationSetupFacade.AddList(itemCode, instructionLinks);
            return ResponseMessage.BoolMessage(true);
        }
    }
}
