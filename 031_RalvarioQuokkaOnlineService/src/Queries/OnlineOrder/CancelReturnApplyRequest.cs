/*
 * Identifies an order by merchant, branch and invoice number, together with the operator, for a
 * cancel-return call.
 */
namespace Ralvario.Quokka.Online.Service.Queries.OnlineOrder
{
    public class CancelReturnApplyRequest
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string invoiceNo { get; set; }
        public string operateBy { get; set; }
    }
}
