/*
 * Exposes two POST endpoints under api/report. One returns a daily report DTO that ReportHandler
 * builds from the posted request. The other asks the handler to send the report by email and wraps
 * its bool result in a ResponseMessage.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Commands;

namespace Ralvario.Quokka.Api.Controllers
{
    [Route("api/report/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class ReportController : AbstractController
    {
        ReportHandler ReportHandler => StaticUtility.Kernel.Get<ReportHandler>();

        [HttpPost, ActionName("daily")]
        public RespMessage<Ralvario.Quokka.Facade.Dtos.DailyReportDTO> GetDailyReport([FromBody] Facade.Request.DaiyReportReq reportReq)
        {
            return ReportHandler.GetDailyReport(reportReq);
        }

        /// <summary>
        /// send report email
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpPost, ActionName("send-report-email")]
        public ResponseMessage SendOrderEmail(SendDailyReportEmailCommand command)
        {
            // command has no [FromBody], but ApiController binds complex types from the body, so
            // the posted JSON still fills it. BoolMessage wraps the handler's bool in the shared
            // ResponseMessage type.
            var result = ReportHandler.SendReportEmail(command);
            return ResponseMessage.BoolMessage(result);
        }

    }
}
