/*
 * Refunds points tied to an order and a member, carrying the point count and its amount as
 * separate ints plus an int crmSeq.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosPointRefundCommand
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string memberMerchantId { get; set; }
        public int refundPoints { get; set; }
        public int refundPointsAmount { get; set; }
        public string memberCode { get; set; }
        public string orderNo { get; set; }
        public int crmSeq { get; set; }
    }
}
