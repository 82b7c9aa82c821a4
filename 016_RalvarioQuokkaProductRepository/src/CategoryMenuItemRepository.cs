/*
 * Reads the links between categories and menu items, keyed by category name and item code, through
 * Dapper queries built on the base repository's table name, column list and the extra condition
 * from GetMerSqlCon(). All methods but one open their own connection from GetDbConnection() and
 * dispose it before returning; the overload that takes an IDbConnection runs on the caller's
 * connection and leaves it open. Dapper's default buffered Query reads every row before the using
 * block closes the connection, so the returned sequences stay usable afterwards.
 */
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using System.Data;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System.Linq;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    public class CategoryMenuItemRepository : BaseRepository<CategoryMenuItem>, ICategoryMenuItemRepository
    {
        /// <summary>
        /// Columns declared to the base class; Dapper maps selected columns onto CategoryMenuItem
        /// properties by name, so each entry needs a property of the same name.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[] { "Category", "ItemCode", "OrderIndex", "CreatedAt", "UpdatedAt" };
        }

        public CategoryMenuItem GetCategoryMenuItem(string category, string itemCode)
        {
            using (var context = GetDbConnection())
            {
                // GetMerSqlCon() is spliced straight after the last predicate, so its text has to
                // be empty or begin with a connective such as AND for the statement to parse.
                var sql = $"select {GetColumns()} from {GetTableName()} where Category = @Category and ItemCode = @ItemCode {GetMerSqlCon()}";

                // FirstOrDefault yields null when no row matches the category and item pair.
                return context.Query<CategoryMenuItem>(sql, new { Category = category, ItemCode = itemCode }).FirstOrDefault();
            }
        }
        /// <summary>
        /// Same query as the overload above, but on a connection the caller owns, so it can run
        /// alongside the caller's other statements without opening another connection.
        /// </summary>
        public CategoryMenuItem GetCategoryMenuItem(string category, string itemCode,IDbConnection cn)
        {
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where Category = @Category and ItemCode = @ItemCode {GetMerSqlCon()}";

                return cn.Query<CategoryMenuItem>(sql, new { Category = category, ItemCode = itemCode }).FirstOrDefault();
            }
        }

        public IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where ItemCode = @ItemCode {GetMerSqlCon()}";

                return context.Query<CategoryMenuItem>(sql, new { ItemCode = itemCode });
            }
        }

        public IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode, IEnumerable<string> categoryNames)
        {
            using (var context = GetDbConnection())
            {
                // Dapper expands CategoryNames into one parameter per element, so two names become
                // two placeholders inside the IN list.
                var sql = $"select {GetColumns()} from {GetTableName()} where Category in @CategoryNames and ItemCode = @ItemCode {GetMerSqlCon()}";

                return context.Query<CategoryMenuItem>(sql, new { CategoryNames = categoryNames, ItemCode = itemCode });
            }
        }

        public IEnumerable<CategoryMenuItem> ListByCateogry(string cateogry)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where Category = @Category {GetMerSqlCon()}";

                return context.Query<CategoryMenuItem>(sql, new { Category = cateogry });
            }
        }

        public IEnumerable<CategoryMenuItem> ListByCateogries(List<string> cateogryList)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where Category in @Categories {GetMerSqlCon()}";

                return context.Query<CategoryMenuItem>(sql, new { Categories = cateogryList });
            }
        }

        public int CountByCategory(string category)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select count(*) from {GetTableName()} where Category = @Category {GetMerSqlCon()}";

                // count(*) always returns exactly one row, so FirstOrDefault gives the count
                // itself, 0 when the category has no items.
                return context.Query<int>(sql, new { Category = category }).FirstOrDefault();
            }
        }
    }


}
