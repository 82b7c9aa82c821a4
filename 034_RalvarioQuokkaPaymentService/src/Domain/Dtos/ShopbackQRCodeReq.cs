namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// Shopback request to create a merchant-presented QR code. The Order attributes fix the key
    /// order in the serialized JSON, so a new field needs its own place in the sequence to keep the
    /// body layout stable.
    /// </summary>
    public class ShopbackQRCodeReq
    {
        /// <summary>
        /// Amount of the order (in cents). 
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int amount { get; set; }

        /// <summary>
        /// The country where the consumer makes the payment for the order.  
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public string country { get; set; } 

        /// <summary>
        /// Currency of the order. 
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public string currency { get; set; }

        /// <summary>
        /// The identifier for the POS EDC machine.  
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
       public string posId { get; set; }

        /// <summary>
        ///  Payment app type can be either ALIPAY or WECHAT.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5)]
        public string qrType { get; set; }

        /// <summary>
        /// Must be unique for every payment order creation.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6)]
        public string referenceId { get; set; }

    }
}
