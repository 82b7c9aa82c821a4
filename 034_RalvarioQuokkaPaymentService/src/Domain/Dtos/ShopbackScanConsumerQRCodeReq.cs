using System.Linq;

namespace  Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// Shopback request for the consumer-presented flow, where the terminal scans the shopper's
    /// code. Order fixes the key sequence, with consumerQrPayload second.
    /// </summary>
    public class ShopbackScanConsumerQRCodeReq
    {
        /// <summary>
        /// Amount of the order (in cents). 
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int amount { get; set; }

        /// <summary>
        /// The consumer qrpayload from their mobile device. 
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public string consumerQrPayload { get; set; }

        /// <summary>
        /// The country where the consumer makes the payment for the order.  
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public string country { get; set; } 

        /// <summary>
        /// Currency of the order. 
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public string currency { get; set; }

        /// <summary>
        /// The identifier for the POS EDC machine.  
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5)]
        public string posId { get; set; }

        /// <summary>
        /// Must be unique for every payment order creation.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6)]
        public string referenceId { get; set; }

    }
}
