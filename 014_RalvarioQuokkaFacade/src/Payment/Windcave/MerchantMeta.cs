namespace Ralvario.Quokka.Facade.Payment.Windcave
{
    /// <summary>
    /// Credentials that become the user and key attributes on the request root.
    /// </summary>
    public class MerchantMeta
    {
        /// <summary>
        /// 批发商用户
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// 批发商密钥
        /// </summary>
        public string Key { get; set; }
    }
}
