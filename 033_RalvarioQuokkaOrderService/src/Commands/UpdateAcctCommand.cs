/*
 * Plain data carrier for updating one payment record. It holds an IDNo and an order number plus
 * the payment method, amounts, account date and operator, and has no validation attributes or
 * behaviour.
 */
using System;

namespace Ralvario.Quokka.Order.Service.Commands
{
    public class UpdateAcctCommand
    {
        public int IDNo { get; set; }
        public string OrderNo { get; set; }
        public DateTime AccountDate { get; set; }
        public string PayBy { get; set; }
        public decimal PaidAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal Tips { get; set; }
        public string OpName { get; set; }
        public string MachineID { get; set; }
    }
}
