/*
 * Serves daily report requests through an injected ReportFacade. For emailing, it first builds the
 * report from the command's fields and then hands both the command and the report to the facade's
 * send step.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Request;

namespace Ralvario.Quokka.Handler;

public class ReportHandler : IRequestHandler
{
    [Inject]
    public ReportFacade ReportFacade { get; set; }

    public RespMessage<DailyReportDTO> GetDailyReport(DaiyReportReq reportReq)
    {
        return RespMessage<DailyReportDTO>.Success(ReportFacade.GetDailyReport(reportReq));
    }

    /// <summary>
    /// Copies matching simple properties from the command into a fresh DaiyReportReq, builds the
    /// report with it, then sends that report. A failed send comes back as a BooleanResult carrying
    /// the facade message instead of an exception.
    /// </summary>
    public BooleanResult SendReportEmail(SendDailyReportEmailCommand command)
    {
        var reportReq = new DaiyReportReq();
        command.CopySimplePropeties<SendDailyReportEmailCommand, DaiyReportReq>(reportReq);
        var dailyReportDTO = ReportFacade.GetDailyReport(reportReq);
        var resp = ReportFacade.SendReportEmail(command, dailyReportDTO);
        return BooleanResult.Value(resp.isSuccess(), resp.Message);
    }
}
