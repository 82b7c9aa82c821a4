/*
 * One record per online order, keyed by the string OnlineOrderId, with a creation time, an integer
 * sync flag and an order version string.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("OnlineStockSyncRecord")]
    public class OnlineStockSyncRecord : AbstractBuzIdEntity
    {
        [IdField]
        public String OnlineOrderId { get; set; }
        public DateTime CreateAt { get; set; }
        public int SyncFlag { get; set; }
        public String OrderVersion { get; set; }
    }
}
