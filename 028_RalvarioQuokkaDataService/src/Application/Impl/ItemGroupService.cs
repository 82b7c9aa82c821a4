/*
 * Application service for ItemGroup entities; all behaviour comes from BaseService over
 * IItemGroupRepository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class ItemGroupService : BaseService<ItemGroup, IItemGroupRepository>, IItemGroupService
    {
    }
}
