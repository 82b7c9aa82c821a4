/*
 * Defines a named permission entry for the "menu" table. Each entry pairs a display label with a
 * field name that is its key. InitList builds the built-in set of 76 entries. Most field names
 * spell an AccessMenu bool property exactly, such as "PointOfSalesMenu", so an entry can be
 * matched to a staff member's flag by name.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Employee.Service.Domain.Entity
{
    [TableName("menu")]
    public class Menu : AbstractBaseEntity
    {
        /// <summary>
        /// The two-argument constructor chains to this one, so both paths share any setup added
        /// here.
        /// </summary>
        public Menu()
        {
        }

        /// <summary>
        /// The label comes first and the key second. Swapping the arguments would make the label
        /// the row id.
        /// </summary>
        public Menu(string menuName, string fieldName) : this()
        {
            MenuName = menuName;
            FieldName = fieldName;
        }
        /// <summary>
        /// FieldName is the IdField, so two entries with the same field name would share a key.
        /// Every FieldName in InitList is distinct.
        /// </summary>
        [IdField]
        public string FieldName { get; set; }
        /// <summary>
        /// MenuName is free display text and plays no part in identity.
        /// </summary>
        public string MenuName { get; set; }

        /// <summary>
        /// Returns a newly built list on each call, in the order the entries are added here: 10,
        /// then 6, then 60 entries, 76 in all. Callers get their own instance, and the sequence is
        /// typed as IEnumerable&lt;Menu&gt;.
        /// </summary>
        public static IEnumerable<Menu> InitList()
        {
            var list = new List<Menu>();
            // The key "Supervisor" matches the AccessMenu.Supervisor property, which the default
            // record sets to true.
            list.Add(new Menu("Supervisor", "Supervisor"));
            list.Add(new Menu("Reservation function access", "BookingListMenu"));
            list.Add(new Menu("Stock receive", "StockReceiveMenu"));
            list.Add(new Menu("Sales history inquiry", "InquirySalesHistoryMenu"));
            list.Add(new Menu("V.I.P. function access", "VIPInformationMenu"));
            list.Add(new Menu("Inquiry sales related reports", "SalesReportMenu"));
            list.Add(new Menu("Sales statistics report", "SalesStatisticsReportMenu"));
            list.Add(new Menu("Stock report", "StockReportMenu"));
            list.Add(new Menu("Purchase summary report", "StockReceiveReportMenu"));
            list.Add(new Menu("Supplier info. access", "SupplierInformationListMenu"));

            // "ExpensesDescriptionSetUpMenu" has a capital U, while the AccessMenu property is
            // ExpensesDescriptionSetupMenu. The two strings are equal only under a
            // case-insensitive comparison.
            list.Add(new Menu("Expenses description setup", "ExpensesDescriptionSetUpMenu"));
            list.Add(new Menu("Expenses management access", "ExpensesDataEntryMenu"));
            list.Add(new Menu("Expenses report", "ExpensesReportMenu"));
            list.Add(new Menu("Payment receive report", "ReceiptsReportMenu"));
            list.Add(new Menu("Payment report", "PaymentsReportMenu"));
            // No AccessMenu property is named GSTPayableReportMenu, so this key has no same-named
            // flag on that entity.
            list.Add(new Menu("Business activity statement", "GSTPayableReportMenu"));

            list.Add(new Menu("Profile setup", "ProfileSetupMenu"));
            list.Add(new Menu("Local system configuratio", "PrinterSetupMenu"));
            list.Add(new Menu("Menu category setup", "CategorySetupMenu"));
            list.Add(new Menu("Menu item setup", "MenuSetupMenu"));
            list.Add(new Menu("Payment method setup", "PaymentsMethodSetupMenu"));
            list.Add(new Menu("Supplier info. setup", "SupplierInformationSetupMenu"));
            list.Add(new Menu("Sales statistics chart", "StatisticsChartMenu"));
            // This entry and the one for "CheckDailyReport" further down use separate keys, so
            // each can be granted on its own.
            list.Add(new Menu("Daily report inquiry (local machine only)", "DailyReportMenu"));
            list.Add(new Menu("Open drawer (no sale)", "OpenCashDrawerMenu"));
            list.Add(new Menu("Condition setup (tax invoice)", "InvoiceConditionSetupMenu"));
            list.Add(new Menu("Condition setup (booking slip)", "BookingFormConditionSetupMenu"));
            list.Add(new Menu("Database backup", "DatabaseBackupMenu"));
            list.Add(new Menu("Database restore", "DatabaseRestoreMenu"));
            list.Add(new Menu("Table info. setup", "TableInformationSetupMenu"));
            list.Add(new Menu("Attendance report", "AttendanceReportMenu"));
            list.Add(new Menu("Receive payment", "PaymentAuthority"));
            list.Add(new Menu("Print tax invoice", "PrintInvoiceAuthority"));
            list.Add(new Menu("Print job list", "PrintJobListAuthority"));
            list.Add(new Menu("Void saved item", "VoidItemAuthority"));
            list.Add(new Menu("Stock purchase", "PurchaseOrderMenu"));
            list.Add(new Menu("Stock purchase payable", "PurchasePayableMenu"));
            list.Add(new Menu("Discount allowed", "AuthoriseDiscount"));
            list.Add(new Menu("POS window exit", "AuthoriseCloseWindow"));
            list.Add(new Menu("POS - Table Service", "TableOrderMenu"));
            list.Add(new Menu("POS - Quick Service", "PointOfSalesMenu"));
            list.Add(new Menu("Daily report (all machines)", "CheckDailyReport"));
            list.Add(new Menu("Sales refund", "AuthoriseRefund"));
            list.Add(new Menu("User management", "UserManager"));
            list.Add(new Menu("Edit fully paid order", "AllowEditOrder"));
            list.Add(new Menu("Print daily report", "PrintDailyReport"));
            list.Add(new Menu("Attendance record edit", "EditAttendanceRecord"));
            list.Add(new Menu("Stock adjustment", "StockAdjustmentMenu"));
            list.Add(new Menu("Stock adjustment report", "StockAdjustmentReportMenu"));
            list.Add(new Menu("POS - Phone Order", "PhoneOrderMenu"));
            list.Add(new Menu("Cash pay out", "CashPayOutMenu"));
            list.Add(new Menu("Cash float in / out", "CashFloatMenu"));
            list.Add(new Menu("Delivery driver assig", "AssignDriverAuthorised"));
            list.Add(new Menu("Receive deposit", "DepositMenu"));
            list.Add(new Menu("Wastage info. input", "WastageMenu"));
            list.Add(new Menu("Wastage report", "WastageReportMenu"));
            // The key keeps the spelling "AuthrisedCancelHoldOrder", which is exactly the
            // AccessMenu property name.
            list.Add(new Menu("Cancel hold order", "AuthrisedCancelHoldOrder"));
            list.Add(new Menu("Manually enter discount rate", "ManuallyEnterDiscountRate"));
            list.Add(new Menu("Edit received payment", "EditOrderPayment"));
            list.Add(new Menu("Overwrite sales quantity (saved items)", "AuthorizedChangeQty"));
            list.Add(new Menu("Overwirte sales price (saved items)", "AuthorizedChangePrice"));
            list.Add(new Menu("Cash declaration list", "CashDeclarationReportMenu"));
            list.Add(new Menu("Delete V.I.P. record", "DeleteVIPRecord"));
            list.Add(new Menu("Control buttons setup", "ControlButtonSetup"));
            list.Add(new Menu("Discount rates setup", "DiscountRateSetup"));
            list.Add(new Menu("Item void reason description setup", "VoidItemDescriptionSetup"));
            list.Add(new Menu("EFTPOS utility access", "EFTPOSUtility"));
            list.Add(new Menu("Change Menu Status (Sold Out)", "ChangeMenuStatus"));
            list.Add(new Menu("Stock take", "StockTakeMenu"));
            list.Add(new Menu("Stock take report", "StockTakeReportMenu"));
            list.Add(new Menu("User group setup", "UserGroupSetupAuthorized"));
            list.Add(new Menu("Manually upload member reward and redeem points", "UploadMembersRewardsMenu"));
            // This key names the same flag that CheckInitialData keeps switched on for the
            // SUPERVISOR record.
            list.Add(new Menu("Settings Portal Menu", "SettingsPortalMenu"));
            list.Add(new Menu("Ralvario-TO Table Lock Menu", "RalvarioTOTableLockMenu"));
            list.Add(new Menu("Ralvario Online Order Cancel", "RalvarioOnlineOrderCancel"));
            // The last entry. The list has no entries for GiftCardSales,
            // ReportWithoutCashDeclaration, SetAnyDiscount or PointsAdjustment, although
            // AccessMenu has those properties.
            list.Add(new Menu("Override sales price", "OverrideSalesPrice"));

            return list;
        }
    }
}
