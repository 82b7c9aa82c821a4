/*
 * Logs a quantity of one item of an order marked done, with the time and machine of that event.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("kitchendoneactivity")]
    public class KitchenDoneActivity : AbstractBaseEntity
    {
        /// <summary>
        /// The long BuzId, not ID, is the key field.
        /// </summary>
        [IdField]
        public long BuzId { get; set; }
        public int ID { get; set; }
        public string OrderNo { get; set; }
        public string ItemCode { get; set; }
        public decimal DoneQty { get; set; }
        public DateTime DoneDateTime { get; set; }
        public string MachineID { get; set; }
    }
}
