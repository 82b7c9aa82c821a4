/*
 * Identifies a coupon to refund by merchant, branch, member merchant and member code, and every
 * field is a string, couponId included.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosCoupndRefundCommand
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string memberMerchantId { get; set; }
        public string couponId { get; set; }
        public string memberCode { get; set; }
    }
}
