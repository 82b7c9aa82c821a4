/*
 * Exposes anonymous HTTP endpoints under api/eft/{action} for EFT commands, refunds, transaction
 * retries and overrides, callbacks, receipt reprints, history and logs. Every action except
 * eftCommand forwards its request to EftHandler and returns that handler's response unchanged.
 * eftCommand goes to SignalEftHandler instead. Several actions first rewrite a sequence number of
 * 0 to 1. The controller keeps no state of its own, and both handlers come from the shared Ninject
 * kernel.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Payment.Service.Domain;

using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Api.Controllers;

[Route("api/eft/[action]")]
[ApiController]
[AllowAnonymous]
public class EftController: AbstractController
{
    
    /// <summary>
    /// Each access to this property, and to SignalEftHandler below, asks the static Ninject kernel
    /// for the handler; whether that gives a new or a shared instance depends on the kernel's
    /// bindings.
    /// </summary>
    private EftHandler EftHandler => StaticUtility.Kernel.Get<EftHandler>();
    private SignalEftHandler SignalEftHandler => StaticUtility.Kernel.Get<SignalEftHandler>();
    [HttpPost]
    [ActionName("eftCommand")]
    public async Task<ResponseMessage> EftCommand([FromBody] EftCommandRequest commandRequest)
    {
        // Because the call is awaited, an exception from the handler propagates in place of the
        // reply; otherwise the reply is a fixed true that carries nothing back from the handler.
        await SignalEftHandler.HandleSingalRMessage(commandRequest);
        
        return ResponseMessage.BoolMessage(true);
    }
    [HttpPost]
    [ActionName("tryRefund")]
    public RespMessage<EftRefundResp> TryRefund([FromBody] EftRefundReq req) => EftHandler.TryRefund(req);

    [HttpPost("{transactionId}")]
    [ActionName("retryTransaction")]
    public RespMessage<string> retryTransaction(string transactionId)
    {
        return EftHandler.RetryTransaction(transactionId);
    }
    [HttpPost]
    [ActionName("overrideTransaction")]
    public ResponseMessage OverrideTransaction([FromBody] EftTransOverrideReq req)
    {
        return EftHandler.OverrideTransaction(req);
    }
    [HttpPost]
    [ActionName("completeCallback")]
    public ResponseMessage CompleteCallback([FromBody] EftTransactionActiveReq req)
    {
        // A missing Seq binds as 0 and is rewritten to 1, so a callback without it is handled as
        // sequence 1, while a Seq of 3 passes through unchanged.
        if (req.Seq == 0)
            req.Seq = 1;
        return EftHandler.CompleteCallback(req);
    }
    [HttpPost]
    [ActionName("pairCallback")]
    public ResponseMessage PairCallback([FromBody] EftPairReq req)
    {
        if (req.Seq == 0)
            req.Seq = 1;
        return EftHandler.PairCallback(req);
    }
    [HttpPost]
    [ActionName("signPrintCallback")]
    public ResponseMessage SignPrintCallback([FromBody] EftSignReq req)
    {
        return EftHandler.SignPrintCallback(req);
    }
    
    [HttpPost]
    [ActionName("settlementCallback")]
    public ResponseMessage SettlementCallback([FromBody] EftSettlementReq req)
    {
        return EftHandler.SettlementCallback(req);
    }
    [HttpPost]
    [ActionName("settlementPrintCallback")]
    public ResponseMessage SettlementPrintCallback([FromBody]EftSettlementPrintReq req)
    {
        // A null body or a blank merchant receipt is acknowledged as success without reaching the
        // handler, so the Seq rewrite below applies only to receipts with content.
        if(req==null || string.IsNullOrWhiteSpace(req.MerchantReceipt))
        {
            return ResponseMessage.BoolMessage(true);
        }
        else
        {
            if (req.Seq == 0)
                req.Seq = 1;
            return EftHandler.SettlementPrintCallback(req);
        }
    }
    [HttpGet]
    [ActionName("eftMachine")]
    public RespMessage<object> GetEftMachine(string machineID, int seq)
    {
        // seq comes from the query string and is 0 when absent, which is mapped to 1 before the
        // lookup.
        if (seq == 0)
            seq = 1;
        return EftHandler.GetWestpacMachine(machineID, seq);
    }
    [HttpPost]
    [ActionName("eftLinklyReprint")]
    public  ResponseMessage GetLinklyReprint([FromBody] EftReprintReceiptRequest req)
    {
        return  EftHandler.GetLinklyReprint(req);
    }
    /// <summary>
    /// The path is api/eft/history/{machineId}/{date}/{Seq}; unlike the callbacks, Seq is not
    /// rewritten here, so a 0 reaches the handler as 0.
    /// </summary>
    [HttpGet("{machineId}/{date}/{Seq}")]
    [ActionName("history")]
    public RespMessage<IEnumerable<EftTransactionActiveResp>> History(string machineId, string date, int Seq)
    {
        return  EftHandler.ListTransactionDataByDate(machineId, date,Seq);
    }


    [HttpPost("{transactionId}/{type}")]
    [ActionName("reprint")]
    public ResponseMessage ReprintReceipt(string transactionId, int type)
    {
        return EftHandler.ReprintReceipt(transactionId, type);
    }

    [HttpPost]
    [ActionName("reprintwindcave")]
    public RespMessage<string> WindCaveReprintReceipt([FromBody] EftReprintReceiptRequest req)
    {
        return EftHandler.WindCaveReprintReceipt(req);
    }
    [HttpPost]
    [ActionName("saveLog")]
    public ResponseMessage SaveLog([FromBody] EftLogReq req)
    {
        return EftHandler.SaveLog(req);
    }
    [HttpPost]
    [ActionName("try-connect")]
    public  ResponseMessage TryConnect([FromBody]EftConnectReq req)
    {
        return EftHandler.TryConnect(req);
    }
}
