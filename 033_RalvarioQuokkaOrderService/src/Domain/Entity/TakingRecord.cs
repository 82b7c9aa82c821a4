/*
 * Maps a takings batch to the TakingRecord table. It holds a time span, total counted and recorded
 * amounts, and sales, refund, discount and GST figures. It also records the guest count, creator
 * and machine. The per-pay-method TakingDetail rows hang off it through their BatchId.
 */
using Ralvario.Infrastructure.Common.DDD;
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("TakingRecord")]
    public class TakingRecord : AbstractBaseEntity
    {
        [IdField]
        public int BatchID { get; set; } // BatchID (Primary key)

        public DateTime StartTime { get; set; } // StartTime

        public DateTime EndTime { get; set; } // EndTime

        public decimal TotalCountedAmount { get; set; } // TotalCountedAmount

        public decimal TotalRecordedAmount { get; set; } // TotalRecordedAmount

        public int NumberOfSales { get; set; } // NumberOfSales

        public int RefundNumber { get; set; } // RefundNumber

        public int RefundItemNumber { get; set; } // RefundItemNumber

        public decimal ItemAmount { get; set; } // ItemAmount

        public decimal RefundAmount { get; set; } // RefundAmount

        public decimal DiscountAmount { get; set; } // DiscountAmount

        public decimal SalesAmount { get; set; } // SalesAmount

        public decimal SalesAverage { get; set; } // SalesAverage

        public decimal Gst { get; set; } // GST

        public DateTime CreateAt { get; set; } // CreateAt

        public string CreateBy { get; set; } // CreateBy (length: 36)

        public string MachineID { get; set; } // MachineID (length: 10)

        public int Persons { get; set; } // Persons

        /// <summary>
        /// The child TakingDetail rows of this batch; as an auto-property it stays null unless
        /// assigned.
        /// </summary>
        public List<TakingDetail> Details { get; set; }
    }

}
