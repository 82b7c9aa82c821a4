/*
 * Carries one set of local point-of-sale settings as a flat bag of properties for Json.NET to read
 * and write. It has no methods, defaults or checks of its own. Every value-type property is
 * nullable, so a profile can carry only some settings: a key missing from the JSON leaves its
 * property null, which stays distinct from false or zero. Times are mostly plain strings, numbered
 * printer and happy-hour slots are separate properties rather than arrays, and one DateTime goes
 * through a custom converter.
 */
using Newtonsoft.Json;
using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Because the switches are bool?, each has three states. A caller has to decide what null
    /// means. For example, `CheckPassword == true` is false when CheckPassword is null, so that
    /// test treats an unset switch as off, while `CheckPassword != false` treats it as on.
    /// </summary>
    public class LocalProfileDTO
    {
        /// <summary>
        /// Held as text, not DateTime, so the value keeps whatever format the sender used. Nothing
        /// in this class parses it or checks it against EndTimeStr.
        /// </summary>
        public string BeginTimeStr { get; set; }

        public System.Boolean? CheckPassword { get; set; }

        public string EndTimeStr { get; set; }

        /// <summary>
        /// The menu and category line settings are nullable integers, so an unsent value (null)
        /// stays distinguishable from an explicit 0.
        /// </summary>
        public Int32? MainCategoryLine { get; set; }

        public Int32? MainMenuLine { get; set; }

        public System.Boolean? NotAllowModify { get; set; }

        public Int32? POSCategoryLine { get; set; }

        public Int32? POSMenuLine { get; set; }
        /// <summary>
        /// The business identity strings pass through unchanged. After a JSON round trip, null and
        /// an empty string remain different values.
        /// </summary>
        public string CompanyName { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string ABN { get; set; }
        public string Address { get; set; }
        public string Initial { get; set; }
        public Int32? ButtonLayOut { get; set; }
        /// <summary>
        /// Decimal rather than double, so a rate such as 0.1 is stored exactly and adding rates
        /// gives no binary rounding error.
        /// </summary>
        public decimal? ServiceChargeRate { get; set; }
        public System.Boolean? TableTracking { get; set; }
        public System.Boolean? PersonCount { get; set; }
        public System.Boolean? CheckTableStatus { get; set; }
        public System.Boolean? PrintBillNo { get; set; }
        /// <summary>
        /// This and the other Int32? code settings are not tied to an enum here, so any integer
        /// deserializes, including values that no consumer recognizes.
        /// </summary>
        public Int32? RoundingFlag { get; set; }
        public System.Boolean? ForceVIPDiscount { get; set; }
        public System.Boolean? AutoOpenTill { get; set; }
        public System.Boolean? AutoPrintJobList { get; set; }
        public System.Boolean? PrintServiceOnJobList { get; set; }
        public System.Boolean? PrintPersonsOnJobList { get; set; }
        public System.Boolean? PrintPriceOnJobList { get; set; }
        public System.Boolean? PrintTimeOnInvoice { get; set; }
        public System.Boolean? ShowTaxOnSalesSection { get; set; }
        /// <summary>
        /// POSJobList, POSOrderList and POSInvoice are independent flags. No combination is ruled
        /// out by this class.
        /// </summary>
        public System.Boolean? POSJobList { get; set; }
        public System.Boolean? POSOrderList { get; set; }
        public System.Boolean? POSInvoice { get; set; }
        public System.Boolean? PrintPickupSlip { get; set; }
        public Int32? PrintCategoryColor { get; set; }
        public Int32? OrderListDescription { get; set; }
        public Int32? InvoiceDescription { get; set; }
        public Int32? PrintBillCategory { get; set; }
        public Int32? PrintInvoiceCategory { get; set; }
        public Int32? VIPDefaultSearch { get; set; }
        public System.Boolean? AutoInstructionSelection { get; set; }
        public System.Boolean? PrintTableNo { get; set; }
        public System.Boolean? PrintDateOnDailyReport { get; set; }
        /// <summary>
        /// These general auto-print flags sit beside the per-order-type flags further down. Nothing
        /// here decides which one applies when both are set.
        /// </summary>
        public System.Boolean? AutoPrintBill { get; set; }
        public System.Boolean? AutoPrintInvoice { get; set; }
        public System.Boolean? AutoPriceWindow { get; set; }
        public System.Boolean? PrintZeroPriceItemOnInvoice { get; set; }
        public System.Boolean? AutoPopVoidReason { get; set; }
        public System.Boolean? ManuallyEnterTableNumber { get; set; }
        public System.Boolean? PrintInvoiceNo { get; set; }
        public System.Boolean? AutoSaveOrder { get; set; }
        /// <summary>
        /// An integer code, not a barcode string. Its meaning is defined outside this class.
        /// </summary>
        public System.Int32? ScaleBarcode { get; set; }
        public System.Boolean? PrintGoWithInstruction { get; set; }
        public System.Boolean? PrintOpNameOnJobList { get; set; }
        public System.Boolean? AutoPrintMergedOrder { get; set; }
        public System.Boolean? AutoPrintJobListForHoldOrder { get; set; }
        public System.Boolean? AutoSurcharge { get; set; }
        /// <summary>
        /// Surcharge start and end are a string pair like BeginTimeStr and EndTimeStr. They are not
        /// parsed, and nothing requires the start to come before the end.
        /// </summary>
        public System.String SurchargeStartTime { get; set; }
        public System.String SurchargeEndTime { get; set; }
        /// <summary>
        /// Switch for the happy-hour windows that follow. They stay populated even when this is
        /// false or null.
        /// </summary>
        public System.Boolean? HappyHour { get; set; }
        /// <summary>
        /// Seven start/end pairs: the unnumbered one plus 1 through 6. Each is its own string
        /// property, so the pairs cannot be looped over without naming each one, and an eighth
        /// window would need two new properties.
        /// </summary>
        public System.String HappyHourStartTime { get; set; }
        public System.String HappyHourEndTime { get; set; }
        public System.String HappyHourStartTime1 { get; set; }
        public System.String HappyHourEndTime1 { get; set; }
        public System.String HappyHourStartTime2 { get; set; }
        public System.String HappyHourEndTime2 { get; set; }
        public System.String HappyHourStartTime3 { get; set; }
        public System.String HappyHourEndTime3 { get; set; }
        public System.String HappyHourStartTime4 { get; set; }
        public System.String HappyHourEndTime4 { get; set; }
        public System.String HappyHourStartTime5 { get; set; }
        public System.String HappyHourEndTime5 { get; set; }
        public System.String HappyHourStartTime6 { get; set; }
        public System.String HappyHourEndTime6 { get; set; }
        public System.String SurchargeName { get; set; }
        /// <summary>
        /// OtherCharge groups a switch, a display name and a decimal rate. All three are nullable
        /// and set independently, so a rate can arrive without the switch.
        /// </summary>
        public System.Boolean? OtherCharge { get; set; }
        public System.String OtherChargeName { get; set; }
        public System.Decimal? OtherChargeRate { get; set; }
        /// <summary>
        /// PriceIncludesGST and DefaultGSTRate are separate nullable values. Either can be present
        /// without the other.
        /// </summary>
        public System.Boolean? PriceIncludesGST { get; set; }
        public System.Decimal? DefaultGSTRate { get; set; }
        public System.String DefaultVIPState { get; set; }
        public System.Boolean? PrintIngredientsOnJobList { get; set; }
        /// <summary>
        /// Two separate discount caps, one as a percentage and one as a dollar amount. Neither is
        /// derived from the other, and no ordering between them is enforced.
        /// </summary>
        public System.Decimal? MaxDiscountPercentage { get; set; }
        public System.Decimal? MaxDollarDiscount { get; set; }
        public System.Int32? JobListFontSize { get; set; }
        /// <summary>
        /// A path kept as a plain string. It is not checked for existence or format.
        /// </summary>
        public System.String DefaultBackupPath { get; set; }
        public System.Boolean? ShowPrintInvoiceWindow { get; set; }
        public System.Boolean? ChangeQtyWithCondiment { get; set; }
        public System.Boolean? CompulsoryEnterCustomerName { get; set; }
        public System.Boolean? AutoPrintCheckList { get; set; }
        public System.Boolean? PrintPickNoOnCheckList { get; set; }
        public System.Boolean? PrintOrderNoOnJobList { get; set; }
        /// <summary>
        /// AutoBackup, BackupTime, BackupFrequency and BackupOnceTime are read together as a group,
        /// but each is nullable on its own, so any subset may arrive.
        /// </summary>
        public System.Boolean? AutoBackup { get; set; }
        public System.Int32? BackupTime { get; set; }
        public System.Int32? PhoneOrderMenuLine { get; set; }
        public System.Int32? PhoneOrderCategoryLine { get; set; }
        public System.Boolean? ManuallyPrintJobList { get; set; }
        public System.Int32? PhoneOrderJobListFormat { get; set; }
        public System.Int32? BackupFrequency { get; set; }
        /// <summary>
        /// Json.NET sends this property through CustomIsoDateTimeConverter instead of its default
        /// date handling. It is the only property in this class with its own converter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public System.DateTime? BackupOnceTime { get; set; }
        public System.Int32? DiscountRateEnterMode { get; set; }
        public System.Boolean? ShowNegativeQty { get; set; }
        public System.Boolean? PrintOrderNoOnTaxInvoice { get; set; }
        public System.Int32? CheckListFormat { get; set; }
        public System.Boolean? AutoLogout { get; set; }
        public System.Int32? AutoLogoutTimeOut { get; set; }
        public System.Boolean? PrintRedColorQtyOnJobList { get; set; }
        /// <summary>
        /// The minimum-charge settings: a kind code, the item code used for the charge, and a
        /// per-person amount. Only the amount is decimal.
        /// </summary>
        public System.Int32? MinimumChargeKind { get; set; }
        public System.Boolean? OnlyOpenDrawerForCashPayment { get; set; }
        public System.String MinimumChargeItemCode { get; set; }
        public System.Decimal? MinimumChargePerPerson { get; set; }
        public System.Boolean? PrintDiscountRateOnBill { get; set; }
        public System.Boolean? OnlyPrintSimpleFormatDailyReport { get; set; }
        /// <summary>
        /// A single flag. The trimming of order numbers it names happens outside this class.
        /// </summary>
        public System.Boolean? OnlyPrintLastTwoDigitalOrderNo { get; set; }
        public System.Boolean? CheckPrinterStatus { get; set; }
        public System.Boolean? AutoPrintBillWhenPhoneOrderSaved { get; set; }
        public System.Boolean? AutoAddDeliveryChargeForPhoneOrder { get; set; }
        /// <summary>
        /// An item code as text, with no link to any item list enforced here.
        /// </summary>
        public System.String DeliveryChargeItemCode { get; set; }
        public System.Boolean? PrintZeroQtyItemsOnJobList { get; set; }
        /// <summary>
        /// Twelve per-printer format slots, numbered 1 to 12. Code that picks a slot by printer
        /// number has to map numbers to property names itself, and a printer number outside 1 to 12
        /// has no slot.
        /// </summary>
        public System.Int32? JobListFormatForPrinter1 { get; set; }
        public System.Int32? JobListFormatForPrinter2 { get; set; }
        public System.Int32? JobListFormatForPrinter3 { get; set; }
        public System.Int32? JobListFormatForPrinter4 { get; set; }
        public System.Int32? JobListFormatForPrinter5 { get; set; }
        public System.Int32? JobListFormatForPrinter6 { get; set; }
        public System.Int32? JobListFormatForPrinter7 { get; set; }
        public System.Int32? JobListFormatForPrinter8 { get; set; }
        public System.Int32? JobListFormatForPrinter9 { get; set; }
        public System.Int32? JobListFormatForPrinter10 { get; set; }
        public System.Int32? JobListFormatForPrinter11 { get; set; }
        public System.Int32? JobListFormatForPrinter12 { get; set; }
        public System.Int32? SecondDisplayDescription { get; set; }
        public System.Boolean? ForceCashDeclaration { get; set; }
        public System.Int32? SubMenuStyle { get; set; }
        public System.Boolean? RemindVIPBirthday { get; set; }
        public System.Boolean? PrintOrderDateOnJobList { get; set; }
        public System.Boolean? AutoWeightScalableItem { get; set; }
        public System.Int32? CheckListDescription { get; set; }
        public System.Int32? JobListRelateFormat { get; set; }
        public System.Int32? TableServiceJobListFormat { get; set; }
        public System.Int32? QuickServiceJobListFormat { get; set; }
        public System.Boolean? PrintCustomerNameOnJobList { get; set; }
        public System.Boolean? DoNotPrintVoidItemsOnJobList { get; set; }
        public System.Int32? PrintTableNumberChoice { get; set; }
        /// <summary>
        /// Weekend-price days are plain integers with no range check. A value such as 7 or -1
        /// deserializes as readily as 0.
        /// </summary>
        public System.Boolean? EnableWeekendPriceFunction { get; set; }
        public System.Int32? WeekendPriceStartDay { get; set; }
        public System.Int32? WeekendPriceEndDay { get; set; }
        public System.Boolean? SelfOrderConsole { get; set; }
        public System.Boolean? KeepCancelSales { get; set; }
        public System.Boolean? PrintSpellInstructionOnBill { get; set; }
        public System.Boolean? PrintServicePeopleNameOnInvoice { get; set; }
        public System.Boolean? PrintTotalOnCheckList { get; set; }
        public System.Boolean? PrintCustomerDetailOnInvoice { get; set; }
        /// <summary>
        /// Default phone-order kind and due time. The due time is an integer whose unit is not
        /// fixed by this class.
        /// </summary>
        public System.Int32? DefaultPhoneOrderKind { get; set; }
        public System.Int32? CustomerNameEnterKeypad { get; set; }
        public System.Boolean? PrintItemInRedForJobList { get; set; }
        public System.Boolean? InstructionItemsPrintToOwnPrinters { get; set; }
        public System.Boolean? PrintVoidItemOnDailyReport { get; set; }
        public System.Boolean? PrintGroupSalesOnDailyReport { get; set; }
        public System.Boolean? PrintNonSalesOpenDrawerOnDailyReport { get; set; }
        public System.Boolean? EnableEatInTakeAwayFunction { get; set; }
        public System.Boolean? AutoSetPhoneOrderDueTime { get; set; }
        public System.Int32? DefaultPhoneOrderDueTime { get; set; }
        public System.Boolean? AutoIssueVoucher { get; set; }
        /// <summary>
        /// The voucher amount is a decimal, alongside a free-text description. Nothing ties it to
        /// AutoIssueVoucher being true.
        /// </summary>
        public System.Decimal? VoucherSalesAmount { get; set; }
        public System.String VoucherDescription { get; set; }
        public System.Int32? PromotionDiscountTerm { get; set; }
        public System.Int32? SubMenuSortBy { get; set; }
        public System.Boolean? LoyaltyReward { get; set; }
        /// <summary>
        /// The reward and redeem rates are independent decimals. Converting points to money and
        /// back with them need not give the starting value.
        /// </summary>
        public System.Decimal? RewardPointsRate { get; set; }
        public System.Decimal? RedeemPointsRate { get; set; }
        public System.Int32? ConnectionKind { get; set; }
        public System.Int32? RewardsKind { get; set; }
        public System.Boolean? EnablePagerFunction { get; set; }
        public System.Int32? ElapseTimeKind { get; set; }
        public System.Boolean? DoNotPrintVoidItemOnInvoice { get; set; }
        public System.Int32? KeypadButtonLinks { get; set; }
        public System.Boolean? OnlyPrintNewItemOnCheckList { get; set; }
        public System.Boolean? PrintReprintSymbolOnJobList { get; set; }
        public System.Boolean? PrintOrderNumberOnInvoiceTop { get; set; }
        public System.Boolean? PrintOrderNumberOnBillTop { get; set; }
        public System.Int32? DefaultServiceKind { get; set; }
        public System.Boolean? ForceSelectPaymentMethod { get; set; }
        public System.Int32? BookingTableStatusKind { get; set; }
        public System.Boolean? PrintAmountOnPickupSlip { get; set; }
        public System.Boolean? EnterCustomerIDForHoldOrder { get; set; }
        public System.Boolean? PrintConsolidatedItemsOnJobList { get; set; }
        public System.Boolean? PrintConsolidatedInstructionsOnJobList { get; set; }
        public System.Boolean? PrintTableMergeInformation { get; set; }
        public System.Boolean? PrintSeatNumberOnJobList { get; set; }
        public System.Boolean? PrintGratuityFillInSpaceOnBill { get; set; }
        public System.Boolean? PrintSmallFontForInstructionItemOnJobList { get; set; }
        public System.Boolean? PrintJobListAfterEachPayment { get; set; }
        public System.Boolean? AutoPrintAttendanceSlip { get; set; }
        public System.Int32? DefaultStockItemSearch { get; set; }
        public System.Boolean? ForceToOpenLockedTable { get; set; }
        public System.Boolean? ForceOpenLockedTableWithComfirmInfo { get; set; }
        /// <summary>
        /// Same twelve-slot layout as JobListFormatForPrinter1 to 12. Slot N here and slot N there
        /// are linked only by their shared number.
        /// </summary>
        public System.Int32? JobListDescriptionforPrinter1 { get; set; }
        public System.Int32? JobListDescriptionforPrinter2 { get; set; }
        public System.Int32? JobListDescriptionforPrinter3 { get; set; }
        public System.Int32? JobListDescriptionforPrinter4 { get; set; }
        public System.Int32? JobListDescriptionforPrinter5 { get; set; }
        public System.Int32? JobListDescriptionforPrinter6 { get; set; }
        public System.Int32? JobListDescriptionforPrinter7 { get; set; }
        public System.Int32? JobListDescriptionforPrinter8 { get; set; }
        public System.Int32? JobListDescriptionforPrinter9 { get; set; }
        public System.Int32? JobListDescriptionforPrinter10 { get; set; }
        public System.Int32? JobListDescriptionforPrinter11 { get; set; }
        public System.Int32? JobListDescriptionforPrinter12 { get; set; }
        /// <summary>
        /// A third set of twelve numbered slots, matched by number to the two sets above.
        /// </summary>
        public System.Int32? JobListSecondDescription1 { get; set; }
        public System.Int32? JobListSecondDescription2 { get; set; }
        public System.Int32? JobListSecondDescription3 { get; set; }
        public System.Int32? JobListSecondDescription4 { get; set; }
        public System.Int32? JobListSecondDescription5 { get; set; }
        public System.Int32? JobListSecondDescription6 { get; set; }
        public System.Int32? JobListSecondDescription7 { get; set; }
        public System.Int32? JobListSecondDescription8 { get; set; }
        public System.Int32? JobListSecondDescription9 { get; set; }
        public System.Int32? JobListSecondDescription10 { get; set; }
        public System.Int32? JobListSecondDescription11 { get; set; }
        public System.Int32? JobListSecondDescription12 { get; set; }
        public System.Boolean? UseOriginalItemPrice { get; set; }
        /// <summary>
        /// The Saturday, Sunday and public-holiday wage rates are separate decimals, with no
        /// relation between them enforced.
        /// </summary>
        public System.Decimal? SaturdayWageRate { get; set; }
        public System.Decimal? SundayWageRate { get; set; }
        public System.Decimal? PublicHolidayWageRate { get; set; }
        public System.Boolean? ShowSeatNumberAsSpellInstruction { get; set; }
        public System.Boolean? ForceSelectTakeAwayOrEatIn { get; set; }
        /// <summary>
        /// A default credit-card surcharge rate, held as decimal like the other rates.
        /// </summary>
        public System.Decimal? DefaultCreditCardSurchargeRate { get; set; }
        public System.Boolean? PrintPaymentDetail { get; set; }
        public System.Int32? JobListTimeFormat { get; set; }
        public System.Boolean? AutoPrintParkingVoucher { get; set; }
        public System.Boolean? AutoSendJobListToScreen { get; set; }
        public System.Int32? KitchenScreenReminderTime { get; set; }
        public System.Boolean? ResetMenuButtonForNewOrder { get; set; }
        public System.Boolean? ChioceMenuGroupForiMenu { get; set; }
        public System.Boolean? NotConsolidateForEachItemOnDifferentDockect { get; set; }
        public System.Boolean? NotConsolidateForEachInsOnDifferentDockect { get; set; }
        public System.Boolean? EnablePresetNotes { get; set; }
        public System.Int32? NotesAtJobListPosition { get; set; }
        public System.Boolean? ShowNotesOnOrderForm { get; set; }
        public System.Int32? CalculateOtherChargeKind { get; set; }
        public System.Boolean? SmallButtonForQuickSales { get; set; }
        public System.Boolean? PaymentChangeForwardToTips { get; set; }
        public System.Boolean? PrintCreditCardPaymentOption { get; set; }
        public System.Boolean? EFTPOSPaymentSurchargeApplyToTips { get; set; }
        public System.Boolean? DineInPriorityCheckout { get; set; }
        public System.Boolean? ShowElapseTime { get; set; }
        public System.String SystemKey { get; set; }
        public System.Boolean? SupportMultiLanguage { get; set; }
        public System.Boolean? EnableDineIn { get; set; }
        public System.Boolean? EnableTakeAway { get; set; }
        public System.Boolean? EnableQuickService { get; set; }
        /// <summary>
        /// Typed as nullable enums rather than Int32 codes, so null means no EFTPOS or QR payment
        /// type was given. The two EFTPOS properties are independent slots of the same enum type.
        /// </summary>
        public EFTPOSTypeEnum? LinkEFTPOSType { get; set; }
        public EFTPOSTypeEnum? LinkEFTPOSType2 { get; set; }
        public QRCodePayTypeEnum? QRCodePayType { get; set; }
        public System.Boolean? EnableQuickCheckOut { get; set; }
        public System.Boolean? EnableSpecialDay { get; set; }
        public System.Boolean? EnableDelivery { get; set; }
        public System.Boolean? EnablePickUp { get; set; }
        public System.Boolean? OrderTypeFirstChoice { get; set; }
        public System.Boolean? PrintCourseItemVerbally { get; set; }
        public System.Boolean? PrintCourseAndSendIfNeed { get; set; }
        public System.Boolean? PrintCourseWhenCalled { get; set; }
        public System.Boolean? PrintConsolidatedItemsOnInvoiceBill { get; set; }
        public System.Boolean? PrintConsolidatedInstructionsOnInvoiceBill { get; set; }
        /// <summary>
        /// An integer limit whose unit is not set by this class. Null means no limit was sent.
        /// </summary>
        public System.Int32? TableTimeLimit { get; set; }
        public System.Boolean? PrintMembershipQrcodeOnBill { get; set; }
        /// <summary>
        /// Despite the Print prefix this is text, not a flag. It is the description string that
        /// goes with PrintMembershipQrcodeOnBill.
        /// </summary>
        public System.String PrintMembershipDescriptionOnBill { get; set; }
        public System.Boolean? OrderItemNoteEnabled { get; set; }
        public System.Boolean? OrderNoteEnabled { get; set; }
        public System.Boolean? PrintOnlineNoOnJobList { get; set; }
        public System.Boolean? PrintOrderNoOnLableJobList { get; set; }
        public System.Boolean? PrintCustNameInsteadOnLabelJobList { get; set; }
        public System.Boolean? PrintOnlineNoOnInvoiceBill { get; set; }

        /// <summary>
        /// The per-order-type auto-print switches. Take-away, pick-up and delivery each have
        /// job-list, bill and invoice flags, while phone orders have only a job-list flag here.
        /// </summary>
        public System.Boolean? AutoPrintPhoneOrderJobList { get; set; }

        public System.Boolean? AutoPrintTakeAwayJobList { get; set; }

        public System.Boolean? AutoPrintTakeAwayBill { get; set; }

        public System.Boolean? AutoPrintTakeAwayInvoice { get; set; }

        public System.Boolean? AutoPrintPickUpJobList { get; set; }

        public System.Boolean? AutoPrintPickUpBill { get; set; }

        public System.Boolean? AutoPrintPickUpInvoice { get; set; }

        public System.Boolean? AutoPrintDeliveryJobList { get; set; }

        public System.Boolean? AutoPrintDeliveryBill { get; set; }

        public System.Boolean? AutoPrintDeliveryInvoice { get; set; }

        public System.Boolean? PrintCopiesQtyOnJobList { get; set; }

        public System.Boolean? SplitPrintMultiOrdered { get; set; }

        public System.Boolean? GiftCardEnabled { get; set; }

        /// <summary>
        /// bool? is the same type as the System.Boolean? used above. Only the spelling differs, so
        /// serialization is identical.
        /// </summary>
        public bool? SeparatePrintForMergedItems { get; set; }

    }
}
