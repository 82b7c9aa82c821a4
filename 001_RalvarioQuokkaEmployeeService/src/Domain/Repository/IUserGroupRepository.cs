/*
 * Extends the base UserGroup repository with lookups by group name and with bulk operations that
 * take whole collections of UserGroup entities.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Employee.Service.Domain.Repository {
    public interface IUserGroupRepository : IBaseRepository<UserGroup> {
        /// <summary>
        /// Yields names only, as a sequence, while the lookup below returns full UserGroup
        /// entities.
        /// </summary>
        IEnumerable<string> ListGroupNames();

        List<UserGroup> ListUserGroups(string groupName);
        
        void AddList(IEnumerable<UserGroup> userGroups);

        void replaceAll(List<UserGroup> userGroups);
    }
}
