/*
 * Repository for system parameters: the generic base operations plus a query that returns every
 * parameter of one SysParamTypeEnum value.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    public interface ISysParameterRepository : IBaseRepository<SysParameter>
    {
        IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);
    }
}
