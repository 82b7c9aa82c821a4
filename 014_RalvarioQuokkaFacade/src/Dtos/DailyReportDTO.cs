/*
 * Reuses the daily report entity unchanged under a facade type name.
 */
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class DailyReportDTO : Ralvario.Quokka.Query.Service.Domain.Entity.DailyReport
    {
    }
}
