namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayPaymentStatusResp : QRPayStatusResp
    {
        public string out_order_no { get; set; }

        /// <summary>
        /// 签约货币，ISO 4217 3位字母货币代码
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// 标价金额 单位：签约货币最小单位
        /// </summary>
        public int amount { get; set; }

        /// <summary>
        /// 实际支付的货币，ISO4217 3位字母货币代码
        /// </summary>
        public string pay_currency { get; set; }

        /// <summary>
        /// 实际支付金额 单位：签约货币最小单位
        /// </summary>
        public int pay_amount { get; set; }

        /// <summary>
        /// 订单创建时间 ISO8601="2020-04-23T11:06:58+04:00"
        /// </summary>
        public string order_time { get; set; }

        /// <summary>
        /// 支付时间 ISO8601="2020-04-23T11:06:58+04:00"
        /// </summary>
        public string pay_time { get; set; }

        /// <summary>
        /// 交易汇率 整数，保留4位小数，即除以10000的实际汇率值
        /// </summary>
        public int exchange_rate { get; set; }
    }
}
