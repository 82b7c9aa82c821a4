/*
 * Exposes anonymous GET endpoints under api/linkly/{action} for status lookups: pairing status by
 * machine and sequence, payment status by session, the last transaction, the signature bill and
 * the last display. Each call goes to EftHandler, which is fetched from the Ninject kernel on
 * every access.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Handler;

using Ralvario.Quokka.Payment.Service.Domain.Enums;


namespace Ralvario.Quokka.Api.Controllers;

[Route("api/linkly/[action]")]
[ApiController]
[AllowAnonymous]
public class LinklyController : AbstractController
{
    
    private EftHandler EftHandler => StaticUtility.Kernel.Get<EftHandler>();

    
    [HttpGet]
    [ActionName("paired-status")]
    public RespMessage<LinklyRespDTO> PairedStatus(string machineID,int seq)
    {
        return EftHandler.GetTempLinklyPairedStatus(machineID,seq);
    }
    [HttpGet]
    [ActionName("purchase-status")]
    public RespMessage<PayActivityStatusEnum> PurchaseStatus(string sessionId)
    {
        // purchase-status and refund-status make the same session lookup and wrap the returned
        // status as a success, so neither reports a failure code of its own.
        var paymentActivityStatus = EftHandler.GetLinklyPaymentBySessionId(sessionId);
        return RespMessage<PayActivityStatusEnum>.Success(paymentActivityStatus);
    }
    
    [HttpGet]
    [ActionName("refund-status")]
    public ResponseMessage RefundStatus(string sessionId)
    {
        var paymentActivityStatus = EftHandler.GetLinklyPaymentBySessionId(sessionId);
        return RespMessage<PayActivityStatusEnum>.Success(paymentActivityStatus);
    }
    [HttpGet]
    [ActionName("get-last")]
    public ResponseMessage getLinklyLastTranscation(string sessionId,string machineID,int seq)
    {
        // Any value the handler returns is discarded; once the call returns without throwing, the
        // reply is always success with true.
        EftHandler.getLinklyLastTranscation(sessionId,machineID,seq);
        return RespMessage<object>.Success(true);
    }
    [HttpGet("{machineId}/{sessionId}")]
    [ActionName("sign-bill")]
    public ResponseMessage SignBill(string machineId, string sessionId)
    {
        return EftHandler.GetSignBill(machineId, sessionId);
    }
    
    [HttpGet]
    [ActionName("last-display")]
    public ResponseMessage GetLastDisplay(string sessionId)
    {
        return EftHandler.GetLastDisplay(sessionId);
    }
    

}
