/*
 * Declares schema step 321.05, which adds promotion details to OrderH: a required
 * PromotionDiscount amount defaulting to 0, and optional PromotionName and PromotionCode strings.
 * Before adding its column, each SQL Server batch looks for it in syscolumns joined to sysobjects,
 * restricted to the user table orderh. Each SQLite entry is an AddColumn script adding the same
 * three columns.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_16 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // 32105 at scale 2 is 321.05, so this step sits after 318.00 rather than at 319.00.
            return new decimal(32105, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // 1. OrderH.PromotionDiscount
            var sql1 = @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderh' and SC.name = 'PromotionDiscount')
begin
  ALTER TABLE [dbo].[orderh] ADD [PromotionDiscount] [decimal](20, 2) NOT NULL DEFAULT (0)
end
";
            // decimal(20, 2) NOT NULL DEFAULT (0) gives every existing orderh row a discount of 0.
            sqlList.Add(sql1);

            // 2. OrderH.PromotionName
            var sql2 = @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderh' and SC.name = 'PromotionName')
begin
  ALTER TABLE [dbo].[orderh] ADD [PromotionName] [nvarchar](255) NULL
end
";
            // PromotionName and PromotionCode are nullable with no default, so existing rows get
            // NULL; their lengths are 255 and 100.
            sqlList.Add(sql2);

            // 3. OrderH.PromotionCode
            var sql3 = @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderh' and SC.name = 'PromotionCode')
begin
  ALTER TABLE [dbo].[orderh] ADD [PromotionCode] [nvarchar](100) NULL
end
";
            sqlList.Add(sql3);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;
            string sql;

            // 1. OrderH.PromotionDiscount
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PromotionDiscount");
            // decimal becomes real, so the discount is a floating-point value in SQLite. The add
            // succeeds on a populated table only because NOT NULL comes with DEFAULT 0.
            sql = "ALTER table OrderH add COLUMN PromotionDiscount real NOT NULL DEFAULT 0;";
            updateDb.script = sql;
            result.Add(updateDb);

            // 2. OrderH.PromotionName
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PromotionName");
            // text(255) and text(100) carry the declared sizes, but SQLite does not enforce a
            // length on text columns.
            sql = "ALTER table OrderH add COLUMN PromotionName text(255);";
            updateDb.script = sql;
            result.Add(updateDb);

            // 3. OrderH.PromotionCode
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PromotionCode");
            sql = "ALTER table OrderH add COLUMN PromotionCode text(100);";
            updateDb.script = sql;
            result.Add(updateDb);

            return result;
        }
    }
}
