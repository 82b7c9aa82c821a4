/*
 * Holds two migrations. Version 204.20 adds QRCodePayType to profile, setting existing rows to 2,
 * and widens ChannelPaymentActivity.ChannelReturnCode to 32. Version 204.21 returns empty SQL
 * Server and MySQL lists and only rebuilds the SQLite CancelSalesItem table around an
 * auto-increment PId key. SQLite steps are UpdateDbScript entries tagged with a DBScriptTypeEnum
 * kind, while the other dialects get raw SQL strings.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_20 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 204.20m;
        }
        public IList<string> GetSqlServerSql()
        {
            return new List<string>() { InitialSqlServer242() };
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>() { InitialMysql242() };
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var scripts = new List<UpdateDbScript>();
            var add = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "QRCodePayType");
            // Every existing row is set to 2 right after the column is added with default 0, so
            // only rows inserted later without a value get 0.
            add.script = "ALTER TABLE `profile` ADD COLUMN `QRCodePayType` tinyint(4) not null default 0; UPDATE profile SET QRCodePayType = 2;";
            scripts.Add(add);
            return scripts;
        }

        string InitialSqlServer242()
        {
            // ChannelReturnCode is widened only when syscolumns records a precision below 32, so a
            // column at 20 is altered and one already at 32 or more is left alone.
            return @"
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'QRCodePayType' ) 
BEGIN 
	ALTER TABLE [dbo].profile add QRCodePayType int not null default(0)
    EXEC('UPDATE [dbo].profile SET QRCodePayType = 2');
END;

IF EXISTS (SELECT SC.*
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	WHERE SO.xtype = 'U' 
	AND SO.name='ChannelPaymentActivity' AND SC.name='ChannelReturnCode' AND SC.prec<32)
BEGIN 
	ALTER TABLE [dbo].ChannelPaymentActivity ALTER COLUMN ChannelReturnCode nvarchar(32);
END;

";
        }

        string InitialMysql242()
        {
            // The ChannelReturnCode change sits outside the IF, so it runs on every call of the
            // procedure. MODIFY redefines the whole column, and any attribute not restated here
            // takes its default.
            return @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'QRCodePayType')
THEN
ALTER TABLE `profile` 
ADD COLUMN `QRCodePayType` tinyint(1) not null default 0;
UPDATE profile SET QRCodePayType = 2;
END IF;

ALTER TABLE ChannelPaymentActivity MODIFY COLUMN ChannelReturnCode nvarchar(32);

END;
call add_col_homework();
drop PROCEDURE add_col_homework;

";
        }
    }


    public class SqlMigrationV02_04_21 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 204.21m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>();
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>();
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var scripts = new List<UpdateDbScript>();
            var alt = new UpdateDbScript(DBScriptTypeEnum.DealData, "", "");
            // The suffix is the local date as eight digits, so a second run on the same day would
            // find the name already taken and the rename would fail.
            string cancelOldTableName = $"_CancelSalesItem_old_{DateTime.Now.ToString("yyyyMMdd")}";
            // SQLite's ALTER TABLE cannot add a primary key to an existing table, so the table is
            // renamed, recreated with PId INTEGER PRIMARY KEY AUTOINCREMENT, refilled, and then
            // the old copy is dropped. PId is left out of the INSERT column list, so SQLite
            // numbers the copied rows itself, starting from 1.
            alt.script = $@"ALTER TABLE 'main'.'CancelSalesItem' RENAME TO '{cancelOldTableName}';

CREATE TABLE 'main'.'CancelSalesItem' (
  'OrderNo' text(10),
  'ItemCode' text(4),
  'Qty' real,
  'Price' real,
  'PriceSelect' integer,
  'DiscountRate' real,
  'Instruction' integer,
  'ID' integer,
  'PId' INTEGER PRIMARY KEY AUTOINCREMENT,
  'Condition' integer,
  'CategoryCode' text(25) NOT NULL DEFAULT ''
);

INSERT INTO 'main'.'CancelSalesItem' ('OrderNo', 'ItemCode', 'Qty', 'Price', 'PriceSelect', 'DiscountRate', 'Instruction', 'ID', 'Condition', 'CategoryCode') SELECT ""OrderNo"", ""ItemCode"", ""Qty"", ""Price"", ""PriceSelect"", ""DiscountRate"", ""Instruction"", ""ID"",  ""Condition"", ""CategoryCode"" FROM 'main'.'{cancelOldTableName}';

drop TABLE {cancelOldTableName}; ";
            scripts.Add(alt);

            return scripts;
        }
    }
}
