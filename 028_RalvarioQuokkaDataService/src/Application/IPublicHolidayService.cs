using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Public holidays; the shared base service operations are all it needs.
/// </summary>
public interface IPublicHolidayService : IBaseService<PublicHoliday>
{
}
