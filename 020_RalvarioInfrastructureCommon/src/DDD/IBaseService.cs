/*
 * Mirrors much of IBaseRepository<T> at service level, but writes report a BooleanResult instead
 * of bool, and SaveOrUpdate takes a whole collection at once. ListAll may read from a cache when
 * fromCache is true. EnableCache reports whether an implementation caches, and DataChanged signals
 * that its data changed.
 */
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Common.DDD
{
    public interface IBaseService<T>
    {
        BooleanResult Add(T entity);

        T GetById(object id, object parentId = null);

        T GetById(object id, IDbConnection cn, object parentId = null);

        /// <summary>
        /// 查询列表，可以从缓存查询
        /// </summary>
        /// <param name="fromCache"> 是否可以从缓存取</param>
        /// <returns></returns>
        IEnumerable<T> ListAll(bool fromCache=false);

        IEnumerable<T> ListByIds(IEnumerable<object> idList, object parentId = null);

        IEnumerable<T> ListByParentId(object parentId);

        IEnumerable<T> ListByParentId(object parentId, IDbConnection cn);

        BooleanResult RemoveById(T entity);

        BooleanResult RemoveById(object id, object parentId = null);

        BooleanResult RemoveByParentId(object parentId);

        BooleanResult UpdateById(T entity, string entityKey, string parentId = null);

        BooleanResult UpdateById(T entity, string entityKey, bool allowChangeTableId, string parentId = null);

        BooleanResult SaveOrUpdate(IEnumerable<T> entities);

        bool EnableCache();

        void DataChanged();
    }
}
