/*
 * Carries a channel payment request and derives two values from it. It decides whether the order
 * is an account payment from the order number prefix, and it works out the payment left after
 * surcharge, special charge and tips are taken from Amount. ThirdChannel maps a device enum value
 * to a channel name.
 */
using System;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Commands
{
    public class ChannelPayCommand
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 订单版本号
        /// </summary>
        public string OrderVersion { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OpName { get; set; }

        /// <summary>
        /// 终端机器标识
        /// </summary>
        public string MachineID { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 服务费
        /// </summary>
        public decimal Surcharge { get; set; }

        /// <summary>
        /// 特殊服务费
        /// </summary>
        public decimal SpecialCharge { get; set; }

        /// <summary>
        /// 小费
        /// </summary>
        public decimal Tips { get; set; }
        /// <summary>
        /// 支付渠道
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 启用小费
        /// </summary>
        public bool EnableTip { get; set; }

        public string ConsumerQrPayload { get; set; }

        /// <summary>
        /// 通道对应的终端编号
        /// </summary>
        public int Seq { get; set; }

        public ChannelPayPurpose PayPurpose
        {
            get
            {
                // A null OrderNo gives Normal instead of throwing. StartsWith(string) here uses
                // the current culture's comparison.
                if (OrderNo != null && OrderNo.StartsWith(QuokkaConstants.ACCOUNT_PAY_ORDER_PREX))
                {
                    return ChannelPayPurpose.AccountPayment;
                }
                else
                    return ChannelPayPurpose.Normal;
            }
        }
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public decimal PayAmount
        {
            get {
                // Amount is treated as the gross figure. For example, Amount 105.00, Surcharge
                // 2.00, SpecialCharge 0 and Tips 3.00 give 100.00, and a result below zero is
                // returned as it is.
                return this.Amount - this.Surcharge - this.SpecialCharge - this.Tips;
            }

        }


        /// <summary>
        /// Only Alipayer and WeChat map to names, and the mapping uses the argument, not the
        /// Channel property.
        /// </summary>
        public string ThirdChannel(LinkToDeviceEnum LinkToDevice)
        {
            switch (LinkToDevice)
            {
                case LinkToDeviceEnum.Alipayer:
                    {
                        return "Alipay";
                    }
                case LinkToDeviceEnum.WeChat:
                    {
                        return "Wechat";
                    }
                // Any other device value gives an empty string, not null.
                default: return "";
            }
        }

    }

}
