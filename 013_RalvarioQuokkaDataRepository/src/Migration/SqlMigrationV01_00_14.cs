/*
 * Declares migration step 100.14, a SQL Server script that creates the messi table and adds
 * columns to KitchenScreen, instructionlink, instructionlinkgroup, MenuItem, SubItemGroup,
 * Payment, orderi, presetnotegroup and presetnote. GetSqlServerSql returns the script from
 * Initial1014 as the single list element, and GetCurrentVersion names the version. Each block runs
 * only when its column or table is missing. Two blocks backfill existing rows right after adding a
 * column.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_14 : ISqlMigration
    {

        public decimal GetCurrentVersion()
        {
            // 100.14 sits between the 100.13 of V01_00_13 and the 100.1401 returned by the Wms
            // migration.
            return 100.14m;
        }

        /// <summary>
        /// Returns a new list on each call, holding the script as its only element.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            return new List<string>
            {
                Initial1014()
            };
        }

        /// <summary>
        /// Builds the whole 100.14 script as one verbatim string. Nullable columns added here
        /// without a default, such as orderi.CreateAt and the extra name and note columns, stay
        /// NULL on existing rows. SupportOrderingTerminal is NOT NULL with default 1, so every
        /// existing Payment row gets 1.
        /// </summary>
        private string Initial1014()
        {
            // The backfill updates go through exec because SQL Server compiles a batch before
            // running it and would reject a direct reference to a column added earlier in the same
            // batch. DonePrintedQty is copied from DoneQty, so existing kitchen rows start with
            // equal counts. The MinNumberOfChoice block must stay before the MaxNumberOfChoice
            // block, whose update writes both columns: rows with SingleChoice=1 become min 0 and
            // max 1. That update runs only on the pass that adds MaxNumberOfChoice, and only if
            // SingleChoice exists.
            return
@"

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[messi]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[messi](
		[BuzId] [bigint] not null,
		[MessiType] [int] not NULL,
		[TableNo]  [nvarchar](10) NULL,
		[OrderNo]  [nvarchar](10) NULL,
		[Message]  [nvarchar](200) NULL,
		[ReadFlag] [bit] NOT NULL DEFAULT(0),
		[MachineID] [nvarchar](15) NULL,
		[CreateAt] [datetime] NOT NULL,
		[UpdateAt] [datetime] NOT NULL,
		 CONSTRAINT [ix_messi_buzid] UNIQUE NONCLUSTERED 
		(
			[BuzId] ASC
		)
	)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'DonePrintedQty' ) 
BEGIN 
	ALTER TABLE [dbo].[KitchenScreen] add [DonePrintedQty] int not null default(0)
	exec('update KitchenScreen set DonePrintedQty=DoneQty')
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'instructionlink' AND [COLUMN_NAME] = 'IsDefault' ) 
BEGIN 
	ALTER TABLE [dbo].[instructionlink] add [IsDefault] bit not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'instructionlinkgroup' AND [COLUMN_NAME] = 'MinNumberOfChoice' ) 
BEGIN 
	ALTER TABLE [dbo].[instructionlinkgroup] add [MinNumberOfChoice] int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'instructionlinkgroup' AND [COLUMN_NAME] = 'MaxNumberOfChoice' ) 
BEGIN 
	ALTER TABLE [dbo].[instructionlinkgroup] add [MaxNumberOfChoice] int not null default(0)
	
	IF EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
					WHERE   [TABLE_NAME] = 'instructionlinkgroup' AND [COLUMN_NAME] = 'SingleChoice' ) 
	BEGIN 
		-- 第一次做兼容
		exec('update instructionlinkgroup set MinNumberOfChoice=0,MaxNumberOfChoice=1 where SingleChoice=1');
	end
END



IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription3' ) 
BEGIN 
	Alter table MenuItem add ItemDescription3 nvarchar(200)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription4' ) 
BEGIN 
	Alter table MenuItem add ItemDescription4 nvarchar(200)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubItemGroup' AND [COLUMN_NAME] = 'SubGroupName3' ) 
BEGIN 
	Alter table SubItemGroup add SubGroupName3 nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubItemGroup' AND [COLUMN_NAME] = 'SubGroupName4' ) 
BEGIN 
	Alter table SubItemGroup add SubGroupName4 nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'SupportOrderingTerminal' ) 
BEGIN 
	Alter table Payment add SupportOrderingTerminal bit not null default(1)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'CreateAt' ) 
BEGIN 
	Alter table orderi add CreateAt datetime null
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'BatchNumber' ) 
BEGIN 
	Alter table orderi add BatchNumber nvarchar(20)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'ParentItemCode' ) 
BEGIN 
	Alter table orderi add ParentItemCode nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'ParentSerialNo' ) 
BEGIN 
	Alter table orderi add ParentSerialNo nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'SerialNo' ) 
BEGIN 
	Alter table orderi add SerialNo nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'SourceSerialNo' ) 
BEGIN 
	Alter table orderi add SourceSerialNo nvarchar(50)
END


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'presetnotegroup' AND [COLUMN_NAME] = 'NoteGroupName3' ) 
BEGIN 
	Alter table presetnotegroup add NoteGroupName3 nvarchar(50)
END
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'presetnotegroup' AND [COLUMN_NAME] = 'NoteGroupName4' ) 
BEGIN 
	Alter table presetnotegroup add NoteGroupName4 nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'presetnote' AND [COLUMN_NAME] = 'Notes3' ) 
BEGIN 
	Alter table presetnote add Notes3 nvarchar(50)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'presetnote' AND [COLUMN_NAME] = 'Notes4' ) 
BEGIN 
	Alter table presetnote add Notes4 nvarchar(50)
END

";
        }
    }
}
