namespace Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// PayLinx merchant, store and signing key.
    /// </summary>
    public class PayLinxSetting : QRCodePayBaseSetting
    {
        /// <summary>
        /// Paylinx MerchantID
        /// </summary>
        public string PayLinxMerchantID { get; set; }

        /// <summary>
        /// Paylinx StoreID
        /// </summary>
        public string PayLinxStoreID { get; set; }
        
        /// <summary>
        /// Sign key for Paylinx
        /// </summary>
        public string PayLinxKey { get; set; }

    }
}
