/*
 * Adds one query to the generic item tag service. ListByCodes passes the code list to the injected
 * IItemTagRepository property rather than to the base class repository.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class ItemTagService : BaseService<ItemTag, IItemTagRepository>, IItemTagService
    {
        [Inject]
        public IItemTagRepository ItemTagRepository { get; set; }

        public IEnumerable<ItemTag> ListByCodes(List<string> codes)
        {
            return ItemTagRepository.ListByCodes(codes);
        }
    }
}
