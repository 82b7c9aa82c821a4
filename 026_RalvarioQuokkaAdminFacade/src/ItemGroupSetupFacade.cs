/*
 * Item group setup that keeps menu items consistent with their group: a rename is pushed to the
 * menu items that carry the old name, and a group still used by any menu item cannot be deleted.
 */
using Ninject;
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class ItemGroupSetupFacade : BaseSetupFacade<IItemGroupService, ItemGroupDTO, ItemGroup>, ISetupFacade<ItemGroupDTO>
    {
        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        public override BooleanResult Update(ItemGroupDTO setupDTO, string entityKey, string parentId = null)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                BooleanResult booleanResult = base.Update(setupDTO, entityKey, true, parentId);
                // The rename check runs only after a successful base update, and it ignores case,
                // so changing only the case of a name, such as "drinks" to "Drinks", is not pushed
                // to menu items.
                if (booleanResult.Result && !entityKey.Equals(setupDTO.GroupName, StringComparison.OrdinalIgnoreCase)) {
                    this.MenuItemService.UpdateItemGroupName(entityKey, setupDTO.GroupName);
                }

                unitOfWork.Complete();
                return booleanResult;
            }
        }

        public override BooleanResult DeleteEntity(ItemGroup itemGroup)
        {
            // Throws instead of returning a failed result, so the base delete is never reached
            // while references remain.
            if (this.MenuItemService.CountItemByItemGroup(itemGroup.GroupName) != 0)
            {
                throw new MessageException("This item can not be delete that is used for menu item database.");
            }
            return base.DeleteEntity(itemGroup);
        }
    }
}
