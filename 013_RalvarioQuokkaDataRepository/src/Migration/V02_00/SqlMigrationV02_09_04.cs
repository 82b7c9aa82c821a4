/*
 * Moves SyncBusDataTable's primary key from BuzId to a new autoincrementing PId column in both
 * databases, while keeping BuzId unique. SQL Server changes the table in place inside one guarded
 * batch. SQLite rebuilds the table, after first dropping six triggers if they exist.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_04 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.55M;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // Runs only while the primary-key column is still BuzId, so a repeat run, or a missing
            // table whose subquery yields NULL, skips it. Order matters: PId is added first, with
            // IDENTITY numbering the existing rows, and BuzId gets its unique constraint before
            // the old key is dropped.
            var _sql = "" +
@"
IF (
	SELECT
		COL_NAME( object_id( 'SyncBusDataTable' ), c.colid ) 
	FROM
		sysobjects a,
		sysindexes b,
		sysindexkeys c 
	WHERE
		a.name = b.name 
		AND b.id = c.id 
		AND b.indid = c.indid 
		AND a.xtype = 'PK' 
		AND a.parent_obj = object_id( 'SyncBusDataTable' ) 
		AND c.id = object_id( 'SyncBusDataTable' ) 
		) = 'BuzId' 
BEGIN

    IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SyncBusDataTable' AND [COLUMN_NAME] = 'PId' ) 
    BEGIN 
        ALTER TABLE [dbo].[SyncBusDataTable] ADD [PId] bigint IDENTITY(1,1) NOT NULL;
    END;

    IF NOT EXISTS ( SELECT * FROM sys.indexes
                WHERE [object_id] = OBJECT_ID(N'SyncBusDataTable') AND [name] = N'uniq_buzId' )
    BEGIN
        ALTER TABLE SyncBusDataTable ADD CONSTRAINT uniq_buzId UNIQUE (BuzId);
    END;
    
    ALTER TABLE SyncBusDataTable DROP CONSTRAINT PK_SyncBusDataTable_BuzId_SS;

    ALTER TABLE SyncBusDataTable ADD CONSTRAINT PK_SyncBusDataTable_PId_SS PRIMARY KEY (PId);
END
";
            sqlList.Add(_sql);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqls = new List<UpdateDbScript>();

            // Tagged Other with empty table and column names, because the script only drops
            // triggers.
            var _sql = new UpdateDbScript(DBScriptTypeEnum.Other, "", "");
            _sql.script = @"
DROP TRIGGER IF EXISTS tr_delete_orderoprecord;
DROP TRIGGER IF EXISTS tr_insert_orderoprecord;
DROP TRIGGER IF EXISTS tr_update_orderoprecord;

DROP TRIGGER IF EXISTS tr_delete_syncbusdatatable;
DROP TRIGGER IF EXISTS tr_insert_syncbusdatatable;
DROP TRIGGER IF EXISTS tr_update_syncbusdatatable;

";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "SyncBusDataTable", "PId");
            // SQLite cannot add a primary-key column with ALTER TABLE, so the table is renamed,
            // recreated, refilled by a copy and the old one dropped. PId is left out of the
            // INSERT, so AUTOINCREMENT numbers each copied row. The unique index then restores the
            // uniqueness BuzId had as the key.
            _sql.script = @"
DROP TABLE IF EXISTS SyncBusDataTable_old_temp;

ALTER TABLE 'main'.'SyncBusDataTable' RENAME TO 'SyncBusDataTable_old_temp';

CREATE TABLE 'main'.'SyncBusDataTable' (
  'BuzId' integer NOT NULL,
  'BusName' text(100),
  'BusNo' text(50),
  'BusType' integer,
  'OptionType' text(10) NOT NULL,
  'Status' integer NOT NULL DEFAULT 0,
  'CreateAt' datetime,
  'CompletionAt' datetime,
  'PId' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
);

INSERT INTO 'main'.'SyncBusDataTable' ('BuzId', 'BusName', 'BusNo', 'BusType', 'OptionType', 'Status', 'CreateAt', 'CompletionAt') SELECT BuzId, BusName, BusNo, BusType, OptionType, Status, CreateAt, CompletionAt FROM 'main'.'SyncBusDataTable_old_temp';

DROP TABLE IF EXISTS SyncBusDataTable_old_temp;

CREATE UNIQUE INDEX 'main'.'uniq_buzId'
ON 'SyncBusDataTable' (
  'BuzId'
);
";
            sqls.Add(_sql);




            return sqls;
        }
    }
}
