/*
 * One payment line of a settled order, held in PosOrderSettlementCommand.paymentItemList, with an
 * int method code, the amount paid and a DateTime paid time.
 */
using System;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosOrderPaymentItemCommand
    {
        public int idNo { get; set; }
        public int paymentMethod { get; set; }
        public int paidAmount { get; set; }
        public DateTime paidAt { get; set; }
        public string paymentRelateInfo { get; set; }

    }
}
