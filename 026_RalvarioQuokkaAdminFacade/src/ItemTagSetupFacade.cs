/*
 * Item tag setup: updates run inside a unit of work, and deleting a tag first removes every
 * menu-item link that references its code, so a tag in use can still be deleted, unlike an item
 * group.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class ItemTagSetupFacade : BaseSetupFacade<IItemTagService, ItemTagDTO, ItemTag>, ISetupFacade<ItemTagDTO>
    {
        [Inject]
        public IMenuItemTagService MenuItemTagService { get; set; }

        public override BooleanResult Update(ItemTagDTO setupDTO, string entityKey, string parentId = null)
        {
            // The unit of work is completed here, as in the item group facade.
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                BooleanResult booleanResult = base.Update(setupDTO, entityKey, true, parentId);
                // Complete is reached only if the base update returns without throwing.
                unitOfWork.Complete();
            
                return booleanResult;
            }
        }

        public override BooleanResult DeleteEntity(ItemTag itemTag)
        {
            // The links are removed one at a time through the menu item tag service before the tag
            // itself is deleted. An empty or null list goes straight to deleting the tag.
            IEnumerable<MenuItemTag> listMenuItemTag = this.MenuItemTagService.ListByItemTagCode(itemTag.Code);

            if (listMenuItemTag != null && listMenuItemTag.Count() > 0) {
                foreach (MenuItemTag menuItemTag in listMenuItemTag) {
                    this.MenuItemTagService.DeleteEntity(menuItemTag);
                }
            }

            return base.DeleteEntity(itemTag);
        }
    }
}
