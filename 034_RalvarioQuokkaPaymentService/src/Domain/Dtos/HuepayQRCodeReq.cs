/*
 * Request body for creating a Huepay QR-code payment. Amount, currency and the fee-bearing flag
 * are sent as strings, alongside callback URLs, an expiry, a payment method and a product list.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayQRCodeReq
    {
        public string requestId { get; set; }

        public string transactionOrderId { get; set; }

        public string amount { get; set; }

        public string currency { get; set; }

        public string customerBearFeeFlag { get; set; }

        public string returnUrl { get; set; }

        public string notificationUrl { get; set; }

        public string expireTime { get; set; }

        public HuepayPaymentMethod paymentMethod { get; set; }

        public List<HuepayProduct> products { get; set; }
    }

    /// <summary>
    /// Wraps the single methodType string so that it serializes as a nested object.
    /// </summary>
    public class HuepayPaymentMethod
    {
        public string methodType { get; set; }
    }

    /// <summary>
    /// Product entry that carries only a name.
    /// </summary>
    public class HuepayProduct
    {
        public string name { get; set; }
    }
}
