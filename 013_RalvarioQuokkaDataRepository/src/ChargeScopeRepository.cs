/*
 * Reads and rewrites charge-scope rows through the shared BaseRepository machinery. ListColumns
 * names the columns that the base class uses in its SQL, and RemoveAll deletes rows with a direct
 * statement. replaceAll swaps the stored set for a new list inside a UnitOfWork.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class ChargeScopeRepository : BaseRepository<ChargeScope>, IChargeScopeRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "ChargeRate","Model","Frequency","StartTime","EndTime","ApplyOnDineIn","ApplyOnTakeaway","ApplyOnQuickSale","ApplyOnDelivery","ApplyOnPickup","CreatedAt","UpdatedAt"
            };
        }

        public void RemoveAll()
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // The 1=1 keeps the WHERE clause valid whether or not GetMerSqlCon adds a
                // condition.
                string sql = $@"delete from {GetTableName()} where 1=1 {GetMerSqlCon()}";
                db.Execute(sql);
            }
        }

        public void replaceAll(List<ChargeScope> chargeScopes)
        {
            using (var trans = new UnitOfWork())
            {
                // Existing rows are cleared first, so the table ends up holding only the given
                // list. AutoSetupID runs on each item before the insert.
                this.clearItems();
                chargeScopes.ForEach(x => x.AutoSetupID());

                using (IDbConnection db = base.GetDbConnection())
                {
                    StringBuilder strSql = new StringBuilder();
                    string insertSql = string.Format("INSERT INTO {0}({1}) VALUES({2})", GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    // Dapper runs the INSERT once for each list element, and an empty list inserts
                    // nothing. Complete is reached only if every insert succeeds.
                    db.Execute(insertSql, chargeScopes);
                }

                trans.Complete();
            }
        }
    }
}
