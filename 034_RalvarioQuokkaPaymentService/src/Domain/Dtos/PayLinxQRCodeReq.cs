namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// Request body for creating a PayLinx QR code order. The property names are serialized as they
    /// stand, so renaming one changes the key sent.
    /// </summary>
    public class PayLinxQRCodeReq
    {
        // Paylinx merchant_id
        public string merchant_id { get; set; }

        // Paylinx store_id
        public string store_id { get; set; }

        // A nonce, or number used only once, as for cryptographic uses
        public string nonce_str { get; set; }

        // The web address to return to after the purchase is complete.
        public string notify_url { get; set; }

        //merchant's order id
        public string out_trade_no { get; set; }

        //order's describe
        public string body { get; set; }

        //merchant's ip address
        public string spbill_create_ip { get; set; }

        // order's total CNY price
        public decimal total_fee { get; set; }

        //fee type like CNY
        public string fee_type { get; set; }
        
        //Request signature, which must be verified upon notify callback
        public string sign { get; set; }

    }
}
