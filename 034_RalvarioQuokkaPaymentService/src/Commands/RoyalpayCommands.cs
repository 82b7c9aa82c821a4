/*
 * Holds the RoyalPay partner and credential codes as a QR pay setting, plus a refund request with
 * an integer fee and a device ID.
 */
namespace Ralvario.Quokka.Payment.Service.Commands
{
    public class RoyalPaySetting: QRCodePayBaseSetting
    {
       
        public string RoyalPayPartnerCode { get; set; }

        public string RoyalPayCredentialCode { get; set; }

    }

    public class RoyalPayRefundCommand
    {
        public int fee { get;set; }

        public string device_id { get; set; }
    }
}
