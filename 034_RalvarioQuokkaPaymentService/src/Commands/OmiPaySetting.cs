namespace Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// OmiPay merchant, operator and key.
    /// </summary>
    public class OmiPaySetting :  QRCodePayBaseSetting
    {
        /// <summary>
        /// Merchant's number for OmiPay
        /// </summary>
        public string OmiPayMNumber { get; set; }

        /// <summary>
        /// Operator's  number for OmiPay
        /// </summary>
        public string OmiPayONumber { get; set; }
        
        /// <summary>
        /// Secret Key for OmiPay
        /// </summary>
        public string OmiPaySecretKey { get; set; }

    }
}
