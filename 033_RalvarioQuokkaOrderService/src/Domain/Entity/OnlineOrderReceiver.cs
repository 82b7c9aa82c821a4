/*
 * Pairs an online order's OnlineOrderId with a local OrderNo, adding a creation time and an
 * integer sync flag.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("onlineorderreceiver")]
    public class OnlineOrderReceiver : AbstractBuzIdEntity
    {
        public string OnlineOrderId { get; set; }
        public string OrderNo { get; set; }
        public DateTime CreateAt { get; set; }
        public int SyncFlag { get; set; }
    }
}
