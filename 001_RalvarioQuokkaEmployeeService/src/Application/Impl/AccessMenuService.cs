/*
 * Seeds and repairs the access-menu permission records. CheckInitialData first checks whether the
 * repository holds any rows. If it holds none, it adds one record built by GetDefaultAccessMenu.
 * Whether or not it seeded, it then loads the record keyed "SUPERVISOR" and switches on
 * SettingsPortalMenu if that flag is off. ListAll, Add, GetById and UpdateById are inherited from
 * the base service, which the generic arguments bind to AccessMenu and IAccessMenuRepository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;

namespace Ralvario.Quokka.Employee.Service.Application.Impl
{
    public class AccessMenuService : BaseService<AccessMenu, IAccessMenuRepository>, IAccessMenuService
    {
        /// <summary>
        /// Returns true only when the table was empty and the default record was added. A later
        /// repair of SettingsPortalMenu does not change the result.
        /// </summary>
        public bool CheckInitialData()
        {
            var result = false;
            var list = ListAll();
            // Both a null list and an empty list lead to seeding. Count() walks the sequence once
            // just to test for emptiness.
            if (list == null || list.Count() == 0)
            {
                var entity = GetDefaultAccessMenu();
                Add(entity);
                result = true;
            }
            // This runs even right after seeding. The freshly seeded record already has
            // SettingsPortalMenu set to true, so it is not written a second time. "SUPERVISOR" is
            // looked up by StaffName, the entity's IdField, so it matches the StaffName given in
            // GetDefaultAccessMenu.
            var accessMenu = GetById("SUPERVISOR");
            if (accessMenu != null)
            {
                // Writes only when the flag is false, so calling this on every startup leaves a
                // correct record untouched.
                if (!accessMenu.SettingsPortalMenu)
                {
                    accessMenu.SettingsPortalMenu = true;
                    // StaffName is passed as the id because it is the key field of AccessMenu.
                    UpdateById(accessMenu, accessMenu.StaffName);
                }
                
            }
            return result;
        }

        /// <summary>
        /// Builds a new entity on each call. Birthday is today's date at midnight from
        /// DateTime.Now. StaffCode is a new GUID in "D" format (32 hex digits in five
        /// hyphen-separated groups, 36 characters), upper-cased. ReportWithoutCashDeclaration,
        /// SetAnyDiscount, PointsAdjustment, MaxPercentageDiscount and MaxCashDiscount are not
        /// named in the initializer, so they keep false and 0. DrawerPortNumber and
        /// DefaultDrawerPortNumber are set to 0 rather than left null.
        /// </summary>
        private AccessMenu GetDefaultAccessMenu()
        {
            return new AccessMenu()
            {
                StaffName = "SUPERVISOR",
                FirstName = "SUPER",
                LastName = "SUPERVISOR",
                SecureCode = "0000",
                Birthday = DateTime.Now.Date,
                Telephone = string.Empty,
                Mobile = string.Empty,
                Fax = string.Empty,
                Address = string.Empty,
                Rate = 0,
                DrawerPortNumber = 0,
                InquirySalesRelatedReportDays = 0,
                DefaultDrawerPortNumber = 0,
                LastUpdatedTime = DateUtils.LocalTime,
                Supervisor = true,
                AuthoriseCloseWindow = true,
                AuthoriseDiscount = true,
                BookingFormConditionSetupMenu = true,
                DailyReportMenu = true,
                DatabaseBackupMenu = true,
                DatabaseRestoreMenu = true,
                InvoiceConditionSetupMenu = true,
                OpenCashDrawerMenu = true,
                PaymentAuthority = true,
                PrintInvoiceAuthority = true,
                PrintJobListAuthority = true,
                TableInformationSetupMenu = true,
                BookingListMenu = true,
                StockReceiveMenu = true,
                InquirySalesHistoryMenu = true,
                VIPInformationMenu = true,
                SalesReportMenu = true,
                SalesStatisticsReportMenu = true,
                StockReportMenu = true,
                StockReceiveReportMenu = true,
                StatisticsChartMenu = true,
                SupplierInformationListMenu = true,
                ExpensesDescriptionSetupMenu = true,
                ExpensesDataEntryMenu = true,
                ExpensesReportMenu = true,
                ReceiptsReportMenu = true,
                PaymentsReportMenu = true,
                ProfileSetupMenu = true,
                PrinterSetupMenu = true,
                CategorySetupMenu = true,
                MenuSetupMenu = true,
                PaymentsMethodSetupMenu = true,
                SupplierInformationSetupMenu = true,
                AttendanceReportMenu = true,
                VoidItemAuthority = true,
                PurchaseOrderMenu = true,
                PurchasePayableMenu = true,
                TableOrderMenu = true,
                PointOfSalesMenu = true,
                CheckDailyReport = true,
                AuthoriseRefund = true,
                UserManager = true,
                AllowEditOrder = true,
                PrintDailyReport = true,
                EditAttendanceRecord = true,
                StockAdjustmentMenu = true,
                StockAdjustmentReportMenu = true,
                PhoneOrderMenu = true,
                CashPayOutMenu = true,
                CashFloatMenu = true,
                AssignDriverAuthorised = true,
                DepositMenu = true,
                WastageMenu = true,
                WastageReportMenu = true,
                AuthrisedCancelHoldOrder = true,
                ManuallyEnterDiscountRate = true,
                EditOrderPayment = true,
                CashDeclarationReportMenu = true,
                AccountEnabled = true,
                AuthorizedChangeQty = true,
                AuthorizedChangePrice = true,
                DeleteVIPRecord = true,
                ControlButtonSetup = true,
                DiscountRateSetup = true,
                VoidItemDescriptionSetup = true,
                EFTPOSUtility = true,
                ChangeMenuStatus = true,
                StockTakeMenu = true,
                StockTakeReportMenu = true,
                UserGroupSetupAuthorized = true,
                UploadMembersRewardsMenu = true,
                GiftCardSales = true,
                SettingsPortalMenu = true,
                RalvarioTOTableLockMenu = true,
                RalvarioOnlineOrderCancel = true,
                OverrideSalesPrice = true,
                StaffCode = Guid.NewGuid().ToString("D").ToUpper(),
            };

        }
    }
}
