/*
 * Schema step for version 100.1102 that returns one script. It adds an OrderIndex column to
 * SubmenuLinkDetail and creates a settlement table, a report table and a log table, each only when
 * absent.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_11_02WebAdmin : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.1102m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>()
        {
            InitialWebAdminSQL()
        };
    }

    private string InitialWebAdminSQL()
    {
        // OrderIndex is NOT NULL with default 0, so existing submenu rows read 0. EftSettlement
        // allows one row per BuzId through a unique nonclustered constraint and defaults its
        // counts and totals to 0. The report and log tables have no key or unique constraint, so
        // they accept duplicate rows. The last two checks pass dbo-qualified names to object_id,
        // while the EftSettlement check uses the bare name, which resolves against the caller's
        // default schema.
        var sql = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE [TABLE_NAME] = 'SubmenuLinkDetail' AND[COLUMN_NAME] = 'OrderIndex')
BEGIN
	ALTER TABLE [SubmenuLinkDetail] add OrderIndex int not null default(0)
END

if not exists (select * from sysobjects where id = object_id(N'[EftSettlement]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [EftSettlement](
		[BuzId] [bigint] NOT NULL,
		[MachineID] [nvarchar](50) NULL,
		[EFTPOSType] [int] NULL,
		[MerchantReceipt] [text] NULL,
		[PeriodStartTime] [datetime] NULL,
		[PeriodEndTime] [datetime] NULL,
		[SettlementTime] [datetime] NULL,
		[TransactionRange] [nvarchar](50) NULL,
		[TerminalId] [nvarchar](50) NULL,
		[TotalCount] [int] NOT NULL DEFAULT (0),
		[TotalValue] [decimal](20, 2) NOT NULL DEFAULT (0),
		[AcquirerTXCount] [int] NOT NULL DEFAULT (0),
		[AcquirerTXValue] [decimal](20, 2) NOT NULL DEFAULT (0),
	 CONSTRAINT [IX_EftSettlement_BuzId] UNIQUE NONCLUSTERED 
	(
		[BuzId] ASC
	))	
end



if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[TyroReport]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[TyroReport](
		[ReportCode] [nvarchar](50) NOT NULL,
		[ReconcilDate] [nvarchar](50) NOT NULL,
		[MerID] [int] NOT NULL,
		[TerminalID] [int] NOT NULL,
		[ReportType] [nvarchar](20) NOT NULL,
		[Result] [nvarchar](50) NOT NULL,
		[ReportFormat] [nvarchar](10) NOT NULL,
		[ReportData] [text] NULL,
		[CreateAt] [datetime] NOT NULL) 
end

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[EftLog]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[EftLog](	
		[LogKey] [nvarchar](50) NOT NULL,
		[MachineID] [nvarchar](15) NOT NULL,
		[LogText] [text] NULL,
		[CreateAt] [datetime] NOT NULL) 
end
";
        return sql;
    }
}
