/*
 * Looks up an entity type's id, parent-id and sort property names, and its physical table name, by
 * reading attributes through reflection. Each result goes into one shared string dictionary under
 * a key that starts with a kind prefix ("ID#", "PARENT#", "ORDER#", "TNAME#", "SPLITE_TNAME#").
 * Every dictionary access happens inside a lock on _lockObj, but the reflection work runs outside
 * it. Two threads can therefore compute the same value, and only the first add is kept. Table
 * names depend on RequestContext.MerchantId, and the sort-name lookup falls back to the id lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Tools;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Common.Helper
{
    public class DdEntityHelper
    {
        /// <summary>
        /// Shared by all entity types and all lookup kinds, so each key carries a kind prefix and
        /// the type's full name; read and write it only while holding _lockObj.
        /// </summary>
        public static IDictionary<string, string> DdEntityAttrsCache = new Dictionary<string, string>();

        /// <summary>
        /// The single lock object for every cache access in this class.
        /// </summary>
        public static object _lockObj = new object();

        /// <summary>
        /// 获取实体ID属性名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static string GetIdName<T>() where T : AbstractBaseEntity
        {
            var idName = "";
            var type = typeof(T);
            var cacheKey = "ID#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(type.ToString()))
                    return DdEntityAttrsCache[cacheKey];
            }

            // Takes the first public property that carries IdFieldAttribute (inherited attributes
            // included); if several carry it, the one reflection lists first wins.
            var p = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(IdFieldAttribute), true).Any())
                .FirstOrDefault();
            if (p != null)
                idName = p.Name; //1.取带IdFieldAttribute属性
            else
                throw new NotSupportedException(); //2.不支持

            lock (_lockObj)
            {
                // Re-checked under the lock because another thread may have added the same key
                // while this one ran reflection; a second Add of an existing key would throw.
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                    DdEntityAttrsCache.Add(cacheKey, idName);
            }

            return idName;
        }

        /// <summary>
        /// 获取实体父ID属性名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string GetParentIdName<T>()
        {
            var parentIdName = "";
            var type = typeof(T);
            var cacheKey = "PARENT#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(type.ToString()))
                    return DdEntityAttrsCache[cacheKey];
            }

            var p = type.GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(ParentIdFieldAttribute), true).Any()).FirstOrDefault();
            if (p != null)
                parentIdName = p.Name;
            else
                parentIdName = "";
            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                    DdEntityAttrsCache.Add(cacheKey, parentIdName);
            }

            return parentIdName;
        }

        /// <summary>
        /// 获取实体排序字段名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static string GetOrderByName<T>() where T : AbstractBaseEntity
        {
            var orderByName = "";
            var type = typeof(T);
            var cacheKey = "ORDER#" + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(type.ToString()))
                    return DdEntityAttrsCache[cacheKey];
            }

            var p = type.GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(OrderByFieldAttribute), true).Any()).FirstOrDefault();
            if (p != null)
            {
                orderByName = p.Name;
            }
            else
            {
                // Falls back to the id property, so an entity with neither attribute throws
                // NotSupportedException from GetIdName.
                orderByName = GetIdName<T>();
            }

            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                    DdEntityAttrsCache.Add(cacheKey, orderByName);
            }

            return orderByName;
        }

        /// <summary>
        /// 获取表名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string GetTableName<T>() where T : AbstractBaseEntity
        {
            var type = typeof(T);
            // 检查缓存中是否已有表名信息
            var cacheKey = "TNAME#" + RequestContext.MerchantId + type.ToString();
            lock (_lockObj)
            {
                if (DdEntityAttrsCache.ContainsKey(type.ToString()))
                    return DdEntityAttrsCache[cacheKey];
            }

            //1.获取原始表名
            var attr = type.GetCustomAttributes(typeof(TableNameAttribute), true).FirstOrDefault() as TableNameAttribute;
            // The attribute's name is lowercased; with no TableNameAttribute the name is an empty
            // string.
            var splitTableName = attr != null ? attr.TableName.ToLower() : "";

            //2.获取表分库分表属性
            var splitAttr = type.GetCustomAttributes(typeof(TableSplitAttribute), true).FirstOrDefault() as TableSplitAttribute;

            //3.新增对表分库分表的支持
            if (splitAttr != null && StaticConfig.Settings.DeployType == DeployTypeEnum.Cloud)
            {
                if (string.IsNullOrWhiteSpace(RequestContext.MerchantId))
                {
                    // The merchant id feeds the hash, so a blank one stops the lookup before any
                    // table name is produced.
                    throw new Exception("MerchantId cannot be empty.");
                }

                // Only the Hash32 algorithm rewrites the name; any other split algorithm leaves
                // the logical name unchanged.
                if (splitAttr.SplitAlgorithm == TableSplitAlgorithmEnum.Hash32)
                {
                    splitTableName = GetDefaultSplitTableName(splitTableName);
                }
            }

            // 先获取新表名然后检查缓存中是否已有表名信息如果没有则添加到缓存中
            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                    DdEntityAttrsCache.Add(cacheKey, splitTableName);
            }

            return splitTableName;
        }

        /// <summary>
        /// 获取默认配置的算法规则下，分库分表后的表名
        /// </summary>
        /// <param name="logicTableName"></param>
        /// <returns></returns>
        public static string GetDefaultSplitTableName(string logicTableName)
        {
            var cacheKey = "SPLITE_TNAME#" + RequestContext.MerchantId + logicTableName;
            // The hash is computed on every call; the value returned is this fresh result, and the
            // cache only records it per merchant and logical name.
            var newTableName = TableSplitStrategy.Table32HashAlgorithm(logicTableName, RequestContext.MerchantId);

            lock (_lockObj)
            {
                if (!DdEntityAttrsCache.ContainsKey(cacheKey))
                    DdEntityAttrsCache.Add(cacheKey, newTableName);
            }

            return newTableName;
        }
    }
}
