/*
 * Handles the links between menu items and item tags through an injected IMenuItemTagRepository
 * property rather than the base class repository.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuItemTagService : BaseService<MenuItemTag, IMenuItemTagRepository>, IMenuItemTagService
    {
        [Inject]
        public IMenuItemTagRepository MenuItemTagRepository { get; set; }

        public IEnumerable<MenuItemTag> ListByItemCode(string itemCode)
        {
            return MenuItemTagRepository.ListByItemCode(itemCode);
        }

        public IEnumerable<MenuItemTag> ListByItemTagCode(string itemTagCode)
        {
            return MenuItemTagRepository.ListByItemTagCode(itemTagCode);
        }

        public bool DeleteEntity(MenuItemTag menuItemTag)
        {
            // Deletes by the two key parts, tag code first and item code second, and returns the
            // repository's result. The other fields of menuItemTag are ignored.
            return MenuItemTagRepository.RemoveById(menuItemTag.ItemTagCode, menuItemTag.ItemCode);
        }
    }
}
