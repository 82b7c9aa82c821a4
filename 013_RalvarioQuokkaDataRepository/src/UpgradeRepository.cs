/*
 * Maintains the database outside normal entity access. It clears fixed groups of tables chosen by
 * DataTypeEnum, writes a SQL Server full backup, and hands schema upgrades to the runner for the
 * configured database type. It also gives each user table that lacks a primary key an identity PId
 * key. Every method takes its own connection from StaticConfig through GetDbConnection and
 * disposes it when done. CreateTableKey drives the key work: AllDBName lists the user tables from
 * SQL Server system tables, getPrimaryKeyName tests each one for an existing key, and
 * CreateTableNamePId adds a key where none is found.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class UpgradeRepository : Ralvario.Quokka.Data.Service.Domain.Repository.IUpgradeRepository
    {
        private IDbConnection GetDbConnection()
        {
            return StaticConfig.GetDbConnection();
        }

        public void ClearData(DataTypeEnum dataType)
        {
            // Table names for each data type; an enum value not listed below leaves the list
            // empty, and no connection is opened.
            IList<string> tables = new List<string>();
            switch (dataType)
            {
                case DataTypeEnum.MenuGroup:
                    tables.Add("menugrouptable");
                    tables.Add("MenuGroupLinkCategory");
                    break;
                case DataTypeEnum.ItemGroup:
                    tables.Add("ItemGroupTable");
                    break;
                case DataTypeEnum.Category:
                    tables.Add("category");
                    tables.Add("CategoryMenuItem");
                    break;
                case DataTypeEnum.PresetNote:
                    tables.Add("presetnote");
                    tables.Add("PresetNoteGroup");
                    break;
                case DataTypeEnum.MenuItem:
                    tables.Add("MenuItemRelation");
                    tables.Add("menuitem");
                    break;
                case DataTypeEnum.SubMenuLink:
                    tables.Add("SubmenuLinkDetail");
                    tables.Add("SubmenuLinkHead");
                    break;
                case DataTypeEnum.SubItemGroup:
                    tables.Add("SubItemGroup");
                    break;
                case DataTypeEnum.InstructionLink:
                    tables.Add("instructionlink");
                    tables.Add("InstructionLinkGroup");
                    break;
                case DataTypeEnum.Table:
                    // Table clears only SyncTableLog.
                    tables.Add("SyncTableLog");
                    break;
                case DataTypeEnum.All:
                    // All clears only the pre_ and back_ copies, 16 tables each, and not the live
                    // tables named in the other cases.
                    tables.Add("pre_menugrouptable");
                    tables.Add("pre_MenuGroupLinkCategory");
                    tables.Add("pre_ItemGroupTable");
                    tables.Add("pre_category");
                    tables.Add("pre_CategoryMenuItem");
                    tables.Add("pre_presetnote");
                    tables.Add("pre_PresetNoteGroup");
                    tables.Add("pre_MenuItemRelation");
                    tables.Add("pre_menuitem");
                    tables.Add("pre_SubmenuLinkDetail");
                    tables.Add("pre_SubmenuLinkHead");
                    tables.Add("pre_SubItemGroup");
                    tables.Add("pre_instructionlink");
                    tables.Add("pre_InstructionLinkGroup");
                    tables.Add("pre_MenuGroupTimes");
                    tables.Add("pre_course");

                    tables.Add("back_menugrouptable");
                    tables.Add("back_MenuGroupLinkCategory");
                    tables.Add("back_ItemGroupTable");
                    tables.Add("back_category");
                    tables.Add("back_CategoryMenuItem");
                    tables.Add("back_presetnote");
                    tables.Add("back_PresetNoteGroup");
                    tables.Add("back_MenuItemRelation");
                    tables.Add("back_menuitem");
                    tables.Add("back_SubmenuLinkDetail");
                    tables.Add("back_SubmenuLinkHead");
                    tables.Add("back_SubItemGroup");
                    tables.Add("back_instructionlink");
                    tables.Add("back_InstructionLinkGroup");
                    tables.Add("back_MenuGroupTimes");
                    tables.Add("back_course");
                    break;
            }
            if (tables.Count > 0)
            {
                using (var db = GetDbConnection())
                {
                    // Tables are cleared one statement at a time in list order; an exception from
                    // one stops the remaining ones.
                    foreach (var tableName in tables)
                    {
                        string sql = "truncate table " + tableName;
                        // SQLite has no TRUNCATE statement, so a plain DELETE empties the table
                        // there.
                        if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                        {
                            sql = "delete from " + tableName;
                        }
                        db.Execute(sql);
                    }
                }

            }

        }

        public void BackupDB(string fullFileName, string dbName)
        {
            // A database name can't be a parameter, so it goes into the text inside brackets with
            // each ] doubled: a]b becomes [a]]b]. The file path and backup-set name are bound as
            // parameters. NOINIT appends to an existing backup file instead of overwriting it, and
            // SKIP skips the expiration checks.
            string sql = string.Format(@"declare @name varchar(250) 
					set @name=@fileName
					BACKUP DATABASE [{0}] TO  DISK = @name
					WITH NOFORMAT, NOINIT,  NAME = @backupName, SKIP, NOREWIND, NOUNLOAD", (dbName ?? string.Empty).Replace("]", "]]"));
            using (var db = GetDbConnection())
            {
                // A null dbName gives an empty bracketed name and the set name "-FULL BACKUP".
                db.Execute(sql, new { fileName = fullFileName ?? string.Empty, backupName = dbName + "-FULL BACKUP" });
            }

        }


        public void UpgradeStructure()
        {
            // No schema upgrade without settings or in multi-merchant mode, where the cloud's
            // database is kept elsewhere; a SQLite one has no other keeper, so it is upgraded here.
            // SQL Server and MySql share one runner, which picks each step's scripts for the
            // database type.
            if (StaticConfig.Settings == null || StaticConfig.Settings.SupportMultiMerchant && StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
                return;

            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                dbStructrue.SqlServerUpdateStructrue.updateStructrue();
            }
            else if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                dbStructrue.SqliteUpdateStructrue.updateStructrue();
            }

        }

        public void CreateTableKey()
        {
            var names = AllDBName();
            foreach (var name in names)
            {
                // Names are compared lower-cased, so the five sync and tracking tables are skipped
                // whatever their case, for example SyncTableLog.
                var nameLower = name.ToLower();
                if (nameLower == "syncdatatable"
                    || nameLower == "synctablelog"
                    || nameLower == "trackingsync"
                    || nameLower == "trackingsource"
                    || nameLower == "syncchangedatatable")
                {
                    continue;
                }
                CreateTableNamePId(name);

            }
        }
        private void CreateTableNamePId(string tableName)
        {
            // A null or empty result means the table has no primary key; a table that already has
            // one, on any column, is left untouched.
            if (string.IsNullOrEmpty(getPrimaryKeyName(tableName)))
            {
                string guidPrimary = "PId";
                string quotedName = (tableName ?? string.Empty).Replace("]", "]]");
                // Adds a bigint PId column numbered from 1 in steps of 1 and makes it the
                // clustered primary key; for table Orders the constraint is named
                // PK_Orders_PId_SS.
                string strSql = $@"
                        ALTER TABLE dbo.[{quotedName}] add {guidPrimary} bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.[{quotedName}] ADD CONSTRAINT [PK_{quotedName}_{guidPrimary}_SS] PRIMARY KEY CLUSTERED ({guidPrimary})";
                using (var db = GetDbConnection())
                {
                    IDbCommand cmd = db.CreateCommand();
                    cmd.Connection = db;
                    // A raw command needs an open connection, unlike Dapper calls, which open one
                    // themselves. The 480-second timeout gives the ALTER time on large tables,
                    // since adding an identity column fills every existing row.
                    db.Open();
                    cmd.CommandTimeout = 480;
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                    db.Close();
                }
            }
        }

        public IEnumerable<string> AllDBName()
        {
            using (var db = GetDbConnection())
            {
                // xtype 'U' keeps user tables and IsMSShipped = 0 drops system-shipped ones;
                // Dapper buffers the rows, so the sequence can be enumerated after the connection
                // is disposed.
                var strSql = "SELECT OBJECT_NAME (id) FROM sysobjects WHERE xtype = 'U' AND OBJECTPROPERTY (id, 'IsMSShipped') = 0";
                return db.Query<string>(strSql);
            }
        }
        private string getPrimaryKeyName(string tableName)
        {
            // Finds the key columns of the PK constraint whose parent is the table by joining its
            // index, matched by name, to sysindexkeys. FirstOrDefault returns one column name, or
            // null when the table has no primary key.
            string strSql = @"select COL_NAME(object_id(@tableName),c.colid)
                        from sysobjects a,sysindexes b, sysindexkeys c
                         where a.name = b.name and b.id = c.id and b.indid = c.indid
                        and a.xtype = 'PK' and a.parent_obj = object_id(@tableName)
                        and c.id = object_id(@tableName)";
            using (var db = GetDbConnection())
            {
                db.Open();
                return db.Query<string>(strSql, new { tableName = tableName ?? string.Empty }).FirstOrDefault();
            }
        }
        private decimal GetDBVersionName()
        {
            try
            {
                string strSql = "select DVersion from DBVersion";
                using (var db = GetDbConnection())
                {
                    db.Open();
                    // Reads the first DVersion value. No row, a NULL value, or any exception, such
                    // as a missing DBVersion table, all give 0.
                    var result = db.Query<decimal?>(strSql).FirstOrDefault();
                    if (result.HasValue)
                    {
                        return result.Value;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }


        }
    }



}
