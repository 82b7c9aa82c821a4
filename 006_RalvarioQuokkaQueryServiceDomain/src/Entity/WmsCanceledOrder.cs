/*
 * Data holder for one cancelled sale sent to the warehouse; it has only properties and no logic.
 */
using System;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// A cancelled sale (cancelsaleshead) exported to the warehouse.
    /// </summary>
    public class WmsCanceledOrder
    {
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string Operator { get; set; }
        public string MachineID { get; set; }
        public string TableNo { get; set; }
        public int BillKind { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// Both times are nullable, so an exported row may carry neither time.
        /// </summary>
        public DateTime? CreateAt { get; set; }
        public DateTime? OperateAt { get; set; }
    }
}
