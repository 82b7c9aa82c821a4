
/*
 * Adds the non-null bit column SignatureFlowOnEFTPOS to EftMachinePair in two forms: a guarded SQL
 * Server script, and a SQLite script in an UpdateDbScript that also records the change type, table
 * and column.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_09_16:ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 300.12M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
    
             // The INFORMATION_SCHEMA check turns a rerun into a no-op. Because the default is 1,
             // SQL Server fills every existing row with 1.
             var addColumnSql = @"IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'SignatureFlowOnEFTPOS' ) 
BEGIN 
	ALTER TABLE [dbo].[EftMachinePair] add SignatureFlowOnEFTPOS bit not null default(1)
END;";
            
            sqlScripts.Add(addColumnSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
      
           var addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"EftMachinePair","SignatureFlowOnEFTPOS");
           // SQLite allows ADD COLUMN with NOT NULL only when a non-null default is given, so the
           // default 1 is required here.
           addColumnSql.script=@"
ALTER TABLE EftMachinePair add COLUMN SignatureFlowOnEFTPOS INTEGER not null default 1";
           
           sqlScripts.Add(addColumnSql);
           
           return sqlScripts;
      }
}
