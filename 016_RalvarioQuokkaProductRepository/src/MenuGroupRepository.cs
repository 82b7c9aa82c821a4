/*
 * Maps menu groups, each with a code, a description and flags for the sales channels it applies
 * to; only the column list is added to the base repository.
 */
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using Dapper;

namespace Ralvario.Quokka.Product.Repository
{
    public class MenuGroupRepository : BaseRepository<MenuGroup>, IMenuGroupRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Code","Description","ApplyToRalvarioTO","ApplyToKiosk","ApplyToOnline", "ApplyToQRCode"};
        }
    }
}
