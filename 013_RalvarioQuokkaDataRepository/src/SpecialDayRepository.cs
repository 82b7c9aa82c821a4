/*
 * Repository for SpecialDay rows with five columns covering a date range, an active flag and two
 * descriptions. It adds replaceAll, which runs clearItems, calls AutoSetupID on every entry and
 * inserts the list, all inside one UnitOfWork.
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
    public class SpecialDayRepository : BaseRepository<SpecialDay>, ISpecialDayRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "SpecialStartDate", "SpecialEndDate", "Active", "Description1", "Description2" };
        }

        public void replaceAll(List<SpecialDay> specialDays)
        {
            using (var uow = new UnitOfWork())
            {
                base.clearItems();
                // Each entry gets AutoSetupID after the clear and before Dapper binds its
                // properties. An empty list skips this step and inserts nothing.
                specialDays.ForEach(x => x.AutoSetupID());
                using (IDbConnection conn = base.GetDbConnection())
                {
                    StringBuilder sb = new StringBuilder();
                    string sql = $"INSERT INTO {GetTableName()}({GetInsertColumns()}) VALUES({GetInsertColumnParams()})";
                    conn.Execute(sql, specialDays);
                }
                uow.Complete();
            }
        }
    }
}
