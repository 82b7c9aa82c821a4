
/*
 * Creates the tables ConfigSyncLog and ConfigPictureDownload and adds ConfigType to
 * organizationsetting. On SQL Server it also widens BookingNo in BookDetail, BookTable and OrderH
 * to nvarchar(10). The SQL Server scripts are guarded one by one, tables by a sysobjects lookup
 * and columns by INFORMATION_SCHEMA.COLUMNS, so a rerun skips what exists. The SQLite list has
 * three entries: AddTable, AddColumn, AddTable. The table entries pass an empty column name.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00;

public class SqlMigrationV02_10_04:ISqlMigration
{
      
      public decimal GetCurrentVersion()
      {
            return 301.40M;
      }
      
      public IList<string> GetSqlServerSql()
      {
             var sqlScripts=new List<string>();
    
             // PId is an IDENTITY(1,1) clustered primary key. The other three columns are nullable
             // integers defaulting to 0.
             var addSql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[ConfigSyncLog]'))
begin
	CREATE TABLE [dbo].[ConfigSyncLog](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [LastUpdatedAt] bigint DEFAULT 0 NULL,
        [ConfigType] int DEFAULT 0 NULL,
        [LocalUpdatedAt] bigint DEFAULT 0 NULL,
        CONSTRAINT [PK_ConfigSyncLog_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScripts.Add(addSql);
            
            // SQL Server will not alter a column an index depends on. So the BookingNo index is
            // dropped if present, the column is widened, and an index of the same name is created
            // again. Example: nvarchar(8) passes the < 10 test and is widened, while nvarchar(10)
            // or wider is left alone. The create step runs even when no index existed before.
            addSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'BookDetail' AND [COLUMN_NAME] = 'BookingNo' AND character_maximum_length < 10 ) 
BEGIN 

  IF EXISTS (SELECT * FROM sys.indexes WHERE name = 'BookingNo' AND object_id = OBJECT_ID('dbo.BookDetail'))
  BEGIN 
        DROP INDEX [BookingNo] ON [dbo].[BookDetail];
  END;
        ALTER TABLE [dbo].[BookDetail] ALTER COLUMN [BookingNo] nvarchar(10) NULL;
        
        CREATE NONCLUSTERED INDEX [BookingNo]
        ON [dbo].[BookDetail] ([BookingNo] ASC);
END;
";
            sqlScripts.Add(addSql);
            
            addSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'BookTable' AND [COLUMN_NAME] = 'BookingNo' AND character_maximum_length < 10 ) 
BEGIN 

  IF EXISTS (SELECT * FROM sys.indexes WHERE name = 'BookingNo' AND object_id = OBJECT_ID('dbo.BookTable'))
  BEGIN 
        DROP INDEX [BookingNo] ON [dbo].[BookTable];
  END;
        ALTER TABLE [dbo].[BookTable] ALTER COLUMN [BookingNo] nvarchar(10) NULL;
        
        CREATE NONCLUSTERED INDEX [BookingNo]
        ON [dbo].[BookTable] ([BookingNo] ASC);
END;
";
            sqlScripts.Add(addSql);
            
            // OrderH gets only the widening, with no index step.
            addSql = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'BookingNo' AND character_maximum_length < 10 ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ALTER COLUMN [BookingNo] nvarchar(10) NULL;

END;
";
            sqlScripts.Add(addSql);
            
            addSql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'organizationsetting' AND [COLUMN_NAME] = 'ConfigType'  ) 
BEGIN 
ALTER TABLE [dbo].[organizationsetting] ADD [ConfigType] int NOT NULL Default 0;
END;
";
            sqlScripts.Add(addSql);
            
            // RelatedPictureId is the only required text column, defaulting to ''. The three
            // datetime columns are nullable with no default.
            addSql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[ConfigPictureDownload]'))
begin
	CREATE TABLE [dbo].[ConfigPictureDownload](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [RelatedPictureId] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NOT NULL,
        [CloudAddr] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [LocalAddr] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [DownloadStatus] int DEFAULT 0 NOT NULL,
        [RetryTimes] int DEFAULT 0 NOT NULL,
        [PictureType] int DEFAULT 0 NOT NULL,
        [DownloadAt] datetime  NULL,
        [CreatedAt] datetime  NULL,
        [UpdatedAt] datetime  NULL,
        CONSTRAINT [PK_ConfigPictureDownload_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            
            sqlScripts.Add(addSql);
    
            return sqlScripts;
      }
      
      public IList<UpdateDbScript> GetSqliteSql()
      {
           var sqlScripts=new List<UpdateDbScript>();
           
           var addSql = new UpdateDbScript(DBScriptTypeEnum.AddTable,"ConfigSyncLog","");
           // Because PID is INTEGER PRIMARY KEY AUTOINCREMENT, SQLite assigns ids itself and never
           // reuses one from a deleted row.
           addSql.script=@"
CREATE TABLE 'ConfigSyncLog' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'LastUpdatedAt' INTEGER DEFAULT 0,
  'LocalUpdatedAt' INTEGER DEFAULT 0,
  'ConfigType' INTEGER DEFAULT 0
);
";
          
          sqlScripts.Add(addSql );
          
          addSql = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"organizationsetting","ConfigType");
          addSql.script=@"
ALTER table organizationsetting add COLUMN ConfigType INTEGER DEFAULT 0 NOT NULL;
";
          sqlScripts.Add(addSql );
          
           addSql = new UpdateDbScript(DBScriptTypeEnum.AddTable,"ConfigPictureDownload","");
           // Dates are stored as text, since SQLite has no datetime type. The three status
           // integers are NOT NULL with default 0.
           addSql.script=@"
CREATE TABLE 'ConfigPictureDownload' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'RelatedPictureId' text(255) NOT NULL DEFAULT '',
  'CloudAddr' text(255) DEFAULT 0,
  'LocalAddr' text(255) DEFAULT 0,
  'DownloadStatus' INTEGER NOT NULL DEFAULT 0,
  'RetryTimes' INTEGER NOT NULL DEFAULT 0,
  'PictureType' INTEGER NOT NULL DEFAULT 0,
  'DownloadAt' text,
  'CreatedAt' text,
  'UpdatedAt' text
);
";
          sqlScripts.Add(addSql );
  
          return sqlScripts;
      }



}
