/*
 * Holds one record of store-wide settings as a flat class of auto-properties, labelled "profile"
 * through the TableName attribute and derived from AbstractBuzIdEntity. The class has no behaviour
 * of its own. ProfileBranch.Map and ProfileGeneral.Map read chosen properties from it to build
 * smaller views, so those views only ever see values already set here. Properties without an
 * initializer start at their type default: false, 0, null, DateTime.MinValue, or the zero value of
 * their enum. The block near the end starts at explicit values such as true, 1, 3 or 10, so a
 * freshly constructed Profile already differs from an all-default object.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("profile")]
    public class Profile : AbstractBuzIdEntity
    {
        /// <summary>
        /// BeginTime and EndTime have no initializer, so a new Profile holds DateTime.MinValue in
        /// both. ProfileBranch.Map copies the pair unchanged, so any ordering between them is
        /// whatever the stored values hold.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public bool CheckPassword { get; set; }
        public DateTime EndTime { get; set; }
        public bool NotAllowModify { get; set; }
        /// <summary>
        /// CompanyName through Initial are strings that start as null. ProfileBranch.Map assigns
        /// them directly, so a null here stays null in the branch view.
        /// </summary>
        public string CompanyName { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string ABN { get; set; }
        public string Address { get; set; }
        public string Initial { get; set; }
        public int ButtonLayOut { get; set; }
        /// <summary>
        /// ServiceChargeRate starts at 0 while AutoSurcharge further down starts true. A new
        /// Profile therefore has the surcharge switched on with a zero rate until a value is
        /// assigned.
        /// </summary>
        public decimal ServiceChargeRate { get; set; }
        public bool PersonCount { get; set; }
        /// <summary>
        /// RoundingFlag is a plain int starting at 0. The class puts no range on it, and
        /// ProfileBranch.Map passes it through unchanged.
        /// </summary>
        public int RoundingFlag { get; set; }
        public bool ForceVIPDiscount { get; set; }
        public bool AutoOpenTill { get; set; }
        public bool PrintServiceOnJobList { get; set; }
        public bool PrintPriceOnJobList { get; set; }
        public bool PrintTimeOnInvoice { get; set; }
        public int PrintCategoryColor { get; set; }
        public int PrintBillCategory { get; set; }
        public int PrintInvoiceCategory { get; set; }
        public int VIPDefaultSearch { get; set; }
        public bool AutoInstructionSelection { get; set; }
        public bool PrintTableNo { get; set; }
        public bool AutoPopVoidReason { get; set; }
        public bool ManuallyEnterTableNumber { get; set; }
        public bool AutoSaveOrder { get; set; }
        public int ScaleBarcode { get; set; }
        /// <summary>
        /// SurchargeStartTime, SurchargeEndTime and SurchargeName are copied by ProfileBranch.Map
        /// together with AutoSurcharge and ServiceChargeRate, so these five travel as one group.
        /// </summary>
        public DateTime SurchargeStartTime { get; set; }
        public DateTime SurchargeEndTime { get; set; }
        /// <summary>
        /// HappyHour is one flag, and the seven start/end pairs that follow are independent
        /// properties: the unsuffixed pair plus suffixes 1 to 6. Nothing here ties a start to its
        /// end or orders the pairs, and all of them start at DateTime.MinValue.
        /// </summary>
        public bool HappyHour { get; set; }
        public DateTime HappyHourStartTime { get; set; }
        public DateTime HappyHourEndTime { get; set; }
        public DateTime HappyHourStartTime1 { get; set; }
        public DateTime HappyHourEndTime1 { get; set; }
        public DateTime HappyHourStartTime2 { get; set; }
        public DateTime HappyHourEndTime2 { get; set; }
        public DateTime HappyHourStartTime3 { get; set; }
        public DateTime HappyHourEndTime3 { get; set; }
        public DateTime HappyHourStartTime4 { get; set; }
        public DateTime HappyHourEndTime4 { get; set; }
        public DateTime HappyHourStartTime5 { get; set; }
        public DateTime HappyHourEndTime5 { get; set; }
        public DateTime HappyHourStartTime6 { get; set; }
        public DateTime HappyHourEndTime6 { get; set; }
        public string SurchargeName { get; set; }
        public string OtherChargeName { get; set; }
        public decimal OtherChargeRate { get; set; }
        public string DefaultVIPState { get; set; }
        public bool PrintIngredientsOnJobList { get; set; }
        /// <summary>
        /// MaxDollarDiscount starts at 0 whereas MaxDiscountPercentage below starts at 10, so the
        /// two limits have separate defaults.
        /// </summary>
        public decimal MaxDollarDiscount { get; set; }
        public string DefaultBackupPath { get; set; }
        public bool ChangeQtyWithCondiment { get; set; }
        public bool CompulsoryEnterCustomerName { get; set; }
        public bool PrintPickNoOnCheckList { get; set; }
        public bool PrintOrderNoOnJobList { get; set; }
        /// <summary>
        /// AutoBackup, BackupTime, BackupFrequency, BackupOnceTime and DefaultBackupPath also
        /// appear on ProfileBackup, where each is marked Obsolete. Here they carry no attribute.
        /// </summary>
        public bool AutoBackup { get; set; }
        public int BackupTime { get; set; }
        public bool ManuallyPrintJobList { get; set; }
        /// <summary>
        /// 电话订单JOB样式
        /// </summary>
        public int PhoneOrderJobListFormat { get; set; }
        public int BackupFrequency { get; set; }
        public DateTime BackupOnceTime { get; set; }
        /// <summary>
        /// DiscountRateEnterMode, ForceVIPDiscount, VIPDefaultSearch, DefaultVIPState and
        /// CompulsoryEnterCustomerName reappear on ProfileCRM marked Obsolete, but here they stay
        /// ordinary settings.
        /// </summary>
        public int DiscountRateEnterMode { get; set; }
        public bool PrintOrderNoOnTaxInvoice { get; set; }
        public int CheckListFormat { get; set; }
        public bool AutoLogout { get; set; }
        public int AutoLogoutTimeOut { get; set; }
        public bool PrintRedColorQtyOnJobList { get; set; }
        public int MinimumChargeKind { get; set; }
        public string MinimumChargeItemCode { get; set; }
        public decimal MinimumChargePerPerson { get; set; }
        public bool PrintDiscountRateOnBill { get; set; }
        public bool OnlyPrintSimpleFormatDailyReport { get; set; }
        public bool OnlyPrintLastTwoDigitalOrderNo { get; set; }
        public bool CheckPrinterStatus { get; set; }
        public bool AutoPrintBillWhenPhoneOrderSaved { get; set; }
        public bool AutoAddDeliveryChargeForPhoneOrder { get; set; }
        public string DeliveryChargeItemCode { get; set; }
        public bool PrintZeroQtyItemsOnJobList { get; set; }

        /// <summary>
        /// JobListFormatForPrinter3 to 12 start at 0, while printers 1 and 2 are declared later
        /// with an initial value of 1. Reading all twelve on a new Profile gives 1, 1, then ten
        /// zeros.
        /// </summary>
        public int JobListFormatForPrinter3 { get; set; }
        public int JobListFormatForPrinter4 { get; set; }
        public int JobListFormatForPrinter5 { get; set; }
        public int JobListFormatForPrinter6 { get; set; }
        public int JobListFormatForPrinter7 { get; set; }
        public int JobListFormatForPrinter8 { get; set; }
        public int JobListFormatForPrinter9 { get; set; }
        public int JobListFormatForPrinter10 { get; set; }
        public int JobListFormatForPrinter11 { get; set; }
        public int JobListFormatForPrinter12 { get; set; }
        public int SecondDisplayDescription { get; set; }
        public bool ForceCashDeclaration { get; set; }
        public int SubMenuStyle { get; set; }
        public bool RemindVIPBirthday { get; set; }
        public bool PrintOrderDateOnJobList { get; set; }
        public bool AutoWeightScalableItem { get; set; }
        public int CheckListDescription { get; set; }
        public int JobListRelateFormat { get; set; }
        public int TableServiceJobListFormat { get; set; }
        public int QuickServiceJobListFormat { get; set; }
        public bool PrintCustomerNameOnJobList { get; set; }
        public bool DoNotPrintVoidItemsOnJobList { get; set; }
        public int PrintTableNumberChoice { get; set; }
        public bool EnableWeekendPriceFunction { get; set; }
        public bool SelfOrderConsole { get; set; }
        public bool KeepCancelSales { get; set; }
        public bool PrintCustomerDetailOnInvoice { get; set; }
        public int CustomerNameEnterKeypad { get; set; }
        public bool InstructionItemsPrintToOwnPrinters { get; set; }
        public bool AutoSetPhoneOrderDueTime { get; set; }
        public int DefaultPhoneOrderDueTime { get; set; }
        public bool AutoIssueVoucher { get; set; }
        public decimal VoucherSalesAmount { get; set; }
        public string VoucherDescription { get; set; }
        public int PromotionDiscountTerm { get; set; }
        public int SubMenuSortBy { get; set; }
        public decimal RedeemPointsRate { get; set; }
        public int ConnectionKind { get; set; }
        public int RewardsKind { get; set; }
        /// <summary>
        /// EnablePagerFunction starts false here, yet ProfileGeneral always reports true for the
        /// same name, whatever this record holds.
        /// </summary>
        public bool EnablePagerFunction { get; set; }
        public int ElapseTimeKind { get; set; }
        public int KeypadButtonLinks { get; set; }
        public bool OnlyPrintNewItemOnCheckList { get; set; }
        public bool PrintReprintSymbolOnJobList { get; set; }
        public bool PrintOrderNumberOnInvoiceTop { get; set; }
        public bool PrintOrderNumberOnBillTop { get; set; }
        public int DefaultServiceKind { get; set; }
        public bool ForceSelectPaymentMethod { get; set; }
        public int BookingTableStatusKind { get; set; }
        public bool PrintAmountOnPickupSlip { get; set; }
        public bool EnterCustomerIDForHoldOrder { get; set; }
        public bool PrintConsolidatedInstructionsOnJobList { get; set; }

        public bool PrintGratuityFillInSpaceOnBill { get; set; }
        public bool PrintSmallFontForInstructionItemOnJobList { get; set; }
        public int DefaultStockItemSearch { get; set; }

        /// <summary>
        /// JobListDescriptionforPrinter1 to 12 and JobListSecondDescription1 to 12 are numbered per
        /// printer like the format fields above. All twenty-four have no initializer and start at
        /// 0.
        /// </summary>
        public int JobListDescriptionforPrinter1 { get; set; }
        public int JobListDescriptionforPrinter2 { get; set; }
        public int JobListDescriptionforPrinter3 { get; set; }
        public int JobListDescriptionforPrinter4 { get; set; }
        public int JobListDescriptionforPrinter5 { get; set; }
        public int JobListDescriptionforPrinter6 { get; set; }
        public int JobListDescriptionforPrinter7 { get; set; }
        public int JobListDescriptionforPrinter8 { get; set; }
        public int JobListDescriptionforPrinter9 { get; set; }
        public int JobListDescriptionforPrinter10 { get; set; }
        public int JobListDescriptionforPrinter11 { get; set; }
        public int JobListDescriptionforPrinter12 { get; set; }
        public int JobListSecondDescription1 { get; set; }
        public int JobListSecondDescription2 { get; set; }
        public int JobListSecondDescription3 { get; set; }
        public int JobListSecondDescription4 { get; set; }
        public int JobListSecondDescription5 { get; set; }
        public int JobListSecondDescription6 { get; set; }
        public int JobListSecondDescription7 { get; set; }
        public int JobListSecondDescription8 { get; set; }
        public int JobListSecondDescription9 { get; set; }
        public int JobListSecondDescription10 { get; set; }
        public int JobListSecondDescription11 { get; set; }
        public int JobListSecondDescription12 { get; set; }

        public bool UseOriginalItemPrice { get; set; }
        /// <summary>
        /// The three wage rates are decimals starting at 0, and the class applies no scale or bound
        /// to them.
        /// </summary>
        public decimal SaturdayWageRate { get; set; }
        public decimal SundayWageRate { get; set; }
        public decimal PublicHolidayWageRate { get; set; }

        public bool ShowSeatNumberAsSpellInstruction { get; set; }
        public bool ForceSelectTakeAwayOrEatIn { get; set; }
        /// <summary>
        /// DefaultCreditCardSurchargeRate starts at 0 and is held apart from ServiceChargeRate and
        /// OtherChargeRate.
        /// </summary>
        public decimal DefaultCreditCardSurchargeRate { get; set; }

        public int JobListTimeFormat { get; set; }
        public bool AutoPrintParkingVoucher { get; set; }
        public int KitchenScreenReminderTime { get; set; }
        public bool ResetMenuButtonForNewOrder { get; set; }
        public bool ChioceMenuGroupForiMenu { get; set; }
        public bool NotConsolidateForEachItemOnDifferentDockect { get; set; }
        public bool NotConsolidateForEachInsOnDifferentDockect { get; set; }
        public bool EnablePresetNotes { get; set; }
        public bool ShowNotesOnOrderForm { get; set; }
        public bool PaymentChangeForwardToTips { get; set; }
        public bool PrintCreditCardPaymentOption { get; set; }
        public bool EFTPOSPaymentSurchargeApplyToTips { get; set; }
        public bool DineInPriorityCheckout { get; set; }
        public bool ShowElapseTime { get; set; }
        /// <summary>
        /// From here through AutoPrintPhoneOrderJobList every property has an initializer, and the
        /// names and starting values match ProfilePOS one for one.
        /// </summary>
        public int MainCategoryLine { get; set; } = 3;
        public int MainMenuLine { get; set; } = 10;
        public int POSCategoryLine { get; set; } = 3;
        public int POSMenuLine { get; set; } = 10;
        public bool TableTracking { get; set; } = true;
        /// <summary>
        /// CheckTableStatus starts true here, but ProfileGeneral always returns false for it and
        /// discards any assignment, so the two disagree for a fresh record.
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
        /// DefaultGSTRate starts at 10 and PriceIncludesGST at true. ProfileBranch.Map copies both,
        /// so a branch view built from an untouched Profile reports 10 and true.
        /// </summary>
        public decimal DefaultGSTRate { get; set; } = 10;
        public decimal MaxDiscountPercentage { get; set; } = 10;
        public int JobListFontSize { get; set; } = 1;
        public bool ShowPrintInvoiceWindow { get; set; } = true;
        public bool AutoPrintCheckList { get; set; } = true;
        public int PhoneOrderMenuLine { get; set; } = 10;
        public int PhoneOrderCategoryLine { get; set; } = 3;
        public bool ShowNegativeQty { get; set; } = true;
        public bool OnlyOpenDrawerForCashPayment { get; set; } = true;
        /// <summary>
        /// JobListFormatForPrinter1 and 2 start at 1, unlike printers 3 to 12 declared earlier,
        /// which start at 0.
        /// </summary>
        public int JobListFormatForPrinter1 { get; set; } = 1;
        public int JobListFormatForPrinter2 { get; set; } = 1;
        /// <summary>
        /// WeekendPriceStartDay is 5 and WeekendPriceEndDay is 6 as plain ints.
        /// EnableWeekendPriceFunction, declared earlier, starts false, so a new Profile carries
        /// these days with that flag off.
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
        /// <summary>
        /// RewardPointsRate starts at 10 while RedeemPointsRate, declared earlier, starts at 0.
        /// </summary>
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
        public int CalculateOtherChargeKind { get; set; } = 1;
        public bool SmallButtonForQuickSales { get; set; } = true;
        public bool SupportMultiLanguage { get; set; } = true;
        /// <summary>
        /// EnableDineIn, EnableTakeAway and EnableQuickService start true, while EnableDelivery and
        /// EnablePickUp below start false. ProfileBranch.Map copies all five.
        /// </summary>
        public bool EnableDineIn { get; set; } = true;
        public bool EnableTakeAway { get; set; } = true;
        public bool EnableQuickService { get; set; } = true;
        public bool AutoPrintPhoneOrderJobList { get; set; } = true;

        /// <summary>
        /// SystemKey starts null, and neither ProfileBranch.Map nor ProfileGeneral.Map copies it.
        /// </summary>
        public string SystemKey { get; set; }
        /// <summary>
        /// LinkEFTPOSType, LinkEFTPOSType2 and QRCodePayType start at the zero value of their
        /// enums. ProfileGeneral.Map copies all three, and ProfileHospitalityConfig declares the
        /// same three names.
        /// </summary>
        public EFTPOSTypeEnum LinkEFTPOSType { get; set; }
        public EFTPOSTypeEnum LinkEFTPOSType2 { get; set; }
        public QRCodePayTypeEnum QRCodePayType { get; set; }
        public bool EnableQuickCheckOut { get; set; }
        public bool EnableSpecialDay { get; set; }
        public bool EnableDelivery { get; set; }
        public bool EnablePickUp { get; set; }
        public bool OrderTypeFirstChoice { get; set; }
        public bool PrintCourseItemVerbally { get; set; }
        public bool PrintCourseAndSendIfNeed { get; set; }
        public bool PrintCourseWhenCalled { get; set; }
        public bool PrintConsolidatedItemsOnInvoiceBill { get; set; }
        public bool PrintConsolidatedInstructionsOnInvoiceBill { get; set; }
        /// <summary>
        /// TableTimeLimit starts at 0 and is copied to ProfileBranch unchanged.
        /// </summary>
        public int TableTimeLimit { get; set; }
        public bool PrintMembershipQrcodeOnBill { get; set; }
        public string PrintMembershipDescriptionOnBill { get; set; }
        public bool OrderItemNoteEnabled { get; set; }
        public bool OrderNoteEnabled { get; set; }

        public bool PrintOnlineNoOnJobList { get; set; }
        public bool PrintOrderNoOnLableJobList { get; set; }
        public bool PrintCustNameInsteadOnLabelJobList { get; set; }
        public bool PrintOnlineNoOnInvoiceBill { get; set; }

        /// <summary>
        /// These auto-print flags are split by order type: take away, pick up and delivery each get
        /// a job list, bill and invoice flag, all starting false. The earlier AutoPrintJobList,
        /// AutoPrintBill and AutoPrintInvoice start true.
        /// </summary>
        public bool AutoPrintTakeAwayJobList { get; set; }
        public bool AutoPrintTakeAwayBill { get; set; }
        public bool AutoPrintTakeAwayInvoice { get; set; }
        public bool AutoPrintPickUpJobList { get; set; }
        public bool AutoPrintPickUpBill { get; set; }
        public bool AutoPrintPickUpInvoice { get; set; }
        public bool AutoPrintDeliveryJobList { get; set; }
        public bool AutoPrintDeliveryBill { get; set; }
        public bool AutoPrintDeliveryInvoice { get; set; }
        public bool PrintCopiesQtyOnJobList { get; set; }
        public bool SplitPrintMultiOrdered { get; set; }

        /// <summary>
        /// GiftCardEnabled is declared on ProfileBranch as well, and ProfileBranch.Map copies it.
        /// </summary>
        public bool GiftCardEnabled { get; set; }

        /// <summary>
        /// SeparatePrintForMergedItems starts false and is copied by neither Map method.
        /// </summary>
        public bool SeparatePrintForMergedItems { get; set; }
    }
}
