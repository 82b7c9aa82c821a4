/*
 * Rebuilds OrderI entries in the duplicate sync log from the order item table for a time window.
 * For each order item in the window, a pending "insert" row keyed by its PId is created after the
 * existing OrderI rows there are deleted. ProcessToRecoverData does this once for a fixed window
 * and records that in a system parameter. repushOrderI does the same for a caller-given day range
 * and rethrows on failure. syncFailedLog only forwards to the repository.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Sync
{
    public class SyncTableLogFacade
    {

        /// <summary>
        /// The fixed window used by ProcessToRecoverData, from a day's first to its last
        /// millisecond, is parsed with DateTime.Parse and so with the current culture.
        /// </summary>
        private static string START_TIME = "2024-03-22 00:00:00.000";
        private static string END_TIME = "2024-03-22 23:59:59.999";

        //不需要修复的如下表名
        private static string EX_TABLES = "KitchenDoneActivity,KitchenScreen,pre_Category,pre_CategoryMenuItem,pre_course,pre_InstructionLink,pre_InstructionLinkGroup,pre_ItemGroupTable,pre_MenuGroupLinkCategory,pre_MenuGroupTable,pre_MenuGroupTimes,pre_MenuItem,pre_MenuItemRelation,pre_PresetNote,pre_PresetNoteGroup,pre_SubItemGroup,pre_SubMenuLinkDetail,pre_SubMenuLinkHead,back_Category,back_CategoryMenuItem,back_course,back_InstructionLink,back_InstructionLinkGroup,back_ItemGroupTable,back_MenuGroupLinkCategory,back_MenuGroupTable,back_MenuGroupTimes,back_MenuItem,back_MenuItemRelation,back_PresetNote,back_PresetNoteGroup,back_SubItemGroup,back_SubMenuLinkDetail,back_SubMenuLinkHead,printertask,printjobOrderI";

        [Inject]
        public ISyncTableLogDupRepository SyncTableLogDupRepository { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }

        /// <summary>
        /// Resolved from the static Ninject kernel on every access rather than injected like the
        /// repositories.
        /// </summary>
        public SysParameterSetupFacade SysParameterSetupFacade
        {
            get
            {
                return Ralvario.Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<SysParameterSetupFacade>();
            }
        }

        /// <summary>
        /// Runs until it succeeds once: it does nothing after the cut-off time or once
        /// SYNC_TABLE_LOG_RECOVER is "false", and it sets that parameter to "false" at the end.
        /// </summary>
        public void ProcessToRecoverData()
        {
            if (DateUtils.NowTime > DateTime.Parse("2024-03-24 00:00:00.000"))
            {
                return;
            }

            SysParameterDTO config = SysParameterSetupFacade.Get("SYNC_TABLE_LOG_RECOVER");
            // The comparison ignores case, so "False" also stops the run; any other value,
            // including an empty one, lets it go on.
            if (string.Equals("false", config.ParamValue, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            var startTime = DateTime.Parse(START_TIME);
            var endTime = DateTime.Parse(END_TIME);

            //1. 先清理
            string[] removeTbs = "OrderI".Split(',');
            // Deleting the window's OrderI rows first keeps the rebuilt rows below from sitting
            // next to older ones for the same PId.
            SyncTableLogDupRepository.DelByTableName(startTime, endTime, removeTbs);

            string[] exTables = EX_TABLES.Split(',');
            SyncTableLogDupRepository.ResetSyncStatus(startTime, endTime, exTables);

            // One log row per order item, e.g. three items give three "insert" rows with status 0
            // and FailCount 0, so they look like new pending work.
            var lostLogData = OrderItemRepository.ListByTime(startTime, endTime);
            List<SyncTableLogDup> fixList = new List<SyncTableLogDup>();
            foreach (var item in lostLogData)
            {
                SyncTableLogDup syncLog = new SyncTableLogDup();
                syncLog.TableName = "OrderI";
                syncLog.TriggerName = "fixJob"; //手动调用执行的
                syncLog.KeyName = "PId";
                syncLog.SyncStatus = 0;
                syncLog.TableKeyInfo = item.PId.ToString();
                syncLog.OperateType = "insert";
                syncLog.OperateAt = DateTime.Now;
                syncLog.FailCount = 0;

                fixList.Add(syncLog);
            }
            try
            {
                SyncTableLogDupRepository.BatchInster(fixList);
            }
            catch (Exception ex)
            {
                // An insert failure is logged and leaves the flag below unset, so a later run
                // rebuilds the logs deleted above.
                LogHelper.Error("SyncTableLog表数据重处理失败", ex);
                return;
            }

            // Written only after the batch insert succeeds, so later calls stop at the parameter
            // check.
            config.ParamValue = "false";
            SysParameterSetupFacade.UpdateOne(config, "SYNC_TABLE_LOG_RECOVER");

        }

        public void repushOrderI(string startDay, string endDay)
        {
            // Day strings get fixed times added, so the range covers startDay's midnight up to
            // endDay's last millisecond.
            var startTime = DateTime.Parse(startDay + " 00:00:00.000");
            var endTime = DateTime.Parse(endDay + " 23:59:59.999");
            string[] removeTbs = "OrderI".Split(',');
            // Unlike ProcessToRecoverData, there is no cut-off, no parameter check and no
            // ResetSyncStatus call; the delete and rebuild run on every call.
            SyncTableLogDupRepository.DelByTableName(startTime, endTime, removeTbs);

            var lostLogData = OrderItemRepository.ListByTime(startTime, endTime);
            List<SyncTableLogDup> fixList = new List<SyncTableLogDup>();
            foreach (var item in lostLogData)
            {
                SyncTableLogDup syncLog = new SyncTableLogDup();
                syncLog.TableName = "OrderI";
                syncLog.TriggerName = "fixJob"; //手动调用执行的
                syncLog.KeyName = "PId";
                syncLog.SyncStatus = 0;
                syncLog.TableKeyInfo = item.PId.ToString();
                syncLog.OperateType = "insert";
                syncLog.OperateAt = DateTime.Now;
                syncLog.FailCount = 0;

                fixList.Add(syncLog);
            }
            try
            {
                SyncTableLogDupRepository.BatchInster(fixList);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SyncTableLog表数据重处理失败", ex);
                // The error is logged and rethrown, and the OrderI rows deleted above stay
                // deleted.
                throw;
            }
        }

        public void syncFailedLog()
        {
            SyncTableLogDupRepository.recoverFaildLog();
        }

    }
}
