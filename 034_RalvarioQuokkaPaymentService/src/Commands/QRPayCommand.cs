/*
 * Defines the refund request and the refund status request for QR payments. Both build the same
 * composite order ID from order number, order version, receiving device and IDNo joined by
 * underscores, so the same fields give the same key.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Commands
{
    public class QRCodeRefundCommand
    {
        public string OrderNo { get; set; }

        public string OrderVersion { get; set; }

        /// <summary>
        /// 收款渠道
        /// </summary>
        public LinkToDeviceEnum LinkToDevice { get; set; }

        public int IDNo { get; set; }

        /// <summary>
        /// Refund Amount
        /// </summary>
        public decimal TotalAmount { get; set; }

        public decimal RefundAmount { get; set; }

        public string RefundId { get; set; }

        public string CooperatorOrderId { get; set; }


        /// <summary>
        /// For example, OrderNo A100, OrderVersion 2, LinkToDevice WeChat and IDNo 1 give
        /// A100_2_WeChat_1. A null OrderNo becomes an empty part, which gives _2_WeChat_1.
        /// </summary>
        public string getOrderId()
        {
            return OrderNo + "_" + OrderVersion + "_" + LinkToDevice.ToString() + "_" + IDNo.ToString();
        }


    }

    public class QRRefundStatusCommand
    {
        public string OrderNo { get; set; }

        public string OrderVersion { get; set; }

        public LinkToDeviceEnum LinkToDevice { get; set; }

        public int IDNo { get; set; }

        public string RefundId { get; set; }

        public string CooperatorRefundId { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Built the same way as QRCodeRefundCommand.getOrderId and QRPayStatusCommand.GetOrderId,
        /// so all three give one string for the same field values.
        /// </summary>
        public string getOrderId()
        {
            return OrderNo + "_" + OrderVersion + "_" + LinkToDevice.ToString() + "_" + IDNo.ToString();
        }
    }
}
