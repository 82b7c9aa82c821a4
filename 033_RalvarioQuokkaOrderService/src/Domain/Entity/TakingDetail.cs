/*
 * Stores one pay-method line of a takings count: the counted, recorded and difference amounts,
 * payment and refund counts, the refund amount and a full recorded amount, with creation time and
 * creator.
 */
using Ralvario.Infrastructure.Common.DDD;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("TakingDetail")]
    public class TakingDetail : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; } // ID (Primary key)

        /// <summary>
        /// Parent key; TakingRecord, keyed by BatchID, carries these rows in its Details list.
        /// </summary>
        [ParentIdField]
        public int BatchId { get; set; } // BatchId
        public string PayBy { get; set; } // PayBy

        public decimal CountedAmount { get; set; } // CountedAmount

        public decimal RecordedAmount { get; set; } // RecordedAmount

        public decimal DifferenceAmount { get; set; } // DifferenceAmount

        public decimal PaymentCount { get; set; } // PaymentCount

        public decimal RefundCount { get; set; } // RefundCount

        public decimal RefundAmount { get; set; } // RefundAmount

        public DateTime CreateAt { get; set; } // CreateAt

        public string CreateBy { get; set; } // CreateBy (length: 36)

        public decimal FullRecordedAmount { get; set; } // FullRecordedAmount
    }
}
