/*
 * Stores which local order each received online order was mapped to, along with its creation time
 * and a SyncFlag. Lookups run by online ID, by order number and by time range. Unsynced rows
 * (SyncFlag 0) are found by time and then marked synced in a batch. These queries add no merchant
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using Dapper;

namespace Ralvario.Quokka.Order.Repository
{
    public class OnlineOrderReceiverRepository : BaseRepository<OnlineOrderReceiver>, IOnlineOrderReceiverRepository
    {
        /// <summary>
        /// Returns false to the base class's tracking check.
        /// </summary>
        public override bool IsTracking()
        {
            return false;
        }
        public override string[] ListColumns()
        {
            return new string[] { nameof(OnlineOrderReceiver.BuzId), nameof(OnlineOrderReceiver.OnlineOrderId), nameof(OnlineOrderReceiver.OrderNo), nameof(OnlineOrderReceiver.CreateAt), nameof(OnlineOrderReceiver.SyncFlag) };
        }

        /// <summary>
        /// Returns the first row with the given OnlineOrderId, or null when none exists.
        /// </summary>
        public OnlineOrderReceiver SelectOnlineOrderByOnlineOrderId(string onlineOrderId)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineOrderReceiver>($"select {GetColumns()} from {GetTableName()} where OnlineOrderId=@OnlineOrderId", new { OnlineOrderId = onlineOrderId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns only the first row for the order number. SelectAllOnlineOrderByOrderNo returns
        /// every row.
        /// </summary>
        public OnlineOrderReceiver SelectOnlineOrderByOrderNo(string orderNo)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineOrderReceiver>($"select {GetColumns()} from {GetTableName()} where OrderNo=@OrderNo", new { OrderNo = orderNo }).FirstOrDefault();
            }
        }

        /// <summary>
        /// The Credit test sits in WHERE, so receivers without a matching OrderH row are excluded
        /// along with those whose Credit is not 1. Both time bounds are inclusive.
        /// </summary>
        public IEnumerable<OnlineOrderReceiver> SelectPaidOnlineOrderByTime(DateTime startTime, DateTime endTime)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineOrderReceiver>($"select oor.* from OnlineOrderReceiver oor left join OrderH oh on oor.OrderNo = oh.OrderNo where oor.CreateAt >= @startTime and oor.CreateAt <= @endTime and oh.Credit = 1", new { startTime = startTime, endTime = endTime });
            }
        }

        /// <summary>
        /// Returns rows created in the inclusive range that still have SyncFlag 0. After handling
        /// them, the caller passes their IDs to BatchUpdateSyncFlagByOnlineOrderIds.
        /// </summary>
        public IEnumerable<OnlineOrderReceiver> SelectUnSyncSourceTypeOrderByTime(DateTime startTime, DateTime endTime)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineOrderReceiver>($"select oor.* from OnlineOrderReceiver oor where oor.CreateAt >= @startTime and oor.CreateAt <= @endTime and oor.SyncFlag = 0", new { startTime = startTime, endTime = endTime });
            }
        }

        /// <summary>
        /// Dapper expands the list into the IN clause, so all the listed IDs are marked synced in
        /// one statement.
        /// </summary>
        public void BatchUpdateSyncFlagByOnlineOrderIds(List<string> oloOrderIds)
        {
            using (var dbConn = this.GetDbConnection())
            {
                var _sql = $"UPDATE {GetTableName()} SET SyncFlag = 1 WHERE  OnlineOrderId IN @oloOrderIds";
                dbConn.Execute(_sql, new { oloOrderIds = oloOrderIds });
            }
        }

        public IEnumerable<OnlineOrderReceiver> SelectAllOnlineOrderByOrderNo(string orderNo)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineOrderReceiver>($"select {GetColumns()} from {GetTableName()} where OrderNo=@OrderNo", new { OrderNo = orderNo });
            }
        }
    }
}
