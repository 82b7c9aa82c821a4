/*
 * Repository for AccessMenu records, adding a bulk replaceAll to the base repository operations.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using System.Collections.Generic;

namespace Ralvario.Quokka.Employee.Service.Domain.Repository
{
    public interface IAccessMenuRepository : IBaseRepository<AccessMenu>
    {
        void replaceAll(List<AccessMenu> accessMenus);
    }
}
