/*
 * Reads relations between a menu item and its linked or related item codes, stored with a BuzId
 * column; one query lists all relations recorded for a given item.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Dapper;
using System.Collections.Generic;

namespace Ralvario.Quokka.Product.Repository
{
    public class MenuItemRelationRepository:BaseRepository<MenuItemRelation>,IMenuItemRelationRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId","ItemCode","LinkItemCode","RelateItemCode"};
        }

        public IEnumerable<MenuItemRelation> ListMenuItemRelations(string itemCode)
        {
            using (var context = GetDbConnection())
            {
                // Matches on ItemCode only, so rows where the item appears as LinkItemCode or
                // RelateItemCode are not returned.
                var sql = $"select {GetColumns()} from {GetTableName()} where ItemCode =@ItemCode {GetMerSqlCon()}";
                return context.Query<MenuItemRelation>(sql,new {ItemCode= itemCode});
            }
        }
    }
}
