/*
 * Supplies the migration step tagged 200.10, which prepares kitchen-display settings and storage.
 * It seeds four sysparameter rows with ParamType 8, one flag defaulting to 'false' and three
 * values defaulting to '0', then creates the KitchenDoneActivity table if it is absent.
 * GetSqlServerSql and GetMySqlSql each wrap one engine-specific script in a single-element list.
 * Every statement is guarded, so running the step again neither duplicates rows nor fails on an
 * existing table.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00
{
    using Ralvario.Quokka.Data.Repository.Migration;
    public class SqlMigrationV02_01_00_KDS : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // As a decimal, 200.10m equals 200.1, so the trailing zero does not change how this
            // value compares with other versions.
            return 200.10m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>()
            {
                InitialSql()
            };
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>()
            {
                InitialMysql()
            };
        }


        private string InitialSql()
        {
            // Each parameter insert is skipped only when a row with the same code and ParamType 8
            // already exists. The table check looks up the object id in sysobjects and requires it
            // to be a user table, so nothing is created when the table is already there. Every
            // column defaults to zero, empty text or the current time, so an insert that names
            // only some columns still succeeds.
            var sql = @"IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='KDS_ORDER_TIME_SORT_ENABLED' and ParamType=8 ) 
    BEGIN
        insert into sysparameter(ParamCode, ParamValue, ParamValueEx, ParamType, Notes)
        values('KDS_ORDER_TIME_SORT_ENABLED', 'false', '', 8, '')
    END; 

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='KDS_DININ_TIME' and ParamType=8 ) 
    BEGIN
        insert into sysparameter(ParamCode, ParamValue, ParamValueEx, ParamType, Notes)
        values('KDS_DININ_TIME', '0', '', 8, '')
    END; 

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='KDS_TAKEAWAY_TIME' and ParamType=8 ) 
    BEGIN
        insert into sysparameter(ParamCode, ParamValue, ParamValueEx, ParamType, Notes)
        values('KDS_TAKEAWAY_TIME', '0', '', 8, '')
    END; 

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='KDS_QUICK_SALE_TIME' and ParamType=8 ) 
    BEGIN
        insert into sysparameter(ParamCode, ParamValue, ParamValueEx, ParamType, Notes)
        values('KDS_QUICK_SALE_TIME', '0', '', 8, '')
    END; 

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[KitchenDoneActivity]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[KitchenDoneActivity](
        [BuzId] [bigint] not null default(0),
	    [OrderNo] [nvarchar](10) not NULL default(''),
		[ItemCode] [nvarchar](8) NOT NULL default(''),
		[ID] [int] NOT NULL default(0),
		[DoneQty] [int] NOT NULL default(0),
		[MachineID] [nvarchar](15) not NULL default(''),
		[DoneDateTime] [datetime] NOT NULL default(GETDATE())
	) 
end;
";
            return sql;
        }

        private string InitialMysql()
        {
            // CREATE TABLE IF NOT EXISTS takes the place of the sysobjects check. This schema
            // differs from the SQL Server one: ID is smallint rather than int, and BuzId is the
            // primary key with an index on OrderNo. As a result, duplicate BuzId values are
            // rejected here but accepted on SQL Server.
            var sql = @"insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'KDS_ORDER_TIME_SORT_ENABLED','false','',8,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='KDS_ORDER_TIME_SORT_ENABLED' and ParamType=8);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'KDS_DININ_TIME','0','',8,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='KDS_DININ_TIME' and ParamType=8);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'KDS_TAKEAWAY_TIME','0','',8,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='KDS_TAKEAWAY_TIME' and ParamType=8);


insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'KDS_QUICK_SALE_TIME','0','',8,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='KDS_QUICK_SALE_TIME' and ParamType=8);

CREATE TABLE IF NOT EXISTS `kitchendoneactivity` (
  `BuzId` bigint(20) NOT NULL DEFAULT '0' COMMENT '业务主键id',
  `OrderNo` varchar(10) NOT NULL DEFAULT '' COMMENT '订单编号',
  `ItemCode` varchar(8) NOT NULL DEFAULT '' COMMENT '产品编号',
  `ID` smallint(6) NOT NULL DEFAULT 0 COMMENT 'ID',
  `DoneQty` int(11) NOT NULL DEFAULT 0 COMMENT '完成数量',
  `MachineID` varchar(15) NOT NULL DEFAULT '' COMMENT '机器ID',
  `DoneDateTime` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '完成时间',
  primary key (`BuzId`),
  KEY `idx_o` (`OrderNo`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
";
            return sql;
        }

    }
}
