using System.Collections.Generic;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Figures for the daily sales report e-mail. Property names are camelCase and serialize
    /// exactly as written under default Newtonsoft settings, so renaming one changes its key in the
    /// output. Most amounts are decimal. Counts such as totalBill, persons and the pre-order
    /// quantities are int, while voidQty is a decimal.
    /// </summary>
    public class DailyReportEmailMainDTO
    {
        public string email { get; set; }

        /// <summary>
        /// Gift卡支付
        /// </summary>
        public decimal giftCardPayment { get; set; }

        /// <summary>
        /// 收入总和
        /// </summary>
        public decimal totalReceive { get; set; }

        /// <summary>
        /// 抽屉内现金
        /// </summary>
        public decimal cashInDrawer { get; set; }

        /// <summary>
        /// A count of drawer openings, held as an int unlike the decimal amounts around it.
        /// </summary>
        public int nonSalesOpenDrawerCounter { get; set; }

        /// <summary>
        /// EFTPOS支付
        /// </summary>
        public decimal totalEFTPOSPayment { get; set; }
        /// <summary>
        /// 四舍五入
        /// </summary>
        public decimal totalRounding { get; set; }
        /// <summary>
        /// 支出
        /// </summary>
        public decimal cashPayOut { get; set; }
        /// <summary>
        /// CashIn
        /// </summary>
        public decimal cashIn { get; set; }
        /// <summary>
        /// CashOut
        /// </summary>
        public decimal cashOut { get; set; }
        /// <summary>
        /// 押金支出
        /// </summary>
        public decimal deposit { get; set; }
        /// <summary>
        /// 杂费总计
        /// </summary>
        public decimal totalSurcharge { get; set; }
        /// <summary>
        /// 特殊收费
        /// </summary>
        public decimal totalSpecialCharge { get; set; }
        /// <summary>
        /// 净销售 = 菜品数总和（不含税不含服务费）
        /// </summary>
        public decimal netSales { get; set; }
        /// <summary>
        /// GST总计
        /// </summary>
        public decimal totalGST { get; set; }
        /// <summary>
        /// 小费总计
        /// </summary>
        public decimal totalTips { get; set; }
        /// <summary>
        /// 来宾数量
        /// </summary>
        public int persons { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal totalServiceCharge { get; set; }
        /// <summary>
        /// 其他收费
        /// </summary>
        public decimal totalOtherCharge { get; set; }
        /// <summary>
        /// 包装费
        /// </summary>
        public decimal totalPackageCharge { get; set; }
        /// <summary>
        /// 配送费
        /// </summary>
        public decimal totalDeliveryFee { get; set; }

        /// <summary>
        /// discount总计
        /// </summary>
        public decimal totalDiscount { get; set; }

        /// <summary>
        /// voucher金额总计
        /// </summary>
        public decimal voucherAmount { get; set; }

        /// <summary>
        /// voucher折扣总计
        /// </summary>
        public decimal voucherDiscount { get; set; }

        /// <summary>
        /// 抵扣积分总计
        /// </summary>
        public decimal redeemPoints { get; set; }

        /// <summary>
        /// 销售总计
        /// </summary>
        public decimal totalSales { get; set; }

        /// <summary>
        /// 应收款
        /// </summary>
        public decimal receivedAccountPayment { get; set; }

        /// <summary>
        /// gift卡销售
        /// </summary>
        public decimal giftcardSales { get; set; }

        /// <summary>
        /// 挂账订单
        /// </summary>
        public decimal  prePaidOrder { get; set; }

        /// <summary>
        /// 挂账销售总计
        /// </summary>
		public decimal accountPaymentSales { get; set; }

        /// <summary>
        /// 作废总计
        /// </summary>
        public decimal voidAmount { get; set; }
        
        /// <summary>
        /// 作废数量
        /// </summary>
        public decimal voidQty { get; set; }

        /// <summary>
        /// 损毁总额
        /// </summary>
        public decimal wastageAmount { get; set; }

        /// <summary>
        /// 订单总数
        /// </summary>
        public int totalBill { get; set; }
        /// <summary>
        /// Customer Pay PPH Amount
        /// </summary>
        public decimal pph { get; set; }
        /// <summary>
        /// 无现金小费
        /// </summary>
        public decimal cashLessTips { get; set; }


        #region 计算方式统一
        /// <summary>
        /// 不含税总计
        /// </summary>
        public decimal totalSalesExTax { get; set; }

        /// <summary>
        /// 平均销售额
        /// </summary>
        public decimal averageSales { get; set; }

        /// <summary>
        /// 应收现金 totalReceive-cashPayOut-totalEFTPOSPayment-cashLessTips
        /// </summary>
        public decimal totalReceivable { get; set; }

        /// <summary>
        /// 未完成订单
        /// </summary>
        public decimal outstandingOrder { get; set; }
        #endregion

        /// <summary>
        /// 挂账订单应收款
        /// </summary>
        public decimal balance { get; set; }

        /// <summary>
        /// 现金合计
        /// </summary>
        public decimal totalCountCash { get; set; }

        /// <summary>
        /// 保证金金额总计
        /// </summary>
        public decimal bookingDepositPayment { get; set; }
        /// <summary>
        /// 原路退回
        /// </summary>
        public decimal totalRefund { get; set; }
        /// <summary>
        /// 预点未到店
        /// </summary>
        public int preOrderNotTodayQty { get; set; }
        /// <summary>
        /// 预点未到店金额
        /// </summary>
        public decimal preOrderNotTodayAmount { get; set; }
        /// <summary>
        /// 预点已到店
        /// </summary>
		public int preOrderTodayQty { get; set; }
        /// <summary>
        /// 预点已到店金额
        /// </summary>
        public decimal preOrderTodayAmount { get; set; }

        /// <summary>
        /// These breakdowns are IEnumerable. A lazy query assigned here is run again each time it
        /// is read or serialized, and a null value is written as null, not as an empty list.
        /// </summary>
        public IEnumerable<DailyReportCategory> categoryList { get; set; }
        public IEnumerable<DailyReportItemGroup> itemGroupList { get; set; }
        public IEnumerable<DailyReportRecvAcct> recvAcctList { get; set; }
        public IEnumerable<DailyReportGift> giftList { get; set; }
        public IEnumerable<DailyReportDiscount> discountList { get; set; }
        /// <summary>
        /// 出单菜品统计
        /// </summary>
        public IEnumerable<DailyReportMenuItem> itemList { get; set; }

        #region customized property
        /// <summary>
        /// Branch, print and label details sent with the figures. Nothing in this class fills or
        /// checks them.
        /// </summary>
        public string branchName { get; set; }
        public string abn { get; set; }
        public string tel { get; set; }
        public string fax { get; set; }
        public string address { get; set; }
        public string localCurrency { get; set; }
        public decimal payByDepositValue { get; set; }
        public bool printNonSalesOpenDrawerOnDailyReport { get; set; }
        /// <summary>
        /// printTime, reportStartDate and reportEndDate are plain strings, so no date converter
        /// applies. Their format is whatever the caller wrote.
        /// </summary>
        public string printTime { get; set; }
        public string reportStartDate { get; set; }
        public string reportEndDate { get; set; }
        public string opName { get; set; }
        /// <summary>
        /// 机器ID前台传过来
        /// </summary>
		public string machineIDs { get; set; }
        /// <summary>
        /// Display labels for the matching totals, for example surchargeName for totalSurcharge and
        /// gstName for totalGST.
        /// </summary>
        public string surchargeName { get; set; }
        public string specialChargeName { get; set; }
        public string otherChargeName { get; set; }
        public string packageChargeName { get; set; }
        public string deliveryFeeName { get; set; }
        public string gstName { get; set; }

        /// <summary>
        /// 挂账金额
        /// </summary>
		public decimal onAccountSales { get; set; }

        /// <summary>
        /// 入账
        /// </summary>
		public decimal onAccountPay { get; set; }
        public string currency { get; set; }
        public decimal dropFraction { get; set; }
        #endregion
    }
}
