namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// PayLinx refund request. Both fees are whole numbers, and the property names are serialized
    /// unchanged as JSON keys.
    /// </summary>
    public   class PayLinxRefundReq
    {
        // Paylinx merchant_id
        public string merchant_id { get;set; }

        // A nonce, or number used only once, as for cryptographic uses
        public string nonce_str { get; set; }

        //merchant's order id
        public string out_trade_no { get; set; }

        //merchant's refund order id 
        public string out_refund_no { get; set; }

        //price
        public int total_fee { get; set; }

        // refund price
        public int refund_fee { get; set; }

        //Request signature, which must be verified upon notify callback
        public string sign { get; set; }
    }
}
