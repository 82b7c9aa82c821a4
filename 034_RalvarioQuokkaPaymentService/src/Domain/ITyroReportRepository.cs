using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    /// <summary>
    /// Storage for Tyro daily reports, keyed by ReportCode with ReportType as the parent id; only
    /// the BaseRepository members are used.
    /// </summary>
    public interface ITyroReportRepository : IBaseRepository<TyroReport>
    {
    }
}
