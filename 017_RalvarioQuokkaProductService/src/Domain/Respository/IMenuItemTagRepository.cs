/*
 * Repository contract for MenuItemTag links, listed either by item code or by item-tag code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Domain.Respository
{
    public interface IMenuItemTagRepository : IBaseRepository<MenuItemTag>
	{
        IEnumerable<MenuItemTag> ListByItemCode(string itemCode);
        IEnumerable<MenuItemTag> ListByItemTagCode(string itemTagCode);
	}
}
