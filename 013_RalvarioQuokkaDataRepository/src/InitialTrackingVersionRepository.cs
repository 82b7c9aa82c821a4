/*
 * Reads initial tracking version records, kept per table name and business id. GetTrackingVersion
 * fetches one record by table and version, and ListWatiInitVersion picks the newest Status 0
 * record for each table. ListBeforVersion returns a table's records up to a given business id, and
 * each query also carries the GetMerSqlCon condition.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class InitialTrackingVersionRepository : BaseRepository<InitialTrackingVersion>, IInitialTrackingVersionRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {"BuzId",
                                "TableName",
                                "Version",
                               "Status",
                               "InitedAt",
                               "CreatedAt",
                               "UpdatedAt" };
        }
        /// <summary>
        /// Returns false, so BaseRepository's handling of this flag applies with false for this
        /// entity.
        /// </summary>
        public override bool IsTracking()
        {
            return false;
        }

        public InitialTrackingVersion GetTrackingVersion(string tableName,string version)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                var tableResult= conn.Query<InitialTrackingVersion>(string.Format("select {0} from {1}  Where TableName=@TableName AND Version=@Version {2}",base.GetColumns() ,GetTableName(),base.GetMerSqlCon()), new {
                    TableName=tableName,
                    Version=version
                });
                // Null when no record matches both the table name and the version.
                return tableResult.FirstOrDefault();
            }
        }

        public IEnumerable<InitialTrackingVersion> ListWatiInitVersion()
        {
            using (IDbConnection conn = base.GetDbConnection())
            {              
                // The subquery keeps, for each TableName, the largest BuzId among Status 0 rows,
                // and joining back on TableName and BuzId fetches that full row. E.g. if one table
                // has Status 0 rows with BuzId 5 and 9, only the BuzId 9 row comes back.
                string sql = $"SELECT * FROM (select TableName,max(BuzId) BuzId FROM {GetTableName()} WHERE Status=0 {GetMerSqlCon()}GROUP BY TableName) A INNER JOIN {this.GetTableName()} B on A.BuzId=B.BuzId AND A.TableName=B.TableName {GetMerSqlCon()}";
                var tableResult = conn.Query<InitialTrackingVersion>(string.Format(sql, GetColumns(),this.GetTableName()));
                return tableResult;
            }
        }

        public IEnumerable<InitialTrackingVersion> ListBeforVersion(string tableName,long buzId)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // The bound is inclusive: buzId 9 returns that table's rows with BuzId 9 and
                // below, in no set order.
                var tableResult = conn.Query<InitialTrackingVersion>(string.Format("select {0} from {1}  Where TableName=@TableName AND BuzId <=@BuzId {2}", base.GetColumns(), GetTableName(), base.GetMerSqlCon()), new
                {
                    TableName = tableName,
                    BuzId=buzId
                });
                return tableResult;
            }
        }
    }

}
