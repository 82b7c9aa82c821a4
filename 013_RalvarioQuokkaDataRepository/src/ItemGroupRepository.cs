/*
 * Maps item groups onto a single GroupName column and relies on BaseRepository for every
 * operation.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class ItemGroupRepository : BaseRepository<ItemGroup>, IItemGroupRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "GroupName"
            };
        }
    }

}
