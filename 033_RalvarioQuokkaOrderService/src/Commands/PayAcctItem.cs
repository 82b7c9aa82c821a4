using System;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 支付方式对象
    /// </summary>
    public class PayAcctItem
    {
        /// <summary>
        /// 支付帐号
        /// </summary>
        [Required]
        public string PayBy { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 附加费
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
        /// 备注
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public decimal GiftCardBalance { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime? GiftCardExpireDate { get; set; }
        /// <summary>
        /// 佣金支付的时候需要密码
        /// </summary>
        public string DepositPwd { get; set; }
        /// <summary>
        /// 外部订单号
        /// </summary>
        public string ChannelOrderId { get; set; }

        /// <summary>
        /// 关联到的原数据id（比如：关联到集团结账的主表id或者关联到储值卡表id）
        /// </summary>
        public int LinkRecvIDNo { get; set; }
        /// <summary>
        /// 是否柜台支付
        /// </summary>
        public bool CounterPayment { get; set; }

        /// <summary>
        /// Sets how this payment line is flagged when it is written to the receipt account.
        /// </summary>
        public RecvAcctPaymentFlagEnum PaymentFlag { get; set; }

        /// <summary>
        /// 是否支付宝或微信支付
        /// </summary>
        /// <returns></returns>
        public bool IsRoyalPay()
        {
            // These checks lowercase PayBy before comparing, so the match ignores case; a null
            // PayBy throws even though it is marked Required, because validation only runs where
            // the caller invokes it.
            if (PayBy.ToLower().Equals("alipay") || PayBy.ToLower().Equals("wechat"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 是否储值支付
        /// </summary>
        /// <returns></returns>
        public bool IsDeposit()
        {
            if (PayBy.ToLower().Equals("deposit"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  是否礼品卡支付 (举例，已经入库的礼品卡就走的礼品卡支付方式，未入库的走礼品卡装填打印方式和礼品卡充值方式)
        /// </summary>
        /// <returns></returns>
        public bool IsGiftCardPayment()
        {
            // Only a giftcard PayBy takes this path; cards not yet stored go through the card load
            // and top up flows.
            if (PayBy.ToLower().Equals("giftcard"))
            {
                return true;
            }
            return false;
        }
    }
}
