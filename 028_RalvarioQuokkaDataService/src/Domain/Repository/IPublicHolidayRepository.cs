using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for public holidays; the shared base operations are all it needs.
/// </summary>
public interface IPublicHolidayRepository : IBaseRepository<PublicHoliday>
{
}
