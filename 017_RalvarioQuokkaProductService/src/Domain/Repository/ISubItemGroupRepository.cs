using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for instruction sub groups.
    /// </summary>
    public interface ISubItemGroupRepository : IBaseRepository<SubItemGroup>
    {
    }
}
