/*
 * Looks up item tags, with their two descriptions and colour, for a whole list of tag codes in one
 * query.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Dapper;

namespace Ralvario.Quokka.Product.Repository
{
    public class ItemTagRepository:BaseRepository<ItemTag>,IItemTagRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Code","Description1", "Description2","Color"};
        }

        public IEnumerable<ItemTag> ListByCodes(List<string> codes)
        {
            using (var context = GetDbConnection())
            {
                // The @codes placeholder binds by name to the codes property of the anonymous
                // object, and Dapper expands the list into the IN clause.
                var sql = $"select {GetColumns()} from {GetTableName()} where Code in @codes {GetMerSqlCon()}";

                return context.Query<ItemTag>(sql,new { codes = codes});
            }
        }
    }
}
