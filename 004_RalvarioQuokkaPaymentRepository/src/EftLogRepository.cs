/*
 * Reads and purges EFT log lines with Dapper. One query returns a machine's lines for a key and
 * Seq in creation order. The other deletes all lines created before a given day.
 */
using Dapper;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class EftLogRepository : BaseRepository<EftLog>, IEftLogRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "BuzId", "MachineID", "LogKey", "LogText", "CreateAt", "Seq"
            };
        }

        public IEnumerable<EftLog> ListEftLogByKey(string logKey,string machineID, int Seq)
        {
            using (var conn = GetDbConnection())
            {
                // Ordering by CreateAt returns the lines oldest first, in the order they were
                // written.
                return conn.Query<EftLog>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where MachineID = @MachineID AND LogKey=@LogKey AND Seq=@Seq {GetMerSqlCon()} ORDER BY CreateAt",
                    new { MachineID = machineID, LogKey = logKey , Seq = Seq });
            }
        }

        public void RemoveExpiredLogs(DateTime endDate)
        {
            // Formatting drops the time of day, so rows go up to the start of endDate's calendar
            // day, not up to its exact time.
            var dateStr = endDate.ToString("yyyy-MM-dd");
            using (var conn = GetDbConnection())
            {
                // The table name is written out rather than taken from GetTableName(), and no
                // GetMerSqlCon() condition is added, so every row before the cutoff is deleted.
                conn.Execute(
                    "DELETE FROM EftLog WHERE CreateAt < @EndDate;", new { EndDate = dateStr });
            }
        }
    }
}
