/*
 * Rebuilds the SQLite MachineLinkTableGroup table with a PId key and sync triggers. It also adds
 * five checklist printing parameters to sysparameter and switches each one on from existing
 * Profile print flags. The parameter work lives in getChecklistConditionScripts, which both
 * GetSqliteSql and GetSqlServerUpdateScript append, so a change there reaches both databases.
 * GetSqlServerSql returns an empty string list, and every call builds new lists and descriptor
 * objects.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_33 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 205.38m;
        }

        /// <summary>
        /// SQL Server gets no raw statements from this migration; its parameter scripts come from
        /// GetSqlServerUpdateScript instead.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();
            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqlList = new List<UpdateDbScript>();

            // The ChannelTableSchema descriptor carries a table rebuild as one multi-statement
            // script. DropTriggers names the three triggers that the script re-creates under the
            // same names. They are listed because the CREATE TRIGGER statements here have no IF
            // NOT EXISTS and a trigger name cannot exist twice.
            var updateDbScript = new UpdateDbScript(DBScriptTypeEnum.ChannelTableSchema, "MachineLinkTableGroup", "MachineLinkTableGroup");
            updateDbScript.DropTriggers = new List<string>() { "tr_delete_machinelinktablegroup", "tr_insert_machinelinktablegroup", "tr_update_machinelinktablegroup" };

            // The steps depend on their order: the old table is renamed aside, the new one is
            // created, MachineID, TablePageNo and OperatedAt are copied, the triggers are created,
            // and the renamed table is dropped. PId is not copied, so AUTOINCREMENT gives each
            // copied row a new key. Because the triggers come after the copy, the copied rows add
            // nothing to synctablelog. From then on each insert, update or delete logs one row,
            // using new.pid for inserts and old.pid for the other two.
            updateDbScript.script = @"ALTER TABLE ""MachineLinkTableGroup"" RENAME TO ""_MachineLinkTableGroup_old_20230228"";

CREATE TABLE ""main"".""MachineLinkTableGroup"" (
  ""MachineID"" text(15) NOT NULL,
  ""TablePageNo"" integer NOT NULL,
  ""OperatedAt"" datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ""PId"" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
);

INSERT INTO ""main"".""MachineLinkTableGroup"" (""MachineID"", ""TablePageNo"", ""OperatedAt"") SELECT ""MachineID"", ""TablePageNo"", ""OperatedAt"" FROM ""main"".""_MachineLinkTableGroup_old_20230228"";

CREATE TRIGGER ""main"".""tr_delete_machinelinktablegroup""
AFTER DELETE
ON ""MachineLinkTableGroup""
BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MachineLinkTableGroup','tr_delete_machinelinktablegroup','PId','delete',datetime('now'),old.pid, 0);
                        END;

CREATE TRIGGER ""main"".""tr_insert_machinelinktablegroup""
AFTER INSERT
ON ""MachineLinkTableGroup""
BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MachineLinkTableGroup','tr_insert_machinelinktablegroup','PId','insert',datetime('now'),new.pid, 0);
                        END;

CREATE TRIGGER ""main"".""tr_update_machinelinktablegroup""
AFTER UPDATE
ON ""MachineLinkTableGroup""
BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MachineLinkTableGroup','tr_update_machinelinktablegroup','PId','update',datetime('now'),old.pid, 0);
                        END;

 DROP TABLE _MachineLinkTableGroup_old_20230228;

";
            sqlList.Add(updateDbScript);

            sqlList.AddRange(getChecklistConditionScripts());

            return sqlList;
        }

        /// <summary>
        /// Gives SQL Server the same parameter scripts as SQLite, in descriptor form, without the
        /// table rebuild.
        /// </summary>
        public IList<UpdateDbScript> GetSqlServerUpdateScript()
        {
            var sqlList = new List<UpdateDbScript>();

            sqlList.AddRange(getChecklistConditionScripts());

            return sqlList;
        }

        /// <summary>
        /// Returns ten ConditionUpdate descriptors in a fixed order. The first five each add one
        /// checklist parameter with ParamValue 'false', and the last five each set one of those
        /// parameters to 'true'. The inserts have to come first, because an UPDATE finds no row for
        /// a ParamCode that has not been inserted yet. Each condition is a count query, with
        /// CheckCountBiggerThanZero false on the insert entries and true on the update entries.
        /// </summary>
        private List<UpdateDbScript> getChecklistConditionScripts()
        {
            var sqlList = new List<UpdateDbScript>();
            // The condition counts sysparameter rows with this ParamCode, and the gated insert
            // adds exactly that code. A count of 0 is therefore the case in which the insert has a
            // row to add, and on a rerun the count is 1 once the parameter is present. Across the
            // five inserts ParamType stays 18 and OrderIndex steps from 44 to 48.
            var cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from sysparameter where ParamCode='AutoPrintDeliveryChecklist';",
                        PassCheck=false,
                        CheckCountBiggerThanZero=false,
                    }
                },
                excuteScript = @"INSERT INTO ""sysparameter""(""ParamCode"", ""ParamValue"", ""ParamValueEx"", ""ParamType"", ""Notes"", ""OrderIndex"") VALUES ('AutoPrintDeliveryChecklist', 'false', NULL, 18, NULL, 44); "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from sysparameter where ParamCode='AutoPrintPickUpChecklist';",
                        PassCheck=false,
                        CheckCountBiggerThanZero=false,
                    }
                },
                excuteScript = @"INSERT INTO ""sysparameter""(""ParamCode"", ""ParamValue"", ""ParamValueEx"", ""ParamType"", ""Notes"", ""OrderIndex"") VALUES ('AutoPrintPickUpChecklist', 'false', NULL, 18, NULL, 45); "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from sysparameter where ParamCode='AutoPrintQuickChecklist';",
                        PassCheck=false,
                        CheckCountBiggerThanZero=false,
                    }
                },
                excuteScript = @"INSERT INTO ""sysparameter""(""ParamCode"", ""ParamValue"", ""ParamValueEx"", ""ParamType"", ""Notes"", ""OrderIndex"") VALUES ('AutoPrintQuickChecklist', 'false', NULL, 18, NULL, 46); "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from sysparameter where ParamCode='AutoPrintTableChecklist';",
                        PassCheck=false,
                        CheckCountBiggerThanZero=false,
                    }
                },
                excuteScript = @"INSERT INTO ""sysparameter""(""ParamCode"", ""ParamValue"", ""ParamValueEx"", ""ParamType"", ""Notes"", ""OrderIndex"") VALUES ('AutoPrintTableChecklist', 'false', NULL, 18, NULL, 47); "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from sysparameter where ParamCode='AutoPrintTakeAwayChecklist';",
                        PassCheck=false,
                        CheckCountBiggerThanZero=false,
                    }
                },
                excuteScript = @"INSERT INTO ""sysparameter""(""ParamCode"", ""ParamValue"", ""ParamValueEx"", ""ParamType"", ""Notes"", ""OrderIndex"") VALUES ('AutoPrintTakeAwayChecklist', 'false', NULL, 18, NULL, 48); "
            };
            sqlList.Add(cmd);


            // From here on, each entry pairs two Profile counts: the general AutoPrintCheckList
            // flag and one channel's job-list flag. For example, a Profile row with
            // AutoPrintCheckList 1 and AutoPrintTakeAwayJobList 1 gives counts of 1 and 1 for the
            // entry whose update targets AutoPrintTakeAwayChecklist. With the take-away flag at 0,
            // the second count is 0 instead.
            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintCheckList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    },
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintTakeAwayJobList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    }
                },
                excuteScript = @" update sysparameter set ParamValue = 'true' where ParamCode='AutoPrintTakeAwayChecklist'; "
            };
            sqlList.Add(cmd);


            // AutoPrintJobList pairs with AutoPrintTableChecklist here. The entries that follow
            // pair PickUp with AutoPrintPickUpChecklist and Delivery with
            // AutoPrintDeliveryChecklist.
            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintCheckList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    },
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintJobList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    }
                },
                excuteScript = @" update sysparameter set ParamValue = 'true' where ParamCode='AutoPrintTableChecklist'; "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintCheckList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    },
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintPickUpJobList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    }
                },
                excuteScript = @" update sysparameter set ParamValue = 'true' where ParamCode='AutoPrintPickUpChecklist'; "
            };
            sqlList.Add(cmd);


            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintCheckList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    },
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintDeliveryJobList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    }
                },
                excuteScript = @" update sysparameter set ParamValue = 'true' where ParamCode='AutoPrintDeliveryChecklist'; "
            };
            sqlList.Add(cmd);


            // The quick-sale checklist pairs with POSJobList, whose name does not follow the
            // AutoPrint...JobList pattern of the other four. This is the last entry, so the list
            // ends with all five updates after all five inserts.
            cmd = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            cmd.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>() {
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where AutoPrintCheckList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    },
                    new ConditionItem()
                    {
                        Condition=@" select count(*) from Profile where POSJobList=1;",
                        PassCheck=false,
                        CheckCountBiggerThanZero=true,
                    }
                },
                excuteScript = @" update sysparameter set ParamValue = 'true' where ParamCode='AutoPrintQuickChecklist'; "
            };
            sqlList.Add(cmd);
            return sqlList;
        }
    }
}
