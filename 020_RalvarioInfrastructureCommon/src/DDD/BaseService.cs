/*
 * Provides the common create, read, update and delete operations for an entity type on top of its
 * repository, wrapping repository booleans in BooleanResult with a message on failure. Repository
 * and cache manager are fetched from StaticUtility.Kernel on every use, so R must be bound there.
 * Each successful change calls DataChanged, which, when a subclass turns on EnableCache, publishes
 * an event naming the same cache key that ListAll(true) reads. SaveOrUpdate runs a batch inside
 * one UnitOfWork.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using System.Transactions;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Utilities;
using System.Data;
using NodaTime;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.DDD
{
    public abstract class BaseService<T, R> : IBaseService<T> where T : AbstractBaseEntity where R : IBaseRepository<T>
    {
        /// <summary>
        /// Resolved from the kernel each time rather than stored.
        /// </summary>
        private IGeneralCacheManager GeneralCacheManager
        {
            get
            {
                return StaticUtility.Kernel.Get<IGeneralCacheManager>();
            }
        }

        /// <summary>
        /// Each call asks the kernel for R, so the repository's lifetime follows the kernel
        /// binding.
        /// </summary>
        public R GetRepository()
        {
            return StaticUtility.Kernel.Get<R>();
        }

        /// <summary>
        /// A false result from the repository becomes a failed BooleanResult and skips DataChanged.
        /// </summary>
        public BooleanResult Add(T entity)
        {
            bool reslt = GetRepository().Add(entity);
            if (reslt)
            {
                DataChanged();
                return BooleanResult.Value(reslt);
            }
            else
            {
                return BooleanResult.Value(reslt, "The record is exist");
            }
        }

        public T GetById(object id, object parentId = null)
        {
            return GetRepository().GetById(id, parentId);
        }

        public T GetById(object id, IDbConnection cn, object parentId = null)
        {
            return GetRepository().GetById(id, cn, parentId);
        }

        /// <summary>
        /// Caching applies only when the caller asks for it and the subclass overrides EnableCache
        /// to return true; on a miss the loader calls ListAll(false). The key is built with
        /// ENTITY_CACHE_MINUTES from the entity's table name, so all lists of T share one entry.
        /// </summary>
        public IEnumerable<T> ListAll(bool fromCache = false)
        {
            if (fromCache && this.EnableCache())
            {
                string cacheKey = CacheKeyGenerator.GetEntityCacheKey(DdEntityHelper.GetTableName<T>());

                CacheKey key = new CacheKey(cacheKey, SystemConstants.ENTITY_CACHE_MINUTES, true);
                return this.GeneralCacheManager.Get(key, () =>
                {
                    return this.ListAll(false);
                });
              
            }
            return GetRepository().ListAll();
        }

        public IEnumerable<T> ListByIds(IEnumerable<object> idList, object parentId = null)
        {
            return GetRepository().ListByIds(idList, parentId);
        }

        public IEnumerable<T> ListByIds(IEnumerable<object> idList, IDbConnection cn, object parentId = null)
        {
            return GetRepository().ListByIds(idList, cn, parentId);
        }

        public IEnumerable<T> ListByParentId(object parentId)
        {
            return GetRepository().ListByParentId(parentId);
        }

        public IEnumerable<T> ListByParentId(object parentId, IDbConnection cn)
        {
            return GetRepository().ListByParentId(parentId, cn);
        }

        public BooleanResult RemoveById(T t)
        {
            var rsult = GetRepository().RemoveById(t);
            if (rsult)
            {
                DataChanged();
                return BooleanResult.Value(rsult);
            }
            else
            {
                return BooleanResult.Value(rsult, "The record is not exist");
            }
        }
        public BooleanResult RemoveById(object id, object parentId = null)
        {
            var result = GetRepository().RemoveById(id, parentId);
            if(result)
            {
                DataChanged();
                return BooleanResult.Value(result);
            }
            else
            {
                return BooleanResult.Value(result, "The record is not exist");
            }
        }

        public BooleanResult RemoveByParentId(object parentId)
        {
            var result = GetRepository().RemoveByParentId(parentId);
            if (result)
            {
                DataChanged();
                return BooleanResult.Value(result);
            }
            else
            {
                return BooleanResult.Value(result, "The records is not exist");
            }
        }

        public BooleanResult UpdateById(T entity, string entityKey, string parentId = null)
        {
            BooleanResult result = this.UpdateById(entity, entityKey, false, parentId);
            if(result.Result)
            {
                this.DataChanged();
            }
            return result;
        }
        public BooleanResult UpdateById(T entity, string entityKey,bool allowChangeTableId, string parentId = null)
        {
         
            bool result = GetRepository().UpdateById(entity, entityKey, allowChangeTableId, parentId);
            if (result)
            {
                DataChanged();
                return BooleanResult.Value(result);
            }
            else
            {
                return BooleanResult.Value(result, "The record is not exist");
            }
        }

        /// <summary>
        /// Repository results are ignored, so the method returns true whenever no exception is
        /// thrown, even for an empty sequence. New entities are added, others updated by their
        /// IdField value and optional ParentIdField value as strings; an entity with no IdField
        /// property throws NotSupportedException. An exception before Complete leaves the
        /// UnitOfWork uncompleted, so disposal rolls the transaction back, except under Sqlite,
        /// where UnitOfWork does nothing.
        /// </summary>
        public  BooleanResult SaveOrUpdate(IEnumerable<T> entities)
        {
            using (var scope = new UnitOfWork())
            {
                var baseRepository = GetRepository();
                foreach(var entity in entities)
                {
                    if(entity.IsNew())
                    {
                        baseRepository.Add(entity);
                    }
                    else
                    {
                        baseRepository.UpdateById(entity, entity.GetEntityId().ToString(),entity.GetEntityParentId() == null ? null : entity.GetEntityParentId().ToString());
                    }
                }
                scope.Complete();
            }
            // Runs once after the scope is disposed, not once per entity.
            this.DataChanged();
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Off by default; subclasses override it to turn on both list caching and change events.
        /// </summary>
        public virtual bool EnableCache()
        {
            return false;
        }

        /// <summary>
        /// Publishes only when caching is on; the key and lifetime match what ListAll uses, derived
        /// from the table name of T.
        /// </summary>
        public virtual void DataChanged()
        {
            if(EnableCache())
            {
                string tableName = DdEntityHelper.GetTableName<T>();
                EventBus.Instance.Publish(new CacheRelateDataChangedEvent()
                {
                    CacheKey = CacheKeyGenerator.GetEntityCacheKey(tableName),
                    CacheTime = SystemConstants.ENTITY_CACHE_MINUTES,
                   
                });
            }
        }


    }

}
