using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for the ingredients text of each menu item.
    /// </summary>
    public interface IIngredientsInfoService : IBaseService<IngredientsInfo>
    {
    }
}
