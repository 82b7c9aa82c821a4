/*
 * Manages links between menu groups and categories, keyed by group code plus category code, and
 * passes queries and deletes straight to IMenuGroupLinkCategoryRepository.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuGroupLinkCategoryService : BaseService<MenuGroupLinkCategory, IMenuGroupLinkCategoryRepository>, IMenuGroupLinkCategoryService
    {
        public IEnumerable<MenuGroupLinkCategory> ListMenuGroup(string categoryCode)
        {
            return this.GetRepository().ListMenuGroup(categoryCode);
        }

        public void DeleteByCategoryCode(string menuGroupCode, string categoryCode)
        {
            this.GetRepository().DeleteByCategoryCode(menuGroupCode, categoryCode);
        }


        public IEnumerable<MenuGroupLinkCategory> ListMenuGroupByGroupCode(string groupCode)
        {
            return this.GetRepository().ListMenuGroupByGroupCode(groupCode);
        }

        public void UpdateOrderIndex(string group, string category, int index)
        {
            // Fetches the link by both keys, sets OrderIndex, and writes it back with UpdateById
            // under the same keys; nothing happens when no link is found. Unlike
            // CategoryMenuItemService.UpdateOrderIndex, the row is updated in place rather than
            // removed and re-added.
            var menuGroupLinkCategory = this.GetRepository().GetById(group, category);
            if (menuGroupLinkCategory != null)
            {
                menuGroupLinkCategory.OrderIndex = index;
                this.GetRepository().UpdateById(menuGroupLinkCategory, group, category);
            }
        }
    }
}
