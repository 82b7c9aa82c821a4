/*
 * Keeps the printertask table of per-printer print tasks and reports on it with hand-written
 * Dapper SQL. Tasks are found for retry by time and retry count, read and updated by TaskId,
 * purged by age, and listed or counted for a paged view joined to printjob. The four joined
 * queries exclude the same job kinds 7, 18 and 19, and ListPrinterTask and CountPrinterTask share
 * one filter set, so a filter change must be made in each place. Where SQLite and SQL Server
 * syntax differ, the configured database type picks the text.
 */
using Dapper;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using System;
using System.Collections.Generic;
using System.Data;

namespace Ralvario.Quokka.Data.Repository
{
    public class PrinterTaskQueueRepository : BaseRepository<PrinterTask>, IPrinterTaskQueueRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "TaskId",
                "ModelType",
                "PortType",
                "PortSetting",
                "PrinterName",
                "PrinterNo",
                "Copies",
                "Command",
                "RetryTimes",
                "JobId",
                "BusinessNo",
                "PrintResult",
                "PrintMessage",
                "CreateAt",
                "UpdateAt"
            };
        }

        /// <summary>
        /// Tasks created after the given time that have not printed successfully and are still under
        /// the retry limit, oldest first so they are retried in creation order.
        /// </summary>
        public IEnumerable<PrinterTask> ListNoPrintedPrinterTasks(DateTime updateAtLaterThan, int retryTimesLessThan)
        {
            // Both bounds are strict: with retryTimesLessThan 3, tasks at 0, 1 or 2 retries are
            // returned and one at 3 is not.
            var sql = "SELECT * FROM printertask WHERE CreateAt>@updateAtLaterThan AND PrintResult<>@printResult AND RetryTimes < @retryTimesLessThan " + this.GetMerSqlCon(null) + " ORDER BY CreateAt";
            using (var conn = this.GetDbConnection())
            {
                // The Success enum value goes as a parameter, which Dapper sends as its underlying
                // integer to compare with PrintResult.
                return conn.Query<PrinterTask>(sql, new { updateAtLaterThan = updateAtLaterThan, retryTimesLessThan = retryTimesLessThan, printResult = PrinterTaskExecuteResult.Success }, null, true, null, CommandType.Text);
            }
        }

        public PrinterTask GetPrinterTaskById(string taskId)
        {
            var sql = "SELECT * FROM printertask WHERE TaskId=@taskId ";
            using (var conn = this.GetDbConnection())
            {
                // QuerySingleOrDefault gives null when no task has this id and throws if more than
                // one row matches.
                return conn.QuerySingleOrDefault<PrinterTask>(sql, new { taskId }, null, null, CommandType.Text);
            }
        }

        public bool UpdatePrinterTask(PrinterTask printerTask)
        {
            // Writes the four fields unconditionally, unlike the state-guarded PrintCompleted;
            // true when at least one row changed, false for an unknown TaskId.
            var sql = "Update printertask set PrintResult=@PrintResult,UpdateAt=@UpdateAt,PrintMessage=@PrintMessage,RetryTimes=@RetryTimes where TaskId=@TaskId ";
            using (var conn = this.GetDbConnection())
            {
                return conn.Execute(sql, printerTask, null, null, CommandType.Text) != 0;
            }
        }

        public void ClearPrinterTask(DateTime endDate)
        {
            // Removes every task created strictly before endDate, whatever its print result.
            var sql = "delete from printertask where CreateAt<@EndDate ";
            using (var conn = this.GetDbConnection())
            {
                conn.Execute(sql, new { EndDate = endDate }, null, null, CommandType.Text);
            }
        }

        public PrinterTask getLastTask(int printerNo, DateTime startTime)
        {
            // The inner join drops tasks with no matching printjob row, and descending CreateAt
            // with one row gives the newest task at or after startTime.
            string sql = "SELECT TOP 1 t.* FROM printertask  t inner join printjob j on t.JobId = j.JobId  WHERE t.PrinterNo = @printerNo and j.JobKind  not in ( 7,18,19) AND t.CreateAt>= @startTime   ORDER BY t.CreateAt DESC";
            // TOP 1 is SQL Server syntax, so SQLite gets the same query ending in LIMIT 1; every
            // other database type keeps the TOP form.
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                sql = "SELECT t.* FROM printertask t inner join printjob j on t.JobId = j.JobId   WHERE t.PrinterNo = @printerNo  and j.JobKind  not in ( 7,18,19) AND t.CreateAt>= @startTime  ORDER BY t.CreateAt DESC LIMIT 1;";
            }
            using (var cnn = this.GetDbConnection())
            {
                return cnn.QuerySingleOrDefault<PrinterTask>(sql, new { printerNo, startTime }, null, null, CommandType.Text);
            }
        }

        public int GetPrinterFailedTaskCount(int printerNo, DateTime startTime)
        {
            // Counts that printer's tasks since startTime whose stored PrintResult equals 1, with
            // the same join and job-kind exclusion as getLastTask; a count always returns one row.
            string sql = "SELECT count(*) FROM printertask  t inner join printjob j on t.JobId = j.JobId  WHERE t.PrinterNo = @printerNo AND t.CreateAt>= @startTime  and t.PrintResult = 1 and j.JobKind  not in ( 7,18,19) ; ";
            using (var cnn = this.GetDbConnection())
            {
                return cnn.QuerySingleOrDefault<int>(sql, new { printerNo, startTime }, null, null, CommandType.Text);
            }
        }

        public List<PrinterTask> ListPrinterTask(int? printNo, string orderNo, string machineId, string opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int pageSize, int pageNo, int? autoPrintMode)
        {
            // The time window is strict at both ends; the optional filters below are added only
            // when their argument is set, while every parameter is always sent, unused ones
            // included.
            var sql = "SELECT t.* FROM printertask t inner join printjob j on t.JobId = j.JobId WHERE t.CreateAt>@startTime AND t.CreateAt<@endTime  and j.JobKind  not in ( 7,18,19)" +
                 " ";
            if (printNo != null)
            {
                sql += " and t.PrinterNo=@printNo ";
            }
            if (!string.IsNullOrEmpty(orderNo))
            {
                sql += " and t.BusinessNo=@orderNo ";
            }
            if (!string.IsNullOrEmpty(machineId))
            {
                sql += " and j.machineId=@machineId ";
            }
            if (!string.IsNullOrEmpty(opName))
            {
                sql += " and j.opName=@opName ";
            }
            if (jobKind != null)
            {
                // A jobKind of 99 is not matched literally; it selects every kind outside 0, 1, 2,
                // 3, 4 and 20, and @jobKind then goes unused.
                if (jobKind == 99)
                {
                    sql += " and j.jobKind not in (0,1,2,3,4,20) ";
                }
                else
                {
                    sql += " and j.jobKind=@jobKind ";
                }

            }
            if (printResult != null)
            {
                sql += " and t.printResult=@printResult ";
            }
            if (autoPrintMode != null)
            {
                // autoPrintMode is compared with the IsReprint column of the joined job.
                sql += " and j.IsReprint=@autoPrintMode ";
            }
            // pageNo is one-based. With pageNo 3 and pageSize 20, SQL Server takes RowId 41 to
            // endTake 60, while SQLite resets skip to the zero-based offset 40 and takes 20 rows.
            var skip = (pageNo - 1) * pageSize + 1;
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                sql += " ORDER BY t.CreateAt desc ";
                sql += " limit @skip, @take ";
                skip = (pageNo - 1) * pageSize;
            }
            else
            {
                // SQL Server has no LIMIT, so the filtered query is wrapped, numbered newest first
                // by ROW_NUMBER, then cut to the page range.
                sql = "SELECT * FROM (SELECT *,ROW_NUMBER() OVER(Order by CreateAt desc ) AS RowId FROM ( " + sql + ") as bb) AS AA " +
                      "WHERE RowId BETWEEN @skip AND @endTake";
            }
            using (var conn = this.GetDbConnection())
            {
                // Dapper's buffered result is already a list, so AsList hands it back without
                // another copy.
                return conn.Query<PrinterTask>(sql, new
                {
                    printNo = printNo,
                    orderNo = orderNo,
                    machineId = machineId,
                    opName = opName,
                    jobKind = jobKind,
                    startTime = startTime,
                    endTime = endTime,
                    printResult = printResult,
                    autoPrintMode = autoPrintMode,
                    skip = skip,
                    take = pageSize,
                    endTake = pageNo * pageSize
                }, null, true, null, CommandType.Text).AsList();
            }
        }

        public int CountPrinterTask(int? printNo, string orderNo, string machineId, string opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int? autoPrintMode)
        {
            // Gives the total for the same filters as ListPrinterTask without paging or ordering,
            // so a pager built on both stays correct only while the two filter sets match.
            var sql = "SELECT count(*) FROM printertask t inner join printjob j on t.JobId = j.JobId WHERE t.CreateAt>@startTime AND t.CreateAt<@endTime  and j.JobKind  not in ( 7,18,19)" +
                      " ";
            if (printNo != null)
            {
                sql += " and t.PrinterNo=@printNo ";
            }
            if (!string.IsNullOrEmpty(orderNo))
            {
                sql += " and t.BusinessNo=@orderNo ";
            }
            if (!string.IsNullOrEmpty(machineId))
            {
                sql += " and j.machineId=@machineId ";
            }
            if (!string.IsNullOrEmpty(opName))
            {
                sql += " and j.opName=@opName ";
            }
            if (jobKind != null)
            {
                if (jobKind == 99)
                {
                    sql += " and j.jobKind not in (0,1,2,3,4,20) ";
                }
                else
                {
                    sql += " and j.jobKind=@jobKind ";
                }

            }
            if (printResult != null)
            {
                sql += " and t.printResult=@printResult ";
            }
            if (autoPrintMode != null)
            {
                sql += " and j.IsReprint=@autoPrintMode";
            }
            using (var conn = this.GetDbConnection())
            {
                return conn.QuerySingleOrDefault<int>(sql, new
                {
                    printNo = printNo,
                    orderNo = orderNo,
                    machineId = machineId,
                    opName = opName,
                    jobKind = jobKind,
                    startTime = startTime,
                    endTime = endTime,
                    printResult = printResult,
                    autoPrintMode = autoPrintMode
                }, null, null, CommandType.Text);
            }
        }
    }
}
