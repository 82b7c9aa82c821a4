/*
 * Service contract for AccessMenu records, adding one boolean initial-data check to the base
 * service operations.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Employee.Service.Application
{
    public interface IAccessMenuService : IBaseService<AccessMenu>
    {
        bool CheckInitialData();
    }
}
