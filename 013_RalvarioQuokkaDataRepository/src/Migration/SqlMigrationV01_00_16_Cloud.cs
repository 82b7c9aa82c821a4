/*
 * Supplies a second migration step that creates tables and columns and seeds SequenceID with the
 * highest numbers already in use in a SQL Server database. GetSqlServerSql returns three scripts:
 * Initial creates or extends the drawer, organization, tracking, print and sequence tables,
 * InitialSequence fills SequenceID from existing rows, and CloudSql creates two more tables keyed
 * by BuzId. Each table, column and seed is guarded by an existence check, so a rerun skips work
 * already done.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_16_Cloud : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // The leading zero does not change the value: 0100.161m equals 100.161m, which is
            // greater than the 100.16 of SqlMigrationV01_00_16.
            return 0100.161m;
        }

        public IList<string> GetSqlServerSql()
        {
            // InitialSequence reads and writes SequenceID, which Initial creates at its end, so
            // Initial must be applied first.
            return new List<string> { Initial(), InitialSequence(), CloudSql() };
        }

        private string Initial()
        {
            // Table creation is checked through sysobjects with IsUserTable, column additions
            // through INFORMATION_SCHEMA.COLUMNS. BranchZoneId is already in the CREATE TABLE, so
            // its later ALTER only acts where OrganizationSetting existed without it. trackingsync
            // and printjob are not created here; if either is missing, the check finds no column
            // and the ALTER fails. SequenceID allows one row per SequenceId and ItemCode pair.
            return @"

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[draweropenrecords]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[draweropenrecords](
		[BuzId] bigint NOT null,
		[OpenDateTime] [datetime] NULL,
		[MachineID] [nvarchar](15) NULL,
		[OpName] [nvarchar](15) NULL,
		[Reasons] [nvarchar](15) NULL
	) 
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OrganizationSetting]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[OrganizationSetting](
		[MerId]  [nvarchar](50) NOT NULL,
		[BranId]  [nvarchar](50) NOT NULL,
		[EncryptSystemToken]  [nvarchar](255) NULL,
		[BranchZoneId]  [nvarchar](50) NULL,
		[Live] [bit] NOT NULL DEFAULT(1),
		 CONSTRAINT [ix_orgsetting_merId_branid] UNIQUE NONCLUSTERED 
		(
			[MerId] ASC,
			[BranId] ASC
		)
	)
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'LicenseCode' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [LicenseCode] nvarchar(3000)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'EnableServer' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [EnableServer] bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'trackingsync' AND [COLUMN_NAME] = 'RowsData' ) 
BEGIN 
	-- change column RowData invalid
	ALTER TABLE [dbo].[trackingsync] add [RowsData] ntext
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'EnableOnlineOrder' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [EnableOnlineOrder] bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'EnableReservation' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [EnableReservation] bit not null default(0)
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'BranchZoneId' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [BranchZoneId] nvarchar(50) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrganizationSetting' AND [COLUMN_NAME] = 'SysDeployModel' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add [SysDeployModel] int not null default(0)
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'printjob' AND [COLUMN_NAME] = 'RetryTimes' ) 
BEGIN 
	ALTER TABLE [dbo].[printjob] add [RetryTimes] int not null default(0)
END;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[SequenceID]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[SequenceID](
		[SequenceId]  [nvarchar](50) NOT NULL DEFAULT(''),
		[ItemCode]  [nvarchar](50) NULL,
		[NowNumber] [bigint] NOT NULL DEFAULT(0),		
		 CONSTRAINT [ix_sequenceid_branid] UNIQUE NONCLUSTERED 
		(
			[SequenceId] ASC,
			[ItemCode] ASC
		)
	)
end;
";
        }

        /// <summary>
        /// Builds the script that seeds SequenceID: each row stores the highest number already in
        /// use, with ItemCode holding the prefix that number belongs to, or an empty string for the
        /// ID-based tables.
        /// </summary>
        private string InitialSequence()
        {
            // Each seed runs only while no row with its SequenceId exists, so a counter is set
            // once and never reset. The ungrouped max over the four ID tables always yields one
            // row, isnull turning an empty table into 0. Grouped seeds insert one row per prefix
            // and none when nothing matches, leaving the check open for a later pass. A BookingNo
            // ending 000123 gives 123 under its first two characters; menu code _42 gives 42 under
            // _. Only past-year bookings and orders from today's midnight (style 23 is yyyy-mm-dd)
            // count. Non-numeric remainders make convert fail, aborting the script.
            return @"
if not exists(select top 1 1 from SequenceID where SequenceId='PAY_OUT')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'PAY_OUT','',isnull(max(ID),0) as NowNumber
	from PayOutTable
end

if not exists(select top 1 1 from SequenceID where SequenceId='CASH_DECLARATION')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'CASH_DECLARATION','',isnull(max(ID),0) as NowNumber
	from CashDeclaration
end


if not exists(select top 1 1 from SequenceID where SequenceId='CASH_FLOAT')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'CASH_FLOAT','',isnull(max(ID),0) as NowNumber
	from CashFloatTable
end


if not exists(select top 1 1 from SequenceID where SequenceId='DEPOSIT')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'DEPOSIT','',isnull(max(ID),0) as NowNumber
	from DepositTable
end


if not exists(select top 1 1 from SequenceID where SequenceId='BOOKING')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'BOOKING', LEFT(BookingNo,2),max(convert(int,RIGHT(BookingNo,6))) 
	from BookTable 
	where BookingDate> DATEADD(YEAR,-1,GETDATE())
	group by LEFT(BookingNo,2)
end

if not exists(select top 1 1 from SequenceID where SequenceId='MENU_ITEM_INS')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'MENU_ITEM_INS', LEFT(ItemCode,1),max(convert(int,replace(ItemCode,'_','')))
	from MenuItem
	where LEFT(ItemCode,1)='_' 
	group by LEFT(ItemCode,1)
	union all
	select 'MENU_ITEM_INS', LEFT(ItemCode,1),max(convert(int,replace(ItemCode,'^','')))
	from MenuItem
	where LEFT(ItemCode,1)='^' 
	group by LEFT(ItemCode,1)

end

if not exists(select top 1 1 from SequenceID where SequenceId='MENU_ITEM_SUB')
begin	
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'MENU_ITEM_SUB', LEFT(ItemCode,1),max(convert(int,replace(ItemCode,'$','')))
	from MenuItem
	where LEFT(ItemCode,1)='$' 
	group by LEFT(ItemCode,1)
	union all
	select 'MENU_ITEM_SUB', LEFT(ItemCode,1),max(convert(int,replace(ItemCode,'#','')))
	from MenuItem
	where LEFT(ItemCode,1)='#' 
	group by LEFT(ItemCode,1)
end

if not exists(select top 1 1 from SequenceID where SequenceId='ORDER_HEAD')
begin
	insert into SequenceID(SequenceId,ItemCode,NowNumber)
	select 'ORDER_HEAD', LEFT(OrderNo,6),max(convert(int,RIGHT(OrderNo,4))) 
	from OrderH 
	where OrderDate>=CONVERT(varchar(100), GETDATE(), 23)
	group by LEFT(OrderNo,6)
end;

";
        }

        private string CloudSql()
        {
            // CommandControl and InitialTrackingVersion are each unique on BuzId alone, so each
            // holds at most one row per BuzId; CreatedAt and UpdatedAt have no default, so every
            // insert must supply them. The '0' default on the integer Status column is converted
            // to 0.
            return @"if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[CommandControl]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[CommandControl](
		[BuzId] [bigint] not null,
		[CommandType] [int] not NULL DEFAULT(0),
		[Command]  [nvarchar](200),
		[Version] [nvarchar](20),
		[StopFlag]  [bit] not NULL DEFAULT(0),
		[CreatedAt] [datetime] NOT NULL,
		[UpdatedAt] [datetime] NOT NULL,
		 CONSTRAINT [ix_cc_buzid] UNIQUE NONCLUSTERED 
		(
			[BuzId] ASC
		)
	)
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[InitialTrackingVersion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[InitialTrackingVersion] (
  [BuzId] [bigint] NOT NULL,
  [TableName] [nvarchar](32) NOT NULL DEFAULT '',
  [Version] [nvarchar](16) NOT NULL DEFAULT '',
  [Status] [int] NOT NULL DEFAULT '0',
  [InitedAt] [datetime] NULL,
  [CreatedAt] [datetime] NOT NULL,
  [UpdatedAt] [datetime] NOT NULL,
   CONSTRAINT [ix_initialtrackingversion_buzid] UNIQUE NONCLUSTERED 
		(
			[BuzId] ASC
		)
)
end;
";
        }
    }
}
