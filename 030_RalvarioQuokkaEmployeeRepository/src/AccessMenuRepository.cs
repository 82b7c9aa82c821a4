/*
 * Maps the AccessMenu entity to its table columns and replaces its stored rows in bulk.
 * ListColumns gives the column names, and replaceAll calls clearItems, gives each new entity its
 * ID and inserts every item, all inside one unit of work. Connections, the table name and the
 * insert column and parameter lists come from BaseRepository.
 */
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;
using Dapper;

namespace Ralvario.Quokka.Employee.Repository
{
    /// <summary>
    /// Adds only a column list and replaceAll to BaseRepository; connections, the table name and
    /// the SQL column and parameter fragments all come from the base class.
    /// </summary>
    public class AccessMenuRepository : BaseRepository<AccessMenu>, IAccessMenuRepository
    {
        /// <summary>
        /// Builds a new array on each call. Most entries use nameof, which yields just the property
        /// name, so nameof(AccessMenu.Rate) gives "Rate" and the compiler catches a renamed
        /// property. The plain string entries near the end get no such check and must match the
        /// stored column names by hand.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[] {
                nameof(AccessMenu.AuthoriseCloseWindow),
                nameof(AccessMenu.AuthoriseDiscount),
                nameof(AccessMenu.BookingFormConditionSetupMenu),
                nameof(AccessMenu.DailyReportMenu),
                nameof(AccessMenu.DatabaseBackupMenu),
                nameof(AccessMenu.DatabaseRestoreMenu),
                nameof(AccessMenu.InvoiceConditionSetupMenu),
                nameof(AccessMenu.OpenCashDrawerMenu),
                nameof(AccessMenu.PaymentAuthority),
                nameof(AccessMenu.PrintInvoiceAuthority),
                nameof(AccessMenu.PrintJobListAuthority),
                nameof(AccessMenu.TableInformationSetupMenu),
                nameof(AccessMenu.StaffName),
                nameof(AccessMenu.SecureCode),
                nameof(AccessMenu.Supervisor),
                nameof(AccessMenu.BookingListMenu),
                nameof(AccessMenu.StockReceiveMenu),
                nameof(AccessMenu.InquirySalesHistoryMenu),
                nameof(AccessMenu.VIPInformationMenu),
                nameof(AccessMenu.SalesReportMenu),
                nameof(AccessMenu.SalesStatisticsReportMenu),
                nameof(AccessMenu.StockReportMenu),
                nameof(AccessMenu.StockReceiveReportMenu),
                nameof(AccessMenu.StatisticsChartMenu),
                nameof(AccessMenu.SupplierInformationListMenu),
                nameof(AccessMenu.ExpensesDescriptionSetupMenu),
                nameof(AccessMenu.ExpensesDataEntryMenu),
                nameof(AccessMenu.ExpensesReportMenu),
                nameof(AccessMenu.ReceiptsReportMenu),
                nameof(AccessMenu.PaymentsReportMenu),
                nameof(AccessMenu.ProfileSetupMenu),
                nameof(AccessMenu.PrinterSetupMenu),
                nameof(AccessMenu.CategorySetupMenu),
                nameof(AccessMenu.MenuSetupMenu),
                nameof(AccessMenu.PaymentsMethodSetupMenu),
                nameof(AccessMenu.SupplierInformationSetupMenu),
                nameof(AccessMenu.Birthday),
                nameof(AccessMenu.Telephone),
                nameof(AccessMenu.Mobile),
                nameof(AccessMenu.Fax),
                nameof(AccessMenu.Address),
                nameof(AccessMenu.Rate),
                nameof(AccessMenu.AttendanceReportMenu),
                nameof(AccessMenu.VoidItemAuthority),
                nameof(AccessMenu.PurchaseOrderMenu),
                nameof(AccessMenu.PurchasePayableMenu),
                nameof(AccessMenu.TableOrderMenu),
                nameof(AccessMenu.PointOfSalesMenu),
                nameof(AccessMenu.CheckDailyReport),
                nameof(AccessMenu.AuthoriseRefund),
                nameof(AccessMenu.UserManager),
                nameof(AccessMenu.AllowEditOrder),
                nameof(AccessMenu.PrintDailyReport),
                nameof(AccessMenu.DrawerPortNumber),
                nameof(AccessMenu.DefaultDrawerPortNumber),
                nameof(AccessMenu.EditAttendanceRecord),
                nameof(AccessMenu.StockAdjustmentMenu),
                nameof(AccessMenu.StockAdjustmentReportMenu),
                nameof(AccessMenu.PhoneOrderMenu),
                nameof(AccessMenu.CashPayOutMenu),
                nameof(AccessMenu.CashFloatMenu),
                nameof(AccessMenu.AssignDriverAuthorised),
                nameof(AccessMenu.DepositMenu),
                nameof(AccessMenu.WastageMenu),
                nameof(AccessMenu.WastageReportMenu),
                nameof(AccessMenu.AuthrisedCancelHoldOrder),
                nameof(AccessMenu.ManuallyEnterDiscountRate),
                nameof(AccessMenu.EditOrderPayment),
                nameof(AccessMenu.InquirySalesRelatedReportDays),
                nameof(AccessMenu.CashDeclarationReportMenu),
                nameof(AccessMenu.AccountEnabled),
                nameof(AccessMenu.AuthorizedChangeQty),
                nameof(AccessMenu.AuthorizedChangePrice),
                nameof(AccessMenu.DeleteVIPRecord),
                nameof(AccessMenu.ControlButtonSetup),
                nameof(AccessMenu.DiscountRateSetup),
                nameof(AccessMenu.VoidItemDescriptionSetup),
                nameof(AccessMenu.EFTPOSUtility),
                nameof(AccessMenu.ChangeMenuStatus),
                nameof(AccessMenu.StockTakeMenu),
                nameof(AccessMenu.StockTakeReportMenu),
                nameof(AccessMenu.UserGroupSetupAuthorized),
                nameof(AccessMenu.UploadMembersRewardsMenu),
                nameof(AccessMenu.SettingsPortalMenu),
                "RalvarioTOTableLockMenu",
                "RalvarioOnlineOrderCancel",
                "StaffCode",
                "LastUpdatedTime",
                "FirstName",
                "LastName",
                "OverrideSalesPrice",
                "ReportWithoutCashDeclaration",
                "MaxPercentageDiscount",
                "MaxCashDiscount",
                "SetAnyDiscount",
                nameof(AccessMenu.PointsAdjustment)
            };
        }

        /// <summary>
        /// Order matters here: clearItems runs first, and AutoSetupID must run on each entity
        /// before Execute so the entities carry their IDs when Dapper reads them.
        /// </summary>
        public void replaceAll(List<AccessMenu> accessMenus)
        {
            // Every step below runs inside one UnitOfWork, and Complete is reached only if
            // clearItems, the ID setup and the insert all finish without throwing.
            using (var unitOfWork = new UnitOfWork())
            {
                this.clearItems();
                // A null list throws here, after clearItems has already run and before Complete is
                // reached.
                accessMenus.ForEach(x => x.AutoSetupID());
                using (IDbConnection DbConnection = this.GetDbConnection())
                {
                    // The statement holds the placeholders for a single row; the column list and
                    // parameter list come from the base class.
                    string sql = string.Format("INSERT INTO {0}({1}) VALUES({2})", GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    // Given a list, Dapper runs the same statement once per element, so three
                    // menus mean three INSERT executions and an empty list runs none, leaving only
                    // the effect of clearItems.
                    DbConnection.Execute(sql, accessMenus);
                }

                // Skipped if Execute throws, because the exception leaves the using block first.
                unitOfWork.Complete();
            }
        }
    }
}
