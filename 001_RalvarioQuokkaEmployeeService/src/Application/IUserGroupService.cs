/*
 * User group service contract: lists group names, reads the UserGroup rows of one group, and
 * deletes a group by name or adds several rows at once.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using System.Collections.Generic;
namespace Ralvario.Quokka.Employee.Service.Application
{
    public interface IUserGroupService : IBaseService<UserGroup>
    {
        IEnumerable<string> ListGroupNames();
        List<UserGroup> ListUserGroups(string groupName);
        void DeleteList(string groupName);
        void AddList(IEnumerable<UserGroup> userGroups);
    }
}
