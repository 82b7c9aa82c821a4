/*
 * Drives the asynchronous print job queue with hand-written SQL against the printjob table.
 * ListActiveAsyncPrintJobs picks pending or failed asynchronous jobs under the retry cap, and
 * PrintCompleted records an outcome with a conditional update that succeeds only when the row's
 * stored PrintResult allows the move. Both check MAX_FAIL_TIMES, so raising it brings back jobs
 * that had stopped.
 */
using Dapper;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository
{
    public class PrintJobQueueRepository : AbstractRepository, IPrintJobQueueRepository
    {
        const int MAX_FAIL_TIMES = 60; //最大失败60次后,不再进行打印

        public IEnumerable<PrintJob> ListActiveAsyncPrintJobs(PrintJobActiveQuery query, DateTime updateStartTime, DateTime updateEndTime)
        {
            
            // CreateAt must lie strictly between the two times; enum values and the cap are
            // inlined as integers, while the times and machine stay parameters.
            var sql = $"SELECT * FROM printjob WHERE InvokeType={(int)PrintInvokeTypeEnum.Asynchronous}" +
                $" AND CreateAt>@UpdateStartTime AND CreateAt<@UpdateEndTime" +
                $" AND PrintResult IN({(int)PrintExecuteResult.Init},{(int)PrintExecuteResult.PrintFail}) and RetryTimes<{MAX_FAIL_TIMES} ";
            if (query != null && !String.IsNullOrWhiteSpace(query.MachineID))
            {
                sql += " AND MachineID = @MachineID";
            }
            // Least-retried jobs come first, then the oldest, with JobId breaking ties.
            sql += $"{GetMerSqlCon(null)} ORDER BY RetryTimes,CreateAt,JobId";
               
            using (var conn = GetDbConnection())
            {
                // A null query leaves out the machine filter and sends a null MachineID that the
                // SQL never references.
                return conn.Query<PrintJob>(sql, new {
                    UpdateStartTime= updateStartTime,
                    UpdateEndTime= updateEndTime,
                    MachineID = query?.MachineID
                }, null, true, null, CommandType.Text);
            }

        }
    
        public bool PrintCompleted(PrintJob printJob)
        {
            // Each outcome names the stored states it may overwrite; any other incoming result
            // leaves the list empty and returns false without touching the database.
            string andWhere = "";
            List<PrintExecuteResult> refreshResult = new List<PrintExecuteResult>();
            switch (printJob.PrintResult)
            {
                case PrintExecuteResult.PrintSuccess:
                case PrintExecuteResult.NoPrint:
                    refreshResult.Add(PrintExecuteResult.Init); //还未提交队列
                    refreshResult.Add(PrintExecuteResult.PrintFail); //打印失败状态
                    refreshResult.Add(PrintExecuteResult.SentCmdSuccess); //已经提交队列
                    break;
                case PrintExecuteResult.PrintFail:
                    refreshResult.Add(PrintExecuteResult.Init); //还未提交队列
                    refreshResult.Add(PrintExecuteResult.SentCmdSuccess); //已经提交队列
                    refreshResult.Add(PrintExecuteResult.PrintFail); //打印失败状态
                    // The increment lands on the caller's object before the write, so it stays
                    // even if no row is updated.
                    printJob.RetryTimes++; //再次提交,开始重试
                    break;
                case PrintExecuteResult.SentCmdSuccess:
                    refreshResult.Add(PrintExecuteResult.Init); //还未提交队列
                    refreshResult.Add(PrintExecuteResult.PrintFail); //打印失败状态
                    // Checks the stored RetryTimes, so a job already at 60 retries cannot be moved
                    // to sent.
                    andWhere = $" and RetryTimes<{MAX_FAIL_TIMES}"; 
                    break;
                case PrintExecuteResult.PrintPatialSuccess:
                    refreshResult.Add(PrintExecuteResult.Init); //还未提交队列
                    refreshResult.Add(PrintExecuteResult.PrintFail);
                    break;
            }

            if (refreshResult.Count == 0)
            {
                return false;
            }

            var sql = $"Update printjob set PrintResult=@PrintResult,UpdateAt=@UpdateAt,PrintMessage=@PrintMessage,RetryTimes=@RetryTimes where JobId=@JobId " +
                      $" AND PrintResult IN({String.Join(",", refreshResult.Select(c => (int)c))}) {andWhere} {GetMerSqlCon(null)}";

            using (var conn = this.GetDbConnection())
            {
                // False when the job is missing or its stored state is outside the allowed list,
                // so callers can tell a refused transition from an applied one.
                return conn.Execute(sql, printJob, null, null, CommandType.Text) != 0;
            }
        }
    }
}
