using System.Collections.Generic;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// The daily report: every figure of one period, filled by the report service from the daily
    /// report repository. The printed chain is TotalSales - TotalDiscount - VoucherDiscount -
    /// DropFraction - RedeemPoints - TotalRefund = NetSales, then NetSales plus the receivable
    /// adjustments = TotalReceivable, and TotalReceivable - TotalReceive = OutstandingOrder.
    /// </summary>
    public class DailyReport
    {
        /// <summary>
        /// 分类销售, 指令行合并为一行
        /// </summary>
        public IEnumerable<DailyReportCategory> CategoryList { get; set; }
        public IEnumerable<DailyReportItemGroup> ItemGroupList { get; set; }
        /// <summary>
        /// 各付款方式收款
        /// </summary>
        public IEnumerable<DailyReportRecvAcct> RecvAcctList { get; set; }
        public IEnumerable<DailyReportGift> GiftList { get; set; }
        public IEnumerable<DailyReportDiscount> DiscountList { get; set; }
        /// <summary>
        /// 出单菜品统计
        /// </summary>
        public IEnumerable<DailyReportMenuItem> ItemList { get; set; }

        /// <summary>
        /// 收入总和, 不含 GIFTCARD 和 DEPOSIT 付款
        /// </summary>
        public decimal TotalReceive { get; set; }
        /// <summary>
        /// Gift卡支付
        /// </summary>
        public decimal GiftCardPayment { get; set; }
        public decimal TotalEFTPOSPayment { get; set; }
        public decimal TotalRounding { get; set; }
        public decimal CashPayOut { get; set; }
        public decimal CashIn { get; set; }
        public decimal CashOut { get; set; }
        /// <summary>
        /// 抽屉内现金 = 收入 - 支出 - EFTPOS - 无现金小费 + CashIn - CashOut
        /// </summary>
        public decimal CashInDrawer { get; set; }
        public decimal CashLessTips { get; set; }
        /// <summary>
        /// 现金合计 (签退点钞)
        /// </summary>
        public decimal TotalCountCash { get; set; }
        public int NonSalesOpenDrawerCounter { get; set; }

        public decimal Deposit { get; set; }
        public decimal BookingDepositPayment { get; set; }
        public decimal TotalSurcharge { get; set; }
        public decimal TotalSpecialCharge { get; set; }
        public decimal TotalServiceCharge { get; set; }
        public decimal TotalOtherCharge { get; set; }
        public decimal TotalPackageCharge { get; set; }
        public decimal TotalDeliveryFee { get; set; }
        public decimal TotalGST { get; set; }
        public decimal TotalTips { get; set; }
        public int Persons { get; set; }
        public int TotalBill { get; set; }

        public decimal TotalSales { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal VoucherAmount { get; set; }
        public decimal VoucherDiscount { get; set; }
        public decimal DropFraction { get; set; }
        public decimal RedeemPoints { get; set; }
        /// <summary>
        /// 原路退回, 正数
        /// </summary>
        public decimal TotalRefund { get; set; }
        /// <summary>
        /// 净销售 (含税)
        /// </summary>
        public decimal NetSales { get; set; }
        public decimal TotalSalesExTax { get; set; }
        public decimal AverageSales { get; set; }
        /// <summary>
        /// Customer Pay PPH Amount: 净销售 / 人数
        /// </summary>
        public decimal PPH { get; set; }

        public decimal ReceivedAccountPayment { get; set; }
        public decimal PrePaidOrder { get; set; }
        public decimal AccountPaymentSales { get; set; }
        public decimal GiftcardSales { get; set; }
        public decimal TotalReceivable { get; set; }
        public decimal OutstandingOrder { get; set; }
        public decimal Balance { get; set; }

        /// <summary>
        /// 作废金额与数量, 均为负数
        /// </summary>
        public decimal VoidAmount { get; set; }
        public decimal VoidQty { get; set; }
        public decimal WastageAmount { get; set; }

        public decimal OnAccountSales { get; set; }
        public decimal OnAccountPay { get; set; }

        public int PreOrderNotTodayQty { get; set; }
        public decimal PreOrderNotTodayAmount { get; set; }
        public int PreOrderTodayQty { get; set; }
        public decimal PreOrderTodayAmount { get; set; }
    }
}
