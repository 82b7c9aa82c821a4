/*
 * Carries till, printing and order-type settings with the same names and starting values as the
 * initialised block at the end of Profile. The class is marked Obsolete as a whole, so every use
 * of the type draws a compiler warning. No method here fills it from a Profile, so a new instance
 * holds only these initializer values. ChangeTableNumberForOtherPart and
 * ChangeTableForSelectedOrder have no counterpart on Profile and start false.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.7 参数-POS设置
    /// </summary>
    [Obsolete("所有字段已停用")]
    public class ProfilePOS
    {
        /// <summary>
        /// MainCategoryLine 3, MainMenuLine 10 and the matching POS and phone order line counts
        /// equal Profile's defaults, so a new ProfilePOS and a new Profile agree on them.
        /// </summary>
        public int MainCategoryLine { get; set; } = 3;
        public int MainMenuLine { get; set; } = 10;
        public int POSCategoryLine { get; set; } = 3;
        public int POSMenuLine { get; set; } = 10;
        public bool TableTracking { get; set; } = true;
        /// <summary>
        /// CheckTableStatus starts true here, while ProfileGeneral always reports false for the
        /// same name.
        /// </summary>
        public bool CheckTableStatus { get; set; } = true;
        public bool PrintBillNo { get; set; } = true;
        public bool AutoPrintJobList { get; set; } = true;
        public bool PrintPersonsOnJobList { get; set; } = true;
        public bool ShowTaxOnSalesSection { get; set; } = true;
        public bool POSJobList { get; set; } = true;
        public bool POSOrderList { get; set; } = true;
        public bool POSInvoice { get; set; } = true;
        public bool PrintPickupSlip { get; set; } = true;
        public int OrderListDescription { get; set; } = 2;
        public int InvoiceDescription { get; set; } = 1;
        public bool PrintDateOnDailyReport { get; set; } = true;
        public bool AutoPrintBill { get; set; } = true;
        public bool AutoPrintInvoice { get; set; } = true;
        public bool AutoPriceWindow { get; set; } = true;
        public bool PrintZeroPriceItemOnInvoice { get; set; } = true;
        public bool PrintInvoiceNo { get; set; } = true;
        public bool PrintGoWithInstruction { get; set; } = true;
        public bool PrintOpNameOnJobList { get; set; } = true;
        public bool AutoPrintMergedOrder { get; set; } = true;
        public bool AutoPrintJobListForHoldOrder { get; set; } = true;
        public bool AutoSurcharge { get; set; } = true;
        public bool OtherCharge { get; set; } = true;
        public bool PriceIncludesGST { get; set; } = true;
        /// <summary>
        /// DefaultGSTRate and MaxDiscountPercentage both start at 10, as on Profile. ProfileCRM
        /// declares MaxDiscountPercentage too but starts it at 0.
        /// </summary>
        public decimal DefaultGSTRate { get; set; } = 10;
        public decimal MaxDiscountPercentage { get; set; } = 10;
        public int JobListFontSize { get; set; } = 1;
        public bool ShowPrintInvoiceWindow { get; set; } = true;
        public bool ChangeTableNumberForOtherPart { get; set; }
        public bool AutoPrintCheckList { get; set; } = true;
        public int PhoneOrderMenuLine { get; set; } = 10;
        public int PhoneOrderCategoryLine { get; set; } = 3;
        public bool ShowNegativeQty { get; set; } = true;
        public bool OnlyOpenDrawerForCashPayment { get; set; } = true;
        public bool ChangeTableForSelectedOrder { get; set; }
        public int JobListFormatForPrinter1 { get; set; } = 1;
        public int JobListFormatForPrinter2 { get; set; } = 1;
        /// <summary>
        /// WeekendPriceStartDay 5 and WeekendPriceEndDay 6 mirror Profile, but this class has no
        /// EnableWeekendPriceFunction flag of its own.
        /// </summary>
        public int WeekendPriceStartDay { get; set; } = 5;
        public int WeekendPriceEndDay { get; set; } = 6;
        public bool PrintSpellInstructionOnBill { get; set; } = true;
        public bool PrintServicePeopleNameOnInvoice { get; set; } = true;
        public bool PrintTotalOnCheckList { get; set; } = true;
        public int DefaultPhoneOrderKind { get; set; } = 3;
        public bool PrintItemInRedForJobList { get; set; } = true;
        public bool PrintVoidItemOnDailyReport { get; set; } = true;
        public bool PrintGroupSalesOnDailyReport { get; set; } = true;
        public bool PrintNonSalesOpenDrawerOnDailyReport { get; set; } = true;
        /// <summary>
        /// EnableEatInTakeAwayFunction starts true here, while ProfileGeneral pins the same name to
        /// false.
        /// </summary>
        public bool EnableEatInTakeAwayFunction { get; set; } = true;
        public bool LoyaltyReward { get; set; } = true;
        public decimal RewardPointsRate { get; set; } = 10;
        public bool DoNotPrintVoidItemOnInvoice { get; set; } = true;
        public bool PrintConsolidatedItemsOnJobList { get; set; } = true;
        public bool PrintTableMergeInformation { get; set; } = true;
        public bool PrintSeatNumberOnJobList { get; set; } = true;
        public bool PrintJobListAfterEachPayment { get; set; } = true;
        public bool AutoPrintAttendanceSlip { get; set; } = true;
        public bool ForceToOpenLockedTable { get; set; } = true;
        public bool ForceOpenLockedTableWithComfirmInfo { get; set; } = true;
        public bool PrintPaymentDetail { get; set; } = true;
        public bool AutoSendJobListToScreen { get; set; } = true;
        public int NotesAtJobListPosition { get; set; } = 1;
        /// <summary>
        /// CalculateOtherChargeKind and NotesAtJobListPosition start at 1. ProfileBranch also
        /// carries CalculateOtherChargeKind, copied from Profile, whose default is likewise 1.
        /// </summary>
        public int CalculateOtherChargeKind { get; set; } = 1;
        public bool SmallButtonForQuickSales { get; set; } = true;
        public bool SupportMultiLanguage { get; set; } = true;
        public bool EnableDineIn { get; set; } = true;
        public bool EnableTakeAway { get; set; } = true;
        public bool EnableQuickService { get; set; } = true;
        public bool AutoPrintPhoneOrderJobList { get; set; } = true;
    }
}
