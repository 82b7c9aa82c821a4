using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for menu groups.
    /// </summary>
    public interface IMenuGroupService : IBaseService<MenuGroup>
    {
    }
}
