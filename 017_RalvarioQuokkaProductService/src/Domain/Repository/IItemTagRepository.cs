/*
 * Repository contract for ItemTag that adds a lookup by a list of codes to the base repository
 * members.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface IItemTagRepository : IBaseRepository<ItemTag>
    {
        IEnumerable<ItemTag> ListByCodes(List<string> codes);
    }
}
