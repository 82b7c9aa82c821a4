/*
 * Searches stored messages with optional filters. Search and SearchCount each build a WHERE clause
 * from whichever MessiQuery fields are set, then let Dapper bind the matching properties of that
 * same query object as parameters. SearchCount also fetches the newest matching message when the
 * count is above zero.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Repository
{
    public class MessiRepository :  BaseRepository<Messi>, IMessiRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                   "BuzId",
                   "MessiType",
                   "TableNo",
                   "OrderNo",
                   "Message",
                   "ReadFlag",
                   "MachineID",
                   "CreateAt",
                   "UpdateAt"
            };
        }

        public IEnumerable<MessiDTO> Search(MessiQuery query)
        {
            // Starting from 1=1 lets each filter that is set be appended with AND. E.g. a query
            // with a MessiType other than None and ReadFlag false gives " 1=1 AND
            // MessiType=@MessiType AND ReadFlag=@ReadFlag".
            string sqlFilter = " 1=1";
            if (query.MessiType != MessiTypeEnum.None)
            {
                sqlFilter += " AND MessiType=@MessiType";
            }
            // StartTime is inclusive and EndTime exclusive, so a range of 10:00 to 11:00 takes a
            // message created at 10:00 but not one created at 11:00.
            if (query.StartTime != null)
            {
                sqlFilter += " AND CreateAt>=@StartTime";
            }
            if (query.EndTime != null)
            {
                sqlFilter += " AND CreateAt<@EndTime";
            }
            // A null ReadFlag keeps both read and unread messages. A blank MachineID or TableNo
            // adds no condition.
            if (query.ReadFlag != null)
            {
                sqlFilter += " AND ReadFlag=@ReadFlag";
            }
            if (!string.IsNullOrWhiteSpace(query.MachineID))
            {
                sqlFilter += " AND MachineID=@MachineID";
            }
            if (!string.IsNullOrWhiteSpace(query.TableNo))
            {
                sqlFilter += " AND TableNo=@TableNo";
            }

            using (IDbConnection conn = base.GetDbConnection())
            {

                // Results are ordered by ReadFlag first, then newest first within each ReadFlag
                // value.
                string sql = $"select {GetColumns()} FROM {GetTableName()} WHERE {sqlFilter} {GetMerSqlCon()} ORDER BY ReadFlag,CreateAt DESC";
                var results = conn.Query<MessiDTO>(sql, query);
                return results;
            }
        }

        public MessiNumberDTO SearchCount(MessiQuery query)
        {
            // Builds the same filters as Search, except that TableNo is not added here.
            string sqlFilter = " 1=1";
            if (query.MessiType != MessiTypeEnum.None)
            {
                sqlFilter += " AND MessiType=@MessiType";
            }
            if (query.StartTime != null)
            {
                sqlFilter += " AND CreateAt>=@StartTime";
            }
            if (query.EndTime != null)
            {
                sqlFilter += " AND CreateAt<@EndTime";
            }
            if (query.ReadFlag != null)
            {
                sqlFilter += " AND ReadFlag=@ReadFlag";
            }
            if (!string.IsNullOrWhiteSpace(query.MachineID))
            {
                sqlFilter += " AND MachineID=@MachineID";
            }
            using (IDbConnection conn = base.GetDbConnection())
            {
                MessiNumberDTO messiNumber = new MessiNumberDTO();
                string sql = $"select count(*) FROM {GetTableName()} WHERE {sqlFilter} {GetMerSqlCon()}";

                messiNumber.MessiCount = conn.Query<int>(sql, query).FirstOrDefault();

                // The latest message is looked up only when at least one message matches. With a
                // count of 0, LasteastItem keeps its default.
                if (messiNumber.MessiCount > 0)
                {
                    // Top1SearchTime narrows only this latest-item lookup, not the count above, to
                    // messages created strictly after it.
                    if (query.Top1SearchTime != null)
                    {
                        sqlFilter += " AND CreateAt>@Top1SearchTime";
                    }
                    // SQL Server takes TOP 1 while other database types take LIMIT 1. Both return
                    // the newest row by CreateAt.
                    if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                    {
                        sql =  $"select TOP 1 {GetColumns()} FROM {GetTableName()} WHERE {sqlFilter} {GetMerSqlCon()} ORDER BY CreateAt DESC";
                     }
                    else
                    {
                        sql = $"select {GetColumns()} FROM {GetTableName()} WHERE {sqlFilter} {GetMerSqlCon()} ORDER BY CreateAt DESC LIMIT 1";
                    }
                    // Null when no message is newer than Top1SearchTime, even though the count is
                    // positive.
                    messiNumber.LasteastItem = conn.QueryFirstOrDefault<MessiDTO>(sql, query);
                }
                return messiNumber;
            }
        }
    }
}
