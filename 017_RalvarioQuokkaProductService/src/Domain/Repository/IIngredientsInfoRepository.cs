using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for the ingredients text of each menu item.
    /// </summary>
    public interface IIngredientsInfoRepository : IBaseRepository<IngredientsInfo>
    {
    }
}
