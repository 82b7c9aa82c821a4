using System;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// Quantity still to prepare of one item (same price selection and special order) in one
    /// order, with the oldest send time of its screen rows.
    /// </summary>
    public class KDSItemSummaryVO
    {
        public string OrderNo { get; set; }

        public string ItemCode { get; set; }

        public int PriceSelect { get; set; }

        public decimal Qty { get; set; }

        public string SpecialOrder { get; set; }

        public DateTime EarliestSendTime { get; set; }
    }
}
