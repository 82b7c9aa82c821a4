/*
 * Holds one staff member's identity, contact details and permission switches as a single row of
 * the "accessmenu" table. AccessMenuService seeds a "SUPERVISOR" row of this type and later keeps
 * its SettingsPortalMenu flag on. Many of the bool properties share their names with the FieldName
 * strings in Menu.InitList, for example BookingListMenu, which lets a menu entry be tied to a
 * property by name.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Employee.Service.Domain.Entity
{
    [TableName("accessmenu")]
    public class AccessMenu : AbstractBaseEntity
    {
        /// <summary>
        /// StaffName is the row key. GetById("SUPERVISOR") and UpdateById(entity, entity.StaffName)
        /// both rely on it.
        /// </summary>
        [IdField]
        public string StaffName { get; set; }
        /// <summary>
        /// The default supervisor record sets this as a fixed literal string.
        /// </summary>
        public string SecureCode { get; set; }
        public bool Supervisor { get; set; }
        public DateTime Birthday { get; set; }
        public string Telephone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// The default supervisor record starts this at 0.
        /// </summary>
        public decimal Rate { get; set; }
        public bool AccountEnabled { get; set; }
        public int InquirySalesRelatedReportDays { get; set; }
        /// <summary>
        /// This and DefaultDrawerPortNumber are nullable ints, so null and 0 are distinct stored
        /// values. The seeded record uses 0.
        /// </summary>
        public int? DrawerPortNumber { get; set; }
        public int? DefaultDrawerPortNumber { get; set; }
        /// <summary>
        /// In the seeded record this is an upper-cased GUID string, so it differs on every seeding.
        /// </summary>
        public string StaffCode { get; set; }
        /// <summary>
        /// The seeded record takes this from DateUtils.LocalTime, whereas Birthday comes from
        /// DateTime.Now.Date.
        /// </summary>
        public DateTime LastUpdatedTime { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// From here on, the bool flags all default to false when not set. The seeded supervisor
        /// record sets most of them to true.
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

        public bool EditAttendanceRecord { get; set; }

        /// <summary>
        /// Properties from here to OverrideSalesPrice are all set to true in the default supervisor
        /// record.
        /// </summary>
        public bool StockAdjustmentMenu { get; set; }
        public bool StockAdjustmentReportMenu { get; set; }
        public bool PhoneOrderMenu { get; set; }
        public bool CashPayOutMenu { get; set; }
        public bool CashFloatMenu { get; set; }
        public bool AssignDriverAuthorised { get; set; }
        public bool DepositMenu { get; set; }
        public bool WastageMenu { get; set; }
        public bool WastageReportMenu { get; set; }
        /// <summary>
        /// The spelling "Authrised" is the actual property name, and Menu.InitList uses the same
        /// string.
        /// </summary>
        public bool AuthrisedCancelHoldOrder { get; set; }
        public bool ManuallyEnterDiscountRate { get; set; }
        public bool EditOrderPayment { get; set; }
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
        /// <summary>
        /// This is the flag CheckInitialData forces to true on the SUPERVISOR record whenever it
        /// finds it false.
        /// </summary>
        public bool SettingsPortalMenu { get; set; }
        public bool RalvarioTOTableLockMenu { get; set; }
        public bool RalvarioOnlineOrderCancel { get; set; }
        public bool OverrideSalesPrice { get; set; }
        /// <summary>
        /// This and the members below it are not assigned by GetDefaultAccessMenu, so a seeded
        /// record holds false or 0 for them. None of their names appears as a FieldName in
        /// Menu.InitList.
        /// </summary>
        public bool ReportWithoutCashDeclaration { get; set; }
        /// <summary>
        /// A decimal, so values such as 12.5 are held exactly. The seeded record leaves it at 0.
        /// </summary>
        public decimal MaxPercentageDiscount { get; set; }
        /// <summary>
        /// Decimal and decimal name the same System.Decimal type. The seeded record leaves this at
        /// 0.
        /// </summary>
        public Decimal MaxCashDiscount { get; set; }
        public bool SetAnyDiscount { get; set; }
        public bool PointsAdjustment { get; set; }
    }
}
