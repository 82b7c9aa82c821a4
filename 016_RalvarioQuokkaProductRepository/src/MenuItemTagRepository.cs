/*
 * Reads the links between menu items and item tags (ItemTagCode, ItemCode, OrderIndex) with Dapper
 * over the base repository's table and column list. Each query opens and disposes its own
 * connection.
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class MenuItemTagRepository : BaseRepository<MenuItemTag>, IMenuItemTagRepository
    {
        public override string[] ListColumns()
        {
            return new []
            {
                "ItemTagCode",
                "ItemCode",
                "OrderIndex"
            };
        }
        
        public IEnumerable<MenuItemTag> ListByItemCode(string itemCode)
        {
            using (var conn = GetDbConnection())
            {
                // An item's tags come back in OrderIndex order, and an unknown code gives an empty
                // sequence.
                return conn.Query<MenuItemTag>($"select {GetColumns()} from {GetTableName()} where ItemCode = @itemCode ORDER BY OrderIndex", new
                {
                    itemCode = itemCode
                });
            }
        }

        public IEnumerable<MenuItemTag> ListByItemTagCode(string itemTagCode)
        {
            using (var conn = GetDbConnection())
            {
                // Lists every item linked to one tag. There is no ORDER BY, so the order of the
                // rows is not fixed.
                return conn.Query<MenuItemTag>($"select {GetColumns()} from {GetTableName()} where ItemTagCode = @itemTagCode", new
                {
                    itemTagCode = itemTagCode
                });
            }
        }
    }
}
