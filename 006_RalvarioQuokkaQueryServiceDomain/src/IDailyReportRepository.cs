/*
 * Declares the read operations behind a daily report. Each is scoped by a start and end time, and
 * most also by a list of machine IDs, an optional bill kind and an operator name. Results come
 * back in four shapes: sequences of rows, single summary entities, decimal amounts and int counts.
 * No member takes another's output or shares declared state, so callers can call them in any order
 * and combine the results themselves. Parameter sets differ from member to member, so check each
 * signature before assuming a filter applies.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Query.Service.Domain.Repository
{
    public interface IDailyReportRepository
    {
        /// <summary>
        /// billKind is a nullable int, so callers may pass null. The IncludePriceZeroItem flag
        /// appears on the row queries and several summary methods, but on none of the plain decimal
        /// totals except GetCashPayOutAmount.
        /// </summary>
        IEnumerable<DailyReportCategory> OpenCategoryQuery(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        IEnumerable<DailyReportRecvAcct> OpenReceiveQuery(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        IEnumerable<DailyReportItemGroup> OpenItemGroupQuery(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        /// <summary>
        /// The numbered variants are separate operations with their own parameters:
        /// GetEFTPOSPayment2 and GetEFTPOSPayment3 take no billKind, so bill kind cannot narrow
        /// their totals.
        /// </summary>
        decimal GetEFTPOSPayment(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetEFTPOSPayment2(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, string opName);
        decimal GetEFTPOSPayment3(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, string opName);
        IEnumerable<DailyReportGift> OpenGiftQuery(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName, bool includePriceZeroItem);
        IEnumerable<DailyReportDiscount> OpenDiscountListQuery(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName, bool includePriceZeroItem);
        IEnumerable<DailyReportMenuItem> OpenMenuItemListQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem);
        decimal GetTotalRoundingAmount(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetCashPayOutAmount(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, string opName, Boolean IncludePriceZeroItem);
        /// <summary>
        /// The cash float, deposit and GST lookups each return one summary entity rather than a
        /// sequence; GetGSTPriceInfo and GetNotGSTPriceInfo share the DailyReportPriceGST type.
        /// </summary>
        DailyReportCashFloat GetCashFloatInfo(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        DailyReportDeposit GetDepositInfo(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        DailyReportPriceGST GetGSTPriceInfo(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        DailyReportPriceGST GetNotGSTPriceInfo(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName, Boolean IncludePriceZeroItem);
        /// <summary>
        /// GetDiscountAmount and GetDiscountAmount2 have identical parameter lists, so only the
        /// implementation distinguishes them.
        /// </summary>
        decimal GetDiscountAmount(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetDiscountAmount2(DateTime StartTime, DateTime EndTime, IList<string> mechineIDs, int? billKind, string opName);
        DailyReportVoucher GetVoucherAmount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetRedeemPoints(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetTotalDropFractionAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName);
        decimal GetReceivedAccountPayment(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetGiftcardSales(DateTime startTime, DateTime endTime, IList<string> mechineIDs, string opName);
        decimal GetPrePaidOrder(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        /// <summary>
        /// Both methods return DailyReportOutStanding, so callers tell their results apart by which
        /// method produced them.
        /// </summary>
        DailyReportOutStanding GetAccountPaymentSales(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        DailyReportOutStanding GetOutStandings(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        DailyReportVoid GetVoidAmount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetWastageAmount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, string opName);
        /// <summary>
        /// Counts are int rather than decimal; GetCashDeclarationCounter takes no machine list,
        /// only the time window and operator name.
        /// </summary>
        int GetTotalBillCount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        int GetNonSalesOpenDrawerCounter(DateTime startTime, DateTime endTime, IList<string> mechineIDs, string opName);
        int GetCashDeclarationCounter(DateTime startTime, DateTime endTime, string opName);
        IEnumerable<DailyReportJournal> ListJournal(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName);
        decimal GetBookingDepositAmount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        decimal GetTotalRefundAmount(DateTime startTime, DateTime endTime, IList<string> mechineIDs, int? billKind, string opName);
        /// <summary>
        /// The two pre-order statistics take only the time window, with no machine, bill-kind or
        /// operator filter.
        /// </summary>
        DailyReportPreOrderStatistics GetPreOrderNotFulfilledToday(DateTime startTime, DateTime endTime);
        DailyReportPreOrderStatistics GetPreOrderFulfilledToday(DateTime startTime, DateTime endTime);
        /// <summary>
        /// These three on-account members take machine IDs and operator name but no billKind;
        /// getAccountPaySurcharge keeps its lower-case name, which callers must match exactly.
        /// </summary>
        decimal GetOnAccountSalesAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName);
        decimal GetOnAccountPayAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName);
        decimal getAccountPaySurcharge(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName);
    }
}
