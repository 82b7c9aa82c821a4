/*
 * Reports the refund outcome for an order, including whether the refund runs asynchronously and
 * any payment amount still in progress.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class OrderRefundResp
    {
        public bool RefundResult { get; set; }

        public string? OrderNo { get; set; }

        public string? OrderVersion { get; set; }

        public string? RedirectUrl { get; set; }
        public bool AsyncRefund { get; set; }   
        public bool Paying { get; set; }
        
        public decimal PayingAmount { get; set; }

        /// <summary>
        /// Only refundResult, orderNo, orderVersion and AsyncRefund are required. When omitted,
        /// RedirectUrl stays null, Paying stays false and PayingAmount stays 0.
        /// </summary>
        public static OrderRefundResp ValueOf(bool refundResult, string? orderNo, string? orderVersion, bool AsyncRefund,string? redirectUrl = null, bool Paying = false, decimal PayingAmount = 0)
        {
            return new OrderRefundResp
            {
                OrderNo = orderNo,
                RefundResult = refundResult,
                OrderVersion = orderVersion,
                AsyncRefund = AsyncRefund,
                RedirectUrl = redirectUrl,
                Paying = Paying,
                PayingAmount = PayingAmount
            };
        }
    }
}
