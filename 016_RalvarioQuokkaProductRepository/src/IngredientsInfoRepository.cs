/*
 * Maps IngredientsInfo rows, an item code and its ingredient text, adding only the column list to
 * the base repository's operations.
 */
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    public class IngredientsInfoRepository:BaseRepository<IngredientsInfo>,IIngredientsInfoRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ItemCode", "Ingredients" };
        }
    }
}
