/*
 * Cancels the settlement of an order found by merchant, branch and order number, and cancelDate is
 * a string rather than a DateTime.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosOrderSettlementCancelCommand
    {
        public string branchId { get; set; }
        public string merchantId { get; set; }
        public string orderNo { get; set; }
        public string cancelDate { get; set; }
        public string operateBy { get; set; }
    }
}
