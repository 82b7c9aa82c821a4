/*
 * Defines the shape of a Shopback request: HTTP method, path with query, body object, content type
 * and date. It also defines the Shopback QR pay setting, which holds access ID and secret,
 * terminal ID, mode and region.
 */
using Ralvario.Quokka.Common.Enums;

namespace  Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// Shopback request command
    /// </summary>
    public class ShopbackRequestCommand
    {

        public string Method { get; set; }

        public string PathWithQuery { get; set; }

        public object Body { get;set; }

        public string ContentType { get; set; }

        public string Date { get;set; }
       
    }


    /// <summary>
    /// Shopback Setting
    /// </summary>
    public class ShopbackSetting : QRCodePayBaseSetting
    {
        public string ShopbackAccessId { get; set; }

        public string ShopbackAccessSecret { get; set; }

        public string ShopbackTerminalId { get; set; }

        public QRCodePayModeEnum ShopbackMode { get; set; }

        public string Region { get;set; }
    }
}
