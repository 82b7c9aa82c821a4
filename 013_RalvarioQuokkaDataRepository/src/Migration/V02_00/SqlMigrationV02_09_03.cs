/*
 * Drops two SQL Server triggers if they are present and creates SyncBusDataTable in both
 * databases, keyed by BuzId. Every SQL Server step has an existence check, so the batch list can
 * run again without error; the SQLite script has no such check.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_03 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.52M;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // Type N'TR' matches a SQL trigger and N'TA' an assembly (CLR) trigger, so a trigger
            // of either kind with this name is dropped.
            var _sql = "" +
@"
IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[tr_orderh_online_data_trigger]') AND type in (N'TR', N'TA'))
DROP TRIGGER [dbo].[tr_orderh_online_data_trigger];
";
            sqlList.Add(_sql);


            _sql = "" +
@"
IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[tr_orderi_online_data_trigger]') AND type in (N'TR', N'TA'))
DROP TRIGGER [dbo].[tr_orderi_online_data_trigger];
";
            sqlList.Add(_sql);




            // BuzId is the clustered primary key here; SqlMigrationV02_09_04 moves the key to a
            // new PId column and keeps BuzId unique.
            _sql = "" +
@"
IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[SyncBusDataTable]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)
BEGIN
	CREATE TABLE [dbo].[SyncBusDataTable] (
	  [BuzId] bigint NOT NULL,
	  [BusName] nvarchar(100) COLLATE Latin1_General_CI_AS NULL,
	  [BusNo] nvarchar(50) COLLATE Latin1_General_CI_AS NULL,
      [BusType] smallint NULL,
	  [OptionType] nvarchar(10) COLLATE Latin1_General_CI_AS NULL,
	  [Status] smallint DEFAULT 0 NOT NULL,
	  [CreateAt] datetime NULL,
      [CompletionAt] datetime NULL,
	  CONSTRAINT [PK_SyncBusDataTable_BuzId_SS] PRIMARY KEY CLUSTERED ([BuzId] ASC)
	)
END
";
            sqlList.Add(_sql);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqls = new List<UpdateDbScript>();

            // Lengths such as text(100) remain only part of the type name, because SQLite does not
            // enforce them.
            var _sql = new UpdateDbScript(DBScriptTypeEnum.AddTable, "SyncBusDataTable", "");
            _sql.script = @"
CREATE TABLE 'SyncBusDataTable' (
  'BuzId' integer NOT NULL PRIMARY KEY,
  'BusName' text(100) NULL,
  'BusNo' text(50) NULL,
  'BusType' integer NULL,
  'OptionType' text(10) NOT NULL,
  'Status' integer DEFAULT 0 NOT NULL,
  'CreateAt' datetime NULL,
  'CompletionAt' datetime NULL
);
";
            sqls.Add(_sql);


            return sqls;
        }
    }
}
