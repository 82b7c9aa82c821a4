using Newtonsoft.Json;


namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayQRCodeReq
    {
        /// <summary>
        /// 简要描述
        /// </summary>
        public string order_name { get; set; }

        /// <summary>
        /// 标价币种 ISO4217 3位货币字母代码
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// 标价金额 单位：标价币种的最小单位，如CYN，最小单位是厘而不是角
        /// </summary>
        public int amount { get; set; }

        /// <summary>
        /// 异步通知地址
        /// </summary>
        public string notify_url { get; set; }

        /// <summary>
        /// 订单号 可长度4-32位，英文字母或数字
        /// </summary>
        public string out_order_no { get; set; }

        /// <summary>
        /// 环境
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// Extra order number sent alongside out_order_no.
        /// </summary>
        public string o_number { get; set; }
    }
}
