/*
 * Declares the five columns of a sub-item group, a code and four names, for the base repository.
 * Nothing else is overridden, so all data access is inherited.
 */
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class SubItemGroupRepository :BaseRepository<SubItemGroup>, ISubItemGroupRepository
    {
        public override string[] ListColumns()
        {
            return new[]
            {
                "SubGroupCode",
                "SubGroupName1",
                "SubGroupName2",
                "SubGroupName3",
                "SubGroupName4"
            };
        }
    }
}
