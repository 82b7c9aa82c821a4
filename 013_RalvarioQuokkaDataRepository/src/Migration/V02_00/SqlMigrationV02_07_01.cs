/*
 * Supplies schema version 207.25, adding OneThousandDollar, FiveHundredDollar and ManualInputTotal
 * to CashDeclaration. Each column has its own guarded SQL Server batch and its own SQLite
 * AddColumn entry, and all three are NOT NULL with default 0.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 现金申报表添加数据库脚本
    /// </summary>
    public class SqlMigrationV02_07_01 : ISqlMigration
    {
        public decimal GetCurrentVersion() => new decimal(20725, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            List<string> scriptList = new List<string>();
            
            // Because the column is NOT NULL with a default, SQL Server fills every existing row
            // with 0 while adding it. FiveHundredDollar below works the same way.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'OneThousandDollar'  ) 
BEGIN 
	ALTER TABLE [dbo].[CashDeclaration] ADD [OneThousandDollar] int NOT NULL Default 0
END;
";
            scriptList.Add(script);

            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'FiveHundredDollar'  ) 
BEGIN 
ALTER TABLE [dbo].[CashDeclaration] ADD [FiveHundredDollar] int not NULL default 0
END;
";
            scriptList.Add(script);

            // In SQL Server, decimal with no precision or scale means decimal(18,0), so stored
            // values carry no fractional digits; for example, 12.5 becomes 13 on conversion.
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'ManualInputTotal'  ) 
BEGIN 
ALTER TABLE [dbo].[CashDeclaration] ADD [ManualInputTotal] decimal not NULL default 0
END;
";
            scriptList.Add(script);
            return scriptList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "CashDeclaration", "OneThousandDollar");
            updateScript.script = @"
ALTER table CashDeclaration add COLUMN OneThousandDollar integer not NULL default 0;
";
            list.Add(updateScript);
            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "CashDeclaration", "FiveHundredDollar");
            updateScript.script = @"
ALTER table CashDeclaration add COLUMN FiveHundredDollar integer not NULL default 0;
";
            list.Add(updateScript);
            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "CashDeclaration", "ManualInputTotal");
            // SQLite stores this column as real, so fractions are kept. NOT NULL is accepted
            // because the default 0 is non-null.
            updateScript.script = @"
ALTER table CashDeclaration add COLUMN ManualInputTotal real not NULL default  0;
";
            list.Add(updateScript);
            return list;
        }
    }
}
