/*
 * Maintains the links between menu groups and categories, each row pairing a MenuGroupCode with a
 * CategoryCode plus an order index. Links can be listed from either side and are deleted one pair
 * at a time. Unlike the other repositories here, these statements add no GetMerSqlCon() condition.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Dapper;
using System.Collections.Generic;

namespace Ralvario.Quokka.Product.Repository
{
    public class MenuGroupLinkCategoryRepository:BaseRepository<MenuGroupLinkCategory>,IMenuGroupLinkCategoryRepository
    {
        public void DeleteByCategoryCode(string menuGroupCode, string categoryCode)
        {
            // The entity doubles as the parameter object: Dapper binds @MenuGroupCode and
            // @CategoryCode from its properties of the same names.
            var model =new MenuGroupLinkCategory();
            model.MenuGroupCode = menuGroupCode;
            model.CategoryCode = categoryCode;
            using (var context = GetDbConnection())
            {
                var sql = $"Delete from {GetTableName()} where MenuGroupCode=@MenuGroupCode and CategoryCode=@CategoryCode ";
                context.Execute(sql, model);
            }
        }

        public override string[] ListColumns()
        {
            return new string[] {"MenuGroupCode","CategoryCode","OrderIndex","CreatedAt","UpdatedAt"};
        }

        /// <summary>
        /// Lists every group link of one category, so a category placed in several groups yields
        /// one row per group.
        /// </summary>
        public IEnumerable<MenuGroupLinkCategory> ListMenuGroup(string categoryCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where CategoryCode= @CategoryCode";

                return context.Query<MenuGroupLinkCategory>(sql, new { CategoryCode = categoryCode});
            }
        }

        public IEnumerable<MenuGroupLinkCategory> ListMenuGroupByGroupCode(string groupCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where MenuGroupCode= @MenuGroupCode";

                return context.Query<MenuGroupLinkCategory>(sql, new { MenuGroupCode = groupCode });
            }
        }
    }
}
