using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 系统配置项仓储
    /// </summary>
    public interface ISyncSysParameterRepository : IBaseRepository<SysParameter>
    {
        /// <summary>
        /// 根据类型返回数据
        /// </summary>
        /// <param name="paramType"></param>
        /// <returns></returns>
        IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);
    }
}
