/*
 * Describes a payment started through a channel: the order number and version, plus the code URL,
 * QR code and redirect URL that are handed back.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class ChannelPayResp
    {
        public string? OrderNo { get; set; }

        public string? OrderVersion { get; set; }

        public string? CodeUrl { get; set; }

        public string? QRCode { get; set; }

        public string? RedirectUrl { get; set; }

        /// <summary>
        /// Order number, version and code URL are required. The QR code and redirect URL stay null
        /// when they are not passed.
        /// </summary>
        public static ChannelPayResp ValueOf(string orderNo, string orderVersion, string codeUrl, string? qrCode = null, string? redirectUrl = null)
        {
            return new ChannelPayResp
            {
                OrderNo = orderNo,
                OrderVersion = orderVersion,
                CodeUrl = codeUrl,
                RedirectUrl = redirectUrl,
                QRCode = qrCode
            };
        }
    }
}
