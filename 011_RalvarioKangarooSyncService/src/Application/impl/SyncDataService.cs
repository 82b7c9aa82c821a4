/*
 * Pushes pending change-log rows to the remote sync endpoint in batches and records the outcome on
 * each row. ProcessBusinessSyncLogs and ProcessToBaseDataSyncLogs both run ProcessMain and differ
 * only in the baseData flag; each logs any exception and then returns 0. ProcessMain repeatedly
 * pulls a page of logs from the last seven days and cuts it into chunks of 50. It hands each chunk
 * to TableLogItemsProcess, which reads each changed row, sends the whole chunk through
 * IRemoteSyncService.SyncLog and marks every id in it finished or failed. The loop exits only when
 * a fetch returns no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Commands;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Infrastructure.Platform.Remote;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;
using System.Threading;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    /// <summary>
    /// 同步数据服务
    /// </summary>
    public class SyncDataService : ISyncDataService
    {
        [Ninject.Inject]
        public ISyncTableLogRepository syncTableLogRepository { get; set; }

        [Ninject.Inject]
        public IBusinessDataRepository businessDataRepository { get; set; }

        /// <summary>
        /// This is the transport for the assembled records; its success flag decides whether a
        /// chunk is marked finished or failed.
        /// </summary>
        [Ninject.Inject]
        public IRemoteSyncService remoteSyncService { get; set; }

        /// <summary>
        /// 处理业务操作日志
        /// </summary>
        /// <returns></returns>
        public int ProcessBusinessSyncLogs()
        {
            // The count is assigned only when ProcessMain returns, so a run that throws reports 0
            // even if earlier chunks were already sent.
            int handled = 0;
            try
            {
                handled=  ProcessMain(false);
                
            }
            catch (Exception ex)
            {
                LogHelper.Error("同步数据异常", ex);
            }
            return handled;
        }

        /// <summary>
        /// 处理基础数据更改记录
        /// </summary>
        /// <returns></returns>
        public int ProcessToBaseDataSyncLogs()
        {
            int handled = 0;
            try
            {
                handled = ProcessMain(true);
            }
            catch (Exception ex)
            {
                LogHelper.Error("同步及时数据异常", ex);
            }

            return handled;
        }


        /// <summary>
        /// 同步背压处理
        /// </summary>
        /// <param name="baseData"></param>
        /// <returns></returns>
        public int ProcessMain(bool baseData)
        {
            var handled = 0;
            // This is the table filter for the repository: the menu and table sync lists are
            // joined with a comma and then split back into single names.
            string [] baseTables = (KangarooConstant.ONLINE_MENU_SYNC_TABLES + "," + KangarooConstant.ONLINE_TABLE_SYNC_TABLES).Split(',');
            // This is the chunk size for SplitList; the chunks are processed one after another on
            // the calling thread.
            var threadNum = 50;

            
            while (true)
            {
                // The start is midnight seven days before today. For example, a run at any hour on
                // the 10th fetches from 00:00 on the 3rd, at most SyncItemCount_Pertime rows per
                // page.
                var syncTableLogs = syncTableLogRepository.listToSyncTableLog(DateTime.Now.Date.AddDays(-7), baseData, baseTables,KangarooConstant.SyncItemCount_Pertime);

                // A result that is already a list is reused; anything else is materialised once so
                // it is not enumerated twice.
                var splitList = syncTableLogs as IList<SyncTableLog> ?? syncTableLogs.ToList();
                    
                // An empty page is the only way out of the loop, so the loop keeps going as long
                // as the repository returns rows.
                if (syncTableLogs == null || splitList.Count() == 0)
                {

                    break; 
                }

                // For example, a page of 120 logs becomes chunks of 50, 50 and 20, and each chunk
                // is sent as one remote request.
                foreach (var item in SplitList(splitList, threadNum))
                {
                    TableLogItemsProcess(item);
                    // Every log in the chunk is counted, whether TableLogItemsProcess marked it
                    // finished or failed.
                    handled += item.Count;
                }
            }
            // This is written to shared config only after the loop drains; an exception thrown
            // inside the loop skips it.
            KangarooConfig.Latest_Sync_time = DateTime.Now;

            return handled;
        }

        /// <summary>
        /// This is a thread-start entry point that expects a SyncThreadParam. It processes that
        /// param's logs and then, after a 100 ms pause, sets MrEvent so a waiting caller can
        /// continue.
        /// </summary>
        public  void  SyncTableProcess(object param)
        {
            var paramModel = (SyncThreadParam)param;

            var logs = paramModel.SyncTableLogs as IList<SyncTableLog>;
            TableLogItemsProcess(logs);

            Thread.Sleep(100);
            paramModel.MrEvent.Set();
            
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        /// <param name="endTime"></param>
        public void ClearSyncTableLog(DateTime endTime)
        {
            syncTableLogRepository.ClearSyncTableLog(endTime);
        }

        /// <summary>
        /// 同步日志项
        /// </summary>
        /// <param name="syncTableLogs"></param>
        public void TableLogItemsProcess(IEnumerable<SyncTableLog> syncTableLogs)
        {
            // Builds one SyncDataRecord per log and attaches the current row as JSON for changes
            // other than deletes. All records go out in a single SyncLog call, and the outcome is
            // written for every id in the chunk, so the chunk succeeds or fails as a unit.
            IList<SyncTableLog> logList = syncTableLogs as IList<SyncTableLog> ?? syncTableLogs.ToList();
            if (logList.Count == 0)
            {
                return;
            }
            var list = new List<SyncDataRecord>();

            foreach (var item in logList)
            {
                var keyName = item.KeyName;
                // A log with a null or empty key column name falls back to PId, which is used both
                // in the record and in the row lookup.
                if (keyName == null || keyName.Equals(""))
                {
                    keyName = "PId";
                }

                // The record is added before its row is read; IsInitialData is an int on the log,
                // and only the value 1 maps to true.
                var syncData = new SyncDataRecord
                {
                    TableName = item.TableName,
                    KeyName = keyName,
                    OperateType = item.OperateType,
                    OperateAt = item.OperateAt,
                    SourceLogId = item.Id,
                    TableKeyInfo=item.TableKeyInfo,
                    IsInitialData= item.IsInitialData == 1,
                };
                list.Add(syncData);

                // Delete operations and rows from TestSyncData are sent without RecordInfo, so the
                // row lookup is skipped for them.
                if (item.OperateType.Equals( "Delete") ||
                    item.TableName.Equals("TestSyncData")) continue;


                 try
                 {
                     // The row is fetched by the single key value held in TableKeyInfo.
                     var keyIdList = new List<string>(){ item.TableKeyInfo };
                     var dtTable = businessDataRepository.listSyncDataTable(item.TableName, keyName, keyIdList);

                     syncData.RecordInfo = JsonHelper.SerializeObjectDateFormat(dtTable,true);
                 }
                 catch (Exception ex)
                 {
                     LogHelper.Error("同步数据异常", ex);
                     // A lookup failure marks every id in the chunk as failed and returns before
                     // any remote call. The stored message is the exception text, cut to its first
                     // 99 characters when it is longer than 100, or a fixed text when it is empty.
                     syncTableLogRepository.FailSyncTableLog(logList.Select(x => x.Id).ToList(), string.IsNullOrEmpty(ex.Message)? "request fial":ex.Message.Length >100? ex.Message.Substring(0,99):ex.Message );
                     return;
                 }

            }

            try
            {
                var requestMsg = remoteSyncService.SyncLog(list);
                // On success every id in the chunk is finished. Otherwise the remote message,
                // shortened by the same rule, is stored against all of them.
                if (requestMsg.IsSuccess())
                {
                    syncTableLogRepository.FinishSyncTableLog(logList.Select(x => x.Id).ToList());
                }
                else
                {
                    LogHelper.Info("Remote SyncLog request Fail");
                    syncTableLogRepository.FailSyncTableLog(logList.Select(x => x.Id).ToList(), string.IsNullOrEmpty(requestMsg.Message)? "request fial": requestMsg.Message.Length >100? requestMsg.Message.Substring(0,99):requestMsg.Message);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("同步数据异常", ex);
                // A send that throws fails the whole chunk, just as a refused request does.
                syncTableLogRepository.FailSyncTableLog(logList.Select(x => x.Id).ToList(), string.IsNullOrEmpty(ex.Message)? "request fial":ex.Message.Length >100? ex.Message.Substring(0,99):ex.Message );
            }

        }


         /// <summary>
        ///  拆分批量数据
        /// </summary>
        /// <param name="syncTableLogs"></param>
        /// <param name="take"></param>
        /// <returns></returns>

        public List<List<SyncTableLog>> SplitList( IEnumerable<SyncTableLog> syncTableLogs, int take)
            {
                // Cuts the logs into consecutive slices of take items and keeps their order. The
                // last slice holds the remainder; for example, 7 logs with a take of 3 give slices
                // of 3, 3 and 1.
                var list = new List<List<SyncTableLog>>();
                 IList<SyncTableLog> logList = syncTableLogs as IList<SyncTableLog> ?? syncTableLogs.ToList();
                // Math.Max keeps the step at least 1, so a take of 0 or less still advances the
                // loop; each slice is then empty.
                for (int i = 0; i < logList.Count(); i += Math.Max(take, 1))
                {

                    var subLogList = logList.Skip(i).Take(take).ToList();
                    list.Add(subLogList);
                }

                return list;
            }
          


    }
    /// <summary>
    /// Holds the argument for SyncTableProcess: the logs to send and the event it sets once they
    /// are done.
    /// </summary>
    public class SyncThreadParam{
        public ManualResetEvent MrEvent;
        public IEnumerable<SyncTableLog> SyncTableLogs;
    }
}
