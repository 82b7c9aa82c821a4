using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Payments of an order grouped by method, flag, notes and payment activity: the summed
    /// amounts, the amount still refundable and the received-account rows in the group.
    /// </summary>
    public class OrderPanelPayDTO
    {
        public string PayBy { get; set; }

        public RecvAcctPaymentFlagEnum PaymentFlag { get; set; }

        public string Notes { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal SpecialCharge { get; set; }

        public decimal Tips { get; set; }

        /// <summary>
        /// 可退金额：实付减去特别收费、小费和不可退的附加费
        /// </summary>
        public decimal OrgrefundableAmount { get; set; }

        public List<int> IDNos { get; set; }

        public LinkToDeviceEnum LinkToDevice { get; set; }
    }
}
