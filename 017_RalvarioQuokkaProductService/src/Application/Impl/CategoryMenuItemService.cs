/*
 * Links menu items to categories through rows keyed by category name plus item code, and passes
 * reads straight to ICategoryMenuItemRepository. Changing a row's order index or category removes
 * the stored row and adds the edited entity back. Each of those repository calls goes out on its
 * own, with no UnitOfWork around them.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Ninject;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class CategoryMenuItemService:BaseService<CategoryMenuItem,ICategoryMenuItemRepository>, ICategoryMenuItemService
    {
        public CategoryMenuItem GetCategoryMenuItem(string category, string itemCode)
        {
            return this.GetRepository().GetCategoryMenuItem(category, itemCode);
        }

        public IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode)
        {
            return this.GetRepository().CategoryMenuItems(itemCode);
        }

        public void UpdateOrderIndex(string category, string itemCode,int index)
        {
            // Nothing happens when no link exists for this category and item code.
            var categoryMenuItem = this.GetRepository().GetCategoryMenuItem(category, itemCode);
            if (categoryMenuItem != null)
            {
                categoryMenuItem.OrderIndex = index;
                // The order index is not written with an update call. The row is deleted under its
                // category and item code, and the edited entity is added back, with no UnitOfWork
                // around the two calls.
                this.GetRepository().RemoveById(category, categoryMenuItem.ItemCode);
                this.GetRepository().Add(categoryMenuItem);
            }
        }

        public IEnumerable<CategoryMenuItem> ListByCateogry(string cateogry)
        {
            return this.GetRepository().ListByCateogry(cateogry);
        }

        public IEnumerable<CategoryMenuItem> ListByCateogries(List<string> cateogryList)
        {
            return this.GetRepository().ListByCateogries(cateogryList);
        }

        /// <summary>
        /// Moves every link from oldCategory to newCateogry. Each link is removed under its old key
        /// and then re-added under the new one, unless newCateogry already links that item.
        /// There is no transaction, so a failure partway
        /// through leaves the links split across the two categories.
        /// </summary>
        public void UpdateCategory(string oldCategory,string newCateogry)
        {
            var list = this.GetRepository().ListByCateogry(oldCategory);
            // A null or empty list means there are no links to move, and the method returns
            // without doing anything.
            if (list != null && list.Count() > 0)
            {
                foreach (var item in list)
                {
                    // The new category is set on the entity before the remove, and the remove
                    // still uses oldCategory as its key, so the later Add stores the entity under
                    // newCateogry.
                    item.Category = newCateogry;
                    this.GetRepository().RemoveById(oldCategory,item.ItemCode);
                    if (this.GetRepository().GetCategoryMenuItem(newCateogry, item.ItemCode) == null)
                        this.GetRepository().Add(item);
                }
            }
        }

        /// <summary>
        /// Hands the caller's connection on to the repository so the lookup runs on it.
        /// </summary>
        public CategoryMenuItem GetCategoryMenuItem(string category, string itemCode, IDbConnection cn)
        {
            return this.GetRepository().GetCategoryMenuItem(category, itemCode, cn);
        }
    }
}
