/*
 * Declares migration step 100.13 as one SQL Server script that creates the specialdaytable and
 * printjob tables and adds flag and reason columns to orderh, Profile and CashDeclaration.
 * GetSqlServerSql wraps the script built by Initial1013Second in a list, and GetCurrentVersion
 * reports the version it belongs to. Every statement is guarded by an existence check, so running
 * it against a database that already has these objects changes nothing.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_13 : ISqlMigration
    {

        public decimal GetCurrentVersion()
        {
            // As a decimal, 100.13 compares below the 100.14 returned by the next migration.
            return 100.13m;
        }

        public IList<string> GetSqlServerSql()
        {
            // A new list is built on each call, holding the whole script as its single element.
            return new List<string>
            {
                Initial1013Second()
            };
        }

        private string Initial1013Second()
        {
            // The added bit columns are NOT NULL with default 0, so rows already in orderh and
            // Profile get 0 when the column is added. printjob's CreateAt and UpdateAt have no
            // default, so every insert must set them. The unique constraints reject a second
            // specialdaytable row with the same start and end strings, and a repeated JobId.
            return
@"

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[specialdaytable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[specialdaytable](
		[SpecialStartDate] [nvarchar](50) not null,
		[SpecialEndDate] [nvarchar](50) not NULL,
		[Active] [bit] not null default(0),
		[Description1] [nvarchar](50) NULL,
		[Description2] [nvarchar](50) NULL,
		 CONSTRAINT [IX_specialdaytable_date] UNIQUE NONCLUSTERED 
		(
			[SpecialStartDate] ASC,
			[SpecialEndDate] ASC
		)
	)
end

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderh' AND [COLUMN_NAME] = 'PayAfterDinner' ) 
BEGIN 
	ALTER TABLE [dbo].[orderh] add [PayAfterDinner] bit not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableQuickCheckOut' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add [EnableQuickCheckOut] bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableSpecialDay' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add [EnableSpecialDay] bit not null default(0)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'Reason' ) 
BEGIN 
	ALTER TABLE [dbo].[CashDeclaration] add [Reason] nvarchar(50) null
END


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[printjob]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[printjob](
		[JobId] [nvarchar](50) not null,
		[InvokeType] int not NULL,
		[JobKind] int NOT NULL,
		[BusinessNo] [nvarchar](50) NULL,
		[BusinessAttach] [nvarchar](4000) NULL,
		[PrintAll] bit NOT NULL DEFAULT(0),
		[IsReprint] bit NOT NULL DEFAULT(0),
		[MachineID] [nvarchar](50) NULL,
		[Copies] int NOT NULL DEFAULT(1),
		[OpName] [nvarchar](50) NULL,
		[CreateAt] [datetime] NOT NULL,
		[PrintResult] int NOT NULL DEFAULT(0),
		[UpdateAt] [datetime] NOT NULL,
		[PrintMessage] [nvarchar](200) NULL,
		 CONSTRAINT [ix_printjob_jobid] UNIQUE NONCLUSTERED 
		(
			[JobId] ASC
		)
	)
end


";
        }
    }
}
