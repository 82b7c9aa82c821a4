namespace Ralvario.Quokka.Facade.Response
{
    /// <summary>
    /// Result of an EFT refund request.
    /// </summary>
    public class EftRefundResp
    {
        /// <summary>
        /// EFT订单号。对于Adyen PinPad,这是PSP ID
        /// </summary>
        public string? TransactionId { get; set; }

        /// <summary>
        /// EFTPOS设备中的交易session ID
        /// </summary>
        public string? SessionId { get; set; }

        /// <summary>
        /// POS系统中的退款单号
        /// </summary>
        public string? PosRefOrderNo { get; set; }

        /// <summary>
        /// Amount in cents, for example 12.50 is 1250.
        /// </summary>
        public int AmountCent { get; set; }
        
        /// <summary>
        /// AdditionalData会解析为JSON Map,允许重复key
        /// 例如： additionalData = {"fromCheckout":"true"}
        /// </summary>
        public string? AdditionalData { get; set; }
    }
}
