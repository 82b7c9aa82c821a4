/*
 * Repository contract for CategoryMenuItem rows that pair a category with an item code. Rows are
 * found by category and item, by item with an optional filter of category names, or by one or more
 * categories, and they can be counted per category.
 */
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface ICategoryMenuItemRepository : IBaseRepository<CategoryMenuItem>
	{
        CategoryMenuItem GetCategoryMenuItem(string category, string itemCode);
        IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode);
        IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode, IEnumerable<string> categoryNames);
        IEnumerable<CategoryMenuItem> ListByCateogry(string cateogry);
        IEnumerable<CategoryMenuItem> ListByCateogries(List<string> cateogryList);

        /// <summary>
        /// 查询指定类型的菜单数量
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        int CountByCategory(string category);
        /// <summary>
        /// Same lookup as the two-argument overload, but it runs on an IDbConnection that the
        /// caller supplies.
        /// </summary>
        CategoryMenuItem GetCategoryMenuItem(string category, string itemCode, IDbConnection cn);
    }
}
