/*
 * Exposes account-sales endpoints under api/account-sales that need no authorization. Each action
 * passes its route, query or body argument straight to an AccountSalesHandler and returns that
 * handler's response unchanged. The controller keeps no state of its own, so behaviour and
 * ordering live entirely in the handler.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Areas.Api;

[Route("api/account-sales")]
[ApiController]
[AllowAnonymous]
public class AccountSalesController: AbstractController
{
    /// <summary>
    /// Expression-bodied, so every access resolves the handler from the static Ninject kernel again
    /// rather than holding one instance.
    /// </summary>
    private AccountSalesHandler AccountSalesHandler => StaticUtility.Kernel.Get<AccountSalesHandler>();
    [HttpGet("notpay/list/by-guest")]
    public RespMessage<IEnumerable<GuestHoldAccountSalesDTO>> GetNotPaySalesByGuest()
    {
        return AccountSalesHandler.GetNotPaySalesByGuest();
    }
    [HttpGet("notpay/items")]
    public RespMessage<GuestHoldAccountSalesDTO> GetNotPaySales(long guestId)
    {
        // The route has no placeholder, so guestId is bound from the query string.
        return AccountSalesHandler.GetNotPaySales(guestId);
    }

    [HttpPost("send/statement/{guestId}")]
    public ResponseMessage sendStatement(long guestId)
    {
        return AccountSalesHandler.sendStatement(guestId);
    }
    /// <summary>
    /// A GET that runs the frequency-based statement sending on demand, with no guest argument.
    /// </summary>
    [HttpGet("send/statement/test/job")]
    public ResponseMessage sendStatementFrequency()
    {
        return AccountSalesHandler.sendStatementFrequency();
    }

    [HttpPost("order/create")]
    public RespMessage<AccountPayOrder> createPayOrder([FromBody] Facade.Dtos.CreateAccountPayOrderReq req)
    {
        return AccountSalesHandler.createPayOrder(req);
    }
    [HttpPost("order/pay")]
    public RespMessage<AccountPayOrder> payAccountOrder([FromBody] Facade.Dtos.AccountOrder.PayAccountOrderReq req)
    {
        return AccountSalesHandler.payAccountOrder(req);
    }
}
