/*
 * Service contract for MenuItemRelation that lists one item's relations and updates them from a
 * list passed with the item code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IMenuItemRelationService : IBaseService<MenuItemRelation>
	{
        IEnumerable<MenuItemRelation> ListMenuItemRelations(string itemCode);
        void UpdateMenuItemRelations(string itemCode, IList<MenuItemRelation> menuItemRelations);
	}
}
