/*
 * Finds which machine-to-table-page links apply to a given table number by joining three tables in
 * one query.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class MachineLinkTableGroupRepository : BaseRepository<MachineLinkTableGroup>, IMachineLinkTableGroupRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
             {
                 "MachineID",
                 "TablePageNo",
                 "OperatedAt"
            };
        }

        public IEnumerable<MachineLinkTableGroup> ListByTableNo(string tableNo)
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // TableSet rows are tied to a page through PageFlag, so this returns the link rows
                // of the page holding the given table. The aliased GetColumns and GetMerSqlCon
                // calls scope the columns and conditions to each joined table.
                string sQuery = $"select {GetColumns("A")} from MachineLinkTableGroup A inner join TablePage B on A.TablePageNo = b.PageNo inner join TableSet C on C.PageFlag = b.PageNo  where C.TableNo = @TableNo {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")} ";
                return db.Query<MachineLinkTableGroup>(sQuery, new { TableNo = tableNo });
            }
        }
    }
}
