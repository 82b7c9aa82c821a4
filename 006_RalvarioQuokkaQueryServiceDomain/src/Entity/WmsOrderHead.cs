/*
 * Data holder for one order header in the warehouse export; it has properties only and no logic.
 */
using System;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// An order header (orderh) exported to the warehouse.
    /// </summary>
    public class WmsOrderHead
    {
        /// <summary>
        /// WmsService collects this value from every head and uses it to fetch that order's lines.
        /// </summary>
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string TableNo { get; set; }
        public string MachineID { get; set; }
        public string OpName { get; set; }
        public int BillKind { get; set; }
        public int Persons { get; set; }
        public decimal Amount { get; set; }
        public decimal GST { get; set; }
        public decimal PaidAmount { get; set; }
        public bool PriceIncludesGST { get; set; }
        public bool Credit { get; set; }
        /// <summary>
        /// Nullable: an order not yet checked out, or one with no recorded update, carries no time
        /// here.
        /// </summary>
        public DateTime? CheckoutCompleteTime { get; set; }
        public DateTime? BuzUpdateAt { get; set; }
    }
}
