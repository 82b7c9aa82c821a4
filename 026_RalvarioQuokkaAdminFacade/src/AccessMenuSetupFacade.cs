/*
 * Admin facade over access-menu staff records, built on BaseSetupFacade, so the access-menu
 * service is resolved through GetService on each call. Menus come from the injected MenuService
 * instead. Entities are turned into DTOs with EntityUtils. Removal and updates both identify the
 * record by staff name.
 */
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using System.Collections.Generic;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class AccessMenuSetupFacade : BaseSetupFacade<IAccessMenuService, AccessUserInfoDTO, AccessMenu>, ISetupFacade<AccessUserInfoDTO>
    {
        [Inject]
        public IMenuService MenuService { get; set; }

        public IEnumerable<MenuDTO> ListMenu()
        {
            return EntityUtils.MapperList<Menu, MenuDTO>(this.MenuService.ListAll());
        }

        /// <summary>
        /// Builds an entity that has only StaffName set and passes it to RemoveById. No lookup
        /// happens first, so a name with no record is not detected here.
        /// </summary>
        public void RemoveStaff(string staffName)
        {
            var person = new AccessMenu()
            {
                StaffName = staffName
            };
            base.GetService().RemoveById(person);
            return;
        }

        public AccessMenuDTO GetAccessMenu(string staffName)
        {
            return EntityUtils.Mapper<AccessMenu, AccessMenuDTO>(base.GetService().GetById(staffName));
        }

        /// <summary>
        /// The old staff name is used both to load the current entity and as the key for
        /// UpdateById. The DTO's simple properties are copied onto that loaded entity before
        /// saving.
        /// </summary>
        public void UpdateAccessMenuRight(AccessMenuDTO accessMenuDTO, string oldStaffName)
        {
            var entity = base.GetService().GetById(oldStaffName);
            var updateEntity = EntityUtils.CopySimplePropeties<AccessMenuDTO, AccessMenu>(accessMenuDTO, entity);
            base.GetService().UpdateById(updateEntity, oldStaffName);
        }
    }
}
