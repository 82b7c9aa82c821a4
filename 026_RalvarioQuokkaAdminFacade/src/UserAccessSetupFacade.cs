/*
 * Admin facade for staff access records, where each access right is a property on `AccessMenu`.
 * The menu list decides which rights exist: a right is shown only when a menu's `FieldName`
 * matches a property name, and it is read or written by reflection on that property. Create, read,
 * update and delete go through the access menu service, keyed by staff name.
 */
using Ninject;
using System.Reflection;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class UserAccessSetupFacade
    {
        [Inject]
        public IAccessMenuService AccessMenuService { get; set; }

        [Inject]
        public IMenuService MenuService { get; set; }

        public IEnumerable<UserAccessBriefDTO> ListUserAccessBrief()
        {
            return AccessMenuService.ListAll().MapperList<AccessMenu,UserAccessBriefDTO>();
        }

        public IList<AccessRightDTO> ListAccessRights()
        {
            return ReflectToRightList();
        }

        /// <summary>
        /// Returns null when no record exists for the name; otherwise the DTO's rights are filled
        /// in from the stored record.
        /// </summary>
        public UserAccessDTO GetUserAccess(string staffName)
        {
            var dbAccessMenu = AccessMenuService.GetById(staffName);
            if (dbAccessMenu == null)
                return null;
            var dto = dbAccessMenu.Mapper<AccessMenu, UserAccessDTO>();
            dto.Rights = ReflectToRightList(dbAccessMenu);
            return dto;
        }

        public BooleanResult AddUserAccess(UserAccessReq req)
        {
            if (String.IsNullOrEmpty(req.LastName))
                req.LastName = req.FirstName;

            var newAccessMenu = req.Mapper<UserAccessReq, AccessMenu>();
            newAccessMenu.LastUpdatedTime = DateTime.Now;
            ReflectToSetRightValue(ref newAccessMenu, req.Rights);
            // A new uppercase GUID in hyphenated 8-4-4-4-12 form becomes the staff code, so every
            // added record gets a fresh code.
            newAccessMenu.StaffCode = Guid.NewGuid().ToString("D").ToUpper();
            return AccessMenuService.Add(newAccessMenu);
        }

        public BooleanResult UpdateUserAccess(string oldStaffName, UserAccessReq req)
        {
            if (String.IsNullOrEmpty(req.LastName))
                req.LastName = req.FirstName;

            // The stored record is found by the old name and then overwritten with the request's
            // simple properties. Saving under the old key lets the update change the staff name.
            var originalAccess = AccessMenuService.GetById(oldStaffName);
            originalAccess = req.CopySimplePropeties<UserAccessReq, AccessMenu>(originalAccess);
            originalAccess.LastUpdatedTime = DateTime.Now;
            ReflectToSetRightValue(ref originalAccess, req.Rights);

            return AccessMenuService.UpdateById(originalAccess, oldStaffName, true);
        }

        public BooleanResult DeleteUserAccess(string staffName)
        {
            return AccessMenuService.RemoveById(staffName);
        }

        /// <summary>
        /// Rights follow the order of the menu list, and menus with no matching `AccessMenu`
        /// property are skipped. When no record is passed, `Authorized` keeps its default, so the
        /// list describes only the available rights.
        /// </summary>
        private IList<AccessRightDTO> ReflectToRightList(AccessMenu accessMenu = null)
        {
            IList<AccessRightDTO> rightList = new List<AccessRightDTO>();
            var type = typeof(AccessMenu);
            var menuList = MenuService.ListAll();
            foreach (var menu in menuList)
            {
                var dbProperties = type.GetProperties();
                foreach (var right in dbProperties)
                {
                    if (menu.FieldName == right.Name)
                    {
                        var rightShow = new AccessRightDTO() { FieldName = menu.FieldName, MenuName = menu.MenuName };
                        if (accessMenu != null)
                            rightShow.Authorized = (bool)right.GetValue(accessMenu);
                        rightList.Add(rightShow);
                        break;
                    }
                }
            }
            return rightList;
        }

        private void ReflectToSetRightValue(ref AccessMenu accessMenu, IEnumerable<AccessRightReq> rightReq)
        {
            // A null or empty rights list leaves every right at its current value. A `FieldName`
            // that matches no property is ignored.
            if (rightReq == null || rightReq.Count() == 0)
                return;
            var type = accessMenu.GetType();
            foreach (var rightValue in rightReq)
            {
                var dbProperties = type.GetProperties();
                foreach (var right in dbProperties)
                {
                    if (rightValue.FieldName == right.Name)
                    {
                        right.SetValue(accessMenu, rightValue.Authorized);
                        break;
                    }
                }
            }
        }
    }
}
