/*
 * Admin setup facade for menu groups. It adds a reference listing, an update run in a unit of work
 * that also passes the group code to the category service, and a delete guarded by category links.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class MenuGroupSetupFacade : BaseSetupFacade<IMenuGroupService, MenuGroupDTO, MenuGroup>, ISetupFacade<MenuGroupDTO>
    {
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }
        [Inject]
        public IMenuGroupLinkCategoryService MenuGroupLinkCategoryService { get; set; }

        public IEnumerable<MenuGroupReferDTO> ListRefer()
        {
            return EntityUtils.MapperList<MenuGroup, MenuGroupReferDTO>(GetService().ListAll(false));
        }

        public override BooleanResult Update(MenuGroupDTO setupDTO, string entityKey, string parentId = null)
        {
            using (var uow = new UnitOfWork())
            {
                // The category service is called only after a successful base update, and only
                // when the key equals the submitted code ignoring case. The unit of work is
                // completed whether or not the update succeeded.
                var result = base.Update(setupDTO, entityKey, parentId);
                if (result.Result)
                {
                    if (entityKey.Equals(setupDTO.Code, StringComparison.OrdinalIgnoreCase))
                    {
                        MenuCategoryService.UpdateMenuGroupCode(entityKey, setupDTO.Code);
                    }
                }
                uow.Complete();
                return result;
            }
        }

        public override BooleanResult DeleteEntity(MenuGroup menuGroup)
        {
            // Deletion throws MessageException while any category link row names this group code.
            // With none, the base delete runs and its result is returned.
            var items = MenuGroupLinkCategoryService.ListMenuGroupByGroupCode(menuGroup.Code);
            if (items != null && items.Count() != 0)
            {
                throw new Common.MessageException("This item can not be delete that is used for category database.");
            }
            return base.DeleteEntity(menuGroup);
        }
    }
}
