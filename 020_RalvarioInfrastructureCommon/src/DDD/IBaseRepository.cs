/*
 * Declares the data-access contract for an entity type T: add and batch add, lookup, listing,
 * update and delete by id, id list or parent id, plus raw SQL execution. Lookup and list methods
 * come in pairs, one taking an IDbConnection the caller already holds. parentId is optional
 * throughout and narrows an operation to one parent. A further group works with versioned items,
 * backup copies and prepared copies of T: batch adds, updates, clearing, and replacing all data
 * with the prepared or backup set.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.DDD
{
    public interface IBaseRepository<T>
    {
        bool Add(T entity);

        bool BatchAdd(List<T> entities);

        string getBatchAddSqlPrex();

        void execSql(string sql);

        void execSql(string sql, object parameter);

        T GetById(object id, object parentId = null);

        T GetById(object id, IDbConnection cn, object parentId = null);

        IEnumerable<T> ListAll();

        IEnumerable<T> ListAll(IDbConnection cn);

        IEnumerable<T> ListByIds(IEnumerable<object> idList, object parentId = null);

        IEnumerable<T> ListByIds(IEnumerable<object> idList, IDbConnection cn, object parentId = null);

        IEnumerable<T> ListByParentId(object parentId);

        IEnumerable<T> ListByParentId(object parentId, IDbConnection cn);

        bool RemoveById(T entity);

        bool RemoveById(object id, object parentId = null);

        bool RemoveByIds(IEnumerable<object> ids, object parentId = null);

        bool RemoveByParentId(object parentId);

        bool UpdateById(T entity, string entityKey, string parentId = null);

        bool UpdateById(T entity, string entityKey, bool allowChangeTableId, string parentId = null);

        void addItemWithVersion(T entity);

        void addBackup(T entity);

        void addPrepare(T entity);

        bool BatchAddBackups(List<T> entities);

        bool BatchAddPrepares(List<T> entities);

        IEnumerable<T> getPrepares();

        IEnumerable<T> getBackups();

        IEnumerable<T> getItemsWithVersion();

        T getItemVersion(string pid);

        bool UpdateItemDataWithVersion(T entity, string entityKey, string parentId = null);

        void updatePrepareDealMethod(string pid, int dealMethod, string parentId = null);

        bool UpdatePrepareData(T entity, string entityKey, string parentId = null);

        bool RemovePrepareById(T entity);

        void clearAddBackups();

        void clearAddPrepares(List<T> entities);

        void replaceAllWithPrepares();

        void replaceAllWithBackups();

        bool BatchAddWithVersion(List<T> entities);
    }
}
