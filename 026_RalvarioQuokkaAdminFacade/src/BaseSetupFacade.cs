/*
 * Generic CRUD facade that maps between a DTO type D and an entity type E and delegates storage to
 * a service S. Each call resolves S from the static Ninject kernel, so the facade keeps no state
 * of its own. Add and update paths first look the entity up by key and optional parent id, and
 * return a BooleanResult with a message when the entity already exists or is missing. Derived
 * facades override these virtual members to add side effects.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Admin.Facade
{
    public class BaseSetupFacade<S, D, E> : ISetupFacade<D>
        where S : IBaseService<E>
        where E : AbstractBaseEntity
    {
        /// <summary>
        /// Resolved anew from StaticUtility.Kernel on every call. Whether the same instance comes
        /// back each time depends on the kernel's bindings.
        /// </summary>
        public S GetService()
        {
            return StaticUtility.Kernel.Get<S>();
        }

        public virtual D Get(string entityKey, string parentId = null)
        {
            return EntityUtils.Mapper<E, D>(this.GetService().GetById(entityKey, parentId));
        }

        /// <summary>
        /// The duplicate check runs only when the mapped entity is non-null, because the pattern
        /// match fails on null. The check uses the entity's own id and parent id, and on a match
        /// the entity is not saved.
        /// </summary>
        public virtual BooleanResult Add(D setupDTO)
        {
            E entity = EntityUtils.Mapper<D, E>(setupDTO);
            if(entity is AbstractBaseEntity existEntity)
            {
                if (this.Exist(existEntity))
                    return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.EntityExist));
            }

            return GetService().Add(entity);
        }

        /// <summary>
        /// Works only for entities deriving from AbstractBuzIdEntity, and returns their BuzId after
        /// a successful Add. A failed save returns null. Any other entity type, or a null mapping,
        /// throws NotSupportedException.
        /// </summary>
        public virtual BuzIdResult AddBuzEntity(D setupDTO)
        {
            E entity = EntityUtils.Mapper<D, E>(setupDTO);
            if(entity is AbstractBuzIdEntity buzIdEntity)
            {
                BooleanResult saveResult=GetService().Add(entity);
                if (saveResult.Result)
                {
                    return new BuzIdResult()
                    {
                        BuzId = buzIdEntity.BuzId
                    };
                }
                return null;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// An existing entity keeps its loaded state and receives only the DTO's simple properties
        /// before it is updated. A missing entity is mapped fresh from the DTO and added.
        /// </summary>
        public virtual BooleanResult AddOrUpdate(D setupDTO, string entityKey, string parentId = null)
        {
            E existEntity = GetService().GetById(entityKey, parentId);
            if (existEntity != null)
            {
                E updateEntity = EntityUtils.CopySimplePropeties<D, E>(setupDTO, existEntity);
                return this.GetService().UpdateById(updateEntity, entityKey, parentId: parentId);
            }
            else
            {
                E entity = EntityUtils.Mapper<D, E>(setupDTO);
                return this.GetService().Add(entity);
            }
        }

        /// <summary>
        /// Delegates with allowChangeTableId false.
        /// </summary>
        public virtual BooleanResult Update(D setupDTO, string entityKey, string parentId = null)
        {
            return this.Update(setupDTO, entityKey, false, parentId: parentId);
        }

        public virtual BooleanResult Update(D setupDTO, string entityKey, bool allowChangeTableId, string parentId = null)
        {
            E existEntity = GetService().GetById(entityKey, parentId);
            E updateEntity;
            if (existEntity != null)
            {
                updateEntity = EntityUtils.CopySimplePropeties<D, E>(setupDTO, existEntity);
            }
            else
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.EntityNotExist));
            }
            return this.GetService().UpdateById(updateEntity, entityKey, allowChangeTableId: allowChangeTableId, parentId: parentId);
        }

        public virtual BooleanResult Delete(D setupDTO)
        {
            E entity = EntityUtils.Mapper<D, E>(setupDTO);
            return this.DeleteEntity(entity);
        }

        public virtual BooleanResult DeleteEntity(E entity)
        {
            return this.GetService().RemoveById(entity);
        }

        /// <summary>
        /// Loads the stored entity first, so RemoveById receives the full record rather than one
        /// mapped from a DTO.
        /// </summary>
        public virtual BooleanResult Delete(string entityKey, string parentId = null)
        {
            E existEntity = GetService().GetById(entityKey, parentId);
            if (existEntity == null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.EntityNotExist));
            }
            return this.DeleteEntity(existEntity);
        }

        public virtual IEnumerable<D> List()
        {
            return EntityUtils.MapperList<E, D>(GetService().ListAll());
        }

        /// <summary>
        /// Existence means GetById returns non-null for the entity's own id and parent id.
        /// </summary>
        public bool Exist(AbstractBaseEntity entity)
        {
            if(this.GetService().GetById(entity.GetEntityId(), entity.GetEntityParentId()) != null)
            {
                return true;
            }
            return false;
        }
    }
}
