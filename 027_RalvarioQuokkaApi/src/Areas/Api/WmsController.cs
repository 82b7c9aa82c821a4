/*
 * Exposes two read endpoints under api/wms: menu information, and sale orders matching a query
 * sent in the request body. Both delegate to the facade, which is resolved from the kernel on each
 * access, and wrap its result in a success message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Query.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Request;

namespace Ralvario.Quokka.Api.Areas.Api;

[Route("api/wms")]
[ApiController]
[AllowAnonymous]
public class WmsController : AbstractController
{

    private WmsFacade WmsFacade =>
       StaticUtility.Kernel.Get<WmsFacade>();

    /// <summary>
    /// 获取菜单
    /// </summary>
    /// <returns></returns>
    [HttpGet("menu-info")]
    public RespMessage<WmsMenuInfo> GetMenuInfo()
    {
        var menuInfo = WmsFacade.GetMenuInfo();

        return RespMessage<WmsMenuInfo>.Success(menuInfo);
    }

    /// <summary>
    /// 获取订单
    /// </summary>
    /// <returns></returns>
    [HttpPost("orders")]
    public RespMessage<WmsOrderInfo> ListSaleOrders([FromBody] WmsSaleOrderQueryReq saleOrderQueryReq)
    {
        // The query object is bound from the POST body and passed to the facade unchanged.
        var orderInfo = WmsFacade.ListSaleOrders(saleOrderQueryReq);

        return RespMessage<WmsOrderInfo>.Success(orderInfo);
    }
}
