/*
 * Brings the database schema up to date by running only the migrations whose version is above the
 * one stored in the database, then storing the version reached. updateStructrue reads the stored
 * version, queues migration objects in a fixed order and hands each newer one to MigrationExcutor,
 * moving a running version forward as it goes. An index migration then runs on every call, and the
 * final version is written back; a failure to write it is logged and not rethrown.
 * MigrationExcutor picks SQL Server or MySQL statements from configuration and runs each one on
 * its own connection. For SQL Server only, it then runs conditional scripts whose count queries
 * all pass.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Repository.Migration;
using Ralvario.Quokka.Data.Repository.Migration.V01_00;
using Ralvario.Quokka.Data.Repository.Migration.V02_00;
using Ralvario.Quokka.Data.Service;
using Ralvario.Quokka.DataModel;
using Dapper;

namespace Ralvario.Quokka.Data.Repository.dbStructrue
{
    /// <summary>
    /// GetDBVersionName, GetDbConnection and UpdateDBVersion are called unqualified and are not
    /// declared here, so they come from BaseUpdateStructure.
    /// </summary>
    public class SqlServerUpdateStructrue : BaseUpdateStructure
    {
        /// <summary>
        /// The pass is driven only by the stored version, so it can run on every start: migrations
        /// already applied are skipped by the version check.
        /// </summary>
        public static void updateStructrue()
        {
            // This is only the starting point, because the loop below replaces it with each
            // applied migration's version.
            var dVersion = GetDBVersionName();
            LogHelper.Info("dVersion " + dVersion);

            // A Queue hands entries out in the order they are enqueued, so this sequence is the
            // order of execution and of the version checks.
            var migrationQueue = new Queue<ISqlMigration>();

            // A new migration has to be enqueued at the point that fits its version, because each
            // entry is compared against the version left by the entries before it.
            migrationQueue.Enqueue(new SqlMigrationV01_00_01());
            migrationQueue.Enqueue(new SqlMigrationV01_00_02());
            migrationQueue.Enqueue(new SqlMigrationV01_00_07());
            migrationQueue.Enqueue(new SqlMigrationV01_00_08());
            migrationQueue.Enqueue(new SqlMigrationV01_00_08_01KDS());
            migrationQueue.Enqueue(new SqlMigrationV01_00_09());

            migrationQueue.Enqueue(new SqlMigrationV01_00_11_01EFT());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_02WebAdmin());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_03Linkly());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_04Tracking());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_05Book());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_06OnlineOrder());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_07Basic());
            migrationQueue.Enqueue(new SqlMigrationV01_00_11_08BuzId());

            migrationQueue.Enqueue(new SqlMigrationV01_00_12());
            migrationQueue.Enqueue(new SqlMigrationV01_00_12_01KDS());
            migrationQueue.Enqueue(new SqlMigrationV01_00_12_02MT());

            migrationQueue.Enqueue(new SqlMigrationV01_00_13());
            migrationQueue.Enqueue(new SqlMigrationV01_00_14());
            migrationQueue.Enqueue(new SqlMigrationV01_00_14_01Wms());
            migrationQueue.Enqueue(new SqlMigrationV01_00_14_tcpiip_linkly());

            migrationQueue.Enqueue(new SqlMigrationV01_00_16());
            migrationQueue.Enqueue(new SqlMigrationV01_00_16_Cloud());
            migrationQueue.Enqueue(new SqlMigrationV01_00_16_Reservation());
            migrationQueue.Enqueue(new SqlMigrationV01_00_17());
            migrationQueue.Enqueue(new SqlMigrationV01_00_20());
            migrationQueue.Enqueue(new SqlMigrationV01_00_20_01windcave());
            migrationQueue.Enqueue(new SqlMigrationV01_00_20_mx51());
            migrationQueue.Enqueue(new SqlMigrationV01_00_22());
            migrationQueue.Enqueue(new SqlMigrationV01_00_23());
            migrationQueue.Enqueue(new SqlMigrationV02_01_00_KDS());

            migrationQueue.Enqueue(new SqlMigrationV02_02_00());
            migrationQueue.Enqueue(new SqlMigrationV02_03_00());
            migrationQueue.Enqueue(new SqlMigrationV02_04_00());
            migrationQueue.Enqueue(new SqlMigrationV02_04_10());
            migrationQueue.Enqueue(new SqlMigrationV02_03_00_Deliverect());
            migrationQueue.Enqueue(new SqlMigrationV02_04_20());
            migrationQueue.Enqueue(new SqlMigrationV02_04_30());
            migrationQueue.Enqueue(new SqlMigrationV02_04_31());
            migrationQueue.Enqueue(new SqlMigrationV02_04_33());
            migrationQueue.Enqueue(new SqlMigrationV02_05_02());
            migrationQueue.Enqueue(new SqlMigrationV02_04_30_CloudMenu());
            migrationQueue.Enqueue(new SqlMigrationV02_05_03());
            migrationQueue.Enqueue(new SqlMigrationV02_05_31());
            migrationQueue.Enqueue(new SqlMigrationV02_05_32());
            migrationQueue.Enqueue(new SqlMigrationV02_05_04());
            migrationQueue.Enqueue(new SqlMigrationV02_05_35());
            migrationQueue.Enqueue(new SqlMigrationV02_05_36());
            migrationQueue.Enqueue(new SqlMigrationV02_05_37());
            migrationQueue.Enqueue(new SqlMigrationV02_05_41());

            migrationQueue.Enqueue(new SqlMigrationV02_06_00_ADS());
            migrationQueue.Enqueue(new SqlMigrationV02_06_01());
            migrationQueue.Enqueue(new SqlMigrationV02_06_02());
            migrationQueue.Enqueue(new SqlMigrationV02_06_03());
            migrationQueue.Enqueue(new SqlMigrationV02_06_04());
            migrationQueue.Enqueue(new SqlMigrationV02_06_05());
            migrationQueue.Enqueue(new SqlMigrationV02_06_06());
            migrationQueue.Enqueue(new SqlMigrationV02_06_07());

            migrationQueue.Enqueue(new SqlMigrationV02_07_01());
            migrationQueue.Enqueue(new SqlMigrationV02_07_02());
            migrationQueue.Enqueue(new SqlMigrationV02_07_03());
            migrationQueue.Enqueue(new SqlMigrationV02_07_04());
            migrationQueue.Enqueue(new SqlMigrationV02_07_05());

            migrationQueue.Enqueue(new SqlMigrationV02_08_01());
            migrationQueue.Enqueue(new SqlMigrationV02_08_02());
            migrationQueue.Enqueue(new SqlMigrationV02_08_03());

            migrationQueue.Enqueue(new SqlMigrationV02_09_01());
            migrationQueue.Enqueue(new SqlMigrationV02_09_02());
            migrationQueue.Enqueue(new SqlMigrationV02_09_03());
            migrationQueue.Enqueue(new SqlMigrationV02_09_04());

            migrationQueue.Enqueue(new SqlMigrationV02_09_05());
            migrationQueue.Enqueue(new SqlMigrationV02_09_06());
            migrationQueue.Enqueue(new SqlMigrationV02_09_07());
            migrationQueue.Enqueue(new SqlMigrationV02_09_08());
            migrationQueue.Enqueue(new SqlMigrationV02_09_09());

            migrationQueue.Enqueue(new SqlMigrationV02_09_10());
            migrationQueue.Enqueue(new SqlMigrationV02_09_11());
            migrationQueue.Enqueue(new SqlMigrationV02_09_12());
            migrationQueue.Enqueue(new SqlMigrationV02_09_13());
            migrationQueue.Enqueue(new SqlMigrationV02_09_14());

            migrationQueue.Enqueue(new SqlMigrationV02_09_15());
            migrationQueue.Enqueue(new SqlMigrationV02_09_16());
            migrationQueue.Enqueue(new SqlMigrationV02_09_17());
            migrationQueue.Enqueue(new SqlMigrationV02_09_18());
            migrationQueue.Enqueue(new SqlMigrationV02_10_01());
            migrationQueue.Enqueue(new SqlMigrationV02_10_02());
            migrationQueue.Enqueue(new SqlMigrationV02_10_03());
            migrationQueue.Enqueue(new SqlMigrationV02_10_04());
            migrationQueue.Enqueue(new SqlMigrationV02_10_05());
            migrationQueue.Enqueue(new SqlMigrationV02_10_06());
            migrationQueue.Enqueue(new SqlMigrationV02_10_07());
            migrationQueue.Enqueue(new SqlMigrationV02_10_08());
            migrationQueue.Enqueue(new SqlMigrationV02_10_09());
            migrationQueue.Enqueue(new SqlMigrationV02_10_10());
            migrationQueue.Enqueue(new SqlMigrationV02_10_11());
            migrationQueue.Enqueue(new SqlMigrationV02_10_12());
            migrationQueue.Enqueue(new SqlMigrationV02_10_13());
            migrationQueue.Enqueue(new SqlMigrationV02_10_14());
            migrationQueue.Enqueue(new SqlMigrationV02_10_15());
            migrationQueue.Enqueue(new SqlMigrationV02_10_20());
            migrationQueue.Enqueue(new SqlMigrationV02_10_16());
            migrationQueue.Enqueue(new SqlMigrationV02_10_17());
            migrationQueue.Enqueue(new SqlMigrationV02_10_18());
            migrationQueue.Enqueue(new SqlMigrationV02_10_21());
            migrationQueue.Enqueue(new SqlMigrationV02_10_22());



            // Worked example: with a stored version of 5 and entries reporting 4, 6, 6, 7, the 4
            // is skipped, the first 6 runs and sets 6, the second 6 is skipped because it is not
            // greater, and 7 runs, leaving 7. Any entry that reports a version below one applied
            // earlier in the same run is skipped.
            while (migrationQueue.Count > 0)
            {
                var migration = migrationQueue.Dequeue();
                if (migration.GetCurrentVersion() > dVersion)
                {
                    // If this throws, the exception leaves updateStructrue before UpdateDBVersion
                    // runs, so the stored version stays unchanged and the next start tries again
                    // every migration after it, including those already applied in this run.
                    MigrationExcutor(migration);
                    dVersion = migration.GetCurrentVersion();
                }
            }

            // This runs on every call whatever the stored version is, and it does not change
            // dVersion.
            MigrationExcutor(new SqlMigration_DB_INDEX());

            try
            {
                // Only the version of the last migration applied is written; when nothing was
                // newer, this is the value read at the start.
                UpdateDBVersion(dVersion);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so on the next start the database still
                // reports the old version and the migrations newer than it run again.
                LogHelper.Error("更新数据库版本号失败，失败原因:" + e.Message, e);
            }
        }

        /// <summary>
        /// Works in two phases: the plain statements for the configured database, then, for SQL
        /// Server only, the conditional update scripts.
        /// </summary>
        public static void MigrationExcutor(ISqlMigration sqlMigration)
        {
            IList<string> sqlserverSqls;
            // Any database type other than SqlServer gets the migration's MySQL statements.
            if (StaticConfig.Settings.DatabaseType==DatabaseTypeEnum.SqlServer)
            {
                sqlserverSqls = sqlMigration.GetSqlServerSql();
            }
            else
            {
                sqlserverSqls = sqlMigration.GetMySqlSql();
            }
            
            // A null or empty list skips only the plain statements, and the conditional phase
            // below is still reached.
            if (sqlserverSqls != null && sqlserverSqls.Count > 0)
            {
                foreach (var item in sqlserverSqls)
                {
                    // Each statement gets its own connection, which is disposed at the end of the
                    // iteration. No transaction is opened here, so statements already run stay
                    // applied if a later one throws.
                    using var connection = GetDbConnection();
                    connection.Execute(item);
                }
            }



            // MySQL migrations stop here, so conditional update scripts only run on SQL Server.
            if (StaticConfig.Settings.DatabaseType!=DatabaseTypeEnum.SqlServer)
            {
                return;
            }

            IList<UpdateDbScript> sqlserverUpdateScripts = sqlMigration.GetSqlServerUpdateScript();

            if (sqlserverUpdateScripts == null || sqlserverUpdateScripts.Count == 0)
            {
                return;
            }
            foreach (var item in sqlserverUpdateScripts)
            {
                // An entry without conditional scripts is skipped; later entries still run.
                if(item.conditionUpdateScripts == null)
                {
                    continue;
                }

                using (var connection = GetDbConnection())
                {
                    // All conditions of one entry share this connection, and it is disposed before
                    // the script runs. QueryFirst reads the first column of the first row as an
                    // int and throws if the query returns no rows.
                    foreach (var conditionItem in item.conditionUpdateScripts.conditions)
                    {
                        int count = connection.QueryFirst<int>(conditionItem.Condition);

                        // The result is stored on the condition object itself as PassCheck, and
                        // the check below reads it.
                        if (conditionItem.CheckCountBiggerThanZero)
                        {
                            // A true flag means the condition passes only when the count is
                            // positive, for example a count of 1 passes and 0 fails.
                            conditionItem.PassCheck = count > 0;
                        }
                        else
                        { 
                            // A false flag means the condition passes when the count is zero or
                            // less, for example 0 passes and 2 fails.
                            conditionItem.PassCheck = count <= 0;
                        }
                        
                    }
                }

                // Every condition has to pass; TrueForAll returns true for an empty list, so an
                // entry with no conditions runs its script without a check.
                if (item.conditionUpdateScripts.conditions.TrueForAll(x => x.PassCheck))
                {
                    // The script runs on a fresh connection, separate from the one used for the
                    // checks.
                    using var connection = GetDbConnection();
                    connection.Execute(item.conditionUpdateScripts.excuteScript);
                } 
            }
        }
    }
}
