/*
 * Removes old syslog entries in two steps. ListPids returns up to 100 PId values for rows logged
 * before endTime, oldest LogDate first, and RemoveLogs deletes the rows with the given PIds.
 * Calling the pair repeatedly removes older entries 100 at a time.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class SysLogRepository : AbstractRepository, ISysLogRepository
    {
        public IEnumerable<long> ListPids(DateTime endTime)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Both branches cap the result at 100 rows and differ only in TOP versus LIMIT
                    // syntax. Dapper buffers the result, so it stays readable after the connection
                    // is disposed.
                    return conn.Query<long>("SELECT TOP 100 PId FROM syslog WHERE LogDate<@EndTime ORDER BY LogDate",
                        param: new { EndTime = endTime });
                    
                }
                else
                {
                    return conn.Query<long>("SELECT PId FROM syslog WHERE LogDate<@EndTime ORDER BY LogDate LIMIT 100",
                        param: new { EndTime = endTime });
                }
            }
        }

        public void RemoveLogs(IEnumerable<long> pids)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Dapper expands @Pids into one parameter per id.
                conn.Execute("DELETE FROM syslog WHERE PId in @Pids", param: new { Pids = pids });
            }
        }
    }
}
