/*
 * Brings the SQLite schema up to date. updateStructrue reads the stored version and lays down the
 * base tables when that version is 0. It then runs each queued migration whose version is above
 * the running version, runs the index migration, adds tenant columns in multi-merchant mode and
 * stores the version reached. MigrationExcutor runs a migration's scripts one at a time, checking
 * sqlite_master or table_info first so that a script for an object already in place is skipped,
 * and it hands conditional scripts to dealConditionUpdate. A failing statement throws before the
 * version is stored.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Quokka.Data.Service;
using Ralvario.Quokka.Data.Repository;
using Ralvario.Quokka.Data.Repository.Migration.V02_00;
using Ralvario.Quokka.DataModel;
using Ralvario.Quokka.Data.Repository.Migration;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Quokka.Data.Repository.dbStructrue
{
    /// <summary>
    /// use version to track new script
    /// </summary>
    public class SqliteUpdateStructrue : BaseUpdateStructure
    {
        public static void updateStructrue()
        {
            decimal currentVersion = GetDBVersionName();
            // A stored version of 0 is treated as 204.41, so on a fresh database every migration
            // at or below 204.41 is skipped; such a database first gets the 204.41 base tables.
            if (currentVersion == 0)
            {
                ISqlMigration baseTables = new SqlMigrationV02_04_41_SqliteBase();
                MigrationExcutor(baseTables);
                currentVersion = baseTables.GetCurrentVersion();
            }
            // Queue order is run order, and each run raises currentVersion, so an entry runs only
            // if its version is above the stored one and above every entry run before it in this
            // queue.
            Queue<ISqlMigration> sqlMigrations = new Queue<ISqlMigration>();

            // 02_04
            sqlMigrations.Enqueue(new SqlMigrationV02_04_10());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_20());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_21());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_30());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_31());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_32());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_33());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_04_30_CloudMenu());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_03());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_31());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_04());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_35());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_36());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_37());
            sqlMigrations.Enqueue(new SqlMigrationV02_05_41());

            // 02_06
            sqlMigrations.Enqueue(new SqlMigrationV02_06_00_ADS());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_01());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_03());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_04());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_05());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_06());
            sqlMigrations.Enqueue(new SqlMigrationV02_06_07());

            // 02_07
            sqlMigrations.Enqueue(new SqlMigrationV02_07_01());
            sqlMigrations.Enqueue(new SqlMigrationV02_07_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_07_03());
            sqlMigrations.Enqueue(new SqlMigrationV02_07_04());
            sqlMigrations.Enqueue(new SqlMigrationV02_07_05());

            // 02_08
            sqlMigrations.Enqueue(new SqlMigrationV02_08_01());
            sqlMigrations.Enqueue(new SqlMigrationV02_08_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_08_03());

            // 02_09
            sqlMigrations.Enqueue(new SqlMigrationV02_09_01());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_03());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_04());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_05());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_06());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_07());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_08());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_09());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_10());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_11());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_12());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_13());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_14());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_15());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_16());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_17());
            sqlMigrations.Enqueue(new SqlMigrationV02_09_18());

            // 02_10
            sqlMigrations.Enqueue(new SqlMigrationV02_10_01());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_02());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_03());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_04());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_05());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_06());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_07());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_08());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_09());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_10());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_11());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_12());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_13());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_14());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_15());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_20());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_16());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_17());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_18());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_21());
            sqlMigrations.Enqueue(new SqlMigrationV02_10_22());

            while (sqlMigrations.Count > 0)
            {
                ISqlMigration newMigration = sqlMigrations.Dequeue();
                // With a running version of 2.5, for example, a migration reporting 2.5 or less is
                // passed over, while one reporting 2.6 runs and 2.6 becomes the bar for the
                // entries after it.
                if (newMigration.GetCurrentVersion() > currentVersion)
                {
                    MigrationExcutor(newMigration);
                    currentVersion = newMigration.GetCurrentVersion();
                }
            }

            // This migration is not versioned, so it goes through MigrationExcutor on every call,
            // and the per-script checks there decide which of its scripts run.
            MigrationExcutor(new SqlMigration_DB_INDEX());

            // In multi-merchant mode (the cloud) all branches share the tables, their rows told
            // apart by TMerchantId and TBranchId, which the repositories add to every statement.
            if (StaticConfig.Settings.SupportMultiMerchant)
            {
                AddTenantColumns();
            }
            
            // This line is reached only if nothing above threw, so a failed migration leaves the
            // old version stored and the next call starts again from there; scripts already
            // applied are then skipped by their checks, but default-type scripts run again.
            UpdateDBVersion(currentVersion);
        }

        /// <summary>
        /// Gives every table that lacks them the TMerchantId and TBranchId columns.
        /// </summary>
        private static void AddTenantColumns()
        {
            using (IDbConnection cn = GetDbConnection())
            {
                foreach (var table in cn.Query<string>("select name from sqlite_master where type = 'table' and name not like 'sqlite_%'").ToList())
                {
                    var columns = cn.Query<string>("select name from pragma_table_info(@table)", new { table }).ToList();
                    // The match ignores case, so a table that already has tmerchantid gets no
                    // second column, and repeated calls add nothing.
                    foreach (var column in new[] { "TMerchantId", "TBranchId" }.Where(c => !columns.Contains(c, StringComparer.OrdinalIgnoreCase)))
                    {
                        // The table name is double-quoted with embedded quotes doubled; the column
                        // is added as TEXT with no default, so rows already present hold NULL in
                        // it.
                        cn.Execute($"ALTER TABLE \"{table.Replace("\"", "\"\"")}\" ADD COLUMN {column} TEXT");
                    }
                }
            }
        }

        /// <summary>
        /// Each script item carries a type, a table name, a key name and a script. When hasExcuted
        /// is true, the object is already in place and the script is skipped; when it is false, the
        /// script runs after the switch.
        /// </summary>
        public static void MigrationExcutor(ISqlMigration sqlMigration)
        {
            var sqls = sqlMigration.GetSqliteSql();
            // A migration with no SQLite scripts, whether null or empty, does nothing.
            if (sqls == null)
            {
                return;
            }
            if (sqls != null && !sqls.Any())
            {
                return;
            }

            foreach (var sqlItem in sqls)
            {
                using (IDbConnection cn = GetDbConnection())
                {
                    string sql = "";
                    int recordCount = 0;
                    bool hasExcuted = true;
                    switch (sqlItem.scriptTypeEnum)
                    {
                        // The script runs only when no table named tableName exists.
                        case DBScriptTypeEnum.AddTable:
                            sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'table' ";
                            recordCount = cn.QueryFirst<int>(sql, new { tableName = sqlItem.tableName });
                            if (recordCount == 0)
                            {
                                hasExcuted = false;
                            }
                            break;

                        case DBScriptTypeEnum.AddColumn:
                            hasExcuted = false;
                            // The table name is wrapped in single quotes with embedded quotes
                            // doubled, and a null name becomes empty.
                            sql = $"PRAGMA table_info('{(sqlItem.tableName ?? "").Replace("'", "''")}' );";
                            var colInfos = cn.Query<ColumnInfo>(sql);
                            foreach (var colInfoItem in colInfos)
                            {
                                if (colInfoItem.name == sqlItem.keyName)
                                {
                                    hasExcuted = true;
                                }
                            }
                            break;

                        // The script runs only when tableName has no index named keyName.
                        case DBScriptTypeEnum.AddIndex:
                            sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'index' and name = @keyName ";
                            recordCount = cn.QueryFirst<int>(sql, new { tableName = sqlItem.tableName, keyName = sqlItem.keyName });
                            if (recordCount == 0)
                            {
                                hasExcuted = false;
                            }
                            break;

                        // The test is reversed here: the script runs only while the index still
                        // exists, so a drop that has already happened is not repeated.
                        case DBScriptTypeEnum.DropIndex:
                            sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'index' and name = @keyName ";
                            recordCount = cn.QueryFirst<int>(sql, new { tableName = sqlItem.tableName, keyName = sqlItem.keyName });
                            if (recordCount > 0)
                            {
                                hasExcuted = false;
                            }
                            break;

                        // The script runs only when tableName has no trigger named keyName.
                        case DBScriptTypeEnum.AddTrigger:
                            sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'trigger' and name = @keyName ";
                            recordCount = cn.QueryFirst<int>(sql, new { tableName = sqlItem.tableName, keyName = sqlItem.keyName });
                            if (recordCount == 0)
                            {
                                hasExcuted = false;
                            }
                            break;

                        // Drops each listed trigger found on tableName, passing over names that
                        // are not present, then runs the script with no further check.
                        case DBScriptTypeEnum.ChannelTableSchema:
                            if (sqlItem.DropTriggers != null && sqlItem.DropTriggers.Count > 0)
                            {
                                sqlItem.DropTriggers.ForEach(x =>
                                {
                                    sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'trigger' and name = @triggerName ";
                                    recordCount = cn.QueryFirst<int>(sql, new { tableName = sqlItem.tableName, triggerName = x });
                                    if (recordCount > 0)
                                    {
                                        cn.Execute("DROP TRIGGER \"" + x.Replace("\"", "\"\"") + "\"");
                                    }
                                });
                            }
                            hasExcuted = false;
                            break;
                        // The item's own script is not run here; dealConditionUpdate runs the
                        // script held in conditionUpdateScripts instead.
                        case DBScriptTypeEnum.ConditionUpdate:
                            dealConditionUpdate(sqlItem);
                            hasExcuted = true;
                            break;

                        case DBScriptTypeEnum.CopyTable:

                            // The copy's name is keyName put in front of tableName, so keyName
                            // "bak_" and tableName "Orders" give "bak_Orders". If that table
                            // already exists, hasExcuted stays true and nothing runs.
                            var copyNewTablename = sqlItem.keyName + sqlItem.tableName;
                            sql = "select count(*) from sqlite_master where tbl_name = @tableName  and  type = 'table' ";
                            recordCount = cn.QueryFirst<int>(sql, new { tableName = copyNewTablename });
                            if (recordCount == 0)
                            {
                                hasExcuted = false;

                                // get Table Script
                                sql = "select sql from sqlite_master where tbl_name = @tableName  and  type = 'table' ";
                                // Dapper's QueryFirst throws when no row comes back, so the source
                                // table must exist.
                                var createTableSql = cn.QueryFirst<string>(sql, new { tableName = sqlItem.tableName });
                                // Swaps the double-quoted source name in the stored CREATE
                                // statement for the copy's name.
                                createTableSql = createTableSql.Replace("CREATE TABLE \"" + sqlItem.tableName + "\"", "CREATE TABLE \"" + copyNewTablename + "\"");
                                if (!String.IsNullOrEmpty(sqlItem.script))
                                {
                                    // When script holds text, the CREATE statement is cut at its
                                    // last ')' and the script is appended as more column
                                    // definitions: CREATE TABLE "bak_Orders" (Id INTEGER) with
                                    // script Note TEXT becomes CREATE TABLE "bak_Orders" (Id
                                    // INTEGER, Note TEXT );.
                                    var indexOf1 = createTableSql.LastIndexOf(")");
                                    createTableSql = createTableSql.Remove(indexOf1);
                                    createTableSql += ", ";
                                    createTableSql += sqlItem.script;
                                    createTableSql += " );";
                                }

                                cn.Execute(createTableSql); // 创建了表
                                // Set back to true so that the script, already used as column
                                // definitions, is not run a second time below.
                                hasExcuted = true;
                            }
                            break;
                        // Any other type runs its script with no check, on every pass through its
                        // migration.
                        default:
                            hasExcuted = false;
                            break;
                    }
                    if (!hasExcuted)
                    {
                        cn.Execute(sqlItem.script);
                    }

                }
            }
        }

        /// <summary>
        /// Each condition is SQL returning one count. With CheckCountBiggerThanZero set, it passes
        /// when the count is above zero; otherwise it passes when the count is zero or less. The
        /// result is written into PassCheck on the condition objects themselves.
        /// </summary>
        public static void dealConditionUpdate(UpdateDbScript dbScript)
        {
            if (dbScript.conditionUpdateScripts == null)
            {
                return;
            }
            using (var cn = GetDbConnection())
            {
                foreach (var itemCondition in dbScript.conditionUpdateScripts.conditions)
                {
                    int currentCount = cn.QueryFirst<int>(itemCondition.Condition);
                    if (itemCondition.CheckCountBiggerThanZero)
                    {
                        itemCondition.PassCheck = currentCount > 0;
                    }
                    else
                    {
                        itemCondition.PassCheck = currentCount <= 0;
                    }
                }
            }

            // TrueForAll is true for an empty list, so a condition set with no entries lets the
            // script run.
            var allPassed = dbScript.conditionUpdateScripts.conditions.TrueForAll(x => x.PassCheck);
            if (!allPassed)
            {
                return;
            }

            // The checks and the update use separate connections, with no transaction shown
            // spanning them.
            using (var cn = GetDbConnection())
            {
                cn.Execute(dbScript.conditionUpdateScripts.excuteScript);
            }

        }
    }
}
