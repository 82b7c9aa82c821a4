/*
 * Gives IngredientsInfo entities the generic BaseService operations over
 * IIngredientsInfoRepository and adds no members of its own.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class IngredientsInfoService:BaseService<IngredientsInfo,IIngredientsInfoRepository>,IIngredientsInfoService
    {
        
    }
}
