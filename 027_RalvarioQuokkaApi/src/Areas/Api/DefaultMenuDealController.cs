/*
 * Returns the default menu deals as full menu items split into the AuditDefaultMenus and
 * KidsDefaultMenus groups. GetContainer reads the deal container, maps the item codes of both
 * groups in a single MenuQueryFacade call and drops duplicate codes. It then places each mapped
 * item into whichever group lists its code. Both facades are resolved from the static Ninject
 * kernel on each access. The injected accessor is stored but not read here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Product;

namespace Ralvario.Quokka.Api.Areas.Api;

[Route("api/defaultmenudeal")]
[ApiController]
[AllowAnonymous]
public class DefaultMenuDealController : AbstractController
{
    private IHttpContextAccessor _accessor;
    public DefaultMenuDealFacade DefaultMenuDealFacade => StaticUtility.Kernel.Get<DefaultMenuDealFacade>();
    public MenuQueryFacade MenuQueryFacade => StaticUtility.Kernel.Get<MenuQueryFacade>();
    public DefaultMenuDealController(IHttpContextAccessor accessor)
    {
        _accessor = accessor;
    }


    [HttpGet("list")]
    public RespMessage<MenuDealHolder> GetContainer()
    {
        var menuContainer = DefaultMenuDealFacade.GetContainer();
        var menuDeals = new List<DefaultMenuDealDTO>();
        menuDeals.AddRange(menuContainer.AuditDefaultMenus);
        menuDeals.AddRange(menuContainer.KidsDefaultMenus);
        // Both groups go through one mapping call, so a code listed in both groups, or twice in
        // one, is sent more than once.
        var items = MenuQueryFacade.MapperMenuItemList(menuDeals.Select(x => x.MenuItemCode).ToList());
        List<MenuItemDTO> itemList = new List<MenuItemDTO>();
        // Keeps the first item for each ItemCode. For example, mapped codes A, B, A leave A, B.
        // Each item scans the whole list, so the cost grows with the square of the item count.
        foreach (var item in items)
        {
            if (!itemList.Any(x => x.ItemCode == item.ItemCode))
            {
                itemList.Add(item);
            }
        }
        var defaultMenus = new MenuDealHolder();
        var auditItemCodes = menuContainer.AuditDefaultMenus.Select(y => y.MenuItemCode);
        var kidItemCodes = menuContainer.KidsDefaultMenus.Select(y => y.MenuItemCode);
        // The result follows itemList order, not the container's order. An item whose code is in
        // both groups appears in both lists.
        defaultMenus.AuditDefaultMenus = itemList.Where(x => auditItemCodes.Contains(x.ItemCode)).ToList();
        // The same filter as the audit list, but it re-selects the kids codes inline for every
        // item compared.
        defaultMenus.KidsDefaultMenus = itemList.Where(x => menuContainer.KidsDefaultMenus.Select(y => y.MenuItemCode).Contains(x.ItemCode)).ToList();
        
        return RespMessage<MenuDealHolder>.Success(defaultMenus);
    }
}
