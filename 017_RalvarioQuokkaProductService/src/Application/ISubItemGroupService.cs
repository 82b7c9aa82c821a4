using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for instruction sub groups.
    /// </summary>
    public interface ISubItemGroupService : IBaseService<SubItemGroup>
    {
    }
}
