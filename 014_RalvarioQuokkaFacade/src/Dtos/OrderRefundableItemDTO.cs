using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A payment of an order that can still be refunded, or a refundable store value (CASH,
    /// DEPOSIT, VOUCHER, POINT entries carry IDNo 0). RefundableAmount is what is left after earlier
    /// refunds; OrgrefundableAmount is what was refundable before them.
    /// </summary>
    public class OrderRefundableItemDTO
    {
        public int IDNo { get; set; }

        public DateTime AccountDate { get; set; }

        public string PayBy { get; set; }

        public LinkToDeviceEnum LinkToDevice { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal RefundableAmount { get; set; }

        public decimal OrgrefundableAmount { get; set; }

        public decimal RefundablePoints { get; set; }

        public string VoucherID { get; set; }

        /// <summary>
        /// 终端交易的附加数据，退款时回传给终端
        /// </summary>
        public string AdditionalData { get; set; }
    }
}
