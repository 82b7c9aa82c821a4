/*
 * Holds a merchant QR payment request: description, whole-number price, country, currency, notify
 * value, expiry, channel and a consumer QR payload, with no behaviour of its own.
 */
namespace  Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// Scan to Merchant Interface
    /// </summary>
    public class QRCodeReqCommand
    {

        public string description { get; set; }

        public int price { get; set; }

        public string country { get; set; }

        public string currency { get; set; }

        public string notify { get; set; }

        public string expire { get; set; }

        public string channel { get; set; }


        public string consumerQrPayload { get; set; }

    }
}
