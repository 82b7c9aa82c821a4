/*
 * Seeds the table-page store with two default pages when it is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl;

public class TablePageService : BaseService<TablePage, ITablePageRepository>, ITablePageService
{
    /// <summary>
    /// Reads all pages first. Only a null or empty result adds the defaults, one at a time through
    /// base.Add, and returns true. On an empty store the first call creates pages 1 and 2 and
    /// returns true; any later call changes nothing and returns false.
    /// </summary>
    public bool CheckInitialData()
    {
        var alllist = base.ListAll(false);
        if (alllist == null || alllist.Count() == 0)
        {
            foreach (var item in ListInitDefault())
            {
                base.Add(item);
            }
            return true;
        }
        return false;
    }

    private IList<TablePage> ListInitDefault()
    {
        var list = new List<TablePage>()
        {
            new () { PageNo = 1, Description = "RegionA" },
            new () { PageNo = 2, Description = "RegionB" }
        };
        return list;
    }
}
