/*
 * Routes Tyro terminal traffic under api/tyro to TyroHandler. This covers a refund attempt;
 * receipt, completion, pairing and report callbacks; reconciliation report lookups and printing;
 * and machine pairing queries. Each action forwards its arguments unchanged, except the receipt,
 * completion and pairing callbacks. Those first mark the request as coming from a cloud EFTPOS and
 * then delegate.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Payment.Service;
using Ralvario.Quokka.Payment.Service.Commands;

namespace Ralvario.Quokka.Api.Controllers
{
    [Route("api/tyro/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class TyroController : AbstractController
    {
        TyroHandler TyroHandler => StaticUtility.Kernel.Get<TyroHandler>();

        [HttpPost, ActionName("tryRefund")]
        public RespMessage<EftRefundResp> TryRefund([FromBody] EftRefundReq req)
        {
            return TyroHandler.TryRefund(req);
        }

        [HttpPost, ActionName("receiptCallback")]
        public RespMessage<bool> ReceiptCallback([FromBody] EftMerReceiptReq req)
        {
            // This assignment overrides any EFTPOSType the posted body carried, so the handler
            // always sees Cloud for this callback and the two below.
            req.EFTPOSType = EFTPOSTypeEnum.Cloud;
            return TyroHandler.ReceiptCallback(req);
        }

        [HttpPost, ActionName("completeCallback")]
        public ResponseMessage CompleteCallback([FromBody] EftTransactionActiveReq req)
        {
            req.EFTPOSType = EFTPOSTypeEnum.Cloud;
            return TyroHandler.CompleteCallback(req);
        }

        [HttpPost, ActionName("pairCallback")]
        public ResponseMessage PairCallback([FromBody] EftPairReq req)
        {
            req.EFTPOSType = EFTPOSTypeEnum.Cloud;
            return TyroHandler.PairCallback(req);
        }

        /// <summary>
        /// Unlike the three callbacks above, the report callback passes its request on without
        /// setting an EFTPOS type.
        /// </summary>
        [HttpPost, ActionName("reportCallback")]
        public ResponseMessage ReportCallback([FromBody] TyroReportReq req)
        {

            return TyroHandler.ReportCallback(req);
        }

        /// <summary>
        /// A reconciliation is identified by a date string, a merchant id and a terminal id. The
        /// same three values plus a reportType select a single report, returned as a string here or
        /// sent to a machine for printing below.
        /// </summary>
        [HttpGet, ActionName("listReport")]
        public RespMessage<IEnumerable<TyroReconcilTransactionDTO>> ListReconcilReport(string reconcilDate, int merId, int terminalId)
        {
            return TyroHandler.ListTyroReconcilReport(reconcilDate, merId, terminalId);
        }

        [HttpGet, ActionName("report")]
        public RespMessage<string> GetTyroReport(string reconcilDate, int merId, int terminalId, string reportType)
        {
            return TyroHandler.GetTyroReport(reconcilDate, merId, terminalId, reportType);
        }

        /// <summary>
        /// Although this is a POST, every argument binds from the query string, because all are
        /// simple types and none is marked FromBody.
        /// </summary>
        [HttpPost, ActionName("print-report")]
        public ResponseMessage PrintReport(string machineId, string reconcilDate, int merId, int terminalId, string reportType)
        {
            return TyroHandler.PrintReport(machineId, reconcilDate, merId, terminalId, reportType);
        }

        /// <summary>
        /// A machine pairing is looked up by machine id and sequence number, the same pair the
        /// WindCave pairing status uses.
        /// </summary>
        [HttpGet, ActionName("tyroMachine")]
        public RespMessage<TyroMachinePairResp> GetTyroMachine(string machineID, int seq)
        {
            return TyroHandler.GetTyroMachine(machineID, seq);

        }

        /// <summary>
        /// eftEnvironment is a plain int passed on as given; its meaning is left to the handler.
        /// </summary>
        [HttpGet, ActionName("listMachinePair")]
        public RespMessage<IEnumerable<TyroMachinePairSimpleResp>> ListTyroMachinePairs(int eftEnvironment)
        {
            return TyroHandler.ListTyroMachinePairs(eftEnvironment);

        }

    }
}
