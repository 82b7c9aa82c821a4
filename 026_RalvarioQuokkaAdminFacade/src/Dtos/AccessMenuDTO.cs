/*
 * Carries one staff member's access settings as a flat set of boolean flags, plus three numeric
 * settings, keyed by a required staff name. The class has no logic. A flag that is missing from
 * input keeps the bool default of false. Validation through DataAnnotations only checks the staff
 * name.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class AccessMenuDTO
    {
        /// <summary>
        /// Under default DataAnnotations validation this rejects null, empty and whitespace-only
        /// names, even though the property type allows null.
        /// </summary>
        [Required]
        public string? StaffName { get; set; }
        /// <summary>
        /// Each flag is an independent bool. No property depends on another, so the flags can be
        /// set in any combination.
        /// </summary>
        public bool AuthoriseCloseWindow { get; set; }
        public bool AuthoriseDiscount { get; set; }
        public bool BookingFormConditionSetupMenu { get; set; }
        public bool DailyReportMenu { get; set; }
        public bool DatabaseBackupMenu { get; set; }
        public bool DatabaseRestoreMenu { get; set; }
        public bool InvoiceConditionSetupMenu { get; set; }
        public bool OpenCashDrawerMenu { get; set; }
        public bool PaymentAuthority { get; set; }
        public bool PrintInvoiceAuthority { get; set; }
        public bool PrintJobListAuthority { get; set; }
        public bool TableInformationSetupMenu { get; set; }

        public bool BookingListMenu { get; set; }
        public bool StockReceiveMenu { get; set; }
        public bool InquirySalesHistoryMenu { get; set; }
        public bool VIPInformationMenu { get; set; }

        public bool SalesReportMenu { get; set; }
        public bool SalesStatisticsReportMenu { get; set; }
        public bool StockReportMenu { get; set; }
        public bool StockReceiveReportMenu { get; set; }
        public bool StatisticsChartMenu { get; set; }
        public bool SupplierInformationListMenu { get; set; }
        public bool ExpensesDescriptionSetupMenu { get; set; }
        public bool ExpensesDataEntryMenu { get; set; }
        public bool ExpensesReportMenu { get; set; }
        public bool ReceiptsReportMenu { get; set; }
        public bool PaymentsReportMenu { get; set; }
        public bool GSTPayableReportMenu { get; set; }

        public bool ProfileSetupMenu { get; set; }
        public bool PrinterSetupMenu { get; set; }
        public bool CategorySetupMenu { get; set; }
        public bool MenuSetupMenu { get; set; }
        public bool PaymentsMethodSetupMenu { get; set; }
        public bool SupplierInformationSetupMenu { get; set; }

        public bool AttendanceReportMenu { get; set; }

        public bool VoidItemAuthority { get; set; }
        public bool PurchaseOrderMenu { get; set; }
        public bool PurchasePayableMenu { get; set; }
        public bool TableOrderMenu { get; set; }
        public bool PointOfSalesMenu { get; set; }
        public bool CheckDailyReport { get; set; }
        public bool AuthoriseRefund { get; set; }
        public bool UserManager { get; set; }
        public bool AllowEditOrder { get; set; }
        public bool PrintDailyReport { get; set; }
        /// <summary>
        /// Both drawer port numbers are nullable here, so null can be told apart from port 0. In
        /// AccessUserInfoDTO the same two values are plain ints.
        /// </summary>
        public int? DrawerPortNumber { get; set; }
        public int? DefaultDrawerPortNumber { get; set; }
        public bool EditAttendanceRecord { get; set; }
        public bool StockAdjustmentMenu { get; set; }
        public bool StockAdjustmentReportMenu { get; set; }
        public bool PhoneOrderMenu { get; set; }
        public bool CashPayOutMenu { get; set; }
        public bool CashFloatMenu { get; set; }
        public bool AssignDriverAuthorised { get; set; }
        public bool DepositMenu { get; set; }
        public bool WastageMenu { get; set; }
        public bool WastageReportMenu { get; set; }
        public bool AuthrisedCancelHoldOrder { get; set; }
        public bool ManuallyEnterDiscountRate { get; set; }
        public bool EditOrderPayment { get; set; }
        /// <summary>
        /// This is a plain int, not a flag, so omitted input yields 0.
        /// </summary>
        public int InquirySalesRelatedReportDays { get; set; }
        public bool CashDeclarationReportMenu { get; set; }
        public bool AuthorizedChangeQty { get; set; }
        public bool AuthorizedChangePrice { get; set; }
        public bool DeleteVIPRecord { get; set; }
        public bool ControlButtonSetup { get; set; }
        public bool DiscountRateSetup { get; set; }
        public bool VoidItemDescriptionSetup { get; set; }
        public bool EFTPOSUtility { get; set; }
        public bool ChangeMenuStatus { get; set; }
        public bool StockTakeMenu { get; set; }
        public bool StockTakeReportMenu { get; set; }
        public bool UserGroupSetupAuthorized { get; set; }
        public bool UploadMembersRewardsMenu { get; set; }
        public bool GiftCardSales { get; set; }
        public bool SettingsPortalMenu { get; set; }
        public bool RalvarioTOTableLockMenu { get; set; }
        public bool RalvarioOnlineOrderCancel { get; set; }
        public bool OverrideSalesPrice { get; set; }
        public bool ReportWithoutCashDeclaration { get; set; }


    }
}
