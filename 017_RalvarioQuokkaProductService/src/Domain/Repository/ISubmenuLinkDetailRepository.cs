using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for the sub-menu detail rows of each set item.
    /// </summary>
    public interface ISubmenuLinkDetailRepository : IBaseRepository<SubmenuLinkDetail>
    {
    }
}
