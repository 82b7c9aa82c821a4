/*
 * Supplies versioned T-SQL schema migrations for SQL Server, plus a small holder for script
 * metadata. Each ISqlMigration class pairs a decimal version from GetCurrentVersion with the list
 * of script strings from GetSqlServerSql. Every CREATE TABLE in these scripts is wrapped in a
 * sysobjects existence check, and every ADD COLUMN is wrapped in an INFORMATION_SCHEMA.COLUMNS
 * check. Running a script again therefore skips objects that already exist instead of failing.
 * Later scripts alter tables that earlier ones create, so they expect to run in ascending version
 * order. UpdateDbScript only carries values: the database type, script text, script kind, table
 * and key names, trigger names and a condition object.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// Describes one schema script and its target, with no behaviour of its own. The constructor
    /// used decides which members start filled. The first constructor leaves DropTriggers null,
    /// while the other two give an empty list and always target SqlServer.
    /// </summary>
    public class UpdateDbScript
    {
        public DatabaseTypeEnum databaseType { get; set; }
        public string script { get; set; }
        public DBScriptTypeEnum scriptTypeEnum { get; set; }
        public string tableName { get; set; }
        public string keyName { get; set; }
        /// <summary>
        /// Null after the databaseType-only constructor and an empty list after the other two. Code
        /// that reads it must handle both cases, depending on how the object was built.
        /// </summary>
        public List<string> DropTriggers { get; set; }
        /// <summary>
        /// None of the constructors assigns this, so it stays null until a caller sets it.
        /// </summary>
        public ConditionUpdateScript conditionUpdateScripts { get; set; }
        /// <summary>
        /// Sets only the database type. The script, table name and key name stay null,
        /// scriptTypeEnum keeps its enum's zero value, and DropTriggers stays null.
        /// </summary>
        public UpdateDbScript(DatabaseTypeEnum databaseType)
        {
            this.databaseType = databaseType;
        }

        /// <summary>
        /// Ignores any caller choice of database and fixes it to SqlServer. The script text is left
        /// null, so it must be assigned before the object carries runnable SQL.
        /// </summary>
        public UpdateDbScript(DBScriptTypeEnum dBScriptTypeEnum, string tableName, string keyName)
        {
            this.databaseType = DatabaseTypeEnum.SqlServer;
            this.databaseType = this.databaseType;
            this.scriptTypeEnum = dBScriptTypeEnum;
            this.tableName = tableName;
            this.keyName = keyName;
            this.DropTriggers = new List<string>();
        }

        /// <summary>
        /// Same as the three-argument constructor, but also stores the script text. It is the only
        /// constructor that produces an object with both metadata and SQL filled in.
        /// </summary>
        public UpdateDbScript(DBScriptTypeEnum dBScriptTypeEnum, string tableName, string keyName, string script)
        {
            this.databaseType = DatabaseTypeEnum.SqlServer;
            this.databaseType = this.databaseType;
            this.scriptTypeEnum = dBScriptTypeEnum;
            this.script = script;
            this.tableName = tableName;
            this.keyName = keyName;
            this.DropTriggers = new List<string>();
        }
    }

    /// <summary>
    /// First migration step. It creates the base printer, drawer, picture and version tables and
    /// adds columns to existing business tables.
    /// </summary>
    public class SqlMigrationV01_00_01 : ISqlMigration
    {
        /// <summary>
        /// The decimal value that orders this step among the migrations: 100.01 here, then 100.02
        /// and 100.07 in the later classes. Comparing these decimals yields the run order 100.01
        /// &lt; 100.02 &lt; 100.07.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 100.01m;
        }


        /// <summary>
        /// Returns a one-element list holding the whole script. The text has no GO separators, so
        /// it forms a single batch.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            return new List<string>
            {
                InitialFirstSQL()
            };
        }

        // 初始 打印机配置，表
        private string InitialFirstSQL()
        {
            // Every CREATE is guarded by a sysobjects lookup that also requires the object to be a
            // user table. Each ALTER is guarded by a column lookup in INFORMATION_SCHEMA.COLUMNS.
            // The ALTERs on machineid, RecvAcct, OrderH, Profile and Category check only for the
            // column, not the table. If one of those tables is absent, the lookup finds no row and
            // the ALTER fails, so those tables must already exist. NOT NULL columns carry a
            // default, so existing rows are filled on add. For example, DefaultPrinter becomes 0
            // in every current machineid row. CreateAt and BindAt are nullable with a getdate()
            // default, so existing rows get NULL and only newly inserted rows get the current
            // time.
            string sql =
            @"
if not exists (select * from sysobjects where id = object_id(N'[DBVersion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [DBVersion](	
		[DVersion] DECIMAL(20,2) NOT NULL DEFAULT(1.0)) 
end

if not exists (select * from sysobjects where id = object_id(N'[PrinterDeviceItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [PrinterDeviceItem](
		[PrinterNo] [int] NOT NULL,
		[ModelType] [nvarchar](50) NULL,
		[PortType] [nvarchar](50) NULL,
		[PortSetting] [nvarchar](50) NULL,
		[PrinterName] [nvarchar](50) NULL,
		[TableOrderJobListTitle] [nvarchar](50) NOT NULL,
		[QuickServiceJobListTitle] [nvarchar](50) NOT NULL,
		[PhoneOrderJobListTitle] [nvarchar](50) NOT NULL,
		[JobListDuplicate] [bit] NOT NULL,
		[GoWithMessage] [bit] NOT NULL,
		[SupportGraphic] [bit] NOT NULL,
		[Thermal] [bit] NOT NULL default(0))
END

if not exists (select * from sysobjects where id = object_id(N'[PrintCondition]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [PrintCondition](
		[BuzId] [bigint] NOT NULL,
		[BillCondition] [nvarchar](255) NULL,
		[InvoiceCondition] [nvarchar](255) NULL,
		[BookingFormCondition] [nvarchar](255) NULL,
	 CONSTRAINT [IX_PrintCondition_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)
	)
end

if not exists (select * from sysobjects where id = object_id(N'[PrinterDevice]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [PrinterDevice](
		[BuzId] [bigint] NOT NULL,
		[DefaultPrinterIDNo] [int] NULL,
		[MobileDefaultPrinterIDNo] [int] NULL,
		[CheckListPrinterIDNo] [int] NULL,
		[SupportChinese] [bit] NULL,
		[PrintLogoOnPOSPrinter] [bit] NULL,
		[DefaultDrawerNo] [char](4) NULL,
		[FeedLinesBeforeCut] [int] NULL,
		[FeedLinesBeforePringJob] [int] NULL,
	 CONSTRAINT [IX_PrinterDevice_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)
	) 
end

if not exists (select * from sysobjects where id = object_id(N'[PictureMeta]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [PictureMeta](
	[MetaId] [nvarchar](50) NOT NULL,
	[MetaType] [int] NOT NULL,
	[PicturePath] [nvarchar](100) NOT NULL,
	[Disabled] [bit] NOT NULL,
	[SortCode] [nvarchar](50) NULL
)
end

if not exists (select * from sysobjects where id = object_id(N'[DrawerDevice]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [DrawerDevice](
		[DrawerNo] [char](4) NOT NULL,
		[ConnectToNo] [int] NOT NULL,
		[Speed] [int] NOT NULL,
		[PinModel] [int] NOT NULL,
		[CheckStatus] [int] NOT NULL,
		[DrawerMode] [int] NOT NULL,
		[Enabled] [bit] NOT NULL,
		[Description] [nvarchar](50) NULL) 
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'DefaultPrinter' ) 
BEGIN 
	ALTER TABLE [machineid] add [DefaultPrinter] int not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'DefaultCheckListPrinter' ) 
BEGIN 
	ALTER TABLE [machineid] add [DefaultCheckListPrinter] int not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'DefaultDrawerNo' ) 
BEGIN 
	ALTER TABLE [machineid] add [DefaultDrawerNo] char(4) 
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'Description' ) 
BEGIN 
	ALTER TABLE [machineid] add [Description] nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'ClientUniqueID' ) 
BEGIN 
	ALTER TABLE [machineid] add [ClientUniqueID] nvarchar(100)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'Disabled' ) 
BEGIN 
	ALTER TABLE [machineid] add [Disabled] bit not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'CreateAt' ) 
BEGIN 
	ALTER TABLE [machineid] add [CreateAt] datetime default(getdate())
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'BindAt' ) 
BEGIN 
	ALTER TABLE [machineid] add [BindAt] datetime default(getdate())
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'RecvAcct' AND [COLUMN_NAME] = 'Surcharge' ) 
BEGIN 
	ALTER TABLE [RecvAcct] add [Surcharge] decimal(20,2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'SourceKind' ) 
BEGIN 
	ALTER TABLE [OrderH] add [SourceKind] int not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'DineInPriorityCheckout' ) 
BEGIN 
	ALTER TABLE [Profile] add DineInPriorityCheckout bit not null default(0)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'OrderIndex' ) 
BEGIN 
    ALTER TABLE Category ADD OrderIndex int NOT NULL default(0)
END 

";
            // Returns the literal as written; nothing is substituted into it, so the script has no
            // parameters.
            return sql;
        }
    }

    /// <summary>
    /// Second migration step. It extends menu, order, profile and payment tables and adds note,
    /// relation, channel payment, reconciliation and log tables.
    /// </summary>
    public class SqlMigrationV01_00_02 : ISqlMigration
    {
        /// <summary>
        /// Version 100.02 places this step after 100.01. That order matters because its script
        /// alters PictureMeta, which 100.01 creates.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 100.02m;
        }

        /// <summary>
        /// Wraps the single script in a new list, following the same one-batch pattern as the
        /// 100.01 step.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            List<string> sqlList = new List<string>();
            sqlList.Add(InitialSecondSQL());
            return sqlList;
        }
        private string InitialSecondSQL()
        {
            // The default-constraint ALTERs for PresetNote, InstructionLinkGroup and
            // ChannelPaymentActivity sit inside the same begin/end as the CREATE. They run only
            // when the table was just created. On a repeated run the whole block is skipped, so
            // the same named constraint is never added twice. NOT NULL additions such as
            // PackagePrice and the Payment flags use defaults, so existing rows are backfilled.
            // SupportMultiLanguage, SupportCasher and SupportSelfPad default to 1, so current rows
            // start with those options on, while CounterPayment and the price columns start at 0.
            // CheckoutCompleteTime and SeatNumber are nullable without defaults, so existing rows
            // hold NULL. The PictureMeta UpdateAt ALTER assumes the table from 100.01 exists.
            string sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription1' ) 
BEGIN 
	Alter table MenuItem add ItemDescription1 nvarchar(200)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription2' ) 
BEGIN 
	Alter table MenuItem add ItemDescription2 nvarchar(200)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PackagePrice' ) 
BEGIN 
	Alter table MenuItem add PackagePrice decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PackagePrice1' ) 
BEGIN 
	Alter table MenuItem add PackagePrice1 decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PackagePrice2' ) 
BEGIN 
	Alter table MenuItem add PackagePrice2 decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PackagePrice3' ) 
BEGIN 
	Alter table MenuItem add PackagePrice3 decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'PackagePrice' ) 
BEGIN 
	Alter table OrderI add PackagePrice decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'SeatNumber' ) 
BEGIN 
	Alter table OrderI add SeatNumber nvarchar(20)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'PackageCharge' ) 
BEGIN 
	Alter table OrderH add PackageCharge decimal(20, 2) not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'NoteGroupCode' ) 
BEGIN 
	alter table [MenuItem] add NoteGroupCode nvarchar(20)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'SupportMultiLanguage' ) 
BEGIN 
	alter table profile add  SupportMultiLanguage bit not null default(1)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'CounterPayment' ) 
BEGIN 
	Alter table Payment add CounterPayment bit not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'SupportCasher' ) 
BEGIN 
	Alter table Payment add SupportCasher bit not null default(1)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'SupportSelfPad' ) 
BEGIN 
	Alter table Payment add SupportSelfPad bit not null default(1)
END


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'PictureMeta' AND [COLUMN_NAME] = 'UpdateAt' ) 
BEGIN 
	alter table PictureMeta add UpdateAt datetime not null default(getdate())
END


if not exists (select * from sysobjects where id = object_id(N'[SubItemGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [SubItemGroup](
		[SubGroupCode] [nvarchar](20) NOT NULL,
		[SubGroupName1] [nvarchar](50) NOT NULL,
		[SubGroupName2] [nvarchar](50) NULL
	) 
end

if not exists (select * from sysobjects where id = object_id(N'[PresetNoteGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [PresetNoteGroup](
		[NoteGroupCode] [nvarchar](20) NULL,
		[NoteGroupName1] [nvarchar](50) NULL,
		[NoteGroupName2] [nvarchar](50) NULL
	) 
end

if not exists (select * from sysobjects where id = object_id(N'[PresetNote]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [PresetNote](
		[BuzId] [bigint] NOT NULL,
		[Notes1] [nvarchar](50) NULL,
		[Notes2] [nvarchar](50) NULL,
		[Active] [bit] NOT NULL,
		[NoteGroupCode] [nvarchar](20) NULL,
		[OrderIndex] [int] NULL,
	 CONSTRAINT [IX_PresetNote_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)
	) 

	ALTER TABLE [PresetNote] ADD  CONSTRAINT [DF_PresetNote_Active]  DEFAULT ((0)) FOR [Active]
	ALTER TABLE [PresetNote] ADD  CONSTRAINT [DF_PresetNote_OrderIndex]  DEFAULT ((0)) FOR [OrderIndex]
end

if not exists (select * from sysobjects where id = object_id(N'[MenuItemRelation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [MenuItemRelation](
		[BuzId] [bigint] NOT NULL,
		[ItemCode] [nvarchar](10) NOT NULL,
		[LinkItemCode] [nvarchar](10) NOT NULL,
		[RelateItemCode] [nvarchar](10) NOT NULL,
	 CONSTRAINT [IX_MenuItemRelation_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)
	) 
end

if not exists (select * from sysobjects where id = object_id(N'[InstructionLinkGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [InstructionLinkGroup](
		[ItemCode] [nvarchar](10) NOT NULL,
		[Kind] [int] NOT NULL,
		[SubGroupCode] [nvarchar](20) NULL,
		[SingleChoice] [bit] NOT NULL
) 

	ALTER TABLE [InstructionLinkGroup] ADD  CONSTRAINT [DF_InstructionLinkGroup_SingleChoice]  DEFAULT ((0)) FOR [SingleChoice]
end


if not exists (select * from sysobjects where id = object_id(N'[ChannelPaymentActivity]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [ChannelPaymentActivity](
		[BuzId] [bigint] NOT NULL,
		[OrderNo] [nvarchar](32) NULL,
		[OrderVersion] [nvarchar](32) NULL,
		[TableNo] [nvarchar](10) NULL,
		[OpName] [nvarchar](16) NULL,
		[MachineID] [nvarchar](16) NULL,
		[Surcharge] [decimal](20, 2) NULL,
		[Tips] [decimal](10, 4) NULL,
		[Amount] [decimal](20, 2) NULL,
		[RealAmount] [decimal](20, 2) NULL,
		[Currency] [nvarchar](8) NULL,
		[Channel] [nvarchar](16) NULL,
		[PaymentTime] [datetime] NULL,
		[ChannelReturnCode] [nvarchar](16) NULL,
		[ChannelOrderId] [nvarchar](32) NULL,
		[CodeUrl] [nvarchar](128) NULL,
		[Rate] [decimal](10, 4) NULL,
		[CustomerInfo] [nvarchar](128) NULL,
		[SuccessTime] [nvarchar](32) NULL,
		[Status] [int] NULL,
		[IDNo] [int] NOT NULL,
		[LinkToDevice] [int] NULL,
	 CONSTRAINT [IX_ChannelPaymentActivity_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)
	) 

	ALTER TABLE [ChannelPaymentActivity] ADD  CONSTRAINT [DF_ChannelPaymentActivity_IDNo]  DEFAULT ((0)) FOR [IDNo]
end

if not exists (select * from sysobjects where id = object_id(N'[TyroReconciliation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [TyroReconciliation](
		[BuzId] [bigint] NOT NULL,
		[MerID] [int] NULL,
		[TerminalID] [int] NULL,
		[Total] [decimal](18, 0) NULL,
		[TerminalBusinessDay] [nvarchar](10) NULL,
		[CreateAt] [datetime] NOT NULL,
	 CONSTRAINT [IX_TyroReconciliation_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	))
end

if not exists (select * from sysobjects where id = object_id(N'[TyroReconcilTransaction]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [TyroReconcilTransaction](
		[BuzId] [bigint] NOT NULL,
		[TerminalBusinessDay] [nvarchar](10) NULL,
		[MerID] [int] NULL,
		[TerminalID] [int] NULL,
		[Amount] [decimal](20, 2) NULL,
		[CardType] [nvarchar](50) NULL,
		[MerchantReference] [nvarchar](50) NULL,
		[LocalDateTime] [nvarchar](50) NULL,
		[TransType] [nvarchar](50) NULL,
		[TyroReference] [nvarchar](50) NULL,
		[ReconcilResult] [int] NOT NULL DEFAULT(0),
		[ReconcilNote] [nvarchar](50) NULL,
		[CreateAt] [datetime] NOT NULL,
		[UpdateAt] [datetime] NOT NULL,
	 CONSTRAINT [IX_TyroReconcilTransaction_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	))
end

if not exists (select * from sysobjects where id = object_id(N'[syslog]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [syslog](
		[LogDate] [datetime] NOT NULL,
		[Thread] [varchar](255) NOT NULL,
		[LogLevel] [varchar](20) NOT NULL,
		[Logger] [varchar](255) NOT NULL,
		[LogMessage] [varchar](4000) NOT NULL) 
end

IF NOT EXISTS ( SELECT TOP 1 1
                FROM    INFORMATION_SCHEMA.COLUMNS
                WHERE   [TABLE_NAME] = 'OrderH'
                        AND [COLUMN_NAME] = 'CheckoutCompleteTime' ) 
BEGIN 
	Alter table OrderH add CheckoutCompleteTime datetime
END 

IF NOT EXISTS ( SELECT TOP 1 1
                FROM    INFORMATION_SCHEMA.COLUMNS
                WHERE   [TABLE_NAME] = 'Payment'
                        AND [COLUMN_NAME] = 'OrderIndex' ) 
BEGIN 
	ALTER TABLE Payment ADD OrderIndex int not null default(0)
END 

";

            // Hands back the literal unchanged for GetSqlServerSql to place in its list.
            return sql;
        }

    }

    /// <summary>
    /// Migration step 100.07. It adds service-mode switches to Profile and a tips amount to
    /// RecvAcct.
    /// </summary>
    public class SqlMigrationV01_00_07 : ISqlMigration
    {
        /// <summary>
        /// Version 100.07 sorts after 100.02. Its ALTERs target Profile and RecvAcct, which the
        /// earlier steps already altered and which must exist beforehand.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 100.07m;
        }

        /// <summary>
        /// Returns a new list holding only the 100.07 script, so each call builds a fresh list.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            List<string> sqlList = new List<string>();
            sqlList.Add(InitialV107SQL());
            return sqlList;
        }
        /// <summary>
        /// Produces the script text and holds no state, so repeated calls return equal strings.
        /// </summary>
        private string InitialV107SQL()
        {
            // EnableDineIn, EnableTakeAway and EnableQuickService default to 1, so every existing
            // Profile row ends up with all three modes enabled after the upgrade. Tips mirrors
            // Surcharge from 100.01: a NOT NULL decimal(20,2) defaulting to 0. Existing RecvAcct
            // rows therefore read 0.00 rather than NULL. Each column check guards only its own
            // column, so a partly applied earlier run completes the remaining columns without
            // error.
            string sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableDineIn' ) 
BEGIN 
	ALTER TABLE [Profile] add EnableDineIn bit not null default(1)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableTakeAway' ) 
BEGIN 
	ALTER TABLE [Profile] add EnableTakeAway bit not null default(1)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableQuickService' ) 
BEGIN 
	ALTER TABLE [Profile] add EnableQuickService bit not null default(1)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'RecvAcct' AND [COLUMN_NAME] = 'Tips' ) 
BEGIN 
	ALTER TABLE [RecvAcct] add [Tips] decimal(20,2) not null default(0)
END

";

            // Returns the script as written, with no parameters substituted.
            return sql;
        }
    }
}
