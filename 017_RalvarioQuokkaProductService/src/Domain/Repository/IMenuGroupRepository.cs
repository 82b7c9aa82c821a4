using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for menu groups.
    /// </summary>
    public interface IMenuGroupRepository : IBaseRepository<MenuGroup>
    {
    }
}
