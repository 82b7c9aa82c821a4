/*
 * Builds the daily report of one period from many separate queries on the daily report repository,
 * each given the same time window and, where it takes them, the same machine, bill kind, operator
 * and zero-price filters. The listed sections (categories, item groups, payment methods, gifts,
 * discounts, items) are read first, and their instruction rows are folded into one row. The scalar
 * figures are then read and combined in a fixed order, because each derived total reads totals
 * already stored on the report. The chain runs from sales to net sales to receivable to
 * outstanding, and ends with cash in the drawer. The sales journal is passed straight through from
 * the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Query.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Domain.Repository;

namespace Ralvario.Quokka.Query.Service.Application.Impl
{
    public class ReportService : IReportService
    {
        /// <summary>
        /// Label of the one row that sums the instruction lines of the category and group lists.
        /// </summary>
        private const string INSTRUCTION_ROW = "Instruction";

        /// <summary>
        /// Set by Ninject property injection; both public methods dereference it, so it must be
        /// injected before either runs.
        /// </summary>
        [Inject]
        public IDailyReportRepository DailyReportRepository { get; set; }

        /// <summary>
        /// 当日报告
        /// </summary>
        public DailyReport GetDailyReport(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            var repo = DailyReportRepository;
            var report = new DailyReport();

            // Sales rows are named after their category; instruction rows become one row.
            var categories = repo.OpenCategoryQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            // Printed name falls back from PrimeCategory to Code to an empty string, e.g.
            // PrimeCategory null and Code "C1" prints "C1".
            foreach (var category in categories)
                category.Category = category.PrimeCategory ?? category.Code ?? "";
            // Any nonzero IsInstruction counts as an instruction row. Non-instruction categories
            // keep the order the repository returned them in.
            var instructionCategories = categories.Where(x => x.IsInstruction != 0).ToList();
            var categoryList = categories.Where(x => x.IsInstruction == 0).ToList();
            if (instructionCategories.Count > 0)
            {
                // Appended after the sale rows, so the folded row always prints last. E.g.
                // instruction rows with TotalQty 2 and 3 and Amount 0 and 1.5 become one row with
                // TotalQty 5 and Amount 1.5.
                categoryList.Add(new DailyReportCategory
                {
                    IsInstruction = 1,
                    Category = INSTRUCTION_ROW,
                    TotalQty = instructionCategories.Sum(x => x.TotalQty),
                    Amount = instructionCategories.Sum(x => x.Amount),
                    PaidQty = instructionCategories.Sum(x => x.PaidQty),
                    PaidAmount = instructionCategories.Sum(x => x.PaidAmount)
                });
            }
            report.CategoryList = categoryList;

            // Item groups have no Code fallback: a null PrimeItemGroup prints as an empty name.
            var groups = repo.OpenItemGroupQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            foreach (var group in groups)
                group.ItemGroup = group.PrimeItemGroup ?? "";
            var instructionGroups = groups.Where(x => x.IsInstruction != 0).ToList();
            // Sorted by name before the instruction row is added, so that row stays last instead
            // of being sorted in among the groups.
            var groupList = groups.Where(x => x.IsInstruction == 0).OrderBy(x => x.ItemGroup).ToList();
            if (instructionGroups.Count > 0)
            {
                groupList.Add(new DailyReportItemGroup
                {
                    IsInstruction = 1,
                    ItemGroup = INSTRUCTION_ROW,
                    Qty = instructionGroups.Sum(x => x.Qty),
                    Amount = instructionGroups.Sum(x => x.Amount),
                    PaidQty = instructionGroups.Sum(x => x.PaidQty),
                    PaidAmount = instructionGroups.Sum(x => x.PaidAmount)
                });
            }
            report.ItemGroupList = groupList;

            // Gift card and deposit payments are listed but not counted as received: the gift
            // card money came in with the card sale, the deposit money on the day of the deposit.
            var recvAccts = repo.OpenReceiveQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            report.RecvAcctList = recvAccts;
            // IsPayBy ignores case, so "GiftCard" and "GIFTCARD" both count here.
            report.GiftCardPayment = recvAccts.Where(x => IsPayBy(x, "GIFTCARD")).Sum(x => x.Amount);
            report.TotalReceive = recvAccts.Where(x => !IsPayBy(x, "GIFTCARD") && !IsPayBy(x, "DEPOSIT")).Sum(x => x.Amount);

            // The gift, discount and item lists are stored as read; only item names get a
            // fallback, from ItemName to ItemCode to empty.
            report.GiftList = repo.OpenGiftQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            report.DiscountList = repo.OpenDiscountListQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            var items = repo.OpenMenuItemListQuery(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem).ToList();
            foreach (var item in items)
                item.ItemName = item.ItemName ?? item.ItemCode ?? "";
            report.ItemList = items;

            // EFTPOS takings: order payments, gift card sales and deposits.
            report.TotalEFTPOSPayment = repo.GetEFTPOSPayment(startTime, endTime, machineIDs, billKind, opName)
                + repo.GetEFTPOSPayment2(startTime, endTime, machineIDs, opName)
                + repo.GetEFTPOSPayment3(startTime, endTime, machineIDs, opName);

            report.TotalRounding = repo.GetTotalRoundingAmount(startTime, endTime, machineIDs, billKind, opName);
            report.DropFraction = repo.GetTotalDropFractionAmount(startTime, endTime, machineIDs, billKind, opName);
            report.CashPayOut = repo.GetCashPayOutAmount(startTime, endTime, machineIDs, opName, includePriceZeroItem);
            // A null result is replaced by an empty object, so CashIn and CashOut read as 0
            // instead of throwing. The same pattern guards every single-row query below.
            var cashFloat = repo.GetCashFloatInfo(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem) ?? new DailyReportCashFloat();
            report.CashIn = cashFloat.CashIn;
            report.CashOut = cashFloat.CashOut;
            var deposit = repo.GetDepositInfo(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem) ?? new DailyReportDeposit();
            report.Deposit = deposit.TotalDeposit;

            // Orders priced with GST and orders priced without it together give every order once.
            var gst = repo.GetGSTPriceInfo(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem) ?? new DailyReportPriceGST();
            var notGst = repo.GetNotGSTPriceInfo(startTime, endTime, machineIDs, billKind, opName, includePriceZeroItem) ?? new DailyReportPriceGST();
            report.TotalGST = gst.GST + notGst.GST;
            report.TotalTips = gst.Tips + notGst.Tips;
            report.Persons = gst.Persons + notGst.Persons;
            report.TotalServiceCharge = gst.ServiceCharge + notGst.ServiceCharge;
            report.TotalSpecialCharge = gst.SpecialCharge + notGst.SpecialCharge;
            report.TotalOtherCharge = gst.OtherCharge + notGst.OtherCharge;
            report.TotalPackageCharge = gst.PackageCharge + notGst.PackageCharge;
            report.TotalDeliveryFee = gst.DeliveryFee + notGst.DeliveryFee;
            // Surcharge is the only charge that also takes a part from deposits, namely the
            // deposit surcharge.
            report.TotalSurcharge = gst.Surcharge + notGst.Surcharge + deposit.Surcharge;

            var voucher = repo.GetVoucherAmount(startTime, endTime, machineIDs, billKind, opName) ?? new DailyReportVoucher();
            report.VoucherAmount = voucher.VoucherAmount;
            report.VoucherDiscount = voucher.VoucherDiscount;
            report.RedeemPoints = repo.GetRedeemPoints(startTime, endTime, machineIDs, billKind, opName);
            // Made positive whatever sign the repository returns, because NetSales subtracts it.
            report.TotalRefund = Math.Abs(repo.GetTotalRefundAmount(startTime, endTime, machineIDs, billKind, opName));
            report.BookingDepositPayment = repo.GetBookingDepositAmount(startTime, endTime, machineIDs, billKind, opName);

            // Item lines at their listed price against the order amounts: the gap not shown as
            // % discount or points is the $ discount (gifts, dollar discounts, vouchers).
            var itemAmount = repo.GetDiscountAmount(startTime, endTime, machineIDs, billKind, opName);
            var orderAmount = repo.GetDiscountAmount2(startTime, endTime, machineIDs, billKind, opName);
            // E.g. items 100, orders 85, voucher discount 5, points 2 gives a $ discount of 100 -
            // 85 - 5 - 2 = 8.
            report.TotalDiscount = itemAmount - orderAmount - report.VoucherDiscount - report.RedeemPoints;
            // GST is added only for orders priced without it.
            report.TotalSales = itemAmount + report.TotalServiceCharge + report.TotalSpecialCharge + report.TotalOtherCharge
                + report.TotalPackageCharge + report.TotalDeliveryFee + notGst.GST;
            // Continuing the example with no charges, GST-exclusive orders, drop fraction or
            // refund: TotalSales 100 less 8, 5 and 2 gives NetSales 85, which is the order total.
            // In general, NetSales comes out as the order amount plus charges plus added GST, less
            // drop fraction and refund.
            report.NetSales = report.TotalSales - report.TotalDiscount - report.VoucherDiscount - report.DropFraction
                - report.RedeemPoints - report.TotalRefund;
            report.TotalSalesExTax = report.NetSales - report.TotalGST;

            report.TotalBill = repo.GetTotalBillCount(startTime, endTime, machineIDs, billKind, opName);
            // Both averages return 0 instead of dividing by zero bills or persons. Otherwise the
            // quotient is passed through DigitHelper.MoneyRounding.
            report.AverageSales = report.TotalBill == 0 ? 0 : DigitHelper.MoneyRounding(report.NetSales / report.TotalBill);
            report.PPH = report.Persons == 0 ? 0 : DigitHelper.MoneyRounding(report.NetSales / report.Persons);

            report.ReceivedAccountPayment = repo.GetReceivedAccountPayment(startTime, endTime, machineIDs, billKind, opName);
            report.GiftcardSales = repo.GetGiftcardSales(startTime, endTime, machineIDs, opName);
            report.PrePaidOrder = repo.GetPrePaidOrder(startTime, endTime, machineIDs, billKind, opName);
            // Paid orders of the period, with and without GST in the price: the part of their
            // sales not received within the period.
            var accountSales = repo.GetAccountPaymentSales(startTime, endTime, machineIDs, billKind, opName) ?? new DailyReportOutStanding();
            var outStandings = repo.GetOutStandings(startTime, endTime, machineIDs, billKind, opName) ?? new DailyReportOutStanding();
            // Unpaid part of both sets, e.g. Sales 50 paid 20 plus Sales 30 paid 30 gives 30. This
            // is subtracted from the receivable below.
            report.AccountPaymentSales = accountSales.Sales - accountSales.PaidAmount + outStandings.Sales - outStandings.PaidAmount;

            // Rounding rows make up what the customer did not pay, so they come off as a benefit.
            report.TotalReceivable = report.NetSales - report.TotalRounding + report.TotalTips + report.TotalSurcharge
                + report.ReceivedAccountPayment - report.PrePaidOrder - report.AccountPaymentSales
                + report.Deposit + report.GiftcardSales - report.GiftCardPayment;
            // Balance repeats OutstandingOrder. E.g. receivable 120 against 100 received leaves 20
            // on both.
            report.OutstandingOrder = report.TotalReceivable - report.TotalReceive;
            report.Balance = report.OutstandingOrder;

            // Reads TotalReceive, which already leaves out gift card and deposit payments, then
            // takes off payouts, EFTPOS and cashless tips and applies the float movements.
            report.CashInDrawer = report.TotalReceive - report.CashPayOut - report.TotalEFTPOSPayment - report.CashLessTips
                + report.CashIn - report.CashOut;
            // This figure, wastage and the on-account figures are queried without the bill kind
            // filter.
            report.NonSalesOpenDrawerCounter = repo.GetNonSalesOpenDrawerCounter(startTime, endTime, machineIDs, opName);

            var voids = repo.GetVoidAmount(startTime, endTime, machineIDs, billKind, opName) ?? new DailyReportVoid();
            report.VoidAmount = voids.VoidAmount;
            report.VoidQty = voids.VoidQty;
            report.WastageAmount = repo.GetWastageAmount(startTime, endTime, machineIDs, opName);

            report.OnAccountSales = repo.GetOnAccountSalesAmount(startTime, endTime, machineIDs, opName);
            report.OnAccountPay = repo.GetOnAccountPayAmount(startTime, endTime, machineIDs, opName)
                + repo.getAccountPaySurcharge(startTime, endTime, machineIDs, opName);

            // Pre-order figures take only the time window; machine, bill kind and operator filters
            // do not apply to them.
            var preOrderNotToday = repo.GetPreOrderNotFulfilledToday(startTime, endTime) ?? new DailyReportPreOrderStatistics();
            report.PreOrderNotTodayQty = preOrderNotToday.Qty;
            report.PreOrderNotTodayAmount = preOrderNotToday.Amount;
            var preOrderToday = repo.GetPreOrderFulfilledToday(startTime, endTime) ?? new DailyReportPreOrderStatistics();
            report.PreOrderTodayQty = preOrderToday.Qty;
            report.PreOrderTodayAmount = preOrderToday.Amount;

            return report;
        }

        /// <summary>
        /// 销售日志
        /// </summary>
        public IEnumerable<DailyReportJournal> ListJournal(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Materialised here, so the repository query runs before the method returns.
            return DailyReportRepository.ListJournal(startTime, endTime, machineIDs, billKind, opName).ToList();
        }

        /// <summary>
        /// Exact text match ignoring case. A null PayBy never matches.
        /// </summary>
        private static bool IsPayBy(DailyReportRecvAcct acct, string payBy)
        {
            return string.Equals(acct.PayBy, payBy, StringComparison.OrdinalIgnoreCase);
        }
    }
}
