
/*
 * Creates the nonclustered index idx_odi_o_ic on OrderI over OrderNo, then ItemCode. It comes as a
 * guarded SQL Server script and as a SQLite UpdateDbScript tagged AddIndex.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_09_17:ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 300.17M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
    
             // The sysindexes lookup by table id and index name skips creation when the index
             // already exists, so a rerun does nothing.
             var addSql = @"IF NOT EXISTS (SELECT * FROM sysindexes WHERE id=object_id('OrderI') and name='idx_odi_o_ic' ) 
BEGIN 
	CREATE NONCLUSTERED INDEX [idx_odi_o_ic]
ON [dbo].[OrderI] (
  [OrderNo],
  [ItemCode]
)
END;";
            
            sqlScripts.Add(addSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
      
           var addSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"OrderI","idx_odi_o_ic");
           addSql.script=@"
CREATE INDEX ""idx_odi_o_ic""
ON ""OrderI"" (
  ""OrderNo"",
  ""ItemCode""
);";
           sqlScripts.Add(addSql);
           return sqlScripts;
      }



}
