/*
 * Adds XeroAccountCode and XeroAccountId columns to MenuItem, back_MenuItem, pre_MenuItem and
 * Payment, and creates the PushProcess table. It does this once as guarded SQL Server batches and
 * once as SQLite scripts tagged with their table and column. Both lists keep the same order: the
 * eight column additions first, then the table. All the added columns are nullable, so existing
 * rows get NULL and no default is needed.
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Data.Service;
using System.Data.Common;
using System.Collections;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_07_05 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 207.65M;
        }

        public IList<string> GetSqlServerSql()
        {
            var rt = new List<string>();
            // Each SQL Server batch checks INFORMATION_SCHEMA.COLUMNS first, so a rerun of the
            // migration skips columns already present. The code column holds up to 10 characters
            // and the id column up to 50.
            var t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ADD [XeroAccountCode] NVARCHAR(10) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ADD [XeroAccountId] NVARCHAR(50) NULL
END;
";
            rt.Add(t);

            // The back_ and pre_ copies of MenuItem get the same two columns, with the same sizes
            // as MenuItem itself.
            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
	ALTER TABLE [dbo].[back_MenuItem] ADD [XeroAccountCode] NVARCHAR(10) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
	ALTER TABLE [dbo].[back_MenuItem] ADD [XeroAccountId] NVARCHAR(50) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
	ALTER TABLE [dbo].[pre_MenuItem] ADD [XeroAccountCode] NVARCHAR(10) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
	ALTER TABLE [dbo].[pre_MenuItem] ADD [XeroAccountId] NVARCHAR(50) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
	ALTER TABLE [dbo].[Payment] ADD [XeroAccountCode] NVARCHAR(10) NULL
END;
";
            rt.Add(t);

            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
			WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
ALTER TABLE [dbo].[Payment] ADD [XeroAccountId] NVARCHAR(50) NULL
END;
";
            rt.Add(t);

            // Creates PushProcess only when no user table of that name exists. The two indexes sit
            // inside the same BEGIN block, so they are built only together with the table and a
            // rerun does not add them again. Every column except OrderNo is nullable or has a
            // default, so an insert needs only OrderNo.
            t = @"
IF NOT EXISTS ( SELECT * FROM dbo.sysobjects WHERE id = object_id( N'[dbo].[PushProcess]' ) AND OBJECTPROPERTY( id, N'IsUserTable' ) = 1 ) BEGIN
	CREATE TABLE [dbo].[PushProcess] (
		[PId] bigint IDENTITY ( 1, 1 ) NOT NULL,
		[OrderNo] nvarchar ( 10 ) NOT NULL,
        [XeroCustomerFlag] bit DEFAULT 0 NOT NULL,
		[XeroAccountFlag] bit DEFAULT 0 NOT NULL,
		[XeroInvoiceFlag] bit DEFAULT 0 NOT NULL,
		[XCustomerRecordId] bigint DEFAULT 0 NULL,
		[XAccountRecordId] bigint DEFAULT 0 NULL,
		[XInvoiceRecordId] bigint DEFAULT 0 NULL,
        [Msg] nvarchar ( 1000 ) NULL,
        [PushTime] int DEFAULT 0 NOT NULL,
        [XiPushDate] datetime NULL,
        [XeroPushFlag] int DEFAULT 0 NOT NULL,
		[PushStatus] int DEFAULT 0 NOT NULL,
		CONSTRAINT [PK_PushProcess_PId_SS] PRIMARY KEY CLUSTERED ( [PId] ) ON [PRIMARY] 
	) 
    CREATE NONCLUSTERED INDEX [idx_no] ON [dbo].[PushProcess] ( [OrderNo] ASC )
    CREATE NONCLUSTERED INDEX [idx_sts] ON [dbo].[PushProcess] ( [PushStatus] ASC )
END
";
            rt.Add(t);

            return rt;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var rt = new List<UpdateDbScript>();

            // In SQLite the column sizes are dropped and both columns become TEXT NULL. Each
            // UpdateDbScript records the AddColumn type and the table and column it touches, next
            // to the script text.
            var t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "XeroAccountCode");
            t.script = @"
ALTER TABLE MenuItem ADD COLUMN XeroAccountCode TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "XeroAccountId");
            t.script = @"
ALTER TABLE MenuItem ADD COLUMN XeroAccountId TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "XeroAccountCode");
            t.script = @"
ALTER TABLE back_MenuItem ADD COLUMN XeroAccountCode TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "XeroAccountId");
            t.script = @"
ALTER TABLE back_MenuItem ADD COLUMN XeroAccountId TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "XeroAccountCode");
            t.script = @"
ALTER TABLE pre_MenuItem ADD COLUMN XeroAccountCode TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "XeroAccountId");
            t.script = @"
ALTER TABLE pre_MenuItem ADD COLUMN XeroAccountId TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Payment", "XeroAccountCode");
            t.script = @"
ALTER TABLE Payment ADD COLUMN XeroAccountCode TEXT NULL;
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Payment", "XeroAccountId");
            t.script = @"
ALTER TABLE Payment ADD COLUMN XeroAccountId TEXT NULL;
";
            rt.Add(t);


            // AddTable entries carry an empty column name. The SQLite table has the same columns,
            // with PId as INTEGER PRIMARY KEY AUTOINCREMENT and XiPushDate stored as TEXT. The
            // record-id columns have no default, so they hold NULL unless set. Only the OrderNo
            // index is created; PushStatus has no index in this schema.
            t = new UpdateDbScript(DBScriptTypeEnum.AddTable, "PushProcess", "");
            t.script = @"
CREATE TABLE 'PushProcess' (
  'PId' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'OrderNo' TEXT NOT NULL,
  'XeroCustomerFlag' INTEGER DEFAULT 0 NOT NULL,
  'XeroAccountFlag' INTEGER DEFAULT 0 NOT NULL,
  'XeroInvoiceFlag' INTEGER DEFAULT 0 NOT NULL,
  'XCustomerRecordId' INTEGER NULL,
  'XAccountRecordId' INTEGER NULL,
  'XInvoiceRecordId' INTEGER NULL,
  'Msg' TEXT NULL,
  'PushTime' INTEGER DEFAULT 0 NOT NULL,
  'XiPushDate' TEXT NULL,
  'XeroPushFlag' INTEGER DEFAULT 0 NOT NULL,
  'PushStatus' INTEGER DEFAULT 0 NOT NULL
);

CREATE INDEX 'idx_no'
ON 'PushProcess' (
  'OrderNo'
);
";
            rt.Add(t);

            return rt;
        }
    }
}
