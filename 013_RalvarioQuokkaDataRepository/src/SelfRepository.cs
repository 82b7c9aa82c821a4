/*
 * Repository for SelfSetting rows with three columns. It adds replaceAll, which runs the base
 * class's clearItems, calls AutoSetupID on every setting and inserts the whole list, all in one
 * UnitOfWork.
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
    public class SelfRepository : BaseRepository<SelfSetting>, ISelfRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "EnableBeginMessage", "BeginMessage" };
        }

        public void replaceAll(List<SelfSetting> selfSettings)
        {
            using (var uow = new UnitOfWork())
            {
                base.clearItems();
                // AutoSetupID runs on each item after clearItems and before the insert. Whatever
                // it sets on the entity is therefore in place when Dapper reads the properties for
                // binding.
                selfSettings.ForEach(x => x.AutoSetupID());
                using (IDbConnection conn = base.GetDbConnection())
                {
                    StringBuilder sb = new StringBuilder();
                    string sql = $"INSERT INTO {GetTableName()}({GetInsertColumns()}) VALUES({GetInsertColumnParams()})";
                    conn.Execute(sql, selfSettings);
                }
                uow.Complete();
            }
        }
    }
}
