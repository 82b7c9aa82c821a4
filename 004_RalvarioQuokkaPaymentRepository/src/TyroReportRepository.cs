/*
 * Supplies only the column list for stored Tyro reports; reading and writing come from the
 * inherited base repository.
 */
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Repository
{
    public class TyroReportRepository : BaseRepository<TyroReport>, ITyroReportRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "ReportCode", "MerID", "TerminalID", "ReconcilDate", "ReportType", "ReportFormat", "ReportData", "Result",
                "CreateAt"
            };
        }
    }
}
