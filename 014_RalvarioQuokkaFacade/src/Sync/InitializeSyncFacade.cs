/*
 * Loads existing table rows into tracking storage as a one-time initial sync, in two stages.
 * InitTable runs on merchant deployments. It fetches remote init commands, works out which
 * database tables each command covers, records them with the command's version, and marks the
 * command as in progress. InitExcute later reads the tables waiting for init and finds each
 * table's entity type by scanning assemblies. It then reads the table a page at a time, maps rows
 * onto entities by property name, sends them to the tracking service, and marks the table done.
 * The table-to-type map and the attribute-name cache are static, so they are shared by every
 * instance. The cache is guarded by _lockObj.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.DataSync.Service.Domain.Commands;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Sync
{
    public class InitializeSyncFacade
    {
        /// <summary>
        /// These names are lowercase and are compared with lowercased table names, so matching
        /// ignores case. They are removed even when a command names them.
        /// </summary>
        public static List<string> NoInitTables = new List<string>() { "trackingsource", "trackingsync", "syncdatatable", "synctablelog", "syncchangedatatable", "eftlog", "sysdiagrams", "syslog", "initialtrackingversion", "commandcontrol" };
        /// <summary>
        /// Prefixes for tables split under a suffix. For example, "OrderI_01" lowercases to
        /// "orderi_01", starts with "orderi_", and so uses the entity type registered for "orderi".
        /// </summary>
        public static List<string> SplitTables = new List<string>() { "orderh", "orderi", "recvacct" };
        /// <summary>
        /// Maps a lowercased table name to its entity type and is filled by
        /// AssemblyScanCustomEntity. Because the field is static, a scan done for one instance
        /// serves all of them. If two types claim the same table, the first one added stays.
        /// </summary>
        public static Dictionary<string, Type> DomainEntityDicionary = new Dictionary<string, Type>();
        /// <summary>
        /// Number of rows asked for in each ListSyncDataTable call. The read loop stops at the
        /// first null or empty page.
        /// </summary>
        private const int PageSize = 1000;
        /// <summary>
        /// The three services are property-injected by Ninject and must be set before either public
        /// method runs.
        /// </summary>
        [Inject]
        public IInitialDataRepository InitialDataRepository
        {
            get;
            set;
        }

        [Inject]
        public ITrackingDataSyncService TrackingDataSyncService
        {
            get;
            set;
        }

        [Inject]
        public IInitialTrackingVersionService InitialTrackingVersionService
        {
            get;
            set;
        }
        public void InitTable()
        {
            // Does nothing when the tracking producer is enabled but no tracking server URL is
            // configured.
            if (StaticConfig.Settings.TrackingProducerEnabled && string.IsNullOrWhiteSpace(QuokkaStaticConfig.Settings.TrackingServerUrl))
            {
                return;
            }
            if (StaticConfig.Settings.DeployType != DeployTypeEnum.Merchant)
            {
                return;
            }

            // Sets the merchant and branch in the request context before any remote or repository
            // call.
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            var commandReqType = 1;//1-初始化数据
            var commandFromRemote = TrackingDataSyncService.GetInitCommandFromRemote(commandReqType);
            if (commandFromRemote == null || commandFromRemote.Count <= 0)
            {
                return;
            }

            foreach (CommandControlDTO commandControlDto in commandFromRemote)
            {
                string initVersionNum = commandControlDto.Version;
                // The table list is read again for each command. If it is null the whole method
                // returns, so the remaining commands are neither processed nor marked.
                var tabNamesForInit = InitialDataRepository.AllDBName();
                if (tabNamesForInit == null)
                {
                    return;
                }

                // Command is a comma-separated list of table names compared in lowercase. An empty
                // command keeps every table. Entries are not trimmed, so "a, b" only matches a
                // table named " b".
                if (!string.IsNullOrEmpty(commandControlDto.Command))
                {
                    var lowerDbnames = commandControlDto.Command.ToLower().Split(',');
                    tabNamesForInit = tabNamesForInit.Where(n => lowerDbnames.Contains(n.ToLower())).ToList();
                }

                // The exclusion runs after the command filter, so a table in NoInitTables is
                // dropped even if the command lists it.
                tabNamesForInit = tabNamesForInit.Where(n => !NoInitTables.Contains(n.ToLower())).ToList();
                InitialTrackingVersionService.CheckAndSaveInitTable(tabNamesForInit, initVersionNum);
                
                //更新行动为1执行中
                UpdateCommandStatusReq updateReq = new UpdateCommandStatusReq()
                {
                    BuzId = commandControlDto.BuzId,
                    Status = 1//0-待处理 1-执行中 2-已结束
                };
                // The status becomes 1 only after CheckAndSaveInitTable returns. If that call
                // throws, the loop stops and this command and the rest stay at their current
                // status.
                TrackingDataSyncService.UpdateCommandFromRemote(updateReq);
            }

            
        }

        /// <summary>
        /// Does not depend on InitTable running in the same process. It works from whatever the
        /// version service reports as waiting.
        /// </summary>
        public void InitExcute()
        {
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            var waitInitTables = InitialTrackingVersionService.ListWatiInitVersion();
            if (waitInitTables == null || waitInitTables.Count() <= 0)
            {
                return;
            }
            //assemblyScan
            AssemblyScanCustomEntity();

            
            // Each table has its own try block. A failure is logged and skips UpdateAllInitSuccess
            // for that table, so it stays waiting while later tables continue.
            foreach (var table in waitInitTables)
            {
                 var tableName = table.TableName;
                try
                {
                    var domainTable = tableName.ToLower();
                    // Uses the base table name when the lowercased name starts with a split prefix
                    // followed by an underscore. Otherwise it keeps the full lowercased name.
                    var splitTableName = SplitTables.Where(x => domainTable.StartsWith($"{x.ToLower()}_")).FirstOrDefault();
                    if (!string.IsNullOrEmpty(splitTableName))
                    {
                        domainTable = splitTableName;
                    }

                    Type domainType = null;
                    DomainEntityDicionary.TryGetValue(domainTable, out domainType);
                    // When no entity type matches, no rows are read or sent, but the table is
                    // still marked successful below.
                    if (domainType != null)
                    {
                        var page = 0;

                        while (true)
                        {
                            // These lookups repeat on every page but are answered from
                            // DdEntityAttrsCache after the first call. A type with no IdField
                            // property throws here, and the table's catch logs it.
                            string idName = GetIdName(domainType);
                            string parentIdName = GetParentIdName(domainType);
                            // Pages are requested by a zero-based page number. The order column
                            // comes from GetOrderByName, which falls back to the id column.
                            var dataTable = InitialDataRepository.ListSyncDataTable(tableName, GetOrderByName(domainType), page, PageSize);
                            if (dataTable == null || dataTable.Rows.Count == 0)
                            {
                                break;
                            }
                            var initData = DataTableEntityMapper(domainType, dataTable);

                            // DataTableEntityMapper adds one entity per row, so this holds
                            // whenever the page had rows.
                            if (initData.Count > 0)
                            {
                                TrackingDataSyncService.InitTackingSource(tableName, idName, parentIdName, initData);
                            }

                            page++;
                        }

                        page = 0;

                    }
                    InitialTrackingVersionService.UpdateAllInitSuccess(tableName, table.BuzId);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("初始化数据异常", ex);
                }

            }
        }

        /// <summary>
        /// Scans every assembly loaded in the current AppDomain for types carrying
        /// TableNameAttribute, including inherited attributes, and uses the first attribute found.
        /// Keys already present are left alone, so repeated scans only add new tables.
        /// </summary>
        public void AssemblyScanCustomEntity()
        {
            var typesWithMyAttribute =
                from a in AppDomain.CurrentDomain.GetAssemblies()
                from t in LoadableTypes(a)
                let attributes = t.GetCustomAttributes(typeof(TableNameAttribute), true)
                where attributes != null && attributes.Length > 0
                select new { Type = t, Attributes = attributes.Cast<TableNameAttribute>() };

            foreach (var type in typesWithMyAttribute.ToList())
            {
                var attr = type.Attributes.First();
                if (!DomainEntityDicionary.ContainsKey(attr.TableName.ToLower()))
                {
                    DomainEntityDicionary.Add(attr.TableName.ToLower(), type.Type);
                }
            }
        }

        /// <summary>
        /// The types of an assembly that load here; a library with a type this runtime refuses
        /// (System.Data.SqlClient's) still gives the rest.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// Builds one entity per row, calling a non-public constructor if needed. Each property is
        /// matched against column names exactly, with case counted. An empty value, including
        /// DBNull, which converts to an empty string, leaves the property at its default. Nullable
        /// properties convert to the underlying type, enums go through Enum.ToObject, and
        /// everything else uses Convert.ChangeType. Any conversion error is logged and rethrown,
        /// which ends the current table in InitExcute.
        /// </summary>
        private List<AbstractBaseEntity> DataTableEntityMapper(Type domainType, DataTable initDataTable)
        {
            var entityList = new List<AbstractBaseEntity>();
            try
            {
                var properties = domainType.GetProperties();
                int rows = initDataTable.Rows.Count;
                int cols = initDataTable.Columns.Count;
                for (int i = 0; i < rows; i++)
                {
                    var model = (AbstractBaseEntity)Activator.CreateInstance(domainType, true);
                    foreach (var property in properties)
                    {
                        string name = property.Name ?? "";
                        for (int j = 0; j < cols; j++)
                        {
                            if (initDataTable.Columns[j].ColumnName == name && initDataTable.Rows[i][j] != null)
                            {
                                if (string.IsNullOrEmpty(initDataTable.Rows[i][j].ToString()))
                                {
                                    // Stops searching columns for this property and leaves it at
                                    // its default.
                                    break;
                                }
                                try
                                {
                                    if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                                    {
                                        property.SetValue(model, Convert.ChangeType(initDataTable.Rows[i][j], property.PropertyType.GetGenericArguments()[0]), null);
                                    }
                                    else
                                    {
                                        if (property.PropertyType.IsEnum)
                                        {
                                            property.SetValue(model, Enum.ToObject(property.PropertyType, initDataTable.Rows[i][j]), null);
                                        }
                                        else
                                        {
                                            property.SetValue(model, Convert.ChangeType(initDataTable.Rows[i][j], property.PropertyType), null);
                                        }
                                    }
                                    // The first matching column wins, and the search stops there.
                                    break;
                                }
                                catch (Exception e)
                                {
                                    throw e;
                                }
                            }
                        }
                    }

                    entityList.Add(model);
                }
            }
            catch (Exception ex)//解析异常抛出
            {
                LogHelper.Error("组装Tracing数据异常", ex);
                throw ex;
            }

            return entityList;

        }

        /// <summary>
        /// Returns the name of the first property marked IdField and caches it under "ID#" plus the
        /// type name. Throws NotSupportedException when no property has the attribute, and nothing
        /// is cached in that case.
        /// </summary>
        public static string GetIdName(Type type)
        {
            var idName = "";
            var cacheKey = "ID#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    return DdEntityAttrsCache[cacheKey];
                }
            }
            var property = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(IdFieldAttribute), true).Any()).FirstOrDefault();

            if (property != null)
            {
                idName = property.Name;
            }

            else
            {
                throw new NotSupportedException();
            }

            // The lock guards the reads above and this add. Two threads may both compute the
            // value, but only one entry gets stored.
            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    DdEntityAttrsCache.Add(cacheKey, idName);
                }
            }
            return idName;
        }

        /// <summary>
        /// Returns an empty string when no property is marked ParentIdField. That empty result is
        /// cached too, so the reflection lookup runs only once per type.
        /// </summary>
        private static string GetParentIdName(Type type)
        {
            var parentName = "";
            var cacheKey = "PARENT#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    return DdEntityAttrsCache[cacheKey];
                }
            }
            var property = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(ParentIdFieldAttribute), true).Any()).FirstOrDefault();

            if (property != null)
            {
                parentName = property.Name;
            }

            else
            {
                parentName = "";
            }

            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    DdEntityAttrsCache.Add(cacheKey, parentName);
                }
            }
            return parentName;
        }
        /// <summary>
        /// Uses the OrderByField property if there is one, otherwise the id property. GetIdName is
        /// called outside this method's lock, and the chosen name is cached under the "ORDER#" key.
        /// </summary>
        public static string GetOrderByName(Type type)
        {
            var orderByName = "";
            var cacheKey = "ORDER#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    return DdEntityAttrsCache[cacheKey];
                }
            }
            var property = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(OrderByFieldAttribute), true).Any()).FirstOrDefault();

            if (property != null)
            {
                orderByName = property.Name;
            }

            else
            {
                orderByName = GetIdName(type);
            }

            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                {
                    DdEntityAttrsCache.Add(cacheKey, orderByName);
                }
            }
            return orderByName;
        }

        /// <summary>
        /// One static dictionary holds id, parent and order names. They are told apart by the
        /// "ID#", "PARENT#" and "ORDER#" key prefixes.
        /// </summary>
        public static IDictionary<string, string> DdEntityAttrsCache = new Dictionary<string, string>();
        /// <summary>
        /// Guards every read and add on DdEntityAttrsCache in the three name lookups.
        /// </summary>
        public static object _lockObj = new object();
    }
}
