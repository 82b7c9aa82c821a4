/*
 * Extends IBaseRepository for TablePage with only a replaceAll that takes a TablePage list, inside
 * an unnamed region.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface ITablePageRepository : IBaseRepository<TablePage>
    {
        #region
        void replaceAll(List<TablePage> tablePages);
        #endregion
    }
}
