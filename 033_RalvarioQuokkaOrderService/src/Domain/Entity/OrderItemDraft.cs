using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    /// <summary>
    /// Draft line item, split by month and year like the draft header.
    /// </summary>
    [TableName("orderidraft"), TableSplit(TableSplitAlgorithmEnum.MonthYY)]
    public class OrderItemDraft : AbstractOrderItem
    {
        [IdField]
        public int IDNo { get; set; } // IDNo (Primary key)

        [ParentIdField]
        public string OrderNo { get; set; } // OrderNo (Primary key) (length: 20)

        public bool VoidFlag { get; set; }

        public DateTime CreateAt { get; set; }

        /// <summary>
        /// DelFlag marks the row as deleted while keeping it in the table.
        /// </summary>
        public bool DelFlag { get; set; }

        public ItemPendingStatus PendingFlag { get; set; }

        /// <summary>
        /// A draft line keeps no printed quantity, so its whole Qty is printed.
        /// </summary>
        public override decimal GetPrintJobListQty(bool printAll)
        {
            return Qty;
        }
    }
}
