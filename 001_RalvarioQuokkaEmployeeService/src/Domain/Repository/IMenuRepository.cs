/*
 * Declares the repository for Menu entities, adding nothing to the base repository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Employee.Service.Domain.Repository
{
    public interface IMenuRepository : IBaseRepository<Menu>
    {
    }
}
