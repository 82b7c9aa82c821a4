/*
 * Exposes the inherited BaseService operations for PublicHoliday entities through
 * IPublicHolidayService and adds no members of its own.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class PublicHolidayService : BaseService<PublicHoliday, IPublicHolidayRepository>, IPublicHolidayService
    {
    }
}
