/*
 * Refund request that ties an int refund amount to an order number and a member code at a merchant
 * branch.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosDepositRefundCommand
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public int refundAmount { get; set; }
        public string orderNo { get; set; }
        public string memberCode { get; set; }
    }
}
