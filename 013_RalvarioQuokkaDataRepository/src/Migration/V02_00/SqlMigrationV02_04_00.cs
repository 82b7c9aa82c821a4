/*
 * Supplies the schema changes for version 204.01 as raw SQL text, one script per database dialect,
 * each returned as a single-item list. Every getter builds a new list on each call around the
 * string from its private helper, so calls share no state. The scripts add an OverrideSalesPrice
 * flag to accessmenu, widen recvacct OpName, create a discount schema table and seed three
 * sysparameter flags with 'false'. Each step first checks whether its column, table or row already
 * exists, so a second run adds nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_00:ISqlMigration
    {
        /// <summary>
        /// The version is a decimal literal, so 204.01 is held exactly and compares without binary
        /// rounding.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 204.01m;
        }
        /// <summary>
        /// The whole SQL Server change is one string, so the list always holds exactly one item.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            return new List<string>() { InitialSqlServer240() };
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>() { InitialMysql240() };
        }

        /// <summary>
        /// Returns plain SQL strings, like the SQL Server and MySQL getters, rather than
        /// UpdateDbScript entries; the single item is the text from InitialSqlite240.
        /// </summary>
        public IList<string> GeSqliteSql()
        {
            return new List<string>() { InitialSqlite240() };
        }

        string InitialSqlServer240()
        {
                // The OpName widening sits inside the branch that adds OverrideSalesPrice, so it
                // only happens on a database that lacks that column. Adding the NOT NULL bit with
                // default(1) fills every existing accessmenu row with 1. Each sysparameter row is
                // checked by ParamCode and ParamType together, so a row with the same code but a
                // different type does not block the insert.
                return @"

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'accessmenu' AND [COLUMN_NAME] = 'OverrideSalesPrice' ) 
BEGIN 
	ALTER TABLE [dbo].accessmenu add OverrideSalesPrice bit not null default(1);
    ALTER TABLE [dbo].[RecvAcct] alter column [OpName] nvarchar(32);
END;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[DiscountSchema]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[DiscountSchema](
	    [SchemaCode] [nvarchar](20) not NULL default(''),
		[SchemaName] [nvarchar](50) NOT NULL default(''),
		[Rate] [decimal](10,2) NOT NULL default(0),
		[Kind] [int] NOT NULL default(0),
		[Active] [bit] not NULL default(0),
        [CreateBy] [nvarchar](50),
		[CreateAt] [datetime] NOT NULL default(GETDATE())
	) 
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='DISCOUNT_ENABLED' and ParamType=14 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('DISCOUNT_ENABLED','false','',14,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='FAST_PAY_ENABLED' and ParamType=11 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('FAST_PAY_ENABLED','false','',11,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='BALANCE_TIME_ENABLED' and ParamType=19 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('BALANCE_TIME_ENABLED','false','',19,'')
	END;

";
        }

        /// <summary>
        /// Unlike the SQL Server text, the discountschema table here gets an auto-increment BuzId
        /// primary key and an index on SchemaCode. The sysparameter rows use INSERT ... SELECT FROM
        /// DUAL WHERE NOT EXISTS, which makes the insert conditional without needing a procedure.
        /// </summary>
        string InitialMysql240()
        {
            // MySQL allows IF ... THEN only inside stored programs, so the column check runs in a
            // temporary procedure that is created, called once and then dropped. The name
            // add_col_homework must be free when the script starts. The check is limited to the
            // current database by table_schema = DATABASE(). MODIFY redefines the whole OpName
            // column, which is why it restates the character set, collation, nullability, default
            // and position after Payby.
            return @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'accessmenu' and column_name = 'OverrideSalesPrice')
THEN
ALTER TABLE `accessmenu` 
ADD COLUMN `OverrideSalesPrice` tinyint(1) not null default 1;

ALTER TABLE `recvacct` 
MODIFY COLUMN `OpName` varchar(32) CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci NULL DEFAULT NULL AFTER `Payby`;

END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 

CREATE TABLE IF NOT EXISTS `discountschema` (
  `SchemaCode` varchar(20) NOT NULL DEFAULT '' COMMENT '编号',
  `SchemaName` varchar(50) NOT NULL DEFAULT '' COMMENT '折扣名称',
  `Rate` decimal(10,2) NOT NULL DEFAULT 0 COMMENT '折扣率',
  `Kind` smallint(4) NOT NULL DEFAULT 0 COMMENT '折扣方式',
  `Active` tinyint(1) NOT NULL DEFAULT 0 COMMENT '无效（0-无效，1-有效）',
  `CreateBy` varchar(20) COMMENT '创建人',
  `CreateAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '修改时间',
  `BuzId` int NOT NULL AUTO_INCREMENT,
  primary key (`BuzId`),
  KEY `idx_o` (`SchemaCode`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;


insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'DISCOUNT_ENABLED','false','',14,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='DISCOUNT_ENABLED' and ParamType=14);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'FAST_PAY_ENABLED','false','',11,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='FAST_PAY_ENABLED' and ParamType=11);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'BALANCE_TIME_ENABLED','false','',19,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='BALANCE_TIME_ENABLED' and ParamType=19);
";
        }

        /// <summary>
        /// The text follows the MySQL script closely, including the procedure, DUAL and
        /// ENGINE clauses.
        /// </summary>
        string InitialSqlite240()
        {
            return @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_name = 'accessmenu' and column_name = 'OverrideSalesPrice')
THEN
ALTER TABLE `accessmenu` 
ADD COLUMN `OverrideSalesPrice` tinyint(1) not null default 1;

ALTER TABLE `recvacct` 
MODIFY COLUMN `OpName` varchar(32) CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci NULL DEFAULT NULL AFTER `Payby`;

END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 

CREATE TABLE IF NOT EXISTS `discountschema` (
  `SchemaCode` varchar(20) NOT NULL DEFAULT '' COMMENT '编号',
  `SchemaName` varchar(50) NOT NULL DEFAULT '' COMMENT '折扣名称',
  `Rate` decimal(10,2) NOT NULL DEFAULT 0 COMMENT '折扣率',
  `Kind` smallint(4) NOT NULL DEFAULT 0 COMMENT '折扣方式',
  `Active` tinyint(1) NOT NULL DEFAULT '' COMMENT '无效（0-无效，1-有效）',
  `CreateBy` varchar(20) COMMENT '创建人',
  `CreateAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '修改时间',
  primary key (`BuzId`),
  KEY `idx_o` (`SchemaCode`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;


insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'DISCOUNT_ENABLED','false','',14,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='DISCOUNT_ENABLED' and ParamType=14);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'FAST_PAY_ENABLED','false','',11,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='FAST_PAY_ENABLED' and ParamType=11);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'BALANCE_TIME_ENABLED','false','',19,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='BALANCE_TIME_ENABLED' and ParamType=19);
";
        }
    }
}
