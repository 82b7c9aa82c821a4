/*
 * Routes under api/ads/{action name} return a machine profile, orders after an optional time, and
 * done orders after an optional time. A fourth route marks an order as notified. Each action
 * returns the handler's ResponseMessage unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using System.Text.Json;
using Ralvario.Quokka.Facade.Request;
namespace Ralvario.Quokka.Api.core.Areas.Api;

[Route("api/ads/[action]")]
[ApiController]
[AllowAnonymous]
public class ADSController : AbstractController
{
    private ADSHandler adsHanlder =>
        StaticUtility.Kernel.Get<ADSHandler>();

    [HttpGet]
    [ActionName("profile")]
    public ResponseMessage GetProfile(string machineId)
    {
        return adsHanlder.GetProfile(machineId);
    }

    [HttpGet]
    [ActionName("orders")]
    public ResponseMessage GetAdsOrders(DateTime? time)
    {
        // A missing time query value binds as null and is passed on. The handler decides what an
        // absent lower bound means.
        return adsHanlder.ListOrdersAfterSpecialTime(time);
    }

    [HttpGet]
    [ActionName("done-orders")]
    public ResponseMessage GetKDSDoneOrders(DateTime? time)
    {
        return adsHanlder.GetKDSDoneOrders(time);
    }

    [HttpPost]
    [ActionName("notify")]
    public ResponseMessage NotifyOrderReady([FromBody] ADSOrderNotifyReq req)
    {
        // Only OrderNo is read from the body. The status written is always Notified, so this
        // endpoint cannot set any other status.
        return adsHanlder.UpdateOrderNotifyStatus(req.OrderNo, OrderNotifyStatus.Notified);
    }

}
