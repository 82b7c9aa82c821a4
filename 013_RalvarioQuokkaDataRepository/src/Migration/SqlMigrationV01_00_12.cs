/*
 * Defines the migration at version 100.12, and GetSqlServerSql returns one SQL Server script. The
 * script creates the course and sysparameter tables and adds course, flag and ordering columns to
 * Category, MenuItem, orderi, AccessMenu and Profile. It also updates some existing data and adds
 * a Menu row for SettingsPortalMenu. Most steps first check for their table, column, default or
 * row. The InstructionLink update has no check and runs every time.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Data.Repository.Migration;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_12 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // 100.12 is greater than 100.1108 and less than 100.1201, so as a decimal it falls
            // between the 11_08 and 12_01 migrations.
            return 100.12m;
        }

        public IList<string> GetSqlServerSql()
        {
            // One entry holds the whole script, so all its blocks are sent in a single string.
            return new List<string>
            {
                Initial1012SQL(),
            };
        }

        /// <summary>
        /// The course and sysparameter tables have no primary key; their unique constraints on
        /// CourseCode and ParamCode allow each code only once. Four pairs of blocks handle
        /// GSTPayableReportMenu, CheckVoucherIDViaInternet, GiftcardExpireDays and URL. In each
        /// pair, the first block adds the column with a default. The second finds the column's
        /// default through syscolumns.cdefault and syscomments, and adds a named DF_ constraint
        /// only if none is found. A column added by the first block already has a default, so the
        /// named constraint is added only when the column existed without one.
        /// </summary>
        private string Initial1012SQL()
        {
            // The InstructionLink update turns every Condition 0 into 1 on each run, including
            // rows written since the previous run. The MenuItem OpenPrice reset sits inside the
            // SettingsPortalMenu block, and the efttransactionactive MachineID change sits inside
            // the OrderIndex block. So each of these runs only on the run that adds that column.
            // The OrderIndex fill uses EXEC because the column is added in the same script. An
            // orderi row with IdNo 7 gets OrderIndex 7, while later rows take 0 unless their
            // insert supplies a value.
            return @" 
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[course]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[course](
		[CourseCode] [nvarchar](20) not null,
		[Description1] [nvarchar](50) NOT NULL,
		[Description2] [nvarchar](50) NULL,
		[OrderIndex] [int] NOT NULL DEFAULT(0),
		 CONSTRAINT [IX_Course_Code] UNIQUE NONCLUSTERED 
		(
			[CourseCode] ASC
		)
	)
end

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[sysparameter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[sysparameter](
		[ParamCode] [nvarchar](50) not null,
		[ParamValue] [nvarchar](512) NULL,
		[ParamValueEx] [nvarchar](512) NULL,
		[ParamType] [int] NOT NULL DEFAULT(0),
		[Notes] [nvarchar](50) NULL,
		[OrderIndex] [int] NOT NULL DEFAULT(0),
		 CONSTRAINT [IX_sysparameter_paramcode] UNIQUE NONCLUSTERED 
		(
			[ParamCode] ASC
		)
	)
end

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Category' AND[COLUMN_NAME] = 'CourseCode')
BEGIN
	ALTER TABLE[dbo].[Category] add [CourseCode]  nvarchar(20) null
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'SubCategory' ) 
BEGIN 
	Alter table MenuItem add SubCategory bit not null default(0)
END


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'CourseCode' ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] add [CourseCode]  nvarchar(20) null
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'CourseSendFlag' ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] add [CourseSendFlag] bit not null default(0)
END

update InstructionLink SET Condition=1 where Condition=0;


IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'AccessMenu' AND[COLUMN_NAME] = 'GSTPayableReportMenu')
BEGIN
	ALTER TABLE[dbo].[AccessMenu] add [GSTPayableReportMenu]  bit not null default(0)
END;

IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'AccessMenu' AND[COLUMN_NAME] = 'GSTPayableReportMenu')		
BEGIN
	IF NOT EXISTS (SELECT SM.TEXT 
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	LEFT JOIN syscomments SM ON SC.cdefault = SM.id
	WHERE SO.xtype = 'U' 
	and SO.name='AccessMenu' and SC.name='GSTPayableReportMenu'
	and SM.text is not null)
	BEGIN
		ALTER TABLE AccessMenu  add constraint DF_AccessMenu_GSTPayableReportMenu DEFAULT ((0)) for GSTPayableReportMenu
	END
END;


IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'AccessMenu' AND[COLUMN_NAME] = 'SettingsPortalMenu')		
BEGIN
	alter table [AccessMenu] add SettingsPortalMenu bit not null default(0)
	EXEC('update MenuItem set OpenPrice=0 where OpenPrice=1') 
END

if not exists(select 1 from menu where FieldName = 'SettingsPortalMenu')
begin
	insert into Menu(MenuName,FieldName) values('Settings Portal Menu','SettingsPortalMenu')
end


IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'CheckVoucherIDViaInternet')
BEGIN
	ALTER TABLE[dbo].[Profile] add [CheckVoucherIDViaInternet]  bit not null default(0)
END;


IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'CheckVoucherIDViaInternet')		
BEGIN
	IF NOT EXISTS (SELECT SM.TEXT 
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	LEFT JOIN syscomments SM ON SC.cdefault = SM.id
	WHERE SO.xtype = 'U' 
	and SO.name='Profile' and SC.name='CheckVoucherIDViaInternet'
	and SM.text is not null)
	BEGIN
		ALTER TABLE [dbo].[Profile]  add constraint DF_Profile_CheckVoucherIDViaInternet DEFAULT ((0)) for CheckVoucherIDViaInternet
	END
END;

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'GiftcardExpireDays')
BEGIN
	ALTER TABLE[dbo].[Profile] add [GiftcardExpireDays]  int not null default(0)
END;


IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'GiftcardExpireDays')		
BEGIN
	IF NOT EXISTS (SELECT SM.TEXT 
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	LEFT JOIN syscomments SM ON SC.cdefault = SM.id
	WHERE SO.xtype = 'U' 
	and SO.name='Profile' and SC.name='GiftcardExpireDays'
	and SM.text is not null)
	BEGIN
		ALTER TABLE [dbo].[Profile]  add constraint DF_Profile_GiftcardExpireDays DEFAULT ((0)) for GiftcardExpireDays
	END
END;


IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'URL')
BEGIN
	ALTER TABLE[dbo].[Profile] add [URL]  nvarchar(50) not null default('')
END;


IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'URL')		
BEGIN
	IF NOT EXISTS (SELECT SM.TEXT 
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	LEFT JOIN syscomments SM ON SC.cdefault = SM.id
	WHERE SO.xtype = 'U' 
	and SO.name='Profile' and SC.name='URL'
	and SM.text is not null)
	BEGIN
		ALTER TABLE [dbo].[Profile]  add constraint DF_Profile_URL DEFAULT (('')) for URL
	END
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'OtherChargeItem' ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] add [OtherChargeItem] bit not null default(0)
END


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'OrderIndex' ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] add [OrderIndex] int not null default(0)
	exec('update [dbo].[orderi] set [OrderIndex] = IdNo')

	-- one time
	alter table efttransactionactive alter column MachineID nvarchar(15)
END


";
        }
    }
}
