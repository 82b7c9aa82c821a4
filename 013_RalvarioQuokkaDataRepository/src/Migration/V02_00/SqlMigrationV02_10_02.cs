
/*
 * Adds the integer column OpType, default 0, to CashFloatTable. The same script resets CashOut and
 * CashIn values of -1 to 0 for rows whose OpDate lies in a fixed window.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_10_02:ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 301.30M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
    
             // Both UPDATEs sit inside the block that runs only while OpType is missing, so on SQL
             // Server the reset happens once. Example: a row in the window with CashOut -1 and
             // CashIn 5 ends with CashOut 0 and CashIn 5.
             var addSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashFloatTable' AND [COLUMN_NAME] = 'OpType'  ) 
BEGIN 
ALTER TABLE [dbo].[CashFloatTable] ADD [OpType] int DEFAULT 0 NOT NULL;
UPDATE [CashFloatTable] SET [CashOut] = 0 WHERE CashOut = -1 AND OpDate >= '2025-09-28 06:11:05.940' AND OpDate <= '2025-10-10 06:11:05.940';
UPDATE [CashFloatTable] SET [CashIn] = 0 WHERE CashIn = -1 AND OpDate >= '2025-09-28 06:11:05.940' AND OpDate <= '2025-10-10 06:11:05.940';
END;
";
            
            sqlScripts.Add(addSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
      
           var addSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"CashFloatTable","OpType");
           // Here the UPDATEs share an unguarded script with the ALTER, so they run whenever this
           // entry runs.
           addSql.script=@"
ALTER table CashFloatTable add COLUMN OpType integer NOT NULL DEFAULT 0;
UPDATE CashFloatTable SET CashOut = 0 WHERE CashOut = -1 and OpDate >= '2025-09-28 06:11:05.940' and OpDate <= '2025-10-10 06:11:05.940';
UPDATE CashFloatTable SET CashIn = 0 WHERE CashIn = -1 and OpDate >= '2025-09-28 06:11:05.940' and OpDate <= '2025-10-10 06:11:05.940';
";
           sqlScripts.Add(addSql );
           return sqlScripts;
      }



}
