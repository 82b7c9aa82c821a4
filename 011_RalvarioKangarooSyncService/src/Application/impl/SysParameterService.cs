/*
 * Implements parameter lookups and batch saves on top of the repository supplied by BaseService.
 * Type queries go straight to the repository, and each incoming parameter becomes either an update
 * or an insert.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    public class SysParameterService : BaseService<SysParameter, ISysParameterRepository>, ISysParameterService
    {
        public IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType)
        {
            return this.GetRepository().ListByParamType(paramType);
        }

        /// <summary>
        /// Works as an upsert keyed on ParamCode, handled one item at a time in input order. A null
        /// list throws at the foreach.
        /// </summary>
        public void UpdateParams(IEnumerable<SysParameter> parameters)
        {
            foreach (var p in parameters)
            {
                var entity = this.GetRepository().GetById(p.ParamCode);
                if (entity != null)
                {
                    // Copies the incoming values onto the loaded entity, then saves that entity
                    // under its own ParamCode.
                    Ralvario.Infrastructure.Common.Utilities.EntityUtils.CopySimplePropeties<SysParameter, SysParameter>(p, entity);
                    this.GetRepository().UpdateById(entity, entity.ParamCode);
                }
                else
                {
                    this.GetRepository().Add(p);
                }
            }
        }
    }
}
