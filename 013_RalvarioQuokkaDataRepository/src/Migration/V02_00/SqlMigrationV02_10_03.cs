
/*
 * Adds the non-null flag SeparatePrintForMergedItems to Profile, as a bit on SQL Server and an
 * INTEGER on SQLite. Both default to 0, so existing rows hold 0.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_10_03:ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 301.33M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
    
             // The INFORMATION_SCHEMA check turns a rerun into a no-op. The default lets NOT NULL
             // apply to rows already present.
             var addSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'SeparatePrintForMergedItems'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [SeparatePrintForMergedItems] bit DEFAULT 0 NOT NULL;
END;
";
            
            sqlScripts.Add(addSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
      
           var addSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"Profile","SeparatePrintForMergedItems");
           addSql.script=@"
ALTER table Profile add COLUMN SeparatePrintForMergedItems INTEGER DEFAULT 0 NOT NULL;
";
           sqlScripts.Add(addSql );
           return sqlScripts;
      }



}
