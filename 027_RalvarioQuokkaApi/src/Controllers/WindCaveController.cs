/*
 * Queries payment terminal state under api/windcave through EftHandler. It covers pairing status
 * for a machine and sequence number, purchase and refund status by session, a last-transaction
 * request, the signature bill, and the last display. Purchase and refund status use the same
 * session lookup and return the status enum wrapped as a success.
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
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Payment.Service;

namespace Ralvario.Quokka.Api.Controllers
{
    [Route("api/windcave/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class WindCaveController : AbstractController
    {
        EftHandler EftHandler => StaticUtility.Kernel.Get<EftHandler>();

        [HttpGet, ActionName("paired-status")]
        public RespMessage<Facade.Payment.Mx51.LinklyRespDTO> PairedStatus(string machineID, int seq)
        {
            return EftHandler.GetWindcavePairedStatus(machineID, seq);
        }

        [HttpGet, ActionName("purchase-status")]
        public RespMessage<Ralvario.Quokka.Payment.Service.Domain.Enums.PayActivityStatusEnum> PurchaseStatus(string sessionId)
        {
            // The status is wrapped with Success whatever its value, so callers read the payment
            // state from the enum, not from the success flag.
            var status = EftHandler.GetLinklyPaymentBySessionId(sessionId);
            return RespMessage<Ralvario.Quokka.Payment.Service.Domain.Enums.PayActivityStatusEnum>.Success(status);
        }

        [HttpGet, ActionName("refund-status")]
        public ResponseMessage RefundStatus(string sessionId)
        {
            // The same lookup as purchase-status, and its result is returned the same way; only
            // the route differs.
            var status = EftHandler.GetLinklyPaymentBySessionId(sessionId);
            return RespMessage<Ralvario.Quokka.Payment.Service.Domain.Enums.PayActivityStatusEnum>.Success(status);
        }

        [HttpGet, ActionName("get-last")]
        public ResponseMessage getLinklyLastTranscation(string sessionId, string machineID, int seq)
        {
            // The handler's result is not inspected: unless it throws, the response is always
            // Success(true).
            EftHandler.getLinklyLastTranscation(sessionId, machineID, seq);
            return RespMessage<object>.Success(true);
        }

        /// <summary>
        /// The action template is appended to the controller route, giving
        /// api/windcave/sign-bill/{machineId}/{sessionId}. Both values therefore come from the
        /// path, not the query.
        /// </summary>
        [HttpGet("{machineId}/{sessionId}"), ActionName("sign-bill")]
        public ResponseMessage SignBill(string machineId, string sessionId)
        {
            return EftHandler.GetSignBill(machineId, sessionId);
        }

        [HttpGet, ActionName("last-display")]
        public ResponseMessage GetLastDisplay(string sessionId)
        {
            return EftHandler.GetLastDisplay(sessionId);
        }
    }
}
