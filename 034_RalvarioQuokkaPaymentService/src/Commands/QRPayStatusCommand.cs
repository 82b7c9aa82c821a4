/*
 * Describes a QR payment status query. GetOrderId joins order number, order version, device enum
 * name and IDNo with underscores, the same format the refund commands use.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Commands
{
    public class QRPayStatusCommand
   {
        public string OrderNo { get; set; }

        public string OrderVersion { get; set; }

        /// <summary>
        /// 收款渠道
        /// </summary>
        public LinkToDeviceEnum LinkToDevice { get; set; }

        public int IDNo { get; set; }

        public string CooperatorOrderId { get; set; }


        public string GetOrderId()
        {
            return OrderNo + "_" + OrderVersion + "_" + LinkToDevice.ToString() + "_" + IDNo.ToString();
        }


    }
} 
