/*
 * Supplies the index-creation scripts for one schema version, in a separate form for each database
 * engine the repository can target. The class implements ISqlMigration, so a caller can ask it for
 * its version number and then for the SQL Server, MySQL or SQLite scripts. No state is shared
 * between the methods: each one builds a new list on every call from literals held in the code.
 * The SQL Server output is a single large batch that checks for each index before creating it. The
 * MySQL output is empty, and the SQLite output is three UpdateDbScript entries that carry their
 * table and index names alongside the SQL.
 */
using System.Collections.Generic;
using System.Text;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// Each engine-specific getter builds its list fresh, so a caller may call them in any order
    /// and any number of times, and may change a returned list without affecting later calls.
    /// </summary>
    public class SqlMigration_DB_INDEX : ISqlMigration
    {
        /// <summary>
        /// Returns a fixed decimal that tags every script this class produces, so a caller can
        /// compare it with the version already applied to a database.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            // The m suffix makes this a decimal literal, and decimal keeps the four-digit scale:
            // it prints as "2.0400" but compares equal to 2.04m, so numeric comparisons are
            // unaffected by the trailing zeros.
            return 2.0400m;
        }

        /// <summary>
        /// Wraps the entire SQL Server batch as one list element rather than splitting it per
        /// index, so whoever executes the list runs all the guarded CREATE INDEX blocks in a single
        /// round trip.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // The result always has exactly one element, because InitialSqlServerDBINDEX returns a
            // non-empty literal.
            return new List<string>
            {
                InitialSqlServerDBINDEX()
            };
        }
        /// <summary>
        /// Adds the MySQL script only when the helper yields text, so the caller gets an empty list
        /// instead of a list holding null or an empty string. InitialMysqlDBINDEX returns null, so
        /// this method currently always returns an empty list.
        /// </summary>
        public IList<string> GetMySqlSql()
        {
            var mySqlList = new List<string>();
            var initialMysqlDBINDEX = InitialMysqlDBINDEX();
            // string.IsNullOrEmpty already returns true for null, so the separate null test does
            // not change the outcome. A blank string or a null both leave the list empty.
            if (initialMysqlDBINDEX != null && !string.IsNullOrEmpty(initialMysqlDBINDEX))
            {
                // The helper is called again here instead of reusing the local. It returns a
                // constant, so the value added is the same one that was tested.
                mySqlList.Add(InitialMysqlDBINDEX());
            }
            // The caller always receives a list object, never null, even when no MySQL script
            // exists.
            return mySqlList;
        }
        /// <summary>
        /// Lets InitialSqliteDBINDEX fill a new list and returns it, so each call yields three new
        /// UpdateDbScript objects that no earlier caller holds.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqliteList = new List<UpdateDbScript>();
            InitialSqliteDBINDEX(sqliteList);
            return sqliteList;
        }


        /// <summary>
        /// Builds the SQL Server index batch as one string made from two verbatim literals joined
        /// with +. Despite its name, the local is a plain string, not a System.Text.StringBuilder.
        /// Each block uses the same pattern: IF NOT EXISTS looks in sysindexes for a row whose id
        /// is object_id of the table and whose name is the index name, and only then runs CREATE
        /// NONCLUSTERED INDEX. This lets the batch run again on a database that already has some or
        /// all of the indexes.
        /// </summary>
        private string InitialSqlServerDBINDEX()
        {
            // SQL Server scopes index names per table, so the same name, such as ItemCode or
            // OrderNo, can appear on many tables without a clash. Most indexes take their column's
            // name. A few use IX_ names on a different column, such as IX_DiscountRateTable on
            // Code, and idx_o_i on KitchenDoneActivity is the only two-column index (OrderNo, then
            // ID). The guard matches on name only. If an index with that name already exists on
            // other columns, the block is skipped and the existing index stays. If a table does
            // not exist, object_id returns NULL, the lookup finds nothing, and the CREATE
            // statement for that table then raises an error.
            var StringBuilder = @"
IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('AccessMenu') and name='StaffName')
BEGIN
CREATE NONCLUSTERED INDEX [StaffName]
ON [AccessMenu] (
  [StaffName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Attendance') and name='IDNo')
BEGIN
CREATE NONCLUSTERED INDEX [IDNo]
ON [Attendance] (
  [IDNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Attendance') and name='LoginTime')
BEGIN
CREATE NONCLUSTERED INDEX [LoginTime]
ON [Attendance] (
  [LoginTime] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Attendance') and name='LogoutTime')
BEGIN
CREATE NONCLUSTERED INDEX [LogoutTime]
ON [Attendance] (
  [LogoutTime] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Attendance') and name='StaffName')
BEGIN
CREATE NONCLUSTERED INDEX [StaffName]
ON [Attendance] (
  [StaffName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BankTransaction') and name='AccountNo')
BEGIN
CREATE NONCLUSTERED INDEX [AccountNo]
ON [BankTransaction] (
  [AccountNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BankTransaction') and name='AcctDate')
BEGIN
CREATE NONCLUSTERED INDEX [AcctDate]
ON [BankTransaction] (
  [AcctDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BankTransaction') and name='IDNo')
BEGIN
CREATE NONCLUSTERED INDEX [IDNo]
ON [BankTransaction] (
  [IDNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BookDetail') and name='BookingNo')
BEGIN
CREATE NONCLUSTERED INDEX [BookingNo]
ON [BookDetail] (
  [BookingNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BookDetail') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [BookDetail] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BookTable') and name='BookingDate')
BEGIN
CREATE NONCLUSTERED INDEX [BookingDate]
ON [BookTable] (
  [BookingDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('BookTable') and name='BookingNo')
BEGIN
CREATE NONCLUSTERED INDEX [BookingNo]
ON [BookTable] (
  [BookingNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CancelSalesHead') and name='OrderDate')
BEGIN
CREATE NONCLUSTERED INDEX [OrderDate]
ON [CancelSalesHead] (
  [OrderDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CancelSalesHead') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [CancelSalesHead] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CancelSalesItem') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [CancelSalesItem] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CancelSalesItem') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [CancelSalesItem] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CashDeclaration') and name='StaffName')
BEGIN
CREATE NONCLUSTERED INDEX [StaffName]
ON [CashDeclaration] (
  [StaffName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CashFloatTable') and name='ID')
BEGIN
CREATE NONCLUSTERED INDEX [ID]
ON [CashFloatTable] (
  [ID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CashFloatTable') and name='OpDate')
BEGIN
CREATE NONCLUSTERED INDEX [OpDate]
ON [CashFloatTable] (
  [OpDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('CashFloatTable') and name='OpName')
BEGIN
CREATE NONCLUSTERED INDEX [OpName]
ON [CashFloatTable] (
  [OpName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Category') and name='Category')
BEGIN
CREATE NONCLUSTERED INDEX [Category]
ON [Category] (
  [Category] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Chart') and name='AccountNo')
BEGIN
CREATE NONCLUSTERED INDEX [AccountNo]
ON [Chart] (
  [AccountNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DepositTable') and name='DepositDate')
BEGIN
CREATE NONCLUSTERED INDEX [DepositDate]
ON [DepositTable] (
  [DepositDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DepositTable') and name='ID')
BEGIN
CREATE NONCLUSTERED INDEX [ID]
ON [DepositTable] (
  [ID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DepositTable') and name='VIPNo')
BEGIN
CREATE NONCLUSTERED INDEX [VIPNo]
ON [DepositTable] (
  [VIPNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DiscountRateTable') and name='IX_DiscountRateTable')
BEGIN
CREATE NONCLUSTERED INDEX [IX_DiscountRateTable]
ON [DiscountRateTable] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DrawerOpenRecordTable') and name='MachineID')
BEGIN
CREATE NONCLUSTERED INDEX [MachineID]
ON [DrawerOpenRecordTable] (
  [MachineID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DrawerOpenRecordTable') and name='OpenDateTime')
BEGIN
CREATE NONCLUSTERED INDEX [OpenDateTime]
ON [DrawerOpenRecordTable] (
  [OpenDateTime] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('DrawerOpenRecordTable') and name='OpName')
BEGIN
CREATE NONCLUSTERED INDEX [OpName]
ON [DrawerOpenRecordTable] (
  [OpName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('ExpAcct') and name='AcctDate')
BEGIN
CREATE NONCLUSTERED INDEX [AcctDate]
ON [ExpAcct] (
  [AcctDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('ExpAcct') and name='SerialNo')
BEGIN
CREATE NONCLUSTERED INDEX [SerialNo]
ON [ExpAcct] (
  [SerialNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('ExpDetail') and name='SerialNo')
BEGIN
CREATE NONCLUSTERED INDEX [SerialNo]
ON [ExpDetail] (
  [SerialNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Expenses') and name='AccountNo')
BEGIN
CREATE NONCLUSTERED INDEX [AccountNo]
ON [Expenses] (
  [AccountNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Expenses') and name='AcctDate')
BEGIN
CREATE NONCLUSTERED INDEX [AcctDate]
ON [Expenses] (
  [AcctDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Expenses') and name='SupplierCode')
BEGIN
CREATE NONCLUSTERED INDEX [SupplierCode]
ON [Expenses] (
  [SupplierCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('GiftCardSales') and name='GiftCardID')
BEGIN
CREATE NONCLUSTERED INDEX [GiftCardID]
ON [GiftCardSales] (
  [GiftCardID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('GiftCardSales') and name='SalesDate')
BEGIN
CREATE NONCLUSTERED INDEX [SalesDate]
ON [GiftCardSales] (
  [SalesDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('HoldHead') and name='IX_HoldHead')
BEGIN
CREATE NONCLUSTERED INDEX [IX_HoldHead]
ON [HoldHead] (
  [HoldNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('IngredientsTable') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [IngredientsTable] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('InstructionLink') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [InstructionLink] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('InstructionLink') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [InstructionLink] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('ItemGroupTable') and name='GroupName')
BEGIN
CREATE NONCLUSTERED INDEX [GroupName]
ON [ItemGroupTable] (
  [GroupName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('KitchenDoneActivity') and name='idx_o_i')
BEGIN
CREATE NONCLUSTERED INDEX [idx_o_i]
ON [KitchenDoneActivity] (
  [OrderNo] ASC,
  [ID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('KitchenScreen') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [KitchenScreen] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('KitchenScreen') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [KitchenScreen] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('LoyaltyPoints') and name='OrderDate')
BEGIN
CREATE NONCLUSTERED INDEX [OrderDate]
ON [LoyaltyPoints] (
  [OrderDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('LoyaltyPoints') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [LoyaltyPoints] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('LoyaltyPoints') and name='VIPNo')
BEGIN
CREATE NONCLUSTERED INDEX [VIPNo]
ON [LoyaltyPoints] (
  [VIPNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MachineID') and name='IX_MachineID')
BEGIN
CREATE NONCLUSTERED INDEX [IX_MachineID]
ON [MachineID] (
  [MachineID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MealPackage') and name='ID')
BEGIN
CREATE NONCLUSTERED INDEX [ID]
ON [MealPackage] (
  [ID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MealPackage') and name='IDNo')
BEGIN
CREATE NONCLUSTERED INDEX [IDNo]
ON [MealPackage] (
  [IDNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MealPackage') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [MealPackage] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MenuGroupTable') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [MenuGroupTable] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MenuItem') and name='Category')
BEGIN
CREATE NONCLUSTERED INDEX [Category]
ON [MenuItem] (
  [Category] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('MenuItem') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [MenuItem] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderH') and name='InvoiceNo')
BEGIN
CREATE NONCLUSTERED INDEX [InvoiceNo]
ON [OrderH] (
  [InvoiceNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderH') and name='OrderDate')
BEGIN
CREATE NONCLUSTERED INDEX [OrderDate]
ON [OrderH] (
  [OrderDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderH') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [OrderH] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderI') and name='IDNo')
BEGIN
CREATE NONCLUSTERED INDEX [IDNo]
ON [OrderI] (
  [IDNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderI') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [OrderI] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('OrderI') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [OrderI] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PayAcct') and name='AccountDate')
BEGIN
CREATE NONCLUSTERED INDEX [AccountDate]
ON [PayAcct] (
  [AccountDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PayAcct') and name='ReceiveNo')
BEGIN
CREATE NONCLUSTERED INDEX [ReceiveNo]
ON [PayAcct] (
  [ReceiveNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PayOutTable') and name='ID')
BEGIN
CREATE NONCLUSTERED INDEX [ID]
ON [PayOutTable] (
  [ID] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PayOutTable') and name='PaymentDate')
BEGIN
CREATE NONCLUSTERED INDEX [PaymentDate]
ON [PayOutTable] (
  [PaymentDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PictureMeta') and name='IX_PictureMeta')
BEGIN
CREATE NONCLUSTERED INDEX [IX_PictureMeta]
ON [PictureMeta] (
  [MetaId] ASC
)
END;

"+

@"
IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PurchaseHead') and name='PurchaseDate')
BEGIN
CREATE NONCLUSTERED INDEX [PurchaseDate]
ON [PurchaseHead] (
  [PurchaseDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PurchaseHead') and name='PurchaseNo')
BEGIN
CREATE NONCLUSTERED INDEX [PurchaseNo]
ON [PurchaseHead] (
  [PurchaseNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PurchaseHead') and name='SupplierCode')
BEGIN
CREATE NONCLUSTERED INDEX [SupplierCode]
ON [PurchaseHead] (
  [SupplierCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PurchaseItem') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [PurchaseItem] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('PurchaseItem') and name='PurchaseNo')
BEGIN
CREATE NONCLUSTERED INDEX [PurchaseNo]
ON [PurchaseItem] (
  [PurchaseNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('RecvAcct') and name='AccountDate')
BEGIN
CREATE NONCLUSTERED INDEX [AccountDate]
ON [RecvAcct] (
  [AccountDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('RecvAcct') and name='IDNo')
BEGIN
CREATE NONCLUSTERED INDEX [IDNo]
ON [RecvAcct] (
  [IDNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('RecvAcct') and name='OrderNo')
BEGIN
CREATE NONCLUSTERED INDEX [OrderNo]
ON [RecvAcct] (
  [OrderNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockH') and name='ReceiveDate')
BEGIN
CREATE NONCLUSTERED INDEX [ReceiveDate]
ON [StockH] (
  [ReceiveDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockH') and name='ReceiveNo')
BEGIN
CREATE NONCLUSTERED INDEX [ReceiveNo]
ON [StockH] (
  [ReceiveNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockH') and name='SupplierCode')
BEGIN
CREATE NONCLUSTERED INDEX [SupplierCode]
ON [StockH] (
  [SupplierCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockI') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [StockI] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockI') and name='ReceiveNo')
BEGIN
CREATE NONCLUSTERED INDEX [ReceiveNo]
ON [StockI] (
  [ReceiveNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockLinkTable') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [StockLinkTable] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockLinkTable') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [StockLinkTable] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockTable') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [StockTable] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockTakeHead') and name='StockTakeDate')
BEGIN
CREATE NONCLUSTERED INDEX [StockTakeDate]
ON [StockTakeHead] (
  [StockTakeDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockTakeHead') and name='StockTakeNo')
BEGIN
CREATE NONCLUSTERED INDEX [StockTakeNo]
ON [StockTakeHead] (
  [StockTakeNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockTakeItem') and name='StockItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [StockItemCode]
ON [StockTakeItem] (
  [StockItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StockTakeItem') and name='StockTakeNo')
BEGIN
CREATE NONCLUSTERED INDEX [StockTakeNo]
ON [StockTakeItem] (
  [StockTakeNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('StreetTable') and name='Street')
BEGIN
CREATE NONCLUSTERED INDEX [Street]
ON [StreetTable] (
  [Street] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('SubMenuLinkDetail') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [SubMenuLinkDetail] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('SubMenuLinkDetail') and name='SubMenuCode')
BEGIN
CREATE NONCLUSTERED INDEX [SubMenuCode]
ON [SubMenuLinkDetail] (
  [SubMenuCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('SubMenuLinkHead') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [SubMenuLinkHead] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('Supplier') and name='SupplierCode')
BEGIN
CREATE NONCLUSTERED INDEX [SupplierCode]
ON [Supplier] (
  [SupplierCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('SupplierMemo') and name='SupplierCode')
BEGIN
CREATE NONCLUSTERED INDEX [SupplierCode]
ON [SupplierMemo] (
  [SupplierCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('TablePage') and name='PageNo')
BEGIN
CREATE NONCLUSTERED INDEX [PageNo]
ON [TablePage] (
  [PageNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('TableSet') and name='PageFlag')
BEGIN
CREATE NONCLUSTERED INDEX [PageFlag]
ON [TableSet] (
  [PageFlag] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('TableSet') and name='TableNo')
BEGIN
CREATE NONCLUSTERED INDEX [TableNo]
ON [TableSet] (
  [TableNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('VIPTable') and name='SerialNo')
BEGIN
CREATE NONCLUSTERED INDEX [SerialNo]
ON [VIPTable] (
  [SerialNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('VIPTable') and name='Telephone')
BEGIN
CREATE NONCLUSTERED INDEX [Telephone]
ON [VIPTable] (
  [Telephone] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('VIPTable') and name='VIPName')
BEGIN
CREATE NONCLUSTERED INDEX [VIPName]
ON [VIPTable] (
  [VIPName] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('VIPTable') and name='VIPNo')
BEGIN
CREATE NONCLUSTERED INDEX [VIPNo]
ON [VIPTable] (
  [VIPNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('VoidReasonTable') and name='Code')
BEGIN
CREATE NONCLUSTERED INDEX [Code]
ON [VoidReasonTable] (
  [Code] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('WastageHead') and name='WastageDate')
BEGIN
CREATE NONCLUSTERED INDEX [WastageDate]
ON [WastageHead] (
  [WastageDate] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('WastageHead') and name='WastageNo')
BEGIN
CREATE NONCLUSTERED INDEX [WastageNo]
ON [WastageHead] (
  [WastageNo] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('WastageItem') and name='ItemCode')
BEGIN
CREATE NONCLUSTERED INDEX [ItemCode]
ON [WastageItem] (
  [ItemCode] ASC
)
END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('WastageItem') and name='WastageNo')
BEGIN
CREATE NONCLUSTERED INDEX [WastageNo]
ON [WastageItem] (
  [WastageNo] ASC
)
END;

";


            // Returns the concatenated batch. A new block added to either literal must keep the
            // same IF NOT EXISTS guard, or re-running the batch fails on the duplicate index name.
            return StringBuilder;
    }

        /// <summary>
        /// Supplies the MySQL index script. It returns null, which GetMySqlSql treats as "no
        /// script" and filters out, so no MySQL index changes are produced for this version.
        /// </summary>
        private string InitialMysqlDBINDEX()
        {
            // Returning an empty string here would have the same effect in GetMySqlSql, because
            // both null and "" fail its IsNullOrEmpty check.
            return null;
        }

        /// <summary>
        /// Appends three SQLite index scripts to the list the caller passes in. The method does not
        /// clear the list, so existing entries stay in front of the new ones, and calling it twice
        /// on the same list adds the three entries twice. The list must not be null, or the first
        /// Add throws a NullReferenceException. Unlike the SQL Server batch, these statements have
        /// no IF NOT EXISTS clause. SQLite rejects a CREATE INDEX whose name already exists in the
        /// database, so the runner must not execute one of these scripts twice against the same
        /// database.
        /// </summary>
        public void InitialSqliteDBINDEX(List<UpdateDbScript> list)
        {
            // The constructor arguments carry the script type, the table name and the index name
            // as separate values. The table and index names passed here must stay in step with the
            // names written inside the SQL text below.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "MenuItem", "idx_me_ic");
            // The identifiers are wrapped in single quotes. SQLite accepts a single-quoted name as
            // an identifier where only an identifier can appear, so this works as written. Double
            // quotes are the standard form if the text is edited.
            script.script = @"CREATE INDEX 'idx_me_ic'
                                ON 'MenuItem'(
                                  'ItemCode'
                                ); ";
            // The list stores a reference to this object, and the variable is then pointed at a
            // new instance. That order matters: setting script.script again without the new call
            // would overwrite the SQL of the entry already added.
            list.Add(script);

            // A new UpdateDbScript is created before its SQL is set, so the MenuItem entry already
            // in the list keeps its own text. SQLite index names share one namespace across the
            // whole database rather than per table, which is one reason these use distinct idx_
            // prefixes instead of the column names the SQL Server batch uses.
            script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "Category", "idx_ca_ca");
            script.script = @"CREATE INDEX 'idx_ca_ca'
                                ON 'Category'(
                                  'Category'
                                ); ";
            list.Add(script);

            // On SQLite this index covers only OrderNo, while the SQL Server batch indexes
            // KitchenDoneActivity on OrderNo and then ID. Queries that filter or sort on both
            // columns are therefore indexed differently on the two engines.
            script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "KitchenDoneActivity", "idx_kitda_on");
            script.script = @"CREATE INDEX 'idx_kitda_on'
                                ON 'KitchenDoneActivity' (
                                  'OrderNo'
                                ); ";
            // After this line the list holds the three entries in a fixed order: MenuItem, then
            // Category, then KitchenDoneActivity. A caller that runs them in list order applies
            // them in that same order.
            list.Add(script);
        }

    }
}
