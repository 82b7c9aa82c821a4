/*
 * Thin UserGroup service: each method forwards straight to the repository from the base service's
 * GetRepository with no checks of its own, so null or empty input reaches the repository
 * unchanged.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;

namespace Ralvario.Quokka.Employee.Service.Application.Impl
{
    public class UserGroupService : BaseService<UserGroup, IUserGroupRepository>, IUserGroupService
    {
        public void AddList(IEnumerable<UserGroup> userGroups)
        {
            GetRepository().AddList(userGroups);
        }

        public void DeleteList(string groupName)
        {
            // The group name is passed as the parent id, so the delete targets rows by their group
            // rather than one by one.
            GetRepository().RemoveByParentId(groupName);
        }

        public IEnumerable<string> ListGroupNames()
        {
            return GetRepository().ListGroupNames();
        }

        public List<UserGroup> ListUserGroups(string groupName)
        {
            return GetRepository().ListUserGroups(groupName);
        }
    }
}
