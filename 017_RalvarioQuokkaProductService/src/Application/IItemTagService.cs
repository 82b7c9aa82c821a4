/*
 * Service contract for ItemTag that adds a lookup by a list of codes to the generic IBaseService
 * members.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IItemTagService : IBaseService<ItemTag>
    {
        IEnumerable<ItemTag> ListByCodes(List<string> codes);
    }
}
