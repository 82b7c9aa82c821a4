/*
 * Re-queues existing orders for upload by writing sync_table_log_dup rows keyed by PId for their
 * head, item and payment-amount rows. Order numbers are cleaned and checked against order_head
 * first; unknown ones are reported as skipped, and the remaining orders' PIds are collected per
 * table and inserted in one batch, with counts returned in an OrderSyncRepushResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Sync
{
    /// <summary>
    /// 按 order_head.order_no 将档头/明细/付款金额 PID 推入 sync_table_log_dup，供
    /// IEmuSyncService.SyncDataByLogDup（EgisDeviceService.Sync_Up_All_Data）上送云端。
    /// </summary>
    public class OrderSyncRepushFacade
    {
        /// <summary>
        /// Every enqueued row records this trigger name, with operation update and sync status 0.
        /// </summary>
        private const string TriggerName = "numbatRemote";

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }

        [Inject]
        public IRecvAcctRepository RecvAcctRepository { get; set; }

        [Inject]
        public ISyncTableLogDupRepository SyncTableLogDupRepository { get; set; }

        public OrderSyncRepushResult EnqueueOrdersForEmuSync(IEnumerable<string> orderNos)
        {
            var result = new OrderSyncRepushResult();
            // Blank numbers are dropped and duplicates removed with exact, case-sensitive
            // comparison, so ["A", "A", " ", "B"] becomes ["A", "B"].
            var list = (orderNos ?? Enumerable.Empty<string>())
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Distinct()
                .ToList();
            if (list.Count == 0)
            {
                return result;
            }

            var existing = OrderHeadRepository.ListOrdersByOrderNos(list)
                .Select(x => x.OrderNo)
                .ToHashSet();

            // Continuing that example, if only A exists in order_head, B goes to SkippedOrderNos
            // and OrderCount ends at 1.
            foreach (var orderNo in list)
            {
                if (!existing.Contains(orderNo))
                {
                    result.SkippedOrderNos.Add(orderNo);
                }
            }

            var validOrders = list.Where(existing.Contains).ToList();
            if (validOrders.Count == 0)
            {
                return result;
            }

            var logs = new List<SyncTableLogDup>();

            // RowCounts gets an entry for all three tables, including 0 when the orders have no
            // rows in that table.
            AppendLogs(logs, "OrderH", OrderHeadRepository.ListPids(validOrders), result.RowCounts);
            AppendLogs(logs, "OrderI", OrderItemRepository.ListPidsByOrderNos(validOrders), result.RowCounts);
            AppendLogs(logs, "RecvAcct", RecvAcctRepository.ListPidsByOrderNos(validOrders), result.RowCounts);

            // The batch insert is skipped when no PIds were found, though OrderCount still reports
            // the valid orders.
            if (logs.Count > 0)
            {
                SyncTableLogDupRepository.BatchInster(logs);
            }

            result.OrderCount = validOrders.Count;
            return result;
        }

        private static void AppendLogs(
            List<SyncTableLogDup> logs,
            string tableName,
            IEnumerable<long> pids,
            Dictionary<string, int> rowCounts)
        {
            // PIds are deduplicated per table, so a PId returned twice yields one log row.
            var distinct = (pids ?? Enumerable.Empty<long>()).Distinct().ToList();
            rowCounts[tableName] = distinct.Count;
            foreach (var pid in distinct)
            {
                logs.Add(new SyncTableLogDup
                {
                    TableName = tableName,
                    TriggerName = TriggerName,
                    KeyName = "PId",
                    SyncStatus = 0,
                    TableKeyInfo = pid.ToString(),
                    OperateType = "update",
                    OperateAt = DateTime.Now,
                    FailCount = 0,
                    IsInitialData = 0
                });
            }
        }
    }

    public class OrderSyncRepushResult
    {
        public List<string> SkippedOrderNos { get; set; } = new List<string>();

        public Dictionary<string, int> RowCounts { get; set; } = new Dictionary<string, int>();

        public int OrderCount { get; set; }
    }
}
