
/*
 * Adds two nullable account columns, a code of NVARCHAR(10) and an id of NVARCHAR(50), to each of
 * back_Category, Category and pre_Category. Both lists hold six entries in the same order: the
 * code column on all three tables first, then the id column. Each SQL Server script checks
 * INFORMATION_SCHEMA.COLUMNS on its own. If some of the columns already exist, only those are
 * skipped and the rest are still added.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_09_18: ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 301.21M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
             // The columns are nullable with no default, so existing rows simply get NULL and need
             // no backfill.
             var addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_Category' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
ALTER TABLE [dbo].[back_Category] ADD [XeroAccountCode] NVARCHAR(10) NULL;
END;
";
             sqlScripts.Add(addColumnSql);
             
             // The variable is reassigned for each script. Add has already stored the previous
             // string, so earlier list entries stay as they were.
             addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
ALTER TABLE [dbo].[Category] ADD [XeroAccountCode] NVARCHAR(10) NULL;
END;
";
             sqlScripts.Add(addColumnSql);
             
            addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_Category' AND [COLUMN_NAME] = 'XeroAccountCode'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_Category] ADD [XeroAccountCode] NVARCHAR(10) NULL;
END;
";
            sqlScripts.Add(addColumnSql);
            
             // Second group: the id column, wider at 50 characters, added to the same three tables
             // in the same order.
             addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_Category' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
ALTER TABLE [dbo].[back_Category] ADD [XeroAccountId] NVARCHAR(50) NULL;
END;
";
            sqlScripts.Add(addColumnSql);
            
             addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
ALTER TABLE [dbo].[Category] ADD [XeroAccountId] NVARCHAR(50) NULL;
END;
";
            sqlScripts.Add(addColumnSql);
            
             addColumnSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_Category' AND [COLUMN_NAME] = 'XeroAccountId'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_Category] ADD [XeroAccountId] NVARCHAR(50) NULL;
END;
";
            sqlScripts.Add(addColumnSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
      
           var addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"back_Category","XeroAccountCode");
           // SQLite TEXT does not enforce a length, so the 10 and 50 character limits exist only
           // on SQL Server.
           addColumnSql.script=@"
ALTER table back_Category add COLUMN XeroAccountCode TEXT NULL;
";
           sqlScripts.Add(addColumnSql);
           
           // A new UpdateDbScript is built for each entry, so each list item carries its own
           // table, column and script even though one variable name is reused.
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"Category","XeroAccountCode");
           addColumnSql.script=@"
ALTER table Category add COLUMN XeroAccountCode TEXT NULL;
";
           sqlScripts.Add(addColumnSql);
           
            addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"pre_Category","XeroAccountCode");
            addColumnSql.script=@"
ALTER table pre_Category add COLUMN XeroAccountCode TEXT NULL;
";
            sqlScripts.Add(addColumnSql);
            
            addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"back_Category","XeroAccountId");
            addColumnSql.script=@"
ALTER table back_Category add COLUMN XeroAccountId TEXT NULL;
";
            sqlScripts.Add(addColumnSql);
            
             addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"Category","XeroAccountId");
             addColumnSql.script=@"
ALTER table Category add COLUMN XeroAccountId TEXT NULL;
";
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"pre_Category","XeroAccountId");
             addColumnSql.script=@"
ALTER table pre_Category add COLUMN XeroAccountId TEXT NULL;
";
            sqlScripts.Add(addColumnSql);
    
            return sqlScripts;
      }
      
      
      
      
}
