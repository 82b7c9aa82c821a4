/*
 * Service contract for MenuItemTag links that can be queried from either side, by item code or by
 * item-tag code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IMenuItemTagService : IBaseService<MenuItemTag>
	{
        IEnumerable<MenuItemTag> ListByItemCode(string itemCode);
        IEnumerable<MenuItemTag> ListByItemTagCode(string itemTagCode);

        /// <summary>
        /// Deletes one link passed as an entity and reports the outcome as a bool.
        /// </summary>
        bool DeleteEntity(MenuItemTag menuItemTag);
    }
}
