/*
 * Adds reward-points columns to the SQL Server and SQLite schemas. EnableRewardPoints,
 * PointsRedemptionMultiplier and RequiredPoints1 to RequiredPoints4 go on each of back_MenuItem,
 * MenuItem and pre_MenuItem. Two multiplier amounts go on OrderH, and PointsRedeemItemQty goes on
 * OrderI. On SQL Server, OrderNo in EftTransactionActive is also widened. GetSqlServerSql returns
 * raw T-SQL strings, each wrapped in an existence check. GetSqliteSql returns UpdateDbScript
 * objects that name the target table and column beside a plain ALTER statement. The two lists
 * cover the same added columns, but only the SQL Server list widens OrderNo.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
	public class SqlMigrationV02_10_05 : ISqlMigration
	{
		public decimal GetCurrentVersion()
		{
			// Returns 305.00 as this migration's version. The other V02_00 migrations shown return
			// 308, 309 and 310.
			return 305.00M;
		}

		public IList<string> GetSqlServerSql()
		{
			// Each string has its own IF NOT EXISTS guard against INFORMATION_SCHEMA.COLUMNS. Any
			// one of them can be run again after its column exists, and it does nothing then.
			List<string> sqls = new List<string>();

			// The column is nullable with a default. SQL Server applies the default to existing
			// rows only WITH VALUES, which is not given, so rows already present hold NULL.
			// SqlMigrationV02_10_06 sets those NULLs to 1.
			var sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [EnableRewardPoints] bit NULL Default 1;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [EnableRewardPoints] bit NULL Default 1;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [EnableRewardPoints] bit NULL Default 1;
END;
";
			sqls.Add(sql);


			// The column is NOT NULL with a default, so SQL Server fills every existing row with 1
			// when it adds the column. Existing menu items therefore start with a multiplier of 1.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PointsRedemptionMultiplier' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [PointsRedemptionMultiplier] decimal(20, 2) not NULL default 1;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PointsRedemptionMultiplier' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [PointsRedemptionMultiplier] decimal(20, 2) not NULL default 1;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PointsRedemptionMultiplier' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [PointsRedemptionMultiplier] decimal(20, 2) not NULL default 1;
END;
";
			sqls.Add(sql);

			// RequiredPoints1 to RequiredPoints4 follow one pattern: decimal(20, 2) NOT NULL
			// DEFAULT 0, added to each of the three menu-item tables. Existing rows start at 0.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints1' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [RequiredPoints1] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'RequiredPoints1' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [RequiredPoints1] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints1' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [RequiredPoints1] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints2' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [RequiredPoints2] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'RequiredPoints2' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [RequiredPoints2] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints2' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [RequiredPoints2] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints3' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [RequiredPoints3] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'RequiredPoints3' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [RequiredPoints3] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints3' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [RequiredPoints3] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints4' )
BEGIN
    ALTER TABLE [dbo].[back_MenuItem] ADD [RequiredPoints4] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'RequiredPoints4' )
BEGIN
    ALTER TABLE [dbo].[MenuItem] ADD [RequiredPoints4] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'RequiredPoints4' )
BEGIN
    ALTER TABLE [dbo].[pre_MenuItem] ADD [RequiredPoints4] decimal(20, 2) not NULL default 0;
END;
";
			sqls.Add(sql);


			// The two OrderH amount columns are NOT NULL DEFAULT 0, so existing orders read 0 for
			// both.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'PointMultiplierAmount'  )
BEGIN
ALTER TABLE [dbo].[OrderH] ADD [PointMultiplierAmount] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'RefundPointMultiplierAmount'  )
BEGIN
ALTER TABLE [dbo].[OrderH] ADD [RefundPointMultiplierAmount] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);


			// Widens OrderNo only when its declared length is below 50. For example, nvarchar(20)
			// is widened to nvarchar(50), while a column already at 50 is skipped. The OrderNo
			// index is dropped first because SQL Server refuses to alter a column that an index
			// depends on. The index is then rebuilt on the widened column.
			sql = $@"
IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
                WHERE[TABLE_NAME] = 'EftTransactionActive' AND[COLUMN_NAME] = 'OrderNo' AND character_maximum_length< 50 ) 
BEGIN

  IF EXISTS(SELECT * FROM sys.indexes WHERE name = 'OrderNo' AND object_id = OBJECT_ID('dbo.EftTransactionActive'))
  BEGIN
        DROP INDEX[OrderNo] ON[dbo].[EftTransactionActive];
            END;
            ALTER TABLE[dbo].[EftTransactionActive] ALTER COLUMN[OrderNo] nvarchar(50) NULL;

            CREATE NONCLUSTERED INDEX[OrderNo]
        ON[dbo].[EftTransactionActive]([OrderNo] ASC);
            END;
            ";
			sqls.Add(sql);

			// SqlMigrationV02_10_08 carries the same guarded statement. Whichever runs second
			// finds the column and skips it.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'PointsRedeemItemQty'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderI] ADD [PointsRedeemItemQty] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			return sqls;
		}

		/// <summary>
		/// Builds the SQLite list. Each entry is an AddColumn UpdateDbScript whose script text has
		/// no existence check of its own. decimal columns become real, and every column is declared
		/// NOT NULL with a default.
		/// </summary>
		public IList<UpdateDbScript> GetSqliteSql()
		{
			List<UpdateDbScript> sqls = new List<UpdateDbScript>();
			// The constructor receives the script type, table and column. The ALTER text is set
			// afterwards through the script field.
			var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "EnableRewardPoints");
			// SQLite rejects adding a NOT NULL column unless a non-NULL default is given. With the
			// default of 1, existing rows get 1 directly, and no later backfill is needed.
			sql.script = $@"
ALTER table back_MenuItem add COLUMN EnableRewardPoints bit NOT NULL DEFAULT 1;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "EnableRewardPoints");
			sql.script = $@"
ALTER table MenuItem add COLUMN EnableRewardPoints bit NOT NULL DEFAULT 1;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "EnableRewardPoints");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN EnableRewardPoints bit NOT NULL DEFAULT 1;
";
			sqls.Add(sql);



			// real stands in for SQL Server's decimal(20, 2), since SQLite has no fixed-scale
			// decimal storage. Values here are floating point.
			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PointsRedemptionMultiplier");
			sql.script = $@"
ALTER table back_MenuItem add COLUMN PointsRedemptionMultiplier real NOT NULL DEFAULT 1;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PointsRedemptionMultiplier");
			sql.script = $@"
ALTER table MenuItem add COLUMN PointsRedemptionMultiplier real NOT NULL DEFAULT 1;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PointsRedemptionMultiplier");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN PointsRedemptionMultiplier real NOT NULL DEFAULT 1;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "RequiredPoints1");
			sql.script = $@"
ALTER table back_MenuItem add COLUMN RequiredPoints1 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "RequiredPoints1");
			sql.script = $@"
ALTER table MenuItem add COLUMN RequiredPoints1 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "RequiredPoints1");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN RequiredPoints1 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "RequiredPoints2");
			sql.script = $@"
ALTER table back_MenuItem add COLUMN RequiredPoints2 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "RequiredPoints2");
			sql.script = $@"
ALTER table MenuItem add COLUMN RequiredPoints2 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "RequiredPoints2");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN RequiredPoints2 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);


			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "RequiredPoints3");
			sql.script = $@"
ALTER table back_MenuItem add COLUMN RequiredPoints3 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "RequiredPoints3");
			sql.script = $@"
ALTER table MenuItem add COLUMN RequiredPoints3 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "RequiredPoints3");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN RequiredPoints3 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "RequiredPoints4");
			sql.script = $@"
ALTER table back_MenuItem add COLUMN RequiredPoints4 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "RequiredPoints4");
			sql.script = $@"
ALTER table MenuItem add COLUMN RequiredPoints4 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "RequiredPoints4");
			sql.script = $@"
ALTER table pre_MenuItem add COLUMN RequiredPoints4 real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);


			// These mirror the SQL Server OrderH additions, with real in place of decimal(20,2)
			// and the same default of 0.
			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PointMultiplierAmount");
			sql.script = $@"
ALTER table OrderH add COLUMN PointMultiplierAmount real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "RefundPointMultiplierAmount");
			sql.script = $@"
ALTER table OrderH add COLUMN RefundPointMultiplierAmount real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);



			// Mirrors the OrderI column from the SQL Server list.
			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "PointsRedeemItemQty");
			sql.script = $@"
ALTER table OrderI add COLUMN PointsRedeemItemQty real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);



			// No entry here matches the OrderNo widening. SQLite does not enforce a declared text
			// length.
			return sqls;
		}
	}
}
