/*
 * Repository for PublicHoliday rows. Its only override names the two columns, Holiday and
 * Description; everything else comes from BaseRepository<PublicHoliday>.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class PublicHolidayRepository : BaseRepository<PublicHoliday>, IPublicHolidayRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Holiday", "Description" };
        }
    }
}
