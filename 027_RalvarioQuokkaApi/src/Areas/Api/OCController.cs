/*
 * Serves the OC client under api/oc/{action name}. It covers listing and approving pending orders,
 * saving drafts, polling for new orders, reading the global config and fetching the menu items
 * available at a given time. The handlers and the facade are resolved from the Ninject kernel on
 * each property access. Most actions return the handler's response as is, but approve and draft
 * return success with null data once the handler call returns. Recommended items are computed here
 * by filtering the current-menu result.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Npoi.Mapper;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.OCConfig;
using Newtonsoft.Json;
using Ralvario.Quokka.Online.Service.Dommain.OC;

namespace Ralvario.Quokka.Api.Areas.Api;



[Route("api/oc/[action]")]
[ApiController]
[AllowAnonymous]
public class OCController(
    ) : AbstractController
{

    private OrderHandler OrderHandler =>
        StaticUtility.Kernel.Get<OrderHandler>();

    private OCFacade OCFacade =>
        StaticUtility.Kernel.Get<OCFacade>();

    private ProductHandler ProductHandler =>
        StaticUtility.Kernel.Get<ProductHandler>();

    private IMenuItemService MenuItemService =>
   StaticUtility.Kernel.Get<IMenuItemService>();

    [HttpGet]
    [ActionName("list-orders")]
    public RespMessage<IEnumerable<OrderPanelDTO>> SearchOCOrders(PendingEnum? key)
    {

        return OrderHandler.SearchOCOrders(key);
    }

    [HttpPost]
    [ActionName("approve")]
    public RespMessage<OCOrder?> Balance([FromBody] OCApproveReq approveReq)
    {

        OrderHandler.ApprovePending(approveReq);

        // Returns success with null Data whenever ApprovePending completes without throwing. The
        // handler's own outcome is not reported back.
        return RespMessage<OCOrder?>.Success(null);
    }


    [HttpPost]
    [ActionName("draft")]
    public RespMessage<OCOrder?> Draft([FromBody] OCApproveReq req)
    {
        OrderHandler.SaveDraft(req);
        return RespMessage<OCOrder?>.Success(null);
    }

    [HttpGet]
    [ActionName("current-items")]
    public RespMessage<IEnumerable<MenuCategoryItemDTO>> ListCurrentMenuItems(string CurrentTime, int OrderType, string MenuGroups)
    {
        var menuGroups = new List<string>();
        if (MenuGroups != null)
        {
            menuGroups = new List<string>(MenuGroups.Split(","));
        }

        var menuReq = new OCMenuReq
        {
            CurrentTime = CurrentTime,
            OrderType = OrderType,
            MenuGroups = menuGroups
        };
        return ProductHandler.OCListCurrentMenuItems(menuReq);
    }


    [HttpGet]
    [ActionName("order-notify")]
    public RespMessage<OCOrder> OrderNotify(DateTime? LastTime)
    {
       return OrderHandler.OrderNotify(LastTime);
    }

    [HttpGet]
    [ActionName("globalConfig")]
    public RespMessage<GlobalConfigDTO?> GlobalConfig()
    {
        return OCFacade.GlobalConfig();
    }

    [HttpGet]
    [ActionName("recommended")]
    public RespMessage<IEnumerable<MenuItemDTO>> GetRecommended(string CurrentTime, int OrderType, string MenuGroups)
    {
        List<MenuItemDTO>? menuItems = new List<MenuItemDTO>();
        // Reuses ListCurrentMenuItems so the filter sees exactly the same time, order type and
        // split groups. Only the Data of that response is read.
        var listCurrentMenuItems = ListCurrentMenuItems(CurrentTime, OrderType, MenuGroups).Data;
        listCurrentMenuItems.ToList().ForEach(menuCategoryItem =>
        {
            menuCategoryItem.MenuItems.ToList().ForEach(menuItem =>
            {
                // Items are kept in category order, then item order. An item listed under two
                // categories is added twice.
                if (menuItem.Recommended)
                {
                    menuItems.Add(menuItem);
                }
            });
        });
        return RespMessage<IEnumerable<MenuItemDTO>>.Success(menuItems);
    }

}
