/*
 * Schema step for version 100.08 that returns one idempotent SQL Server script. The script adds
 * columns to existing sales, account and profile tables, creates three EFT tables, resets a
 * printer flag and adds a refund column. GetCurrentVersion reports the version the step brings the
 * schema to, and GetSqlServerSql wraps the single script from InitialV108SQL in a list. Each
 * column and table change is guarded by an existence check against INFORMATION_SCHEMA.COLUMNS or
 * sysobjects, so running it again on an upgraded database skips those statements.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_08 : ISqlMigration
{
    /// <summary>
    /// As a decimal, 100.08 is less than 100.0801 and 100.09, the values the next two steps return,
    /// so a numeric sort keeps the three in that order.
    /// </summary>
    public decimal GetCurrentVersion()
    {
        return 100.08m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>
        {
            InitialV108SQL()
        };
    }

    /// <summary>
    /// Statements run top to bottom, so EftTransactionActive is created before the IsRefund check
    /// looks for its column. On a fresh database the table is built and then widened in the same
    /// run.
    /// </summary>
    private string InitialV108SQL()
    {
        // PaymentFlag and LinkEFTPOSType are added as NOT NULL with a default, so every existing
        // row gets 0, while TableNo, BillKind and Condition are nullable and read NULL there. Of
        // the created tables, only EftTransactionActive and EftMerReceipt carry a unique
        // constraint on BuzId. The Thermal reset has no schema guard, so each run sets Thermal to
        // 0 on any rows that hold a non-zero value.
        var sql = @"IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CancelSalesHead' AND [COLUMN_NAME] = 'TableNo' ) 
BEGIN 
	ALTER TABLE [CancelSalesHead] add [TableNo] nvarchar(20)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CancelSalesHead' AND [COLUMN_NAME] = 'BillKind' ) 
BEGIN 
	ALTER TABLE [CancelSalesHead] add [BillKind] int
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CancelSalesItem' AND [COLUMN_NAME] = 'Condition' ) 
BEGIN 
	ALTER TABLE [CancelSalesItem] add [Condition] smallint
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
	WHERE[TABLE_NAME] = 'RecvAcct' AND[COLUMN_NAME] = 'PaymentFlag')
BEGIN
	ALTER TABLE[RecvAcct] add[PaymentFlag] int not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'LinkEFTPOSType' ) 
BEGIN 
	ALTER TABLE [Profile] add LinkEFTPOSType int not null default(0)
end

if not exists (select * from sysobjects where id = object_id(N'[EftMachinePair]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [EftMachinePair](
	[MachineID] [nvarchar](15) NOT NULL,
	[MerID] [int] NULL,
	[TerminalID] [int] NULL,
	[IntegrationKey] [nvarchar](50) NULL,
	[CreateAt] [datetime] NOT NULL,
	[IntegratedReceipt] [bit] NOT NULL default(0),
	[IntegratedSurcharge] [bit] NOT NULL default(0),
	[EFTPOSType] [int] NOT NULL,
	[EftEnvironment] [int] NOT NULL default(0),
	[SerialNumber] [nvarchar](50) NULL,
	[SecretsEncKey] [nvarchar](200) NULL,
	[SecretsHmacKey] [nvarchar](200) NULL,
	[EftPosAddress] [nvarchar](50) NULL)
end
if not exists (select * from sysobjects where id = object_id(N'[EftTransactionActive]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin

CREATE TABLE [EftTransactionActive](
	[BuzId] [bigint] NOT NULL,
	[Result] [nvarchar](50) NULL,
	[CardType] [nvarchar](50) NULL,
	[CustomerReceipt] [text] NULL,
	[TransactionId] [nvarchar](50) NULL,
	[BaseAmount] [decimal](20, 2) NOT NULL DEFAULT (0),
	[TransactionAmount] [decimal](20, 2) NOT NULL DEFAULT (0),
	[MachineID] [nchar](15) NULL,
	[CreateAt] [datetime] NOT NULL,
	[TipAmount] [int] NOT NULL DEFAULT (0),
	[EftEnvironment] [int] NOT NULL,
	[Surcharge] [decimal](20, 2) NOT NULL DEFAULT (0),
	[MerchantReceipt] [text] NULL,
	[PayStatus] [int] NOT NULL DEFAULT (0),
	[EFTPOSType] [int] NOT NULL,
	[ResultText] [nvarchar](100) NULL,
 CONSTRAINT [IX_EftTransactionActive_BuzId] UNIQUE NONCLUSTERED 
(
	[BuzId] ASC
)
) 

end

if not exists (select * from sysobjects where id = object_id(N'[EftMerReceipt]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [EftMerReceipt](
		[BuzId] [bigint] NOT NULL,
		[MerchantReceipt] [text] NULL,
		[SignatureRequired] [bit] NOT NULL,
		[TransactionId] [nvarchar](50) NULL,
		[MachineID] [nvarchar](50) NULL,
		[CreateAt] [datetime] NOT NULL,
	 CONSTRAINT [IX_EftMerReceipt_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	)) 
end

IF EXISTS ( select * from PrinterDeviceItem where Thermal!=0)
begin
update PrinterDeviceItem set Thermal=0 where Thermal!=0;
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftTransactionActive' AND [COLUMN_NAME] = 'IsRefund' ) 
BEGIN 
	ALTER TABLE[EftTransactionActive] add [IsRefund] int not null default(0)
END

";
        return sql;
    }
}
