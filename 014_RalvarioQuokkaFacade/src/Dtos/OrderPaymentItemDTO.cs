using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One received-account row of an order: how it was paid, the amounts and who took it.
    /// Refund rows carry negative amounts and point at the paid row through RelatedRecvID.
    /// </summary>
    public class OrderPaymentItemDTO
    {
        public int IDNo { get; set; }

        public string OrderNo { get; set; }

        public DateTime AccountDate { get; set; }

        public string PayBy { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal SpecialCharge { get; set; }

        public decimal Tips { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }

        public string Notes { get; set; }

        public RecvAcctPaymentFlagEnum PaymentFlag { get; set; }

        public int RelatedRecvID { get; set; }

        public string PaymentActivityBuzId { get; set; }

        public decimal RefundGst { get; set; }
    }
}
