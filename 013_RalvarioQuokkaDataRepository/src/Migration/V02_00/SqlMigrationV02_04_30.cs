/*
 * Defines the migration that reports version 204.22. It creates MachineLinkTableGroup with
 * MachineID, TablePageNo and OperatedAt columns and adds Currency, Iso2 and Iso3 text columns to
 * OrganizationSetting. The SQL Server script does both steps behind existence checks. The MySQL
 * script only creates the table, adding branch and merchant id columns and an index on them.
 * SQLite receives one AddTable entry followed by three AddColumn entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_30 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 204.22m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // All three OrganizationSetting columns are added in one branch keyed on Currency
            // alone, so a database that has Currency but lacks Iso2 gets neither Iso column.
            string sql = @"if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MachineLinkTableGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[MachineLinkTableGroup](
		[MachineID] [nvarchar](15) NOT NULL default(''),
		[TablePageNo] [int] not NULL default(0),
		[OperatedAt] [datetime] NOT NULL default(GETDATE())
	)
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'organizationsetting' AND [COLUMN_NAME] = 'currency' ) 
BEGIN 
	ALTER TABLE [dbo].[OrganizationSetting] add Currency [nvarchar](15);
    ALTER TABLE [dbo].[OrganizationSetting] add Iso2 [nvarchar](15);
    ALTER TABLE [dbo].[OrganizationSetting] add Iso3 [nvarchar](15);
END;
";
            result.Add(sql);
            return result;
        }

        public IList<string> GetMySqlSql()
        {
            var result = new List<string>();
            string sql = @"CREATE TABLE IF NOT EXISTS `machinelinktablegroup` (
  `TBranchId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'branch id',
  `TMerchantId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'merchant id',
  `MachineID` varchar(15) NOT NULL DEFAULT '' COMMENT '设备编号',
  `TablePageNo` int(11) NOT NULL DEFAULT '0' COMMENT 'table分组',
  `OperatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '操作时间',
  KEY `idx_m_b_t` (`TBranchId`,`TMerchantId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;";
            result.Add(sql);

            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            var add = new UpdateDbScript(DBScriptTypeEnum.AddTable, "MachineLinkTableGroup", "");
            // There is no IF NOT EXISTS here, and MachineID and TablePageNo have no defaults, so
            // later inserts must supply both.
            add.script = @"
CREATE TABLE 'main'.'MachineLinkTableGroup' (
  'MachineID' text(15) not null,
  'TablePageNo' integer not null,
  'OperatedAt' datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
 ";
            result.Add(add);

            // SQLite's ALTER TABLE adds one column per statement, so each column is its own
            // AddColumn entry. The variable add is given a new object each time, which leaves
            // earlier list entries unchanged.
            add = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrganizationSetting", "Currency");
            add.script = "ALTER TABLE `OrganizationSetting` ADD COLUMN `Currency` Text";
            result.Add(add);

            add = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrganizationSetting", "Iso2");
            add.script = "ALTER TABLE `OrganizationSetting` ADD COLUMN `Iso2` Text";
            result.Add(add);

            add = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrganizationSetting", "Iso3");
            add.script = "ALTER TABLE `OrganizationSetting` ADD COLUMN `Iso3` Text";
            result.Add(add);

            return result;
        }
    }
}
