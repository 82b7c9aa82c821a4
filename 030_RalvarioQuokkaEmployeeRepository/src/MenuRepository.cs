/*
 * Maps the Menu entity to its two columns, MenuName and FieldName, and inherits all reading and
 * writing from BaseRepository.
 */
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;

namespace Ralvario.Quokka.Employee.Repository
{
    public class MenuRepository : BaseRepository<Menu>, IMenuRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { nameof(Menu.MenuName), nameof(Menu.FieldName) };
        }
    }
}
