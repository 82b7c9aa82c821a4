/*
 * Records one payment attempt against an order through a payment channel or device, stored in the
 * channelpaymentactivity table. OrderNo, OrderVersion and IDNo, together with LinkToDevice, are
 * joined by the two id builders into external references. The device checks classify the attempt
 * by LinkToDevice alone. IsSamePay compares an incoming request with the stored attempt to spot a
 * repeated click.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("channelpaymentactivity")]
    public class ChannelPaymentActivity : AbstractBuzIdEntity
    {
        public string OrderNo { get; set; }
        public string OrderVersion { get; set; }
        public string TableNo { get; set; }
        public string OpName { get; set; }
        public string MachineID { get; set; }

        public decimal Surcharge { get; set; }
        public decimal Specialcharge { get; set; }
        public decimal Tips { get; set; }
        public decimal Amount { get; set; }

        public decimal RealAmount { get; set; }

        public string Currency { get; set; }
        public string Channel { get; set; }
        public LinkToDeviceEnum LinkToDevice { get; set; }
        public DateTime PaymentTime { get; set; }
        public string ChannelReturnCode { get; set; }
        public string ChannelOrderId { get; set; }
        public string CodeUrl { get; set; }

        public decimal Rate { get; set; }
        public string CustomerInfo { get; set; }
        public string SuccessTime { get; set; }


        public PayActivityStatusEnum Status { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int IDNo { get; set; }

        /// <summary>
        /// Linkly SessionId
        /// </summary>
        public string SessionId { get; set; }

        public int LinkRecvIDNo { get; set; }

        public long LinkBuzId { get; set; }

        public string Notes { get; set; }
        /// <summary>
        /// just record
        /// </summary>
        public decimal RefundGst { get; set; }

        public decimal SpecialCharge { get; set; }


        public ChannelPayPurpose PayPurpose { get; set; }

        /// <summary>
        /// Joins OrderNo and IDNo with an underscore: OrderNo "A100" with IDNo 3 gives "A100_3". A
        /// null OrderNo is concatenated as empty, giving "_3".
        /// </summary>
        public string GetLinklyTxnRef()
        {
            return this.OrderNo + "_" + this.IDNo;
        }

        public bool IsQRCodePay()
        {
            // QRPOS, Pax and ShopBack all count as QR-code payments, so every attempt for which
            // IsShopback is true also passes this check.
            if (this.LinkToDevice == LinkToDeviceEnum.QRPOS || this.LinkToDevice == LinkToDeviceEnum.Pax || this.LinkToDevice == LinkToDeviceEnum.ShopBack)
            {
                return true;
            }
            return false;
        }

        public bool IsShopback()
        {
            if ( this.LinkToDevice == LinkToDeviceEnum.ShopBack)
            {
                return true;
            }
            return false;
        }

        public bool IsEFTPOSPayment()
        {
            // Only Linkly and EFTPOSSubSidy count here, so a Pax device is a QR payment and not an
            // EFTPOS payment.
            if (this.LinkToDevice == LinkToDeviceEnum.Linkly || this.LinkToDevice == LinkToDeviceEnum.EFTPOSSubSidy)
            {
                return true;
            }
            return false;
        }

        //检查是否是重复支付，如果orderNo,orderVersion,amount,channel一致，则认为是连续点击重复支付
        public bool IsSamePay(string orderNo, string orderVersion, decimal payAmount, string channel)
        {
            // All four values must match exactly. Strings compare ordinally and case-sensitively,
            // and a null OrderVersion only matches null. Decimal equality ignores scale, so 10.0
            // equals 10.00.
            if (orderNo == this.OrderNo && orderVersion == this.OrderVersion && payAmount == this.Amount && channel == this.Channel)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds OrderNo_OrderVersion_device_IDNo, where the device part is the enum member name:
        /// "A100", "2", QRPOS and 3 give "A100_2_QRPOS_3".
        /// </summary>
        public string GetRoyalPayPartnerOrderId()
        {
            return this.OrderNo + "_" + this.OrderVersion + "_" + this.LinkToDevice.ToString() + "_" + this.IDNo;
        }
    }

}
