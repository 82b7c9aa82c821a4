/*
 * Supplies schema version 207.21: it creates the draft order tables OrderHDraft and OrderIDraft,
 * adds a DelFlag bit column to each, and adds LastBatchNumber to OrderI. GetSqlServerSql returns
 * one T-SQL batch per change, each guarded by an existence check so a second run leaves the schema
 * as it is. GetSqliteSql returns the same changes as UpdateDbScript objects that carry the change
 * kind, table and column alongside an unguarded SQLite statement. Both lists keep the same order:
 * tables first, then the columns added to them.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 数据库脚本升级由来
    /// </summary>
    public class SqlMigrationV02_06_04 : ISqlMigration
    {
        /// <summary>
        /// The decimal constructor takes the 96-bit integer as three 32-bit parts, a sign and a
        /// scale, so 20721 with scale 2 gives 207.21; the following files step by 0.01 (207.22,
        /// 207.23 and so on).
        /// </summary>
        public decimal GetCurrentVersion() => new decimal(20721, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            // Scripts are returned in insertion order, and the draft tables must exist before the
            // DelFlag batches that alter them.
            List<string> scriptList = new List<string>();
            // The table is created only when no object with id dbo.OrderHDraft exists. The index
            // check runs on its own, so a missing idx_no is added even when the table was already
            // there. PId counts up from 1 by 1. NOT NULL columns with a DEFAULT may be omitted on
            // insert, but Credit and OrderPrinted have no default and must always be supplied.
            string script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OrderHDraft]'))
begin
	CREATE TABLE [dbo].[OrderHDraft](
	    [BookingNo] nvarchar(8) COLLATE Chinese_PRC_CI_AS NULL,
        [Credit] bit NOT NULL,
        [OrderPrinted] bit NOT NULL,
        [Tips] float(53) NULL,
        [OrderDate] datetime NULL,
        [OrderNo] nvarchar(10) COLLATE Chinese_PRC_CI_AS NULL,
        [Persons] int NULL,
        [TableNo] nvarchar(10) COLLATE Chinese_PRC_CI_AS NULL,
        [ServicePerson] nvarchar(15) COLLATE Chinese_PRC_CI_AS NULL,
        [Amount] float(53) NULL,
        [GST] float(53) NULL,
        [PaidAmount] float(53) NULL,
        [InvoiceNo] nvarchar(11) COLLATE Chinese_PRC_CI_AS NULL,
        [VIPNo] int NULL,
        [OpName] nvarchar(15) COLLATE Chinese_PRC_CI_AS NULL,
        [ServiceCharge] float(53) NULL,
        [ServiceChargeRate] float(53) NULL,
        [Surcharge] float(53) NULL,
        [MachineID] nvarchar(15) COLLATE Chinese_PRC_CI_AS NULL,
        [BillKind] int NULL,
        [DollarDiscount] float(53) NULL,
        [DueTime] datetime NULL,
        [DiscountKind] int NULL,
        [Delivery] bit NULL,
        [OtherCharge] float(53) NULL,
        [OtherChargeRate] float(53) NULL,
        [PriceIncludesGST] bit NULL,
        [CurrentGSTRate] float(53) NULL,
        [SplitBill] bit NULL,
        [CustomerName] nvarchar(60) COLLATE Chinese_PRC_CI_AS  NULL,
        [DiscountOperator] nvarchar(15) COLLATE Chinese_PRC_CI_AS  NULL,
        [MemberID] nvarchar(20) COLLATE Chinese_PRC_CI_AS  NULL,
        [CurrentPoints] float(53) NULL,
        [CustomerAddress] nvarchar(100) COLLATE Chinese_PRC_CI_AS  NULL,
        [CustomerTelephone] nvarchar(15) COLLATE Chinese_PRC_CI_AS  NULL,
        [PointsUploaded] bit NULL,
        [AwardEffective] bit NULL,
        [PresetDiscountCode] nvarchar(4) COLLATE Chinese_PRC_CI_AS NULL,
        [VoucherID] nvarchar(20) COLLATE Chinese_PRC_CI_AS  NULL,
        [VoucherAmount] float(53) NULL,
        [VoucherDiscount] float(53) NULL,
        [RedeemPoints] float(53) NULL,
        [TotalRedeemPoints] float(53) NULL,
        [SelfOrderMenuGroup] nvarchar(2) COLLATE Chinese_PRC_CI_AS NULL,
        [Notes] nvarchar(255) COLLATE Chinese_PRC_CI_AS NULL,
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [SourceType] int DEFAULT 0 NOT NULL,
        [SourceKind] int DEFAULT 0 NOT NULL,
        [PackageCharge] decimal(20,2) DEFAULT 0 NOT NULL,
        [CheckoutCompleteTime] datetime  NULL,
        [DeliveryFee] decimal(20,2) DEFAULT 0 NOT NULL,
        [PayAfterDinner] bit DEFAULT 0 NOT NULL,
        [OnlineOrderId] nvarchar(15) COLLATE Chinese_PRC_CI_AS  NULL,
        [BuzUpdateAt] datetime NULL,
        [EndDueTime] datetime NULL,
        [HoldTime] datetime NULL,
        [SourceOrderType] int DEFAULT 0 NOT NULL,
        [TeamNo] nvarchar(32) COLLATE Chinese_PRC_CI_AS NULL,
        [TeamTables] nvarchar(32) COLLATE Chinese_PRC_CI_AS NULL,
        [PayMode] int DEFAULT 0 NOT NULL,
        [ChannelOrderDisplayId] varchar(96) COLLATE Chinese_PRC_CI_AS NULL,
        [Channel] varchar(96) COLLATE Chinese_PRC_CI_AS NULL,
        [SpecialCharge] float(53) DEFAULT 0 NOT NULL,
        [Kids] int DEFAULT 0 NOT NULL,
        [ManualServiceChargeRate] float(53) DEFAULT -1 NOT NULL,
        [ExperienceFlag] int DEFAULT 0 NOT NULL,
        [PendingOrder] int DEFAULT 0 NOT NULL,
        [NotifyStatus] bit DEFAULT 0 NULL,
        [NotifyAt] datetime NULL,
	)
end;
if not exists (select 1 from sys.indexes where object_id = object_id(N'[dbo].[OrderHDraft]') and name = 'idx_no')
begin
    CREATE INDEX idx_no ON [dbo].[OrderHDraft](OrderNo);
end;
";
            scriptList.Add(script);
            // Same pattern for the item table. The index name idx_no can repeat here because SQL
            // Server index names only need to be unique within one table.
            script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OrderIDraft]'))
begin
    CREATE TABLE [dbo].[OrderIDraft](
        [OrderNo] nvarchar(10) COLLATE Chinese_PRC_CI_AS NULL,
        [ItemCode] nvarchar(8) COLLATE Chinese_PRC_CI_AS NULL,
        [Qty] float(53) NULL,
        [IDNo] smallint NULL,
        [VoidFlag] bit NULL,
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [CreateAt] datetime  NULL,
        [PendingFlag] int DEFAULT 0 NOT NULL,
	)
end;
if not exists (select 1 from sys.indexes where object_id = object_id(N'[dbo].[OrderIDraft]') and name = 'idx_no')
begin
    CREATE INDEX idx_no ON [dbo].[OrderIDraft](OrderNo);
end;
";
            scriptList.Add(script);

            // 添加 OrderHDraft 和 OrderIDraft 是否删除标记
            // DelFlag
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderHDraft' AND [COLUMN_NAME] = 'DelFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderHDraft] ADD [DelFlag] bit NULL Default 0;
END;
";
            scriptList.Add(script);

            // Same rule for the item table: existing OrderIDraft rows keep NULL in DelFlag, and
            // new rows default to 0.
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderIDraft' AND [COLUMN_NAME] = 'DelFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderIDraft] ADD [DelFlag] bit NULL Default 0;
END;
";
            scriptList.Add(script);

            // 添加 折扣项最后一次批单号
            // OpenDiscount_sh
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'LastBatchNumber' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [LastBatchNumber] nvarchar(20) NULL;
END;
";
            scriptList.Add(script);


            return scriptList;
        }

        /// <summary>
        /// Each UpdateDbScript gets the change kind, the table name and, for AddColumn, the column
        /// name, with an empty string for whole-table changes. The SQL itself is set in the script
        /// field afterward.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "OrderHDraft", "");
            // In a verbatim string a doubled quote yields one, so SQLite sees "OrderHDraft" as a
            // quoted identifier. SQLite maps declared types by affinity: text has no length limit,
            // float becomes REAL, and bit, datetime and decimal get NUMERIC. AUTOINCREMENT is only
            // allowed because PId is an INTEGER PRIMARY KEY. The index, named OrderNo here,
            // travels in the same entry.
            updateScript.script = @"CREATE TABLE ""OrderHDraft"" (
  ""BookingNo"" text DEFAULT NULL,
  ""Credit"" bit NOT NULL,
  ""OrderPrinted"" bit NOT NULL,
  ""Tips"" float NULL,
  ""OrderDate"" datetime NULL,
  ""OrderNo"" text NULL,
  ""Persons"" integer NULL,
  ""TableNo"" text NULL,
  ""ServicePerson"" text NULL,
  ""Amount"" float NULL,
  ""GST"" float NULL,
  ""PaidAmount"" float NULL,
  ""InvoiceNo"" text NULL,
  ""VIPNo"" integer NULL,
  ""OpName"" text NULL,
  ""ServiceCharge"" float NULL,
  ""ServiceChargeRate"" float NULL,
  ""Surcharge"" float NULL,
  ""MachineID"" text NULL,
  ""BillKind"" integer NULL,
  ""DollarDiscount"" float NULL,
  ""DueTime"" datetime NULL,
  ""DiscountKind"" integer NULL,
  ""Delivery"" bit NULL,
  ""OtherCharge"" float NULL,
  ""OtherChargeRate"" float NULL,
  ""PriceIncludesGST"" bit NULL,
  ""CurrentGSTRate"" float NULL,
  ""SplitBill"" bit NULL,
  ""CustomerName"" text NULL,
  ""DiscountOperator"" text NULL,
  ""MemberID"" text NULL,
  ""CurrentPoints"" float NULL,
  ""CustomerAddress"" text NULL,
  ""CustomerTelephone"" text NULL,
  ""PointsUploaded"" bit NULL,
  ""AwardEffective"" bit NULL,
  ""PresetDiscountCode"" text NULL,
  ""VoucherID"" text NULL,
  ""VoucherAmount"" float NULL,
  ""VoucherDiscount"" float NULL,
  ""RedeemPoints"" float NULL,
  ""TotalRedeemPoints"" float NULL,
  ""SelfOrderMenuGroup"" text NULL,
  ""Notes"" text NULL,
  ""PId"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""SourceType"" integer DEFAULT 0 NOT NULL,
  ""SourceKind"" integer DEFAULT 0 NOT NULL,
  ""PackageCharge"" decimal DEFAULT 0 NOT NULL,
  ""CheckoutCompleteTime"" datetime  NULL,
  ""DeliveryFee"" decimal DEFAULT 0 NOT NULL,
  ""PayAfterDinner"" bit DEFAULT 0 NOT NULL,
  ""OnlineOrderId"" text NULL,
  ""BuzUpdateAt"" datetime NULL,
  ""EndDueTime"" datetime NULL,
  ""HoldTime"" datetime NULL,
  ""SourceOrderType"" integer DEFAULT 0 NOT NULL,
  ""TeamNo"" text NULL,
  ""TeamTables"" text NULL,
  ""PayMode"" integer DEFAULT 0 NOT NULL,
  ""ChannelOrderDisplayId"" text NULL,
  ""Channel"" text NULL,
  ""SpecialCharge"" float DEFAULT 0 NOT NULL,
  ""Kids"" integer DEFAULT 0 NOT NULL,
  ""ManualServiceChargeRate"" float DEFAULT -1 NOT NULL,
  ""ExperienceFlag"" integer DEFAULT 0 NOT NULL,
  ""PendingOrder"" integer DEFAULT 0 NOT NULL,
  ""NotifyStatus"" bit DEFAULT 0 NULL,
  ""NotifyAt"" datetime NULL
);

CREATE INDEX ""OrderNo"" ON ""OrderHDraft"" (
  ""OrderNo"" ASC
);";
            list.Add(updateScript);

            // Same columns as the SQL Server item table, with PId again an INTEGER PRIMARY KEY
            // AUTOINCREMENT.
            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "OrderIDraft", "");
            updateScript.script = @"CREATE TABLE ""OrderIDraft"" (
  ""OrderNo"" text NULL,
  ""ItemCode"" text NULL,
  ""Qty"" float NULL,
  ""IDNo"" smallint NULL,
  ""VoidFlag"" bit NULL,
  ""PId"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""CreateAt"" datetime NULL,
  ""PendingFlag"" integer DEFAULT 0 NOT NULL
);
";
            list.Add(updateScript);
            // 添加 OrderHDraft 和 OrderIDraft 删除标记
            // DelFlag
            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderHDraft", "DelFlag");
            // SQLite's ADD COLUMN makes rows already in the table read the declared default, so
            // existing OrderHDraft rows see 0 while the column stays nullable.
            updateScript.script = @"
            ALTER table OrderHDraft add COLUMN DelFlag bit Default 0;
";
            list.Add(updateScript);

            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderIDraft", "DelFlag");
            // SQLite rejects an added NOT NULL column unless a non-null default is given. DEFAULT
            // 0 satisfies that and gives every existing OrderIDraft row 0.
            updateScript.script = @"
            ALTER table OrderIDraft add COLUMN DelFlag bit NOT NULL DEFAULT 0;
";
            list.Add(updateScript);


            // 添加 折扣项最后一次批单号
            // OpenDiscount_sh
            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "LastBatchNumber");
            updateScript.script = @"
            ALTER table OrderI add COLUMN LastBatchNumber text NULL;
";
            list.Add(updateScript);

            return list;
        }
    }
}
