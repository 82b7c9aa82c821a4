/*
 * Repository contract for MenuItemRelation with one query that lists the relations for a single
 * item code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface IMenuItemRelationRepository : IBaseRepository<MenuItemRelation>
	{
        IEnumerable<MenuItemRelation> ListMenuItemRelations(string itemCode);
	}
}
