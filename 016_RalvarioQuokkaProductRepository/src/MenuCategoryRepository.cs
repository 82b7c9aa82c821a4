/*
 * Queries and updates menu categories, the rows carrying display settings, menu visibility flags,
 * choice limits, course and accounting codes. Group membership lives in the MenuGroupLinkCategory
 * table, so group lookups join on A.Code = B.CategoryCode and apply GetMerSqlCon() to each alias,
 * while the item lookup joins the categorymenuitem table on category name. Every list is sorted by
 * OrderIndex except ListByAccountCode. Updates go through the base UpdatePartialById and
 * UpdatePartialByIds helpers, one named column each.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Dapper;
using System.Data;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Config;
using System.Linq;
using System.Collections.Generic;

namespace Ralvario.Quokka.Product.Repository
{
    public class MenuCategoryRepository : BaseRepository<MenuCategory>, IMenuCategoryRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Code","ButtonColor","FontColor","OrderIndex","ShowOnMainMenu","ShowOnPOSMenu",
            "Category","FontName","FontSize","FontBold","FontItalic","FontUnderline","FontStrikeout","Category1",
            "ButtonColor1","FontName1","FontColor1","FontSize1","FontBold1","FontItalic1","FontUnderline1","FontStrikeout1",
            "ShowOnPhoneOrderMenu","Category2", "Category3","Enable","Notes","ShowOnSelfOrderMenu","OnlineOrderCategory",
            "CourseCode","ShowOnDineInMenu","ShowOnTakeawayMenu","ShowOnQuickSaleMenu","ShowOnDeliveryMenu","ShowOnPickupMenu",
            "MinimumChoiceQty","MaximumChoiceQty","OnlineStatus","QRCodeStatus","BorderColor","OnlineDisplayName1","OnlineDisplayName2",
            "XeroAccountCode","XeroAccountId"};
        }

        /// <summary>
        /// Counts rows of the category and link join, which is the number of categories linked to
        /// the group; a category linked twice to the same group would be counted twice.
        /// </summary>
        public int CountItemByGroup(string groupCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select count(*) from {GetTableName()} A, MenuGroupLinkCategory B where A.Code = B.CategoryCode and B.MenuGroupCode=@MenuGroupCode {GetMerSqlCon("A")} {GetMerSqlCon("B")}";

                return context.Query<int>(sql, new { MenuGroupCode = groupCode }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the categories linked to the group in OrderIndex order; ListByGroupCode runs the
        /// identical statement.
        /// </summary>
        public IEnumerable<MenuCategory> ListByGroup(string menuGroupCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns("A")} from {GetTableName()} A, MenuGroupLinkCategory B where A.Code = B.CategoryCode and B.MenuGroupCode=@MenuGroupCode {GetMerSqlCon("A")} {GetMerSqlCon("B")} ORDER BY A.OrderIndex";

                return context.Query<MenuCategory>(sql, new { MenuGroupCode = menuGroupCode });
            }
        }
        public IEnumerable<MenuCategory> ListByCategoryNames(IEnumerable<string> listCategory)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where Category IN @ListCategory {GetMerSqlCon()} ORDER BY OrderIndex";

                return context.Query<MenuCategory>(sql, new { ListCategory = listCategory });
            }
        }

        public MenuCategory GetMenuCategoryByName(string categoryName)
        {
            using (var context = GetDbConnection())
            {
                // The row limit is written per dialect, TOP 1 for SQL Server and LIMIT 1 for any
                // other configured database type; QueryFirstOrDefault returns null when no
                // category has the name.
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    var sql = $"select TOP 1 {GetColumns()} from {GetTableName()} where Category = @Category {GetMerSqlCon()} ";
                    return context.QueryFirstOrDefault<MenuCategory>(sql, new { Category = categoryName });
                }
                else
                {
                    var sql = $"select {GetColumns()} from {GetTableName()} where Category = @Category {GetMerSqlCon()} LIMIT 1";
                    return context.QueryFirstOrDefault<MenuCategory>(sql, new { Category = categoryName });
                }
            }
        }

        public int CountByCategory(string category)
        {
            using (var context = GetDbConnection())
            {
                // Counts categories by display name rather than code, which makes it usable to
                // test whether a name is already taken.
                var sql = $"select count(*) from {GetTableName()} where Category=@Category {GetMerSqlCon()}";

                return context.Query<int>(sql, new { Category = category }).FirstOrDefault();
            }
        }

        public IEnumerable<MenuCategory> ListByCourseCode(string courseCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where CourseCode=@CourseCode {GetMerSqlCon()} ORDER BY OrderIndex";

                return context.Query<MenuCategory>(sql, new { CourseCode = courseCode });
            }
        }

        public IEnumerable<MenuCategory> ListByGroupCode(string groupCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns("A")} from {GetTableName()} A, MenuGroupLinkCategory B where A.Code = B.CategoryCode and B.MenuGroupCode=@MenuGroupCode {GetMerSqlCon("A")} {GetMerSqlCon("B")} ORDER BY A.OrderIndex";

                return context.Query<MenuCategory>(sql, new { MenuGroupCode = groupCode });
            }
        }

        /// <summary>
        /// Writes one MenuGroupCode value to every category whose id is in categoryCodes, through
        /// the base partial update limited to that single column.
        /// </summary>
        public void UpdateMenuGroupCode(IEnumerable<string> categoryCodes, string newGroupCode)
        {
            UpdatePartialByIds(categoryCodes, new[] { "MenuGroupCode"}, new { MenuGroupCode = newGroupCode });
        }

        /// <summary>
        /// Only the OrderIndex column of the one category is written; other columns keep their
        /// stored values.
        /// </summary>
        public void UpdateMenuCaregoryOrderIndex(string categoryCode, int orderIndex)
        {
            UpdatePartialById(categoryCode, new[] { "OrderIndex" }, new { OrderIndex = orderIndex});
        }

        public void UpdateMenuCategoryCourse(IEnumerable<string> listCategoryCode, string courseCode)
        {
            UpdatePartialByIds(listCategoryCode, new[] { "CourseCode" }, new { CourseCode = courseCode });
        }

        public IEnumerable<MenuCategory> ListByCategoryCodes(IEnumerable<string> categoryCodes)
        {
            using (var context = GetDbConnection())
            {
                // Null codes are dropped and the sequence is made into an array, so Dapper expands
                // a fixed set of values into the IN list; for example {"A", null, "B"} becomes two
                // parameters.
                categoryCodes = categoryCodes.Where(x => x != null);
                var sql = $"select {GetColumns()} from {GetTableName()} where Code in @CategoryCodes {GetMerSqlCon()} ORDER BY OrderIndex";

                return context.Query<MenuCategory>(sql, new { CategoryCodes = categoryCodes.ToArray() });
            }
        }

        public IEnumerable<MenuCategory> ListByItemCode(string itemCode)
        {
            using (var context = GetDbConnection())
            {
                // Uses the literal table names Category and categorymenuitem and joins on the
                // category name, not the code, so a category reaches an item through its Category
                // text.
                var sql = $@"select {GetColumns("A")} from Category A, categorymenuitem B where A.Category=B.Category
                    AND B.ItemCode = @ItemCode {GetMerSqlCon("A")} {GetMerSqlCon("B")} ORDER BY A.OrderIndex";

                return context.Query<MenuCategory>(sql, new { ItemCode = itemCode });
            }
        }


        public IEnumerable<MenuCategory> ListMustChoiceCategory()
        {
            using (var context = GetDbConnection())
            {
                // A category qualifies when its maximum is above zero and its minimum is not
                // negative, so min 0 with max 2 qualifies while min 1 with max 0 does not.
                var sql = $"select {GetColumns()} from {GetTableName()} where MinimumChoiceQty >= 0 and MaximumChoiceQty>0 {GetMerSqlCon()} ORDER BY OrderIndex";

                return context.Query<MenuCategory>(sql);
            }
        }

        public IEnumerable<MenuCategory> ListAllWithGroupCode()
        {
            using (var context = GetDbConnection())
            {
                // B.MenuGroupCode is selected beside the category columns so Dapper can set a
                // property of that name; a category linked to two groups comes back twice, once
                // per group.
                var sql = $"select {GetColumns("A")},B.MenuGroupCode from {GetTableName()} A, MenuGroupLinkCategory B where A.Code = B.CategoryCode {GetMerSqlCon("A")} {GetMerSqlCon("B")} ORDER BY A.OrderIndex";

                return context.Query<MenuCategory>(sql);
            }
        }

        public IEnumerable<MenuCategory> ListByAccountCode(string xeroAccountCode)
        {
            using (var context = GetDbConnection())
            {
                // SELECT * returns every column of the table rather than only the ListColumns set,
                // and the rows are not ordered.
                var sql = $"SELECT * FROM {GetTableName()} WHERE XeroAccountCode = @XeroAccountCode {GetMerSqlCon()}";

                return context.Query<MenuCategory>(sql, new { XeroAccountCode = xeroAccountCode });
            }
        }
    }
}
