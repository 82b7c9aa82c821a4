using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for the sub-menu detail rows of each set item.
    /// </summary>
    public interface ISubmenuLinkDetailService : IBaseService<SubmenuLinkDetail>
    {
    }
}
