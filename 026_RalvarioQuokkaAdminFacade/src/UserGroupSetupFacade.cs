/*
 * Manages user-group permissions through two Ninject-injected services, both of which must be set
 * before any call. The assignable rights are the menus whose field name matches a property of
 * AccessMenu. GetUserGroup marks a right authorised when a stored record for that group and field
 * is authorised. Add and update both replace the group completely: they delete the stored records,
 * then store one record per requested right.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class UserGroupSetupFacade
    {
        [Inject]
        public IUserGroupService UserGroupService { get; set; }

        [Inject]
        public IMenuService MenuService { get; set; }

        public IList<UserGroupBriefDTO> ListGroupNames()
        {
            return UserGroupService.ListGroupNames()
                .Select(x => new UserGroupBriefDTO() { GroupName = x })
                .ToList();
        }

        public IList<AccessRightDTO> ListAccessRights()
        {
            IList<AccessRightDTO> accessRightDTOs = new List<AccessRightDTO>();
            // Matching against AccessMenu property names limits rights to fields that exist on
            // that entity.
            Type type = typeof(AccessMenu);

            foreach (Menu menu in MenuService.ListAll(false))
            {
                // Reflection returns public properties. The break stops after the first match, so
                // each menu adds at most one right, and menus with no matching property are
                // skipped. Authorized stays false here.
                foreach (var item in type.GetProperties())
                {
                    if (menu.FieldName == item.Name)
                    {
                        var accessRightDTO = new AccessRightDTO()
                        {
                            FieldName = menu.FieldName,
                            MenuName = menu.MenuName
                        };
                        accessRightDTOs.Add(accessRightDTO);
                        break;
                    }
                }
            }

            return accessRightDTOs;
        }

        public UserGroupDTO GetUserGroup(string groupName)
        {
            var dto = new UserGroupDTO { GroupName = groupName };
            var userGroups = UserGroupService.ListUserGroups(groupName);

            // A fresh list is built on each call, so setting Authorized below does not carry over
            // between groups. Example: records A=true and B=false give A true, while B and every
            // unrecorded field stay false.
            var rights = ListAccessRights();
            foreach (var field in rights)
            {
                // If several records share a field, one authorised record is enough to mark it
                // true.
                if (userGroups.Any(x => x.FieldName == field.FieldName && x.Authorized == true))
                {
                    field.Authorized = true;
                }
            }

            dto.Rights = rights.ToList();
            return dto;
        }

        public BooleanResult AddUserGroup(UserGroupReq req)
        {
            // Deleting first means an existing group of the same name is fully replaced rather
            // than merged.
            UserGroupService.DeleteList(req.GroupName);
            // This Select is deferred, so AddList enumerates it and builds the records at that
            // point.
            var userGroups = req.Rights.Select(x => new UserGroup
            {
                GroupName = req.GroupName,
                Authorized = x.Authorized,
                FieldName = x.FieldName
            });

            UserGroupService.AddList(userGroups);
            return BooleanResult.Value(true);
        }

        public BooleanResult UpdateUserGroup(string oldGroupName, UserGroupReq req)
        {
            // Records are removed under the old name and re-added under req.GroupName. A differing
            // name therefore renames the group, and an equal name simply replaces its rights.
            UserGroupService.DeleteList(oldGroupName);
            var userGroups = req.Rights.Select(x => new UserGroup
            {
                GroupName = req.GroupName,
                Authorized = x.Authorized,
                FieldName = x.FieldName
            }).ToList();

            UserGroupService.AddList(userGroups);
            return BooleanResult.Value(true);
        }

        public BooleanResult DeleteUserGroup(string groupName)
        {
            UserGroupService.DeleteList(groupName);
            return BooleanResult.Value(true);
        }
    }
}
