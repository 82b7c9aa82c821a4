/*
 * Reads and updates table-set rows on top of the base repository. The queries build SELECT text
 * from GetColumns and GetTableName and let Dapper map each row to a TableSet. The update methods
 * name the columns to change and pass a parameter object, keyed by table number, to
 * UpdatePartialById or UpdatePartialByIds. replaceAll swaps the whole set inside one UnitOfWork.
 */
using Dapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class TableSetRepository : BaseRepository<TableSet>, ITableSetRepository
    {
        public override string[] ListColumns()
        {
            return new string[]{ "Status","TableNo","Seats","FontName","FontSize","FontBold","FontItalic",
                "FontUnderline","FontStrikeout","ButtonShape","ButtonWidth","ButtonHeight","ButtonX","ButtonY","PropertyFlag","Description","PageFlag","PDAPosition","MinimumChargePerTable",
                "ServiceStatus","IPAddress","SelfOrderStatus","TerminalConnected","TableLockerName","OnlineOrderTable","RalvarioTOTableLockName","TeamNo","LockUpdateTime","TeamLocalTime", };

        }

        public TableSet GetTableSetByTableNo(string tableNo)
        {
            // A binary collation makes the match exact, so case and accents count: "T1" does not
            // find "t1".
            var sql = string.Format("SELECT {0} FROM {1} WHERE tableNo COLLATE Latin1_General_BIN =@tableNo ", GetColumns(), GetTableName());
            // SQLite has no Latin1_General_BIN collation, so its built-in BINARY collation gives
            // the same exact comparison there; every other database type gets the first form.
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                sql = string.Format("SELECT {0} FROM {1} WHERE tableNo COLLATE BINARY =@tableNo ", GetColumns(), GetTableName());
            }
            using (var db = GetDbConnection())
            {
                // QuerySingleOrDefault returns null when no row matches and throws if more than
                // one row does.
                return db.QuerySingleOrDefault<TableSet>(sql, new { tableNo = tableNo });
            }
        }

        public IEnumerable<TableSet> ListTableSetsByMachine(String tableLockerName)
        {
            using (var db = GetDbConnection())
            {
                // Whatever text GetMerSqlCon returns is appended after the WHERE condition. Dapper
                // buffers results by default, so the rows are read before the connection is
                // disposed.
                return db.Query<TableSet>(string.Format("SELECT {0} FROM {1} Where TableLockerName=@TableLockerName {2}", GetColumns(), GetTableName(), GetMerSqlCon()), new
                {
                    TableLockerName = tableLockerName
                });
            }
        }

        public IEnumerable<TableSet> ListTableSetsByPageNo(String pageFlag)
        {
            using (var db = GetDbConnection())
            {
                return db.Query<TableSet>(string.Format("SELECT {0} FROM {1} Where PageFlag=@PageFlag {2}", GetColumns(), GetTableName(), GetMerSqlCon()), new
                {
                    PageFlag = pageFlag
                });
            }
        }

        /// <summary>
        /// Only TableLockerName is written; the returned bool is whatever UpdatePartialById
        /// reports.
        /// </summary>
        public bool LockTableSet(string tableNo, string tableLockerName)
        {
            return UpdatePartialById(tableNo, new string[] { "TableLockerName" }, new
            {
                TableLockerName = tableLockerName
            });
        }

        public bool LockTableSets(IEnumerable<string> tableNos, string tableLockerName)
        {
            return UpdatePartialByIds(tableNos, new string[] { "TableLockerName" }, new
            {
                TableLockerName = tableLockerName
            });
        }

        public bool UpdateTableStatus(string tableNo, TableStatusEnum tableStatus, bool isNewOrder)
        {
            // A new order also resets ServiceStatus to 0; otherwise only Status changes. The enum
            // is stored as its int value, so a status whose value is 2 writes 2.
            if (isNewOrder)
            {
                return UpdatePartialById(tableNo, new string[] { "Status", "ServiceStatus" }, new
                {
                    Status = (int)tableStatus,
                    ServiceStatus = 0
                });
            }
            else
            {
                return UpdatePartialById(tableNo, new string[] { "Status" }, new
                {
                    Status = (int)tableStatus,
                });
            }
        }
        public void UpdateTableLayouts(IList<TableLayout> tableLayouts)
        {
            using (var db = GetDbConnection())
            {
                // Each layout is written by its own call, and the layout object itself supplies
                // the values for the four button columns; an empty list writes nothing.
                foreach (var table in tableLayouts)
                {
                    UpdatePartialById(table.TableNo, new string[] {
                        "ButtonWidth",
                         "ButtonHeight",
                         "ButtonX",
                         "ButtonY"
                    }, table);
                }
            }

        }

        public void UpdateTableAspect(TableAspect tableAspect)
        {
            using (var db = GetDbConnection())
            {
                // Writes nine columns taken from tableAspect's same-named properties; other
                // columns, such as Status and TableLockerName, are not part of this update.
                UpdatePartialById(tableAspect.TableNo, new string[] {
                    "Description",
                    "Seats",
                    "PropertyFlag",
                    "PageFlag",
                    "ButtonShape",
                    "ButtonWidth",
                    "ButtonHeight",
                    "ButtonX",
                    "ButtonY"
                }, tableAspect);
            }
        }

        public void UpdatePageFlag(IEnumerable<string> tableNos, string newPageNo)
        {
            // Moves every listed table to page newPageNo in a single UpdatePartialByIds call.
            this.UpdatePartialByIds(tableNos, new string[] { "PageFlag" }, new { PageFlag = newPageNo });
        }

        public IEnumerable<TableSet> ListTableSetByTeamNo(string teamNo)
        {
            using (var db = GetDbConnection())
            {
                return db.Query<TableSet>(string.Format("SELECT {0} FROM {1} Where TeamNo=@TeamNo {2}", GetColumns(), GetTableName(), GetMerSqlCon()), new
                {
                    TeamNo = teamNo
                });
            }
        }

        public void replaceAll(List<TableSet> tableSets)
        {
            // Order matters: clearItems empties the table first, then AutoSetupID gives each
            // incoming row its id before the insert, all inside one UnitOfWork.
            using (UnitOfWork t = new UnitOfWork())
            {
                clearItems();
                tableSets.ForEach(x => x.AutoSetupID());

                using (var db = GetDbConnection())
                {
                    string strSqlOne = "INSERT INTO {0}({1}) VALUES({2})";
                    strSqlOne = string.Format(strSqlOne, GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    // Dapper runs the INSERT once per element of tableSets, binding each row's
                    // properties to the parameter list.
                    db.Execute(strSqlOne, tableSets);
                }

                // Complete is reached only when clearing and inserting raised no exception; an
                // empty list runs no inserts and leaves the table cleared.
                t.Complete();
            }
        }
    }
}
