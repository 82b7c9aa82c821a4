using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// Shared QR code result for all providers. Provider replies derive from it and add their own
    /// raw fields, while callers read these common ones.
    /// </summary>
    public class QRCodeResp : BaseResp
    {
        /// <summary>
        /// Enum type of EDC device, Alipayer or WeChat
        /// </summary>
        public LinkToDeviceEnum linkToDevice { get; set; }

        /// <summary>
        /// Order ID
        /// </summary>
        public string OrdeId { get; set; }

        /// <summary>
        /// Cooperators Order ID
        /// </summary>
        public string CooperatorOrderId { get; set; }

        /// <summary>
        /// Session ID returned to the client app
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// QRCode String
        /// </summary>
        public string CodeUrl { get; set; }

        /// <summary>
        /// QRCode String Encode By Base64
        /// </summary>
        public string QRCodeImg { get; set; }

        /// <summary>
        /// QRCode Link
        /// </summary>
        public string PayUrl { get; set; }
    }
}
