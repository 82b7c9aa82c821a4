/*
 * Records, per online order ID, the order version whose stock was synced. The current version is
 * overwritten in place through the base partial update. SelectByOnlineOrderIdAndVersion returns a
 * row only when the stored version matches the one given, so a null result means no record exists
 * for that pair.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using Dapper;

namespace Ralvario.Quokka.Order.Repository
{
    public class OnlineStockSyncRecordRepository : BaseRepository<OnlineStockSyncRecord>, IOnlineStockSyncRecordRepository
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
            return new string[] { nameof(OnlineStockSyncRecord.OnlineOrderId), nameof(OnlineStockSyncRecord.CreateAt), nameof(OnlineStockSyncRecord.SyncFlag), nameof(OnlineStockSyncRecord.OrderVersion) };
        }

        public OnlineStockSyncRecord SelectByOnlineOrderId(string onlineOrderId)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineStockSyncRecord>($"select {GetColumns()} from {GetTableName()} where OnlineOrderId=@OnlineOrderId", new { OnlineOrderId = onlineOrderId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses onlineOrderId as the key for UpdatePartialById and writes only the OrderVersion
        /// column.
        /// </summary>
        public void UpdateOrderVersion(string onlineOrderId,string orderVersion)
        {
            this.UpdatePartialById(onlineOrderId, new List<string> { nameof(OnlineStockSyncRecord.OrderVersion) }, new { OrderVersion= orderVersion });
        }

        /// <summary>
        /// Returns null when no row exists for the ID or when the stored version differs from
        /// orderVersion.
        /// </summary>
        public OnlineStockSyncRecord SelectByOnlineOrderIdAndVersion(string onlineOrderId,string orderVersion)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<OnlineStockSyncRecord>($"select {GetColumns()} from {GetTableName()} where OnlineOrderId=@OnlineOrderId and OrderVersion=@OrderVersion", new { OnlineOrderId = onlineOrderId, OrderVersion = orderVersion }).FirstOrDefault();
            }
        }
    }
}
