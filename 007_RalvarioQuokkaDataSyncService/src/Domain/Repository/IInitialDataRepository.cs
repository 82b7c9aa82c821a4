/*
 * Repository contract for initial data loads: it lists database names and reads one table a page
 * at a time, ordered by a given key column.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using System.Data;
using Ralvario.Quokka.DataModel.DataSync;

namespace Ralvario.Quokka.DataSync.Service.Domain.Repository
{
    public interface IInitialDataRepository
    {
        IEnumerable<string> AllDBName();
        
        DataTable ListSyncDataTable(string tableName, string orderKey, int page, int pageSize);
    }
}
