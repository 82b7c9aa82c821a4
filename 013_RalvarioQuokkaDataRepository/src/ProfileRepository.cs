/*
 * Maps the Profile settings table for the base repository and adds three operations: reading the
 * database server's current time, replacing the table's contents with a given list, and clearing
 * it. ListColumns supplies the long list of column names, one per setting. replaceAll runs the
 * base class's clearItems and then a Dapper insert of every profile, both inside one UnitOfWork.
 * RemoveAll runs clearItems alone. Each method opens its own connection through GetDbConnection
 * and disposes it before returning.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    /// <summary>
    /// Repository for Profile rows. Table naming, the column helpers and connections are inherited
    /// from BaseRepository&lt;Profile&gt;.
    /// </summary>
    public class ProfileRepository : BaseRepository<Profile>, IProfileRepository
    {
        /// <summary>
        /// Overrides the base class's column list and builds a new array on each call, so a caller
        /// that changes it does not affect later calls. Where these names become SQL columns or
        /// Dapper parameters, each one must match a table column and a Profile property exactly.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[] { "BuzId","BeginTime","CheckPassword","EndTime","MainCategoryLine","MainMenuLine","NotAllowModify","POSCategoryLine","POSMenuLine","CompanyName","Telephone","Fax","ABN","Address","Initial","ButtonLayOut","ServiceChargeRate","TableTracking","PersonCount","CheckTableStatus","PrintBillNo","RoundingFlag","ForceVIPDiscount","AutoOpenTill","AutoPrintJobList","PrintServiceOnJobList","PrintPersonsOnJobList","PrintPriceOnJobList","PrintTimeOnInvoice","HappyHour","HappyHourStartTime","HappyHourEndTime","ShowTaxOnSalesSection","POSJobList","POSOrderList","POSInvoice","PrintPickupSlip","PrintCategoryColor","OrderListDescription","InvoiceDescription","PrintBillCategory","PrintInvoiceCategory","VIPDefaultSearch","AutoInstructionSelection","PrintTableNo","PrintDateOnDailyReport","AutoPrintBill","AutoPrintInvoice","AutoPriceWindow","PrintZeroPriceItemOnInvoice","AutoPopVoidReason","ManuallyEnterTableNumber","PrintInvoiceNo","AutoSaveOrder","ScaleBarcode","PrintGoWithInstruction","PrintOpNameOnJobList","AutoPrintMergedOrder","AutoPrintJobListForHoldOrder","AutoSurcharge","SurchargeStartTime","SurchargeEndTime","HappyHourStartTime1","HappyHourEndTime1","HappyHourStartTime2","HappyHourEndTime2","HappyHourStartTime3","HappyHourEndTime3","HappyHourStartTime4","HappyHourEndTime4","HappyHourStartTime5","HappyHourEndTime5","HappyHourStartTime6","HappyHourEndTime6","SurchargeName","OtherCharge","OtherChargeName","OtherChargeRate","PriceIncludesGST","DefaultGSTRate","DefaultVIPState","PrintIngredientsOnJobList","MaxDiscountPercentage","MaxDollarDiscount","JobListFontSize","DefaultBackupPath","ShowPrintInvoiceWindow","ChangeQtyWithCondiment","CompulsoryEnterCustomerName","AutoPrintCheckList","PrintOrderNoOnJobList","AutoBackup","BackupTime","PhoneOrderMenuLine","PhoneOrderCategoryLine","ManuallyPrintJobList","PhoneOrderJobListFormat","BackupFrequency","BackupOnceTime","DiscountRateEnterMode","ShowNegativeQty","PrintOrderNoOnTaxInvoice","CheckListFormat","AutoLogout","AutoLogoutTimeOut","PrintRedColorQtyOnJobList","MinimumChargeKind","OnlyOpenDrawerForCashPayment","MinimumChargeItemCode","MinimumChargePerPerson","PrintDiscountRateOnBill","OnlyPrintSimpleFormatDailyReport","OnlyPrintLastTwoDigitalOrderNo","CheckPrinterStatus","AutoPrintBillWhenPhoneOrderSaved","AutoAddDeliveryChargeForPhoneOrder","DeliveryChargeItemCode","PrintZeroQtyItemsOnJobList","JobListFormatForPrinter1","JobListFormatForPrinter2","JobListFormatForPrinter3","JobListFormatForPrinter4","JobListFormatForPrinter5","JobListFormatForPrinter6","JobListFormatForPrinter7","JobListFormatForPrinter8","JobListFormatForPrinter9","JobListFormatForPrinter10","JobListFormatForPrinter11","JobListFormatForPrinter12","SecondDisplayDescription","ForceCashDeclaration","SubMenuStyle","RemindVIPBirthday","PrintOrderDateOnJobList","AutoWeightScalableItem","CheckListDescription","JobListRelateFormat","TableServiceJobListFormat","QuickServiceJobListFormat","PrintCustomerNameOnJobList","DoNotPrintVoidItemsOnJobList","PrintTableNumberChoice","EnableWeekendPriceFunction","WeekendPriceStartDay","WeekendPriceEndDay","SelfOrderConsole","KeepCancelSales","PrintSpellInstructionOnBill","PrintServicePeopleNameOnInvoice","PrintTotalOnCheckList","PrintCustomerDetailOnInvoice","DefaultPhoneOrderKind","CustomerNameEnterKeypad","PrintItemInRedForJobList","InstructionItemsPrintToOwnPrinters","PrintVoidItemOnDailyReport","PrintGroupSalesOnDailyReport","PrintNonSalesOpenDrawerOnDailyReport","EnableEatInTakeAwayFunction","AutoSetPhoneOrderDueTime","DefaultPhoneOrderDueTime","AutoIssueVoucher","VoucherSalesAmount","VoucherDescription","PromotionDiscountTerm","SubMenuSortBy","LoyaltyReward","RewardPointsRate","RedeemPointsRate","ConnectionKind","RewardsKind","EnablePagerFunction","ElapseTimeKind","DoNotPrintVoidItemOnInvoice","KeypadButtonLinks","OnlyPrintNewItemOnCheckList","PrintReprintSymbolOnJobList","PrintOrderNumberOnInvoiceTop","PrintOrderNumberOnBillTop","DefaultServiceKind","ForceSelectPaymentMethod","BookingTableStatusKind","PrintAmountOnPickupSlip","EnterCustomerIDForHoldOrder","PrintConsolidatedItemsOnJobList","PrintConsolidatedInstructionsOnJobList","PrintTableMergeInformation","PrintSeatNumberOnJobList","PrintGratuityFillInSpaceOnBill","PrintSmallFontForInstructionItemOnJobList","PrintJobListAfterEachPayment","AutoPrintAttendanceSlip","DefaultStockItemSearch","ForceToOpenLockedTable","ForceOpenLockedTableWithComfirmInfo","JobListDescriptionforPrinter1","JobListDescriptionforPrinter2","JobListDescriptionforPrinter3","JobListDescriptionforPrinter4","JobListDescriptionforPrinter5","JobListDescriptionforPrinter6","JobListDescriptionforPrinter7","JobListDescriptionforPrinter8","JobListDescriptionforPrinter9","JobListDescriptionforPrinter10","JobListDescriptionforPrinter11","JobListDescriptionforPrinter12","JobListSecondDescription1","JobListSecondDescription2","JobListSecondDescription3","JobListSecondDescription4","JobListSecondDescription5","JobListSecondDescription6","JobListSecondDescription7","JobListSecondDescription8","JobListSecondDescription9","JobListSecondDescription10","JobListSecondDescription11","JobListSecondDescription12","UseOriginalItemPrice","SaturdayWageRate","SundayWageRate","PublicHolidayWageRate","ShowSeatNumberAsSpellInstruction","ForceSelectTakeAwayOrEatIn","DefaultCreditCardSurchargeRate","PrintPaymentDetail","JobListTimeFormat","AutoPrintParkingVoucher","ResetMenuButtonForNewOrder","ChioceMenuGroupForiMenu","NotConsolidateForEachItemOnDifferentDockect","EnablePresetNotes","NotesAtJobListPosition","ShowNotesOnOrderForm","CalculateOtherChargeKind","SmallButtonForQuickSales","PaymentChangeForwardToTips","PrintCreditCardPaymentOption","EFTPOSPaymentSurchargeApplyToTips","DineInPriorityCheckout","ShowElapseTime","SupportMultiLanguage","EnableDineIn","EnableTakeAway","EnableQuickService","LinkEFTPOSType","AutoSendJobListToScreen","KitchenScreenReminderTime","EnableQuickCheckOut","EnableSpecialDay","EnableDelivery","EnablePickUp","OrderTypeFirstChoice","PrintCourseItemVerbally","PrintCourseAndSendIfNeed","PrintCourseWhenCalled","PrintConsolidatedItemsOnInvoiceBill","PrintConsolidatedInstructionsOnInvoiceBill","TableTimeLimit","PrintMembershipQrcodeOnBill","PrintMembershipDescriptionOnBill","OrderItemNoteEnabled","OrderNoteEnabled","PrintPickNoOnCheckList","PrintOnlineNoOnJobList","PrintOrderNoOnLableJobList","PrintCustNameInsteadOnLabelJobList","PrintOnlineNoOnInvoiceBill","NotConsolidateForEachInsOnDifferentDockect","AutoPrintTakeAwayJobList","AutoPrintTakeAwayBill","AutoPrintTakeAwayInvoice","AutoPrintPickUpJobList","AutoPrintPickUpBill","AutoPrintPickUpInvoice","AutoPrintDeliveryJobList","AutoPrintDeliveryBill","AutoPrintDeliveryInvoice","PrintCopiesQtyOnJobList","QRCodePayType","SplitPrintMultiOrdered","LinkEFTPOSType2","GiftCardEnabled","SeparatePrintForMergedItems","AutoPrintPhoneOrderJobList"};
        }

        /// <summary>
        /// Returns the database server's clock rather than the local machine's.
        /// </summary>
        public DateTime GetDBCurrentTime()
        {
            using (IDbConnection connection = GetDbConnection())
            {
                // The helper gives only the function name for the configured database, and the
                // parentheses are added here; for example, a name such as GETDATE gives select
                // GETDATE(). If no row comes back, FirstOrDefault yields DateTime.MinValue.
                return connection.Query<DateTime>("select  " + Infrastructure.Common.Helper.DBCompatibleHelper.FuncNameOfNowtime() + "()").FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the clear and the insert in one UnitOfWork. Complete is reached only when both
        /// finish without throwing.
        /// </summary>
        public void replaceAll(List<Profile> profiles)
        {
            using (var uow = new UnitOfWork())
            {
                // clearItems runs first, inside the unit of work and ahead of the insert. This is
                // the same call that RemoveAll makes on its own.
                base.clearItems();
                using (IDbConnection conn = base.GetDbConnection())
                {
                    StringBuilder sb = new StringBuilder();
                    // One parameterised INSERT, built from the inherited table name, the column
                    // list and the matching parameter list from GetInsertColumnParams. Dapper
                    // binds those parameter names against each Profile's properties.
                    string sql = $"INSERT INTO {GetTableName()}({GetInsertColumns()}) VALUES({GetInsertColumnParams()})";
                    // Given a list, Dapper runs the statement once per Profile and binds that
                    // item's properties. An empty list executes nothing, so only the clearItems
                    // step takes effect.
                    conn.Execute(sql, profiles);
                }
                // If clearItems or any insert throws, control leaves the using block before this
                // line, and the UnitOfWork is disposed without Complete being called.
                uow.Complete();
            }
        }

        /// <summary>
        /// Runs clearItems without inserting anything and outside any UnitOfWork, unlike
        /// replaceAll.
        /// </summary>
        public void RemoveAll()
        {
           base.clearItems();
        }
    }
}
