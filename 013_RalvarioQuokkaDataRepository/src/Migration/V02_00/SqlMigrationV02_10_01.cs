
/*
 * Widens three string columns on SQL Server, then reworks indexes on printertask, printjob,
 * OrderI, ChannelPaymentActivity and OrderH. Each SQL Server script guards itself: column changes
 * by the current length in INFORMATION_SCHEMA.COLUMNS, index changes by name in sys.indexes.
 * Because of these guards, a partly applied run can be repeated. The SQLite list holds only index
 * entries, each tagged AddIndex or DropIndex with its table and index name, and their scripts
 * carry no guard of their own.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_10_01: ISqlMigration
{

      public decimal GetCurrentVersion()
      {
            return 301.22M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
             // The length test only widens. Example: CustomerTelephone at nvarchar(20) becomes
             // nvarchar(30), while one already at 30 or more fails the test and is left alone. A
             // missing column makes EXISTS false, so nothing runs.
             var addColumnSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'CustomerTelephone' AND character_maximum_length < 30 ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] ALTER COLUMN [CustomerTelephone] nvarchar(30) NULL;
END;
";
             sqlScripts.Add(addColumnSql);
             
             // Same pattern, with a limit of 500 for SpecialOrder and, below, 100 for
             // RecvAcct.Notes. The altered columns stay nullable.
             addColumnSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'SpecialOrder' AND character_maximum_length < 500 ) 
BEGIN 
	ALTER TABLE [dbo].[OrderI] ALTER COLUMN [SpecialOrder] nvarchar(500) NULL;
END;
";
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'RecvAcct' AND [COLUMN_NAME] = 'Notes' AND character_maximum_length < 100 ) 
BEGIN 
	ALTER TABLE [dbo].[RecvAcct] ALTER COLUMN [Notes] nvarchar(100) NULL;
END;
";
             sqlScripts.Add(addColumnSql);
             
             // Index lookups match both the name and the table's object id, so a same-named index
             // on another table does not block creation.
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_printertask_jobid'  
      AND object_id = OBJECT_ID('dbo.printertask')  
)  
BEGIN  
     CREATE NONCLUSTERED INDEX [idx_printertask_jobid]
ON [dbo].[printertask] (
  [JobId]
);
END;

";
             sqlScripts.Add(addColumnSql);
             
             // The single-column CreateAt index is dropped, and the next script adds a composite
             // index on CreateAt then PrinterNo. The composite's leading column still serves
             // CreateAt-only lookups. EXISTS skips the drop when the index is already gone.
             addColumnSql = @"
IF EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_printertask_createat'  
      AND object_id = OBJECT_ID('dbo.printertask')  
)  
BEGIN  
DROP INDEX [idx_printertask_createat] ON [dbo].[printertask];
END;
";
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_printertask_pn_c'  
      AND object_id = OBJECT_ID('dbo.printertask')  
)  
BEGIN  
CREATE NONCLUSTERED INDEX [idx_printertask_pn_c]
ON [dbo].[printertask] (
  [CreateAt],
  [PrinterNo] ASC
);
END;
";
    
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_pj_c_pr'  
      AND object_id = OBJECT_ID('dbo.printjob')  
)  
BEGIN  
CREATE NONCLUSTERED INDEX [idx_pj_c_pr]
ON [dbo].[printjob] (
  [CreateAt],
  [PrintResult]
);
END;

";
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_odi_pd'  
      AND object_id = OBJECT_ID('dbo.OrderI')  
)  
BEGIN  
CREATE NONCLUSTERED INDEX [idx_odi_pd]
ON [dbo].[OrderI] (
  [PendingFlag]
);
END;

";
             sqlScripts.Add(addColumnSql);
             
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_chnpa_on'  
      AND object_id = OBJECT_ID('dbo.ChannelPaymentActivity')  
)  
BEGIN  
CREATE NONCLUSTERED INDEX [idx_chnpa_on]
ON [dbo].[ChannelPaymentActivity] (
  [OrderNo]
);
END;

";
             sqlScripts.Add(addColumnSql);
             
             // OrderDate leads this index, so it also serves filters on OrderDate alone.
             addColumnSql = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_date_tbn'  
      AND object_id = OBJECT_ID('dbo.OrderH')  
)  
BEGIN  
CREATE NONCLUSTERED INDEX [idx_date_tbn]
ON [dbo].[OrderH] (
  [OrderDate],
  [TableNo]
);
END;

";
             sqlScripts.Add(addColumnSql);
             
             
             return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
           // In SQLite the schema goes on the index name, not the table name; "main" is the
           // primary database.
           var addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"printertask","idx_printertask_jobid");
           addColumnSql.script=@"
CREATE INDEX ""main"".""idx_printertask_jobid""
ON ""printertask"" (
  ""JobId""
);
";
           sqlScripts.Add(addColumnSql);
           
           // SQLite DROP INDEX without IF EXISTS raises an error when the index is absent. The
           // DropIndex tag and the names are passed alongside the script text.
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.DropIndex,"printertask","idx_printertask_createat");
           addColumnSql.script=@"
DROP INDEX ""main"".""idx_printertask_createat"";
";
           
           sqlScripts.Add(addColumnSql);
           
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"printertask","idx_printertask_pn_c");
           addColumnSql.script=@"
CREATE INDEX ""main"".""idx_printertask_pn_c""
ON ""printertask"" (
  ""CreateAt"",
  ""PrinterNo""
);
";
           sqlScripts.Add(addColumnSql);
           
           // Drops idx_printjob_createat before idx_pj_c_pr is added on CreateAt then PrintResult.
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.DropIndex,"printjob","idx_printjob_createat");
           addColumnSql.script=@"
DROP INDEX ""main"".""idx_printjob_createat"";
";
           
           sqlScripts.Add(addColumnSql);
           
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"printjob","idx_pj_c_pr");
           addColumnSql.script=@"
CREATE INDEX ""main"".""idx_pj_c_pr""
ON ""printjob"" (
  ""CreateAt"",
  ""PrintResult""
);
";
           sqlScripts.Add(addColumnSql);
           
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"ChannelPaymentActivity","idx_chnpa_on");
           addColumnSql.script=@"
CREATE INDEX ""main"".""idx_chnpa_on""
ON ""ChannelPaymentActivity"" (
  ""OrderNo""
);
";
           sqlScripts.Add(addColumnSql);
           
           addColumnSql = new UpdateDbScript(DBScriptTypeEnum.AddIndex,"OrderH","idx_date_tbn");
           addColumnSql.script=@"
CREATE INDEX ""main"".""idx_date_tbn""
ON ""OrderH"" (
  ""OrderDate"",
  ""TableNo""
);
";
           sqlScripts.Add(addColumnSql);
    
           return sqlScripts;
      }



}
