using System.Collections.Generic;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    /// <summary>
    /// Data for an invoice e-mail; every amount is an integer in the smallest currency unit.
    /// </summary>
    public class InvoiceMailMainCommand
    {
        public string email { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 订单唯一号
        /// </summary>
        public string invoiceNo { get; set; }
        public string orderDate { get; set; }//* 下单时间
        public string orderTypeDesc { get; set; }//*订单类型描述
        public string tableNo { get; set; }//* 台号
        public string opName { get; set; }
        /// <summary>
        /// Amounts are integers, so 12.50 in the currency is sent as 1250.
        /// </summary>
        public int fullTotalAmount { get; set; }
        /// <summary>
        /// 服务费金额
        /// </summary>
        public int serviceCharge { get; set; }
        /// <summary>
        /// 其他费用金额
        /// </summary>
        public int otherCharge { get; set; }
        /// <summary>
        /// 配送费用金额
        /// </summary>
        public int deliveryFee { get; set; }
        /// <summary>
        /// 打包费金额
        /// </summary>
        public int packageCharge { get; set; }
        /// <summary>
        /// 小费金额
        /// </summary>
        public int tips { get; set; }
        /// <summary>
        /// 附加费金额
        /// </summary>
        public int surcharge { get; set; }
        /// <summary>
        /// 特殊费用金额
        /// </summary>
        public int specialCharge { get; set; }
        /// <summary>
        /// 积分抵扣金额
        /// </summary>
        public int redeemPointsAmount { get; set; }
        /// <summary>
        /// 优惠抵扣金额
        /// </summary>
        public int discountAmount { get; set; }
        /// <summary>
        /// 订单总金额
        /// </summary>
        public int amount { get; set; }
        /// <summary>
        /// 订单总金额 的 税额
        /// </summary>
        public int gst { get; set; }
        /// <summary>
        /// Amount receivable after charges, redemptions and discounts, as reported by the caller.
        /// </summary>
        public int saleReceivableAmount { get; set; }//*应收金额
        /// <summary>
        /// 订单子菜单列表
        /// </summary>
        public List<InvoiceMenuItemCommand> items { get; set; }
        /// <summary>
        /// 订单支付项列表
        /// </summary>
        public List<InvoicePaymentItemCommand> payments { get; set; }
        /// <summary>
        /// 门店ABN
        /// </summary>
        public string abn { get; set; }
        /// <summary>
        /// 门店子EFT账户信息，例如：MBALPAY
        /// </summary>
        public string eftReceipt { get; set; }
        /// <summary>
        /// 门店GST名称
        /// </summary>
        public string gstName { get; set; }
        /// <summary>
        /// 是否需要包含挂账支付信息（AR系统相关信息）
        /// </summary>
        public bool includeAccountPayInfo { get; set; }
        /// <summary>
        /// 挂账信息：付款明细
        /// </summary>
        public string accPaymentDetail { get; set; }
        /// <summary>
        /// 挂账信息：付款条款
        /// </summary>
        public string accPaymentTerms { get; set; }
        /// <summary>
        /// 币种名称
        /// </summary>
        public string currency { get; set; }
        /// <summary>
        /// 下单费用是否按照四舍五入处理小数? 1：保留2位小数；0（或者缺失）：设置的各种计价单位，无需四舍五入
        /// </summary>
        public int dropFraction { get; set; }
    }

    /// <summary>
    /// One printed line of the invoice; subLevel marks nested modifier lines.
    /// </summary>
    public class InvoiceMenuItemCommand
    {
        public string description { get; set; }//* 描述信息
        public int qty { get; set; }//* 数量
        /// <summary>
        /// Same flag values as instruction in PosOrderSettlementMenuCommand.
        /// </summary>
        public int condition { get; set; }//*标记（0否，正常，1退菜 2赠菜 3招待）
        public int price { get; set; }//*单价
        public int amount { get; set; }//* 总价
        public int subLevel { get; set; }//* 子菜单级别
    }

    /// <summary>
    /// One payment line shown on the invoice.
    /// </summary>
    public class InvoicePaymentItemCommand
    {
        public string payBy { get; set; }//* 支付方式名称
        public int amount { get; set; }//* 支付金额 
    }
}
