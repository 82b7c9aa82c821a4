/*
 * Repository for TablePage rows with a page number and description. It adds replaceAll, which runs
 * clearItems, calls AutoSetupID on each page and inserts the list, all inside one UnitOfWork.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class TablePageRepository : BaseRepository<TablePage>, ITablePageRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "PageNo", "Description"};
        }

        public void replaceAll(List<TablePage> tablePages)
        {
            using (var uow = new UnitOfWork())
            {
                base.clearItems();
                // AutoSetupID runs on each page after the clear and before the insert reads its
                // properties. An empty list inserts nothing.
                tablePages.ForEach(x => x.AutoSetupID());
                using (IDbConnection conn = base.GetDbConnection())
                {
                    StringBuilder sb = new StringBuilder();
                    string sql = $"INSERT INTO {GetTableName()}({GetInsertColumns()}) VALUES({GetInsertColumnParams()})";
                    conn.Execute(sql, tablePages);
                }
                uow.Complete();
            }
        }
    }
}
