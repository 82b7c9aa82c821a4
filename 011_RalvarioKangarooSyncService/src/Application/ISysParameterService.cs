/*
 * Service contract for system parameters: the generic base operations, a lookup by parameter type,
 * and a batch save that updates or inserts each parameter.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    public interface ISysParameterService : IBaseService<SysParameter>
    {
        IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);
        void UpdateParams(IEnumerable<SysParameter> parameters);
    }
}
