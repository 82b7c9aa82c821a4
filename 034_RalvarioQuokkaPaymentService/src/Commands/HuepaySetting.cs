using System.Linq;

namespace  Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// Huepay credentials.
    /// </summary>
    public class HuepaySetting: QRCodePayBaseSetting
    {
        /// <summary>
        /// merchant's clientId
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// md5 string for accesscode
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// md5 key get from Huepay server 
        /// </summary>
        public string AccessCode { get; set; }
    }
}
