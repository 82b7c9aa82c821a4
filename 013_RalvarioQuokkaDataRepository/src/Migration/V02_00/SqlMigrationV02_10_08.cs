/*
 * Adds discount limits and permission flags to AccessMenu, deposit and points balances to OrderH,
 * and PointsRedeemItemQty to OrderI. It also registers two Menu rows, 'SetAnyDiscount' and
 * 'PointsAdjustment'. On SQL Server, each column add is guarded by INFORMATION_SCHEMA and each
 * insert by NOT EXISTS, so reruns leave the data unchanged. The SQLite list matches the SQL Server
 * list item for item. Column adds become AddColumn scripts, and the Menu inserts become
 * ConditionUpdate scripts whose conditions count matching Menu rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
	public class SqlMigrationV02_10_08 : ISqlMigration
	{
		public decimal GetCurrentVersion()
		{
			// Returns 310.00, the highest version among the migrations shown.
			return 310.00M;
		}

		public IList<string> GetSqlServerSql()
		{
			List<string> sqls = new List<string>();
			// MaxPercentageDiscount and MaxCashDiscount are NOT NULL DEFAULT 0, so every existing
			// AccessMenu row starts with a limit of 0.
			var sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'MaxPercentageDiscount'  ) 
BEGIN 
ALTER TABLE [dbo].[AccessMenu] ADD [MaxPercentageDiscount] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'MaxCashDiscount'  ) 
BEGIN 
ALTER TABLE [dbo].[AccessMenu] ADD [MaxCashDiscount] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);
			// The permission flag defaults to 0, so no existing AccessMenu row gains the new
			// permission.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'SetAnyDiscount'  ) 
BEGIN 
ALTER TABLE [dbo].[AccessMenu] ADD [SetAnyDiscount] bit DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			// The insert is keyed on FieldName, so a rerun adds no duplicate Menu row.
			sql = $@"
if not exists(select 1 from menu where FieldName = 'SetAnyDiscount')
begin
	insert into Menu(MenuName,FieldName) values('Set any discount','SetAnyDiscount')
end;
";
			sqls.Add(sql);

			// The same guarded statement appears in SqlMigrationV02_10_05. The column check makes
			// this one a no-op when it has already run.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'PointsRedeemItemQty'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderI] ADD [PointsRedeemItemQty] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'DepositBalance'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [DepositBalance] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'PointsBalance'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [PointsBalance] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			// Registers the PointsAdjustment Menu row once. It uses the same FieldName guard as
			// the SetAnyDiscount insert.
			sql = $@"
if not exists(select 1 from menu where FieldName = 'PointsAdjustment')
begin
	insert into Menu(MenuName,FieldName) values('PointsAdjustment','PointsAdjustment')
end;
";
			sqls.Add(sql);

			// Adds the matching AccessMenu flag, defaulting to 0 so existing rows start without
			// it.
			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'PointsAdjustment'  ) 
BEGIN 
ALTER TABLE [dbo].[AccessMenu] ADD [PointsAdjustment] bit DEFAULT 0 NOT NULL;
END;
";
			sqls.Add(sql);

			return sqls;
		}

		public IList<UpdateDbScript> GetSqliteSql()
		{

			List<UpdateDbScript> sqls = new List<UpdateDbScript>();

			var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "MaxPercentageDiscount");
			sql.script = $@"
ALTER table AccessMenu add COLUMN MaxPercentageDiscount real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "MaxCashDiscount");
			sql.script = $@"
ALTER table AccessMenu add COLUMN MaxCashDiscount real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "SetAnyDiscount");
			// SQLite has no bit type, so the flag is stored as integer with 0 as default.
			sql.script = $@"
ALTER table AccessMenu add COLUMN SetAnyDiscount integer NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			// The ConditionUpdate carries the insert together with a condition query that counts
			// Menu rows for the same FieldName. CheckCountBiggerThanZero is set false. The column
			// argument is empty because no column is added.
			sql = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "menu", "");
			sql.conditionUpdateScripts = new ConditionUpdateScript
			{
				excuteScript = $@"insert into Menu(MenuName,FieldName) values('Set any discount','SetAnyDiscount')",
				conditions = new List<ConditionItem> {
					{ new ConditionItem{ CheckCountBiggerThanZero = false, Condition =  " select count(*) from menu where FieldName = 'SetAnyDiscount' ", } },
				}
			};
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "PointsRedeemItemQty");
			sql.script = $@"
ALTER table OrderI add COLUMN PointsRedeemItemQty real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "DepositBalance");
			sql.script = $@"
ALTER table OrderH add COLUMN DepositBalance real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);
			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PointsBalance");
			sql.script = $@"
ALTER table OrderH add COLUMN PointsBalance real NOT NULL DEFAULT 0;
";
			sqls.Add(sql);


			// Built the same way as the SetAnyDiscount entry, with the count keyed on
			// PointsAdjustment.
			sql = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "menu", "");
			sql.conditionUpdateScripts = new ConditionUpdateScript
			{
				excuteScript = $@"insert into Menu(MenuName,FieldName) values('PointsAdjustment','PointsAdjustment')",
				conditions = new List<ConditionItem> {
					{ new ConditionItem{ CheckCountBiggerThanZero = false, Condition =  " select count(*) from menu where FieldName = 'PointsAdjustment' ", } },
				}
			};
			sqls.Add(sql);

			// Mirrors the SQL Server PointsAdjustment flag, using integer in place of bit.
			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "PointsAdjustment");
			sql.script = $@"
ALTER table AccessMenu add COLUMN PointsAdjustment integer NOT NULL DEFAULT 0;
";
			sqls.Add(sql);
			return sqls;
		}
	}
}
